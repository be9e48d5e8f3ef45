using System.Windows;
using UniversalDataV4.Node;
using XUtils.DialogsSimple;

namespace UniversalDataV4.NodeLoadSaveUpdate
{
    /// <summary>
    /// Loads, saves or updates one node while a progress window is shown.
    /// </summary>
    public class LoadSaveUpdateProgress
    {
        public enum EnumActionProcessed { Load, Save, Update }

        public Window Owner { get; set; }

        /// <summary>
        /// Load reads the node's value from the store; Save and Update write it.
        /// </summary>
        public void LoadSaveUpdate(EnumActionProcessed action, DataNodeBase dataNode, string header, string name, int items)
        {
            IUseProgressActivity progress = new UseProgressActivity(Owner, header, name, false);
            progress.Items(items);
            progress.Start();
            try
            {
                if (action == EnumActionProcessed.Load) { dataNode.Load(); }
                else { dataNode.Update(); }
                progress.ItemActual((uint)items);
            }
            finally { progress.Hide(); }
        }
    }
}
