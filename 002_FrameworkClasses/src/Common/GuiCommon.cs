using System;

namespace FrameworkClasses.Common
{

    //vlastni obsah framesetu
    [Flags]
    public enum EnumGUIItem
    {
        None = 0,
        Grid = 0x01,
        GridSplitter = 0x02,
        Canvas = 0x04,
        ViewPort3D = 0x08,
        ControlUser = 0x10,
        StackPanel = 0x20
    }

    [Flags]
    public enum EnumGUIItemsParams
    {
        None = 0,
        /// <summary>
        /// Event pro update ve vlákně pro update MouseAction - pixel position
        /// </summary>
        LayoutUpdated = 0x01
    }
}
