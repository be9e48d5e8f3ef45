/*
 * Wraps a tree of storage nodes (patients, visits, measures and device data) behind selection,
 * load, save and search calls for a host application. Open must run first: it sets the setup file
 * paths, loads both setup records and builds the root node from the data directory. Selection goes
 * through the lazily created ViewerDetails dialog, and the chosen patient is kept in two public
 * fields that later saves and name lookups read. Saves walk from a patient or measure node down to
 * a Measure node and add one new child per device. Searches run as a depth-first iterator whose
 * settings live in fields that SetLINQParams writes and every enumeration shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using UniversalDataV4;
using UniversalDataV4.Constants;
using UniversalDataV4.InfGroups;
using UniversalDataV4.Node;
using UniversalDataV4.NodeLoadSaveUpdate;
using UniversalDataV4.NodeMemory;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using UniversalStorageV4.Viewer;
using XUtils.DialogsSimple;
using XUtils.DirsAndFiles;
using XUtils.Setup;
using XUtilsUniStore;

namespace UniversalStorageV4.Main
{
    public class StorageMain : IEnumerable
    {
        #region --- class (module) variables ------------------------------------------------------

        /// <summary>
        /// Both setup wrappers get their FilePath only in Open, so until then SetupSave does
        /// nothing.
        /// </summary>
        private SetupWrapper<SetupGlobal> setupGlobal = new SetupWrapper<SetupGlobal>(true)
        { FileName = "StorageSetupGlobal", LocationType = SpecialDirs.EnumLocationType.Apps };
        private SetupWrapper<SetupExport> setupExportImport = new SetupWrapper<SetupExport>(true)
        { FileName = "StorageSetupExport", LocationType = SpecialDirs.EnumLocationType.Apps };
        public SetupGlobal SetupGlobal => setupGlobal.Items;
        public SetupExport SetupExportImport => setupExportImport.Items;
        /// <summary>
        /// Saves both setup records together; the empty-path check on the global wrapper also
        /// stands for the export wrapper, because Open assigns both paths in one statement.
        /// </summary>
        public void SetupSave()
        {
            if (string.IsNullOrEmpty(setupGlobal.FilePath))
            { return; }

            setupGlobal.Save();
            setupExportImport.Save();
        }

        /// <summary>
        /// Write-only; the value is read only when Configure creates a new MainWindow, so changing
        /// it does not affect a window that is already open.
        /// </summary>
        public MainWindow.EnumLockItem LockItems { set { lockItems = value; } }

        public string PathData { get; set; }
        public string PathSetup { get; set; }

        /// <summary>
        /// Default lock set used when Configure runs before any LockItems assignment.
        /// </summary>
        MainWindow.EnumLockItem lockItems = MainWindow.EnumLockItem.MainLocation | MainWindow.EnumLockItem.XmlMainNodeType;

        string deviceName = string.Empty;
        /// <summary>
        /// The setter pushes the value to the viewer only if the viewer already exists; if it
        /// doesn't, the ViewerDetails getter copies the stored value when it creates the viewer.
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                deviceName = value;
                if (viewerDetails != null)
                { viewerDetails.DeviceName = value; }
            }
        }

        DataNodeBase.EnumType minLevel;
        /// <summary>
        /// Same forwarding pattern as DeviceName; SelectPatient relies on it to narrow the viewer's
        /// level for one selection and then restore it.
        /// </summary>
        public DataNodeBase.EnumType MinLevel
        {
            get { return minLevel; }
            set
            {
                minLevel = value;
                if (viewerDetails != null)
                {
                    viewerDetails.MinLevel = value;
                }
            }
        }

        /// <summary>
        /// Both setters go through the ViewerDetails property, so assigning either one creates the
        /// viewer if it does not exist yet.
        /// </summary>
        public string DoctorActual { set { ViewerDetails.DoctorActual = value; } }
        public bool ShowTaskTypeName { set { ViewerDetails.ShowTaskTypeName = value; } }

        /// <summary>
        /// Stays null until Open runs with the setup version set to Version4; every search and save
        /// that touches DataNodeRoot depends on that.
        /// </summary>
        DataNodeBase dataNodeRoot;
        public DataNodeBase DataNodeRoot { get { return dataNodeRoot; } }

        Dictionary<string, DataNodeBase> profileName2dataNodeRoot = new Dictionary<string, DataNodeBase>();

        public MainWindow MainWindow { get; set; }

        ViewerDetails viewerDetails;
        ViewerTree viewerTree;
        DataNodeBase.EnumType maxLevel;

        /// <summary>
        /// Shared "current patient" state: SelectPatient, SelectData and SaveWithProgress write it,
        /// and SaveToActualPatient and GetActualPatientName read it.
        /// </summary>
        public StorageDataValueInfo actualPatientStorageInfo;
        public DataValueInfoPatient actualPatientDataValue;

        /// <summary>
        /// Values 1 and 2 act as independent bits and are tested with HasFlag, so NoNote and
        /// NoIdent can be combined.
        /// </summary>
        public enum EnParams { None = 0, NoNote = 1, NoIdent = 2 }

        #endregion

        #region --- Open - Close - Browse - Configure ----------------------------------------------

        public StorageMain() { }
        /// <summary>
        /// Order matters: the setup is loaded before the data directory is resolved, because the
        /// setup can replace the directory and add a subfolder. Example: PathData empty,
        /// xmlDatabaseDir empty and xmlDefaultSubDir true give the default folder name with the
        /// subfolder appended.
        /// </summary>
        public void Open()
        {
            setupGlobal.FilePath = setupExportImport.FilePath = Path.Combine(PathSetup, "UniversalStorage");
            setupGlobal.LoadOrCreate();
            setupExportImport.LoadOrCreate();

            string xmlDirectory = Path.Combine(string.IsNullOrWhiteSpace(PathData) ? "USDataDefault" : PathData);
            if (!string.IsNullOrWhiteSpace(setupGlobal.Items.xmlDatabaseDir))
            { xmlDirectory = setupGlobal.Items.xmlDatabaseDir; }

            if (setupGlobal.Items.xmlDefaultSubDir) { xmlDirectory = Path.Combine(xmlDirectory, "UniversalStotage"); }

            // For any other storage version no root is assigned, so dataNodeRoot keeps its
            // previous value (null on the first call).
            if (setupGlobal.Items.version == Constants.EnumStorageVersion.Version4)
            { dataNodeRoot = new UniversalXmlV4.Node.DataNodeXmlRoot(xmlDirectory); }
        }

        public void Close()
        {
        }

        public void Browse() { ViewerDetails.Browse(string.Empty); }

        /// <summary>
        /// Reuses the open configuration window; the Closing handler clears the reference so the
        /// next call builds a fresh window, because a closed WPF window cannot be shown again.
        /// </summary>
        public void Configure()
        {
            if (MainWindow == null)
            {
                MainWindow = new MainWindow(this, lockItems);
                MainWindow.Title = "UniversalStorage - Configuration";
                MainWindow.Closing += (sender, e) => { MainWindow = null; };
            }

            MainWindow.ShowDialog();
        }

        /// <summary>
        /// ViewerDetails is created lazily and copies the levels and device name once. DeviceName
        /// and MinLevel forward later changes; the root is handed on at each use.
        /// </summary>
        public ViewerDetails ViewerDetails
        {
            get
            {
                if (viewerDetails == null)
                {
                    viewerDetails = new ViewerDetails();
                    viewerDetails.setupGlobal = setupGlobal;
                    viewerDetails.MaxLevel = maxLevel;
                    viewerDetails.MinLevel = minLevel;
                    viewerDetails.DeviceName = deviceName;
                }
                viewerDetails.DataNodeRoot = DataNodeRoot;

                return viewerDetails;
            }
        }

        /// <summary>
        /// The tree viewer gets the root only when it is first created, so it keeps the root that
        /// existed at that moment even if Open later replaces it.
        /// </summary>
        public void ShowTreeStructure()
        {
            if (viewerTree == null)
            {
                viewerTree = new ViewerTree();
                viewerTree.DataNodeRoot = DataNodeRoot;
            }

            viewerTree.ShowStructure();
        }
        #endregion



        public Window Owner { get; set; }

        /// <summary>
        /// MinLevel is switched to Patient only for the duration of the dialog and restored in
        /// finally, so the viewer's previous level returns even if the selection throws.
        /// </summary>
        public void SelectPatient()
        {
            DataNodeBase.EnumType minLevelLocal = MinLevel; MinLevel = DataNodeBase.EnumType.Patient;
            try
            {
                StorageDataValueInfo[] storageDataValueInfos = null;
                ViewerDetails.Owner = Owner;
                if (ViewerDetails.SelectItems(null, Constants.EnumSelectLevelType.PatientOne, ref storageDataValueInfos))
                {
                    // With PatientOne selection the first entry is the chosen patient; the current
                    // patient is changed only when the dialog reports success.
                    actualPatientStorageInfo = storageDataValueInfos[0];
                    actualPatientDataValue = (DataValueInfoPatient)actualPatientStorageInfo.value.dataValue;
                }
            }
            finally
            {
                MinLevel = minLevelLocal;
            }
        }

        /// <summary>
        /// Returns null when the dialog is cancelled or when the selection does not sit under a
        /// patient node.
        /// </summary>
        public DataValueInfoDevice[] SelectData(string infoText = null, bool multiple = false, UniversalStorageV4.Viewer.ViewerDetailsWPF.EnParams prms = UniversalStorageV4.Viewer.ViewerDetailsWPF.EnParams.None)
        {
            StorageDataValueInfo[] storageInfos = null;
            ViewerDetails.Owner = Owner;
            if (ViewerDetails.SelectItems(infoText, multiple ? Constants.EnumSelectLevelType.DeviceMany : Constants.EnumSelectLevelType.DeviceOne, ref storageInfos, prms) == false)
            {
                return null;
            }

            // The patient is taken only from the first selected item's path, so with multiple
            // selection every item is reported under that one patient.
            StorageDataValue pathNdTtmp = storageInfos[0].GetPathNodeType(DataNodeBase.EnumType.Patient);
            actualPatientStorageInfo = new StorageDataValueInfo(pathNdTtmp);

            try { actualPatientDataValue = (DataValueInfoPatient)actualPatientStorageInfo.value.dataValue; }
            catch
            {
                MessageBox.Show("Byl vybrán nesprávný typ / formát dat.", "!!! Nespravný výběr dat");
                return null;
            }

            List<DataValueInfoDevice> actualDeviceDataValues = new List<DataValueInfoDevice>();
            foreach (StorageDataValueInfo tmpSt in storageInfos)
            {
                // Each item is loaded before its value is cast, so the returned device objects
                // carry their stored contents, not just the tree entry.
                tmpSt.Load();
                actualDeviceDataValues.Add((DataValueInfoDevice)tmpSt.value.dataValue);
            }

            return actualDeviceDataValues.ToArray();
        }

        /// <summary>
        /// With a current patient, the device goes straight into that patient's tree; otherwise the
        /// Ok answer in the dialog leads to SaveWithProgress with a null node, which opens the
        /// patient picker.
        /// </summary>
        public bool SaveToActualPatient(DataValueInfoDevice device, string infoText = null)
        {
            if ((actualPatientStorageInfo != null) && (actualPatientStorageInfo.value != null))
            {
                return SaveWithProgress(infoText, actualPatientStorageInfo.value.dataNode, device);
            }
            else
            {
                return DlgLocal(infoText, "Dosud nebyl vybran pacient pro ulození dat!\nData tedy zatím nejsou uložena!\n\nAno - Nyní vybrat pacienta a data uložit\nNe - Data nyni neukladat (možná později)", XUtils.DialogsSimple.DlgSimpleText.EnumButtons.OkCancel) == XUtils.DialogsSimple.DlgSimpleText.EnumButtons.Ok
                    ? SaveWithProgress(infoText, null, device)
                    : false;
            }
        }

        public DataNodeBase CreatePatient(string nameFirst, string nameLast, string ident)
        {
            return CreatePatient(nameFirst, nameLast, ident, string.Empty);
        }

        /// <summary>
        /// Builds the patient value with a Basic info group holding first name, last name and ident
        /// as string items, and then hands it to the overload that adds the doctor and the tree
        /// nodes.
        /// </summary>
        public DataNodeBase CreatePatient(string nameFirst, string nameLast, string ident, string nameDoctor)
        {
            DataValueInfoPatient infoPatient = new DataValueInfoPatient("Patient") { DateTime = DateTime.Now };
            InfoGroup infG = infoPatient.InfoGroups.Add(UniversalDataV4.Constants.ConstantItems.Patient.InfoGroups.Basic);
            ((DataValuePrimitiveString)infG.Items.GetOrCreate<DataValuePrimitiveString>(UniversalDataV4.Constants.ConstantItems.Patient.InfoGroups.BasicItems.NameFirst)).Value = nameFirst;
            ((DataValuePrimitiveString)infG.Items.GetOrCreate<DataValuePrimitiveString>(UniversalDataV4.Constants.ConstantItems.Patient.InfoGroups.BasicItems.NameLast)).Value = nameLast;
            ((DataValuePrimitiveString)infG.Items.GetOrCreate<DataValuePrimitiveString>(UniversalDataV4.Constants.ConstantItems.Patient.InfoGroups.BasicItems.Ident)).Value = ident;

            return CreatePatient(infoPatient, nameDoctor);
        }

        /// <summary>
        /// The Doctor group always gets a one-element name list, even when nameDoctor is empty, as
        /// it is from the three-argument overload.
        /// </summary>
        public DataNodeBase CreatePatient(DataValueInfoPatient infoPatient, string nameDoctor)
        {
            infoPatient.InfoGroups.Add(UniversalDataV4.Constants.ConstantItems.Patient.InfoGroups.Doctor).Items.Add(new DataValueListString(
                 UniversalDataV4.Constants.ConstantItems.Patient.InfoGroups.DoctorItems.Names, new string[] { nameDoctor }));

            // Each AddChild is applied to the result of the previous call, so the patient gets one
            // Visit and that Visit one Measure.
            return DataNodeRoot.AddChild(infoPatient)
                .AddChild(new DataValueInfoVisit("Visit"))
                .AddChild(new DataValueInfoMeasure("Measure"));
        }

        /// <summary>
        /// Matching rules: an empty first or last name matches any value, a blank ident skips the
        /// ident test, and a non-blank ident rejects patients whose stored ident is blank or
        /// different. Example: ("Jan", "", "", true) returns only the first patient whose first
        /// name is "Jan". No match gives null, not an empty array.
        /// </summary>
        public StorageDataValueInfo[] GetPetients(string nameFirstIn, string nameLastIn, string identIn, bool onlyFirst)
        {
            StorageDataValueInfo[] storageINfos = null;
            // Searches only Patient nodes with no name filter and without loading their data; the
            // checks below read the patient values found in the tree.
            storageINfos = SearchByLINQ(DataNodeRoot, DataNodeBase.EnumType.Patient, null, EnumSearchByLINQParams.None);
            if ((storageINfos == null) || (storageINfos.Length == 0)) { return null; }

            List<StorageDataValueInfo> list = new List<StorageDataValueInfo>();
            foreach (StorageDataValueInfo tmpNdPat in storageINfos)
            {
                InfoGroup infGr = ((DataValueInfoPatient)tmpNdPat.value.dataValue).InfoGroups.GetOrCreate(UniversalDataV4.Constants.ConstantItems.Patient.InfoGroups.Basic);
                string nameFirst = UniversalDataV4.Opravy.GetNameFirst(infGr);
                string nameLast = UniversalDataV4.Opravy.GetNameLast(infGr);
                if ((string.IsNullOrEmpty(nameFirstIn) || nameFirst == nameFirstIn) && (string.IsNullOrEmpty(nameLastIn) || nameLast == nameLastIn))
                {
                    if (!string.IsNullOrWhiteSpace(identIn))
                    {
                        string ident = infGr.Items.Get<DataValuePrimitiveString>(UniversalDataV4.Constants.ConstantItems.Patient.InfoGroups.BasicItems.Ident).Value;
                        if (string.IsNullOrWhiteSpace(ident) || identIn != ident) { continue; }
                    }

                    list.Add(tmpNdPat);
                    if (onlyFirst) { break; }
                }
            }

            return list.Count == 0 ? null : list.ToArray();
        }

        /// <summary>
        /// Selection happens first; only the items whose node value is an info item go through the
        /// progress loader, and every item then gets its dataValue replaced with the node's current
        /// value.
        /// </summary>
        public bool LoadWithProgress(string headerText, Constants.EnumSelectLevelType levelToSelect, ref StorageDataValueInfo[] storageDataValueInfos)
        {
            if (string.IsNullOrEmpty(headerText)) { headerText = "Nacteni polozky / polozek"; }
            ViewerDetails.Owner = Owner;
            if (ViewerDetails.SelectItems(headerText, levelToSelect, ref storageDataValueInfos) == false)
            {
                return false;
            }

            LoadSaveUpdateProgress loadSaveUpdateProgress = new LoadSaveUpdateProgress();
            foreach (StorageDataValueInfo rr in storageDataValueInfos)
            {
                if (rr.value.dataNode.Value.IsInfoItem)
                {
                    loadSaveUpdateProgress.LoadSaveUpdate(LoadSaveUpdateProgress.EnumActionProcessed.Load, rr.value.dataNode, headerText, rr.value.dataValue.Name, rr.value.dataNode.Items);
                }

                rr.value.dataValue = rr.value.dataNode.Value;
            }

            return storageDataValueInfos == null || storageDataValueInfos.Length == 0 ? false : true;
        }

        public bool SaveWithProgress(string headerText, DataNodeBase dataNodePatient, DataValueInfoDevice device, EnParams prms = EnParams.None)
        {
            return SaveWithProgress(headerText, ref dataNodePatient, device, prms);
        }

        /// <summary>
        /// When no node is passed, the patient picked in the dialog is written back through ref and
        /// into the current-patient fields, so a caller saving several devices in a loop is asked
        /// only once.
        /// </summary>
        public bool SaveWithProgress(string headerText, ref DataNodeBase dataNodePatient, DataValueInfoDevice device, EnParams prms)
        {
            if (dataNodePatient == null)
            {
                StorageDataValueInfo[] storageDataValueInfos = null;
                ViewerDetails.Owner = Owner;

                ViewerDetailsWPF.EnParams e = ViewerDetailsWPF.EnParams.None;
                // Only NoIdent is passed on to the viewer; NoNote is used further down to skip the
                // comment dialog.
                if (prms.HasFlag(EnParams.NoIdent))
                { e |= ViewerDetailsWPF.EnParams.NoIdent; }

                if (ViewerDetails.SelectItems(headerText, Constants.EnumSelectLevelType.PatientOne, ref storageDataValueInfos, e) == false)
                {
                    return false;
                }
                dataNodePatient = storageDataValueInfos[0].value.dataNode;
                actualPatientStorageInfo = storageDataValueInfos[0];
                actualPatientDataValue = (DataValueInfoPatient)storageDataValueInfos[0].value.dataValue;
            }

            // The code walks down through the first child at each level until it reaches the
            // Measure node, where the viewer lists records; CreatePatient builds that chain and
            // returns its Measure node.
            DataNodeBase tmp = dataNodePatient;
            while (tmp.Type != DataNodeBase.EnumType.Measure)
            { tmp = tmp.GetChildren()[0]; }

            // The device data always goes into a new child of that measure, created with creation
            // ticks, so repeated saves add entries next to each other instead of replacing an
            // earlier one.
            DataNodeBase nd = tmp.CreateChild(DataNodeBase.EnumAddChildType.WithCreateTicks);
            nd.Value = device;
            // The memory node is built from the device, and its items are what the progress loader
            // writes under the new child.
            DataNodeMemory memoryNode = new DataNodeMemory(device);

            // Doplnit poziamku   -   nepovinny udaj k datum a ceasume
            if (!prms.HasFlag(EnParams.NoNote))
            {
                // Lets the user attach a comment to the device value before it is saved, so the
                // comment is stored with the data.
                Dlgs01.CommentToInfoItem(Owner, XUtils.DialogsSimple.Utils01.EnumToWhat.ForControlCenter, device, Dlgs01.EnumDlgToWhat.CommentSaveData);
            }

            LoadSaveUpdateProgress loadSaveUpdateProgress = new LoadSaveUpdateProgress() { Owner = Owner };
            loadSaveUpdateProgress.LoadSaveUpdate(LoadSaveUpdateProgress.EnumActionProcessed.Save, nd, headerText, nd.Value.Name, memoryNode.Items);

            return true;
        }

        /// <summary>
        /// Saves the node's own items again through the progress loader and reports true once that
        /// call returns.
        /// </summary>
        public bool UpdateWithProgress(string headerText, DataNodeBase dataNode)
        {
            if (string.IsNullOrEmpty(headerText)) { headerText = "Aktualizace polozky / polozek"; }

            LoadSaveUpdateProgress loadSaveUpdateProgress = new LoadSaveUpdateProgress() { Owner = Owner };
            loadSaveUpdateProgress.LoadSaveUpdate(LoadSaveUpdateProgress.EnumActionProcessed.Update, dataNode, headerText, dataNode.Value.Name, dataNode.Items);

            return true;
        }

        public bool SaveWithProgressDevice(DataValueInfoDevice dataValueInfoDevice, EnParams prms = EnParams.None)
        {
            bool b = SaveWithProgressDevice(dataValueInfoDevice, null, null, null, null, prms);
            return b;
        }

        public bool SaveWithProgressDevice(DataValueInfoDevice dataValueInfoDevice, string headerText, EnParams prms = EnParams.None)
        {
            bool b = SaveWithProgressDevice(dataValueInfoDevice, headerText, null, null, null, prms);
            return b;
        }

        /// <summary>
        /// Wraps one device in an array so single and batch saves share the same patient lookup and
        /// dialogs.
        /// </summary>
        public bool SaveWithProgressDevice(DataValueInfoDevice dataValueInfoDevice, string headerText, string nameFirst, string nameLast, string ident, EnParams prms = EnParams.None)
        {
            bool b = SaveWithProgressDevices(new DataValueInfoDevice[] { dataValueInfoDevice }, headerText, nameFirst, nameLast, ident, prms);
            return b;
        }

        public bool SaveWithProgressDevices(DataValueInfoDevice[] dataValueInfoDevices, EnParams prms = EnParams.None)
        {
            return SaveWithProgressDevices(dataValueInfoDevices, null, null, null, null, prms);
        }

        public bool SaveWithProgressDevices(DataValueInfoDevice[] dataValueInfoDevices, string headerText, EnParams prms = EnParams.None)
        {
            return SaveWithProgressDevices(dataValueInfoDevices, headerText, null, null, null, prms);
        }

        /// <summary>
        /// Patient lookup runs only when both names are non-null; ident is optional. If the user
        /// declines a dialog or no patient matches, dataNodePatient stays null and SaveWithProgress
        /// asks for a patient manually.
        /// </summary>
        public bool SaveWithProgressDevices(DataValueInfoDevice[] dataValueInfoDevices, string headerText, string nameFirst, string nameLast, string ident, EnParams prms = EnParams.None)
        {
            DataNodeBase dataNodePatient = null;
            if (nameFirst != null && nameLast != null)
            {
                StorageDataValueInfo[] storageDataValueInfos = GetPetients(nameFirst, nameLast, ident, true);
                if (storageDataValueInfos != null && storageDataValueInfos.Length > 0)
                {
                    if (DlgLocal(headerText, "Uložit automaticky pod tohoto pacienta!\n'" + nameFirst + " " + nameLast + (string.IsNullOrWhiteSpace(ident) ? "" : "   /   " + ident) + "'\n\nYes/Ano - Uložit automaticky\nNo/Ne - Uložím manuálně", XUtils.DialogsSimple.DlgSimpleText.EnumButtons.OkCancel) == XUtils.DialogsSimple.DlgSimpleText.EnumButtons.Ok)
                    {
                        dataNodePatient = storageDataValueInfos[0].value.dataNode;
                    }
                }
                else
                {
                    if (DlgLocal(headerText, "Zatím není záznam pro tohoto pacienta!\n'" + nameFirst + " " + nameLast + (string.IsNullOrWhiteSpace(ident) ? "" : "   /   " + ident) + "'\n\nYes/Ano - Vytvořit záznam a uložit automaticky\nNo/Ne - Vytvořím záznam a uložím manuálně", XUtils.DialogsSimple.DlgSimpleText.EnumButtons.OkCancel) == XUtils.DialogsSimple.DlgSimpleText.EnumButtons.Ok)
                    {
                        // The new patient gets the viewer's current doctor; CreatePatient returns
                        // the Measure node, which SaveWithProgress accepts because its downward
                        // walk stops immediately on a Measure.
                        dataNodePatient = CreatePatient(nameFirst, nameLast, ident, ViewerDetails.DoctorActual);
                    }
                }
            }

            // dataNodePatient is passed by ref, so a patient picked while saving the first device
            // is reused for the rest.
            foreach (DataValueInfoDevice tmpDt in dataValueInfoDevices)
            {
                if (SaveWithProgress(headerText, ref dataNodePatient, tmpDt, prms) == false)
                {
                    // A failed device is reported in a dialog and the loop moves on; the method
                    // itself returns true regardless.
                    DlgLocal(headerText, "Data s názvem '" + tmpDt.Name + "'\nse nepodařilo uložit!", XUtils.DialogsSimple.DlgSimpleText.EnumButtons.Ok);
                }
            }

            return true;
        }

        /// <summary>
        /// onlyOne defaults to true, which selects through DeviceOne; false allows a DeviceMany
        /// selection.
        /// </summary>
        public bool LoadWithProgressDevices(ref DataValueInfoDevice[] dataValueInfoDevices) { return LoadWithProgressDevices(ref dataValueInfoDevices, true); }
        public bool LoadWithProgressDevices(ref DataValueInfoDevice[] dataValueInfoDevices, bool oblyOne) { return LoadWithProgressDevices(ref dataValueInfoDevices, oblyOne, null); }
        public bool LoadWithProgressDevices(ref DataValueInfoDevice[] dataValueInfoDevices, bool onlyOne, string headerText)
        {
            StorageDataValueInfo[] storageDataValueInfos = null;
            if (LoadWithProgressAny(ref storageDataValueInfos, onlyOne ? Constants.EnumSelectLevelType.DeviceOne : Constants.EnumSelectLevelType.DeviceMany, headerText) == false) { return false; }
            if (storageDataValueInfos == null || storageDataValueInfos.Length == 0) { return false; }

            List<DataValueInfoDevice> list = new List<DataValueInfoDevice>();
            foreach (StorageDataValueInfo hhh in storageDataValueInfos)
            {
                // Every selected value is cast to a device, so the selection levels used here are
                // the device levels chosen above.
                list.Add((DataValueInfoDevice)hhh.value.dataValue);
            }

            dataValueInfoDevices = list.ToArray();
            return true;
        }

        public bool LoadWithProgressAny(ref StorageDataValueInfo[] storageDataValueInfos, Constants.EnumSelectLevelType levelToSelect, string headerText)
        {
            return LoadWithProgress(headerText, levelToSelect, ref storageDataValueInfos);
        }

        /// <summary>
        /// Falls back to a fixed header when textHeader is blank, sizes the dialog against the
        /// owner window and returns the button the user chose.
        /// </summary>
        DlgSimpleText.EnumButtons DlgLocal(string textHeader, string textMain, DlgSimpleText.EnumButtons buttons = DlgSimpleText.EnumButtons.OkCancel)
        {
            DlgSimpleText dlg = new DlgSimpleText() { TextDailog = string.IsNullOrWhiteSpace(textHeader) ? "Ukládání dat" : textHeader, TextMain = textMain, Buttons = buttons, Owner = Owner };
            Utils01.SetDialogSizeToOwner(Owner, dlg.DlgWindow, 50, 50);
            dlg.ShowDailog();

            return dlg.Result;
        }

        /// <summary>
        /// Returns "---" when no patient is current or when reading the Basic group throws.
        /// </summary>
        public string GetActualPatientName()
        {
            if (actualPatientDataValue == null) { return "---"; }
            try
            {
                InfoGroup infGr = actualPatientDataValue.InfoGroups.Get(UniversalDataV4.Constants.ConstantItems.Patient.InfoGroups.Basic);
                return UniversalDataV4.Opravy.GetNameFirst(infGr) + " " + UniversalDataV4.Opravy.GetNameLast(infGr);
            }
            catch
            { return "---"; }
        }

        public void BackUp(string backupDirectory)
        {
        }

        public void Restore(string backupDirectory)
        {
        }

        /// <summary>
        /// Needs a single device-level selection; its node is then passed on to ExportExternal
        /// together with the chosen directory.
        /// </summary>
        public bool Export(string headerText, string directory)
        {
            if (string.IsNullOrEmpty(directory) || !string.IsNullOrEmpty(setupExportImport.Items.lastExportDir)) { directory = setupExportImport.Items.lastExportDir; }
            if (string.IsNullOrEmpty(directory)) { directory = setupExportImport.Items.lastExportDir; }
            if (string.IsNullOrEmpty(headerText)) { headerText = "Export polozky / polozek"; }

            StorageDataValueInfo[] storageDataValueInfos = null;
            if (ViewerDetails.SelectItems(headerText, Constants.EnumSelectLevelType.DeviceOne, ref storageDataValueInfos) == false)
			{ return false; }

            DataNodeBase dataNodeBase = storageDataValueInfos[0].value.dataNode;

            return ExportExternal(headerText, dataNodeBase, ref directory, null);
        }

        public bool ExportExternal(string headerText, DataNodeBase dataNodeBase, ref string directory, string name)
        {
			return false;
        }

        /// <summary>
        /// Delegates the whole export to the ExportImport helper with this instance and the export
        /// setup record.
        /// </summary>
        public void Export()
        {
            ExportImport.Export.ToTarget(this, string.Empty, SetupExportImport);
        }

        public bool Import(string headerText, string directory)
        {
            if (string.IsNullOrEmpty(directory) || !string.IsNullOrEmpty(setupExportImport.Items.lastImportDir)) { directory = setupExportImport.Items.lastImportDir; }
            if (string.IsNullOrEmpty(directory)) { directory = setupExportImport.Items.lastImportDir; }

            DataNodeBase dataNodeBase = null;
            if (ImportExternal(headerText, directory, ref dataNodeBase) == false) { return false; }
            DataValueInfoDevice deviceDataValue = (DataValueInfoDevice)dataNodeBase.Value;

            // No patient node is passed, so the imported device is saved through the patient
            // picker.
            return SaveWithProgress(headerText, null, deviceDataValue);
        }

        public bool ImportExternal(string headerText, string directory, ref DataNodeBase dataNodeBase)
        {
			return false;
        }
        #region --- IEnumerator ----------------------------------------------------------------

        /// <summary>
        /// Work list of the depth-first search: the front element is taken next, and a node's
        /// children are inserted at the front, which visits a whole subtree before its next
        /// sibling.
        /// </summary>
        private List<DataNodeBase> searchLINQOpenNodes;
        /// <summary>
        /// Counts visited nodes for the progress display; it is reset only when a search marked as
        /// last finishes, so chained searches keep counting.
        /// </summary>
        private int searchLINQNodesCount;

        private IUseProgressActivity iProgressActivity;

        /// <summary>
        /// Inclusive type range of nodes to yield, compared as enum values with High &lt;= type
        /// &lt;= Low; SetLINQParams overwrites all of these fields before each search.
        /// </summary>
        private DataNodeBase.EnumType searchLINQNodeTypeHigh = DataNodeBase.EnumType.Patient;
        private DataNodeBase.EnumType searchLINQNodeTypeLow = DataNodeBase.EnumType.Data;
        private DataNodeBase searchLINQDataNodeStart = null;
        public enum EnumSearchLINQOutputType { StorageDataValueInfo, DataValueExtBase }
        private EnumSearchLINQOutputType searchLINQOutputType = EnumSearchLINQOutputType.StorageDataValueInfo;
        private bool searchLINQLast = true;

        /// <summary>
        /// An iterator: nothing runs until the caller enumerates it, and it reads the shared search
        /// fields at that point, so two enumerations running at the same time would overwrite each
        /// other's work list.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            if (iProgressActivity == null) { iProgressActivity = new XUtils.DialogsSimple.UseProgressActivity(Owner, "Prohledavani uloziste", "Pocet prohledanych polozek", true); }

            if (searchLINQOpenNodes == null) { searchLINQOpenNodes = new List<DataNodeBase>(); }
            else { searchLINQOpenNodes.Clear(); }

            searchLINQOpenNodes.Insert(0, searchLINQDataNodeStart);
            if (iProgressActivity != null) { iProgressActivity.Items(0); }
            iProgressActivity?.Start();

            while (searchLINQOpenNodes.Count > 0)
            {
                searchLINQNodesCount++;
                // A stop request from the progress dialog ends the walk early; the code after the
                // loop still runs, so the dialog is hidden if this is the last search.
                if ((iProgressActivity != null) && (iProgressActivity.StopSignal)) { break; }

                DataNodeBase dataNode = searchLINQOpenNodes[0];
                searchLINQOpenNodes.RemoveAt(0);
                if (iProgressActivity != null) { iProgressActivity.ItemActual((uint)searchLINQNodesCount); }

                if ((dataNode.Type != DataNodeBase.EnumType.Undefined) && (dataNode.Type >= searchLINQNodeTypeHigh) && (dataNode.Type <= searchLINQNodeTypeLow))
                {
                    switch (searchLINQOutputType)
                    {
                        case EnumSearchLINQOutputType.StorageDataValueInfo:
                            // The path is built by climbing parents up to the root, adding the
                            // nearest parent first; GetPathNodeType later looks up ancestors of a
                            // given type in this path.
                            StorageDataValueInfo storageDataValueInfo = new StorageDataValueInfo(dataNode.Value, dataNode);
                            DataNodeBase dataNodeParent = dataNode;
                            while (dataNodeParent.Parent != null)
                            {
                                dataNodeParent = dataNodeParent.Parent;
                                storageDataValueInfo.AddPath(new StorageDataValue(dataNodeParent.Value, dataNodeParent));
                            }

                            yield return storageDataValueInfo;
                            break;

                        case EnumSearchLINQOutputType.DataValueExtBase:
                            break;

                        default:
                            break;
                    }
                }

                // Nodes at the lowest requested type are not expanded. Example: with High and Low
                // both Patient, a Patient node is yielded but its visits are never read; Undefined
                // nodes are neither yielded nor expanded.
                if ((dataNode.Type != DataNodeBase.EnumType.Undefined) && (dataNode.Type < searchLINQNodeTypeLow)) { ExpandNode(dataNode); }
            }

            if (searchLINQLast)
            {
                if (iProgressActivity != null) { iProgressActivity.Hide(); }
                searchLINQNodesCount = 0;
            }
        }

        void ExpandNode(DataNodeBase dataNodeBase)
        {
            // Children go to the front in their own order, so the first child is visited next.
            DataNodeBase[] nodesInLevel = dataNodeBase.GetChildren();
            searchLINQOpenNodes.InsertRange(0, nodesInLevel);
        }

        /// <summary>
        /// Single-type overload: yields only nodes of exactly nodeType.
        /// </summary>
        public StorageMain SetLINQParams(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeType, bool last)
        {
            return SetLINQParams(dataNodeMain, nodeType, nodeType, last);
        }

        /// <summary>
        /// Returns this so the instance can be enumerated directly in a LINQ chain, as SearchByLINQ
        /// does; the output type is reset to StorageDataValueInfo each time.
        /// </summary>
        public StorageMain SetLINQParams(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeTypeHigh, DataNodeBase.EnumType nodeTypeLow, bool last)
        {
            searchLINQNodeTypeHigh = nodeTypeHigh;
            searchLINQNodeTypeLow = nodeTypeLow;
            searchLINQDataNodeStart = dataNodeMain;
            searchLINQOutputType = EnumSearchLINQOutputType.StorageDataValueInfo;
            searchLINQLast = last;
            return this;
        }

        public StorageMain SetLINQOutput(EnumSearchLINQOutputType outputType)
        {
            searchLINQOutputType = outputType;
            return this;
        }

        [Flags]
        public enum EnumSearchByLINQParams { None = 0, LoadData = 1 }

        public StorageDataValueInfo[] SearchByLINQ(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeType,
            Dictionary<DataNodeBase.EnumType, string> dataTypesAndNames, EnumSearchByLINQParams param)
        {
            return SearchByLINQ(dataNodeMain, nodeType, dataTypesAndNames, true, param);
        }

        /// <summary>
        /// last controls whether the progress dialog is hidden and the node counter reset at the
        /// end of this search. With LoadData, each match is loaded and its dataValue refreshed from
        /// the node before it is returned.
        /// </summary>
        public StorageDataValueInfo[] SearchByLINQ(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeType,
            Dictionary<DataNodeBase.EnumType, string> dataTypesAndNames, bool last, EnumSearchByLINQParams param)
        {
            List<StorageDataValueInfo> storageDataValueInfosList = new List<StorageDataValueInfo>();
            foreach (StorageDataValueInfo storageDataValueInfo in
                SetLINQParams(dataNodeMain, nodeType, last).OfType<StorageDataValueInfo>().Where(c => MyWherePredicate(c, dataTypesAndNames)))
            {
                if ((param & EnumSearchByLINQParams.LoadData) != EnumSearchByLINQParams.None)
                {
                    storageDataValueInfo.value.dataNode.Load();
                    storageDataValueInfo.value.dataValue = storageDataValueInfo.value.dataNode.Value;
                }

                storageDataValueInfosList.Add(storageDataValueInfo);
            }

            return storageDataValueInfosList.ToArray();
        }

        /// <summary>
        /// Every entry must match: for each node type in the dictionary, the node of that type (the
        /// item itself or the ancestor in its path) must have exactly that name. Example: {Patient:
        /// "Patient"} keeps items whose patient ancestor is named "Patient". A missing ancestor or
        /// any exception counts as no match, and a null or empty dictionary matches everything.
        /// </summary>
        public bool MyWherePredicate(StorageDataValueInfo c, Dictionary<DataNodeBase.EnumType, string> dataTypesAndNames)
        {
            if ((dataTypesAndNames == null) || dataTypesAndNames.Count == 0)
            { return true; }

            try
            {
                DataNodeBase tmpDataNode = null;
                foreach (DataNodeBase.EnumType tmpNodeType in dataTypesAndNames.Keys)
                {
                    if (c.value.dataNode.Type == tmpNodeType)
                    { tmpDataNode = c.value.dataNode; }
                    else
                    { tmpDataNode = c.GetPathNodeType(tmpNodeType).dataNode; }

                    if (tmpDataNode.Value.Name != dataTypesAndNames[tmpNodeType]) { return false; }
                }
                return true;
            }
            catch { return false; }
        }
        #endregion

    }
}
