/*
 * Shows a modal message with either Ano/Ne or a single OK button, built anew on each ShowDailog
 * call in a window made once in the constructor. Result is reset to Cancel on each call, and only
 * a click on the Ok-valued button sets it to Ok, so any other way of closing reports Cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace XUtils.DialogsSimple
{
  /// <summary>
  /// Jednoduchy modalni dialog s textem a tlacitky Ano/Ne (nebo jen OK)
  /// </summary>
  public class DlgSimpleText
  {
    public enum EnumButtons { Ok, OkCancel, Cancel }

    public string TextDailog { get; set; }
    public string TextMain { get; set; }
    public EnumButtons Buttons { get; set; } = EnumButtons.Ok;
    public Window Owner { get; set; }

    /// <summary>
    /// Okno dialogu; existuje hned po vytvoreni (lze nastavit velikost pred ShowDailog)
    /// </summary>
    public Window DlgWindow { get; private set; }

    /// <summary>
    /// Ok ... potvrzeno; Cancel ... zruseno nebo zavreno
    /// </summary>
    public EnumButtons Result { get; private set; } = EnumButtons.Cancel;

    public DlgSimpleText()
    {
      // The window is made in the constructor so callers can resize or style DlgWindow before
      // showing it.
      DlgWindow = new Window() { Width = 450, Height = 250, WindowStartupLocation = WindowStartupLocation.CenterOwner, ShowInTaskbar = false };
    }

    public void ShowDailog()
    {
      Result = EnumButtons.Cancel;
      DlgWindow.Title = TextDailog ?? string.Empty;
      // A window cannot own itself, hence the check; without an owner, CenterOwner is replaced by
      // CenterScreen.
      if (Owner != null && Owner != DlgWindow) { DlgWindow.Owner = Owner; }
      else { DlgWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen; }

      DockPanel panel = new DockPanel() { Margin = new Thickness(10) };
      StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
      DockPanel.SetDock(buttons, Dock.Bottom);
      panel.Children.Add(buttons);
      // Only OkCancel gets two buttons; Ok and Cancel both get a single OK.
      if (Buttons == EnumButtons.OkCancel)
      {
        buttons.Children.Add(CreateButton("Ano", EnumButtons.Ok, true, false));
        buttons.Children.Add(CreateButton("Ne", EnumButtons.Cancel, false, true));
      }
      else
      {
        buttons.Children.Add(CreateButton("OK", EnumButtons.Ok, true, false));
      }
      panel.Children.Add(new ScrollViewer() { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = new TextBlock() { Text = TextMain ?? string.Empty, TextWrapping = TextWrapping.Wrap } });
      DlgWindow.Content = panel;
      DlgWindow.ShowDialog();
    }

    /// <summary>
    /// Each button stores its result value before the window closes. Only the Ok value sets
    /// DialogResult, which ends the modal loop.
    /// </summary>
    Button CreateButton(string text, EnumButtons result, bool isDefault, bool isCancel)
    {
      Button b = new Button() { Content = text, MinWidth = 80, Margin = new Thickness(5, 10, 0, 0), IsDefault = isDefault, IsCancel = isCancel };
      // tlacitko s IsCancel zavre okno samo (DialogResult = false)
      b.Click += (s, e) => { Result = result; if (result == EnumButtons.Ok) { DlgWindow.DialogResult = true; } };
      return b;
    }
  }
}
