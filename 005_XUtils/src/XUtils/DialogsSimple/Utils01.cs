using System.Windows;

namespace XUtils.DialogsSimple
{
  /// <summary>
  /// Pomocne metody pro dialogy
  /// </summary>
  public static class Utils01
  {
    /// <summary>
    /// Ucel dialogu (pro koho se dialog zobrazuje)
    /// </summary>
    public enum EnumToWhat { ForControlCenter }

    /// <summary>
    /// Nastavi velikost dialogu v procentech velikosti vlastnika a umisti jej na stred vlastnika
    /// </summary>
    public static void SetDialogSizeToOwner(Window owner, Window dlg, int percentW, int percentH)
    {
      if (owner == null || dlg == null) { return; }
      double w = owner.ActualWidth > 0 ? owner.ActualWidth : owner.Width;
      double h = owner.ActualHeight > 0 ? owner.ActualHeight : owner.Height;
      if (!double.IsNaN(w) && w > 0) { dlg.Width = w * percentW / 100; }
      if (!double.IsNaN(h) && h > 0) { dlg.Height = h * percentH / 100; }
      dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
    }
  }
}
