/*
 * Asks the user in a text dialog for a new task variant name that is neither blank nor already
 * used.
 */
namespace Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class Utils01
    {
        /// <summary>
        /// Repeats the dialog until the text is non-blank and not found in existed, then returns
        /// it; cancelling returns null. A null list skips the duplicate check. The check uses
        /// List.Contains, which is exact and case-sensitive.
        /// </summary>
        public static string NameForNewTaskVariant(List<string> existed)
        {
            XUtils.DialogsSimple.DlgSimpleTextBox dlgSimpleTextBox = new XUtils.DialogsSimple.DlgSimpleTextBox()
            {
                TextTitle = "Nové zadání",
                TextInfo = "Název nového zadání",
                TextEdit = string.Empty,
                Width = 300
            };
            while (true)
            {
                // Only an explicit false result cancels; a null dialog result goes on to
                // validation.
                if (dlgSimpleTextBox.ShowDialog() == false)
                    return null;
                if (string.IsNullOrWhiteSpace(dlgSimpleTextBox.TextEdit))
                {
                    System.Windows.MessageBox.Show("Zadaný název je neplatný!", "Chybný název nového zadání", System.Windows.MessageBoxButton.OK);
                    continue;
                }
                if (existed != null && existed.Contains(dlgSimpleTextBox.TextEdit))
                {
                    System.Windows.MessageBox.Show("Zadaný název je již použit!", "Chybný název nového zadání", System.Windows.MessageBoxButton.OK);
                    continue;
                }
                break;
            }
            return dlgSimpleTextBox.TextEdit;
        }
    }
}
