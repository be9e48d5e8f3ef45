/*
 * Builds a tree view of the store from DataNodeRoot and shows it in a modal window. Each item gets
 * a placeholder child so that it shows an expander. On its first expansion the placeholder is
 * replaced by items for the node's children, so the store is read one level at a time, and only as
 * the user opens nodes.
 */
using System.Windows;
using System.Windows.Controls;
using UniversalDataV4.Node;

namespace UniversalStorageV4.Viewer
{
    /// <summary>
    /// Window with the tree of the store; a node's children are read when it is expanded.
    /// </summary>
    public class ViewerTree
    {
        public DataNodeBase DataNodeRoot { get; set; }

        public void ShowStructure()
        {
            TreeView tree = new TreeView();
            if (DataNodeRoot != null) { tree.Items.Add(NewItem(DataNodeRoot)); }
            new Window() { Title = "Struktura úložiště", Width = 500, Height = 600, Content = tree }.ShowDialog();
        }

        static TreeViewItem NewItem(DataNodeBase node)
        {
            // A node without a value shows "..." after its type instead of its name and date.
            TreeViewItem item = new TreeViewItem() { Header = "[" + node.Type + "] " + (node.Value == null ? "..." : node.Value.Name + "  " + node.Value.DateTime.ToString(Constants.DateFormat)) };
            item.Items.Add("...");
            bool read = false;
            item.Expanded += (sender, e) =>
            {
                // Expanded bubbles up from nested items, so the source check stops a child's
                // expansion from refilling this item. The flag makes the children be read only
                // once.
                if (read || e.OriginalSource != item) { return; }
                read = true;
                item.Items.Clear();
                foreach (DataNodeBase child in node.GetChildren()) { item.Items.Add(NewItem(child)); }
            };
            return item;
        }
    }
}
