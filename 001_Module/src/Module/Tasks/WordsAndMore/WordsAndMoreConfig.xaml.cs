/*
 * Config tab whose working action opens a task text file in the shell's default program. The
 * clicked button's Tag names the file, so a tag of Words opens Words.txt from the task's data
 * folder. ClassesToDlg must run first to pick the framework interface out of the passed objects,
 * and GetValues and SetValues do nothing.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using FrameworkClasses.Common;
using XUtils.DialogsSimple;

namespace Module.Tasks.WordsAndMore
{
    /// <summary>
    /// Interaction logic for WordsAndMoreConfig.xaml
    /// </summary>
    public partial class WordsAndMoreConfig : UserControl, ITabControlItemInfoUserControl
    {
        private IFrameworkTask iFrameworkTask;

        public void ClassesToDlg(List<object> objs)
        {
            // Any failure of the lookup leaves the field null instead of throwing.
            try { iFrameworkTask = XUtils.Others.ClassUtils01.GetClassFromList<IFrameworkTask>(objs); } catch { iFrameworkTask = null; }
        }
        public void GetValues()
        {
        }

        public void SetValues()
        {
        }

        public WordsAndMoreConfig()
        {
            InitializeComponent();
        }

        private void ButtonFileOpenOnClick(object sender, RoutedEventArgs e)
        {
            string textTag = (string)((Button)sender).Tag;
            // The path is made absolute, and UseShellExecute lets the system open the .txt file
            // with its associated program.
            Process.Start(new ProcessStartInfo(Path.GetFullPath(iFrameworkTask.ServerAppDataFiles.GetTotalStringPathAndFileName(iFrameworkTask.GetDataPathFile(FrameworkConstants.EnumDataPathType.ProgDataTask, string.Empty, "WordsAndMore"), textTag + ".txt"))) { UseShellExecute = true });
        }
    }
}
