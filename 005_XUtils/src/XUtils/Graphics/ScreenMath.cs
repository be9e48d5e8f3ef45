using System;

namespace XUtils.Graphics
{
  /// <summary>
  /// Prepocty mezi cm na obrazovce, body WPF a uhly pri dane vzdalenosti pacienta (cm).
  /// Bez kalibrace plati 96 bodu na palec (2.54 cm).
  /// </summary>
  public static class ScreenMath
  {
    const double pointsPerCmDefault = 96 / 2.54;

    static double pointsPerCmX = pointsPerCmDefault;
    static double pointsPerCmY = pointsPerCmDefault;

    /// <summary>
    /// Vzdalenost oci pacienta od obrazovky [cm]
    /// </summary>
    public static int PacDistance { get; set; } = 50;

    /// <summary>
    /// Kalibrace podle rozliseni [body] a fyzicke velikosti obrazovky [cm]
    /// </summary>
    public static void SetResSize(ushort resW, ushort resH, float sizeW, float sizeH)
    {
      pointsPerCmX = resW / (double)sizeW;
      pointsPerCmY = resH / (double)sizeH;
    }

    /// <summary>
    /// Kalibrace jen meritkem (1 ... 96 bodu na palec)
    /// </summary>
    public static void SetScaleOnly(double hor, double ver)
    {
      pointsPerCmX = pointsPerCmDefault * hor;
      pointsPerCmY = pointsPerCmDefault * ver;
    }

    public static double CmsToPixelsX(double cm)
    {
      return cm * pointsPerCmX;
    }

    public static double CmsToPixelsY(double cm)
    {
      return cm * pointsPerCmY;
    }

    public static double DegToRad(double angle)
    {
      return angle * System.Math.PI / 180;
    }

    static double RadToDeg(double angle)
    {
      return angle * 180 / System.Math.PI;
    }

    /// <summary>
    /// Uhly [stupne], pod kterymi pacient vidi usek: Item1 ... vodorovny usek delky pixels
    /// zacinajici x bodu od stredu, Item2 ... svisla poloha y bodu od stredu. Pri nulove
    /// vzdalenosti pacienta muze byt NaN.
    /// </summary>
    public static Tuple<double, double> ScreenPixelsToPacAngles(int pixels, int x, int y)
    {
      double xStart = x / pointsPerCmX;
      double xEnd = (x + pixels) / pointsPerCmX;
      double angleX = RadToDeg(System.Math.Atan(xEnd / PacDistance) - System.Math.Atan(xStart / PacDistance));
      double angleY = RadToDeg(System.Math.Atan(y / pointsPerCmY / PacDistance));
      return Tuple.Create(angleX, angleY);
    }
  }
}
