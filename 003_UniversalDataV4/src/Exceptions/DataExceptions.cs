using System.Windows;

namespace UniversalDataV4.Exceptions
{
    /// <summary>
    /// Error reports of the data classes
    /// </summary>
    public static class DataExceptions
    {
        /// <summary>
        /// Shows the error in a dialog
        /// </summary>
        public static void MessageDialog(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
