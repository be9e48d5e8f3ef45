/*
 * Shows graph items in an editable grid; closing only hides the window and clears the shared flag
 * in UtilsSimpleGraph, so the same instance can be reopened.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace XUtils.Graph.VersionV1
{
    /// <summary>
    /// DlgShowSet.xaml 的交互逻辑
    /// </summary>
    public partial class DlgShowSet : Window
    {
        public DlgShowSet()
        {
            InitializeComponent();
        }

        private void WindowOnLoaded(object sender, RoutedEventArgs e)
        {
            // Columns must come from the XAML.
            grid.AutoGenerateColumns = false;
            grid.CanUserAddRows = false;
        }

        public void Init(ObservableCollection<UtilsSimpleGraphItem> items)
        {
            grid.ItemsSource = items;
        }

        private void WindowOnClosing(object sender, CancelEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            UtilsSimpleGraph.dlgShowSetVisible = false;
            // Cancelling the close keeps the window alive for later reuse.
            e.Cancel = true;
        }
    }
}
