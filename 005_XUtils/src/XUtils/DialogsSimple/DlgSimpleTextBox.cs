/*
 * A reusable text-entry window. OK and Zrušit only hide it, and Closing is cancelled and turned
 * into a hide, so the same instance keeps its text and can be shown again. The new ShowDialog
 * resets the result flag, focuses the edit box and returns true only when OK was pressed during
 * that call.
 */
using System.Windows;
using System.Windows.Controls;

namespace XUtils.DialogsSimple
{
  /// <summary>
  /// Modalni dialog pro zadani textu. Okno se pri zavreni jen skryje, ShowDialog lze volat znovu.
  /// </summary>
  public class DlgSimpleTextBox : Window
  {
    readonly TextBlock info = new TextBlock() { TextWrapping = TextWrapping.Wrap };
    readonly TextBox edit = new TextBox() { Margin = new Thickness(0, 5, 0, 5) };
    bool result;

    public DlgSimpleTextBox()
    {
      SizeToContent = SizeToContent.Height;
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
      ShowInTaskbar = false;
      StackPanel panel = new StackPanel() { Margin = new Thickness(10) };
      StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
      Button ok = new Button() { Content = "OK", IsDefault = true, MinWidth = 70 };
      Button cancel = new Button() { Content = "Zrušit", MinWidth = 70, Margin = new Thickness(5, 0, 0, 0) };
      // Hiding a window shown modally ends its ShowDialog; the flag tells OK apart from Zrušit.
      ok.Click += (s, e) => { result = true; Hide(); };
      cancel.Click += (s, e) => Hide();
      buttons.Children.Add(ok);
      buttons.Children.Add(cancel);
      panel.Children.Add(info);
      panel.Children.Add(edit);
      panel.Children.Add(buttons);
      Content = panel;
      Closing += (s, e) => { e.Cancel = true; Hide(); };
    }

    public string TextTitle { get { return Title; } set { Title = value; } }
    public string TextInfo { get { return info.Text; } set { info.Text = value; } }
    public string TextEdit { get { return edit.Text; } set { edit.Text = value; } }

    /// <summary>
    /// true ... potvrzeno OK
    /// </summary>
    public new bool? ShowDialog()
    {
      result = false;
      edit.Focus();
      base.ShowDialog();
      // The nullable return is never null here, only true or false.
      return result;
    }
  }
}
