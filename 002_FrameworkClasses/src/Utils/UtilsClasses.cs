using System;

namespace FrameworkClasses.Utils
{
    public enum EnumGridVzhled
    {
        None = 0x00,
        Border = 0x01,
        TestLines = 0x02
    }

    /// <summary>
    /// Front and Back are a state held in the low bits, read through StateMask. NoAnimation is an
    /// independent flag above them.
    /// </summary>
    [Flags]
    public enum EnumOrientation
    {
        None = 0x00,
        Front = 0x01,
        Back = 0x02,
        StateMask = 0x03,
        NoAnimation = 0x0100
    }

    public enum EnumActionNext
    {
        Continue = 0,
        Abort
    }

    public enum EnumColors
    {
        BackgroundNormal = 0,
        BackgroundNormalSelect = 1,
        BacgroundActive = 2,
        BackgroundActiveSelect = 3
    }

    // stav prvku - kombinovatelne informace
    [Flags]
    public enum EnuItemStateActual         // skutecny stav prvku z hlediska okoli, ale i z hlediska vnitřnnimu
    {
        Normal = 0x00,

        // basic state
        StateBasic = 0x0001,
        Activated = 0x0001,     // soucast basic states - je skupina activated?
        Hide = 0x0002,

        // ext state
        StateExt = 0x0100,
        Selected = 0x0100
    };

    [Flags]
    public enum EnuItemStatePossible
    {
        None = 0x00,

        Select = 0x01,          // jde kliknout a selectnout
        Action = 0x02,          // jde vznikout akci / udalosti .. např.  doubleclick / reakce
        ALL = 0x03
    };

    [Flags]
    public enum EnumToChange  // jedna / vice se mozna bude menit
    {
        None = 0x00,
        Border = 0x01,
        Background = 0x02,
        Foreground = 0x04,
        Text = 0x10,
        TextStyle = 0x20,
        Bitmap = 0x40,
        Rotation = 0x80,

        State = 0x0100,
        /// <summary>
        /// 0xF7 covers bits 0–7 except 0x08, and does not include State (0x0100).
        /// </summary>
        All = 0xF7
    };

    [Flags]
    public enum EnumPieceVzhled    // stav vzhledu dilku
    {
        None = 0,
        Default = 0x1,
        Border = 0x2,
        Background = 0x04,
        Bold = 0x08
    }

    /// <summary>
    /// Not flags: Rectangle equals Text|Image numerically, so values must be compared, not masked.
    /// </summary>
    public enum EnumPieceType           // jaký druh dílku / pocet prvků, ...
    {
        None = 0,
        Text = 0x1,
        Image = 0x2,
        Rectangle = 0x3
    }

    public interface IOneItem
    {
        OneItemData Data { get; set; }
    }
}
