/*
 * Glasses settings stored as XML. The element names are fixed by the attributes, so renaming a
 * member in code does not change the stored file.
 */
namespace FrameworkUtils.ColorGlasses
{
    using System.Windows.Media;
    using System.Xml.Serialization;
    using XUtils.Setup;

    public class GlassesSetup
    {
        public enum EnumGlassesType
        {
            None,
            LeftRedAndRightGreen,
            LeftRedAndRightBlue,
            LeftWhiteAndRightWhite
        }
        public enum EnumColorBackType
        {
            Black,
            White
        }
        [XmlElement("GlassesType")]
        public EnumGlassesType glassesType = EnumGlassesType.None;
        [XmlElement("ColorBackType")]
        public EnumColorBackType ColorBackType = EnumColorBackType.Black;
        [XmlElement("SetByRGB")]
        public bool SetByRGB = false;

        /// <summary>
        /// These initial colours stay in effect until a loaded file, Reset or SetColorFromLevel
        /// replaces them.
        /// </summary>
        [XmlElement("ColorBack")]
        public SetupColor ColorBack { get; set; } = new SetupColor() { Color = Colors.Black };
        [XmlElement("ColorRight")]
        public SetupColor ColorRight { get; set; } = new SetupColor() { Color = Colors.Green };
        [XmlElement("ColorLeft")]
        public SetupColor ColorLeft { get; set; } = new SetupColor() { Color = Colors.Red };
    }
}
