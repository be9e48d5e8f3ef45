using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace XUtils.Graphics
{
  /// <summary>
  /// Obrazek pro upravy po bodech (Bgra32). Barva bodu je uint 0xAARRGGBB.
  /// </summary>
  public class WorkingBitmap
  {
    public enum EnumTransform { ScaleXY, Rotate, Resize }

    public static readonly uint ColorBlack = 0xFF000000;

    public string Ident { get; set; }
    public WriteableBitmap WriteableBitmap { get; private set; }
    public int Width { get { return WriteableBitmap.PixelWidth; } }
    public int Height { get { return WriteableBitmap.PixelHeight; } }

    /// <summary>
    /// Z dat souboru obrazku (png, ...)
    /// </summary>
    public WorkingBitmap(byte[] data) : this(ImageCommon.BitmapImageFromBytes(data))
    {
    }

    /// <summary>
    /// copy ... pracuje s kopii, jinak primo se zadanym obrazkem (je-li Bgra32)
    /// </summary>
    public WorkingBitmap(WriteableBitmap bitmap, bool copy = false) : this((BitmapSource)bitmap)
    {
      if (!copy && bitmap.Format == PixelFormats.Bgra32) { WriteableBitmap = bitmap; }
    }

    WorkingBitmap(BitmapSource source)
    {
      WriteableBitmap = new WriteableBitmap(source.Format == PixelFormats.Bgra32 ? source : new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0));
    }

    public static uint ColorFromRGBA(int r, int g, int b, int a)
    {
      return ((uint)(a & 0xFF) << 24) | ((uint)(r & 0xFF) << 16) | ((uint)(g & 0xFF) << 8) | (uint)(b & 0xFF);
    }

    public static uint ColorFromColor(Color color)
    {
      return ColorFromRGBA(color.R, color.G, color.B, color.A);
    }

    uint[] GetPixels()
    {
      uint[] pixels = new uint[Width * Height];
      WriteableBitmap.CopyPixels(pixels, Width * 4, 0);
      return pixels;
    }

    void SetPixels(uint[] pixels)
    {
      WriteableBitmap.WritePixels(new Int32Rect(0, 0, Width, Height), pixels, Width * 4, 0);
    }

    /// <summary>
    /// Vsem neprusvitnym bodum da barvu color (pruhlednost bodu zustane)
    /// </summary>
    public void NoTransparentColorToColor(uint color)
    {
      uint[] pixels = GetPixels();
      for (int i = 0; i < pixels.Length; i++)
      {
        if ((pixels[i] & 0xFF000000) != 0) { pixels[i] = (pixels[i] & 0xFF000000) | (color & 0x00FFFFFF); }
      }
      SetPixels(pixels);
    }

    /// <summary>
    /// Zpruhledni kazdy druhy radek: even ... sude radky (0, 2, ...), jinak liche
    /// </summary>
    public void TransparentLines(bool even)
    {
      uint[] pixels = GetPixels();
      for (int y = even ? 0 : 1; y < Height; y += 2)
      {
        Array.Clear(pixels, y * Width, Width);
      }
      SetPixels(pixels);
    }

    /// <summary>
    /// Body barvy from prebarvi na to
    /// </summary>
    public void ChangeColor(uint from, uint to)
    {
      uint[] pixels = GetPixels();
      for (int i = 0; i < pixels.Length; i++)
      {
        if (pixels[i] == from) { pixels[i] = to; }
      }
      SetPixels(pixels);
    }

    /// <summary>
    /// Body barvy what prebarvi sachovnici barev a a b (kazde oko uvidi polovinu bodu)
    /// </summary>
    public void ChangeColorAandB(uint what, uint a, uint b)
    {
      uint[] pixels = GetPixels();
      for (int y = 0; y < Height; y++)
      {
        for (int x = 0; x < Width; x++)
        {
          if (pixels[y * Width + x] == what) { pixels[y * Width + x] = (x + y) % 2 == 0 ? a : b; }
        }
      }
      SetPixels(pixels);
    }

    /// <summary>
    /// Vyplnena elipsa sirky w a vysky h se stredem v (cx, cy)
    /// </summary>
    public void FillEllipseCentered(int cx, int cy, int w, int h, Color color)
    {
      Ellipse(cx, cy, w, h, color, true);
    }

    /// <summary>
    /// Obrys (1 bod) elipsy sirky w a vysky h se stredem v (cx, cy)
    /// </summary>
    public void DrawEllipseCentered(int cx, int cy, int w, int h, Color color)
    {
      Ellipse(cx, cy, w, h, color, false);
    }

    void Ellipse(int cx, int cy, int w, int h, Color color, bool fill)
    {
      double rx = w / 2.0, ry = h / 2.0;
      if (rx <= 0 || ry <= 0) { return; }
      uint c = ColorFromColor(color);
      uint[] pixels = GetPixels();
      for (int y = (int)(cy - ry); y <= cy + ry; y++)
      {
        for (int x = (int)(cx - rx); x <= cx + rx; x++)
        {
          if (x < 0 || y < 0 || x >= Width || y >= Height) { continue; }
          double dx = (x - cx) / rx, dy = (y - cy) / ry;
          double d = dx * dx + dy * dy;
          if (d > 1) { continue; }
          // obrys: bod, jehoz soused smerem ven uz lezi mimo elipsu
          double ox = (System.Math.Abs(x - cx) + 1) / rx, oy = (System.Math.Abs(y - cy) + 1) / ry;
          if (fill || ox * ox + dy * dy > 1 || dx * dx + oy * oy > 1) { pixels[y * Width + x] = c; }
        }
      }
      SetPixels(pixels);
    }

    /// <summary>
    /// Novy obrazek: ScaleXY, Resize ... zmena meritka x, y; Rotate ... otoceni o angle stupnu
    /// kolem stredu (stejna velikost)
    /// </summary>
    public WriteableBitmap Transform(EnumTransform transform, double x, double y, double angle)
    {
      BitmapSource result;
      if (transform == EnumTransform.Rotate)
      {
        DrawingVisual visual = new DrawingVisual();
        using (DrawingContext dc = visual.RenderOpen())
        {
          dc.PushTransform(new RotateTransform(angle, Width / 2.0, Height / 2.0));
          dc.DrawImage(WriteableBitmap, new Rect(0, 0, Width, Height));
        }
        RenderTargetBitmap target = new RenderTargetBitmap(Width, Height, 96, 96, PixelFormats.Pbgra32);
        target.Render(visual);
        result = target;
      }
      else
      {
        result = new TransformedBitmap(WriteableBitmap, new ScaleTransform(x, y));
      }
      return new WriteableBitmap(new FormatConvertedBitmap(result, PixelFormats.Bgra32, null, 0));
    }
  }
}
