/*
 * Packs WPF colors into 0xAARRGGBB numbers and back, loads images from file bytes, and wraps a
 * color so XmlSerializer stores it as that number in the ARGB attribute.
 */
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace XUtils.Graphics
{
  /// <summary>
  /// Prevody barev (0xAARRGGBB)
  /// </summary>
  public static class GraphicsUtils01
  {
    public static uint MediaColorToUInt32(Color color)
    {
      // For example, A 0xFF, R 0x10, G 0x20 and B 0x30 give 0xFF102030. The byte casts in
      // UInt32ToMediaColor keep the low 8 bits of each shift to undo this.
      return ((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | color.B;
    }

    public static Color UInt32ToMediaColor(uint value)
    {
      return Color.FromArgb((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
    }
  }

  public static class ImageCommon
  {
    /// <summary>
    /// Obrazek z dat souboru (png, jpg, ...)
    /// </summary>
    public static BitmapImage BitmapImageFromBytes(byte[] data)
    {
      BitmapImage image = new BitmapImage();
      using (MemoryStream ms = new MemoryStream(data))
      {
        image.BeginInit();
        // OnLoad decodes the whole stream during EndInit, so the stream can be disposed afterward.
        // Freeze makes the image read-only and usable from other threads.
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = ms;
        image.EndInit();
      }
      image.Freeze();
      return image;
    }
  }

  /// <summary>
  /// Barva do nastaveni (XmlSerializer), v XML jako cislo 0xAARRGGBB
  /// </summary>
  public class YColor
  {
    [XmlIgnore]
    public Color Color { get; set; }

    [XmlAttribute("ARGB")]
    public uint Argb
    {
      get { return GraphicsUtils01.MediaColorToUInt32(Color); }
      set { Color = GraphicsUtils01.UInt32ToMediaColor(value); }
    }

    /// <summary>
    /// XmlSerializer needs this parameterless constructor.
    /// </summary>
    public YColor() { }

    public YColor(Color color)
    {
      Color = color;
    }
  }
}
