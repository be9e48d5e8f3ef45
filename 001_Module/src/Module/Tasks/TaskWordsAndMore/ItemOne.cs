/*
 * A matrix cell type that adds only a parameterless constructor to ItemOneBase.
 */
using System.Windows.Controls;
using FrameworkClasses.Utils;

namespace Module.Tasks.TaskWordsAndMore
{
    public class ItemOne : ItemOneBase
    {
        public ItemOne() : base()
        {
        }
    }
}
