/*
 * Grid cell type for the mosaic task that adds a per-cell mistake counter, cleared whenever the
 * cell is reset with its base state.
 */
using FrameworkClasses.Utils;
using System.Windows;

namespace Module.Tasks.TaskMosaic
{
    public class ItemOne : ItemOneBase
    {
        public int mistakes;
        //-------------------------------------------
        public override void Reset()
        {
            mistakes = 0;
            base.Reset();
        }
        //-------------------------------------------
    }
}
