/*
 * Configures a ViewerDetailsWPF dialog and shows it modally, for browsing or selecting stored
 * records. Callers set the public properties first. Browse and SelectItems each call Create to
 * build a fresh dialog from those properties, then adjust the levels and the selection before
 * showing it. Both return true only when the dialog closes with a true result.
 */
using System;
using UniversalDataV4;
using UniversalDataV4.Node;
using XUtils.Setup;

namespace UniversalStorageV4.Viewer {
    public class ViewerDetails {
        /// <summary>
        /// Stays null until Browse or SelectItems runs Create, so calling SetConfig before that
        /// throws NullReferenceException.
        /// </summary>
        private ViewerDetailsWPF dlgViewer = null;

        public SetupWrapper<SetupGlobal> setupGlobal = null;

        public DataNodeBase DataNodeRoot { get; set; } = null;
        public DataNodeBase.EnumType MaxLevel { get; set; } = DataNodeBase.EnumType.None;
        public DataNodeBase.EnumType MinLevel { get; set; } = DataNodeBase.EnumType.None;
        public String DeviceName { get; set; } = null;
        public String[] DeviceNames { get; set; } = null;
        public Boolean HideVisitAndMeasureLevels { get; set; }
        public String DoctorActual { get; set; } = null;
        public Boolean ShowTaskTypeName { get; set; } = false;

        public void SetConfig() {
            dlgViewer.SetConfig();
        }
        public System.Windows.Window Owner { get; set; } = null;

        /// <summary>
        /// A new dialog is built on every call, so nothing carries over from an earlier one. The
        /// defaults are Level1 to Level3, hidden visit and measure levels, and an empty device
        /// name. MinLevel and MaxLevel replace the defaults only when they are not None. The
        /// strings and the device list replace them only when non-blank or non-empty.
        /// </summary>
        private void Create() {
            dlgViewer = new ViewerDetailsWPF();
            dlgViewer.setupGlobal = setupGlobal;
            dlgViewer.DataNodeRoot = DataNodeRoot;
            dlgViewer.MaxLevel = DataNodeBase.EnumType.Level1;
            dlgViewer.MinLevel = DataNodeBase.EnumType.Level3;
            dlgViewer.HideVisitAndMeasureLevels = true;
            dlgViewer.DeviceName = String.Empty;
            if (MinLevel != DataNodeBase.EnumType.None)
                dlgViewer.MinLevel = MinLevel;
            if (MaxLevel != DataNodeBase.EnumType.None)
                dlgViewer.MaxLevel = MaxLevel;
            if (!String.IsNullOrWhiteSpace(DoctorActual))
                dlgViewer.DoctorActual = DoctorActual;
            if (!String.IsNullOrWhiteSpace(DeviceName))
                dlgViewer.DeviceName = DeviceName;
            if (DeviceNames != null && DeviceNames.Length > 0)
                dlgViewer.DeviceNames = DeviceNames;
            dlgViewer.ShowTaskTypeName = ShowTaskTypeName;
        }

        public Boolean Browse(String headerText) {
            Create();
            // Whitespace-only headers are kept as given; only null or empty text gets the default.
            if (headerText == null || headerText == String.Empty || headerText == "") {
                headerText = "Prohlizeni";
            }
            dlgViewer.HeaderText = headerText;
            dlgViewer.SelectLevel = Constants.EnumSelectLevelType.None;
            // Clears MinLevel after Create, so a MinLevel set by the caller has no effect when
            // browsing.
            dlgViewer.MinLevel = DataNodeBase.EnumType.None;
            bool? result = dlgViewer.ShowDialog();
            // ShowDialog returns null or false when the dialog closes without confirmation, and
            // both count as cancel.
            if (result != true)
                return false;
            return true;
        }

        public Boolean SelectItems(String headerText, Constants.EnumSelectLevelType selectedLevel, ref StorageDataValueInfo[] storageDataValueInfos, ViewerDetailsWPF.EnParams prms = ViewerDetailsWPF.EnParams.None) {
            Create();

            if (String.IsNullOrEmpty(headerText)) {
                headerText = "Vyber polozky (polozek)";
            }
            dlgViewer.HeaderText = headerText;
            // The grid allows many rows when either "many" flag is in the bit mask, and one row
            // otherwise.
            Boolean manyItems = false;
            if ((selectedLevel & Constants.EnumSelectLevelType.PatientMany) != Constants.EnumSelectLevelType.None)
                manyItems = true;
            if ((selectedLevel & Constants.EnumSelectLevelType.DeviceMany) != Constants.EnumSelectLevelType.None)
                manyItems = true;
            dlgViewer.dgViewDetails.SelectionMode = manyItems ? System.Windows.Controls.DataGridSelectionMode.Extended : System.Windows.Controls.DataGridSelectionMode.Single;
            dlgViewer.SelectLevel = selectedLevel;
            dlgViewer.Prms = prms;
            // Patient flags set the lowest level to Level1 and device flags set it to Level3. If
            // both kinds are set, the device check runs last and wins. With neither, the level
            // from Create stays.
            if ((selectedLevel & Constants.EnumSelectLevelType.PatientOne) != Constants.EnumSelectLevelType.None || (selectedLevel & Constants.EnumSelectLevelType.PatientMany) != Constants.EnumSelectLevelType.None)
                dlgViewer.MinLevel = DataNodeBase.EnumType.Level1;
            if ((selectedLevel & Constants.EnumSelectLevelType.DeviceOne) != Constants.EnumSelectLevelType.None || (selectedLevel & Constants.EnumSelectLevelType.DeviceMany) != Constants.EnumSelectLevelType.None)
                dlgViewer.MinLevel = DataNodeBase.EnumType.Level3;

            if (Owner != null) {
                dlgViewer.Owner = Owner;
                dlgViewer.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                // The dialog gets 80 % of the owner's width and 80 % of the working-area height of
                // the screen holding the owner. For example, a 1000-wide owner on a screen with
                // 1040 usable height gives 800 by 832.
                System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(Owner).Handle);
                dlgViewer.Width = 0.8f * Owner.Width;
                dlgViewer.Height = 0.8f * screen.WorkingArea.Height;
            }

            bool? result = dlgViewer.ShowDialog();
            // On cancel the ref array stays as the caller passed it. It is replaced by the
            // dialog's selection only on confirmation.
            if (result != true)
                return false;
            storageDataValueInfos = dlgViewer.DataNodeSelected;
            return true;
        }
    }
}
