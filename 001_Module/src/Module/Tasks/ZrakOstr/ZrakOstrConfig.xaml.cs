/*
 * A WPF user control that edits one ZrakOstrSetup: ClassesToDlg takes the setup from the passed
 * list and makes it the DataContext. SetValues fills the combo box from the setup's control type,
 * and GetValues writes the selection back, so ClassesToDlg must run first.
 */
using System.Reflection;
using System.Windows.Controls;
using System.Collections.Generic;
using XUtils.DialogsSimple;
using System.Windows;
using XUtils.Others;
using static XUtils.Delegates.DelegatesUniversal;
using XUtils.Controls;
using XUtils;
using XUtils.Collections;
using FrameworkClasses.Common;
using System.Runtime.CompilerServices;

namespace Module.Tasks.ZrakOstr {
    /// <summary>
    /// Interaction logic for ZrakOstrConfig.xaml
    /// </summary>
    public partial class ZrakOstrConfig : UserControl, ITabControlItemInfoUserControl {
        private ZrakOstrSetup setupTask;

        public ZrakOstrConfig() {
            InitializeComponent();
        }

        void ItemLoaded(object sender, RoutedEventArgs e) {
            // Applies translated texts from the "ZrakOstr" group to the control that raised the
            // event.
            LanguagesTexts.texts.ToControl((FrameworkElement)(Control)sender, "ZrakOstr", null);
        }

        public void ClassesToDlg(List<object> objs) {
            try {
                setupTask = ClassUtils01.GetClassFromList<ZrakOstrSetup>(objs, 0);
            } catch {
                // Any lookup exception is swallowed, leaving the control bound to no setup.
                setupTask = null;
            }

            DataContext = setupTask;
        }

        public void SetValues() {
            // Each item's caption is looked up under "ControlUpType" plus the enum member name; a
            // member named X uses key "ControlUpTypeX".
            ItemToFromControl.ToComboBoxEnum<ZrakOstrSetup.EnControlUpType>(cbCtrlType, setupTask.ControlTypeUpLeft, (ZrakOstrSetup.EnControlUpType strKey) => {
                return FrameworkClasses.Common.FrameworkCommon.GetText("ControlUpType" + strKey.ToString(), "ZrakOstr");
            });
        }

        public void GetValues() {
            setupTask.ControlTypeUpLeft = ItemToFromControl.FromComboBoxAny<ZrakOstrSetup.EnControlUpType>(cbCtrlType);
        }
    }
}
