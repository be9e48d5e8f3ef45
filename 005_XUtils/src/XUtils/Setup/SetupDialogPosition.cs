using System.Windows;
using System.Xml.Serialization;

namespace XUtils.Setup
{
  /// <summary>
  /// Ulozena poloha a velikost okna (XmlSerializer)
  /// </summary>
  public class SetupDialogPosition
  {
    [XmlElement("Left")]
    public double Left;
    [XmlElement("Top")]
    public double Top;
    [XmlElement("Width")]
    public double Width;
    [XmlElement("Height")]
    public double Height;
    [XmlElement("Maximized")]
    public bool Maximized;

    /// <summary>
    /// Nastavi oknu ulozenou polohu (nic, dokud neni ulozena nebo je mimo obrazovky)
    /// </summary>
    public void SetValues(Window window)
    {
      if (Width <= 0 || Height <= 0) { return; }
      Rect screen = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop, SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
      if (!screen.IntersectsWith(new Rect(Left, Top, Width, Height))) { return; }
      window.WindowState = WindowState.Normal;
      window.Left = Left;
      window.Top = Top;
      window.Width = Width;
      window.Height = Height;
      if (Maximized) { window.WindowState = WindowState.Maximized; }
    }

    /// <summary>
    /// Ulozi polohu okna (u maximalizovaneho jeho normalni polohu)
    /// </summary>
    public void GetValues(Window window)
    {
      Rect bounds = window.WindowState == WindowState.Normal ? new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight) : window.RestoreBounds;
      if (bounds.IsEmpty) { return; }
      Left = bounds.Left;
      Top = bounds.Top;
      Width = bounds.Width;
      Height = bounds.Height;
      Maximized = window.WindowState == WindowState.Maximized;
    }
  }
}
