/*
 * Shows a non-modal progress window while long work runs on the GUI thread. The caller sets the
 * item count, calls Start, reports through ItemActual and ends with Hide. Because the work blocks
 * the thread, Start and ItemActual pump the dispatcher so the window repaints and the Zastavit
 * button can set StopSignal, which the caller polls. The window is only hidden, never closed, so
 * the instance can be started again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace XUtils.DialogsSimple
{
  /// <summary>
  /// Prubeh dlouhe cinnosti (pocet zpracovanych polozek, moznost zastavit)
  /// </summary>
  public interface IUseProgressActivity
  {
    void Items(int count);
    void Start();
    bool StopSignal { get; }
    void ItemActual(uint item);
    void Hide();
  }

  /// <summary>
  /// Nemodalni okno prubehu. Cinnost bezi ve vlakne GUI, proto ItemActual obcas necha zpracovat
  /// vykresleni a kliknuti (tlacitko Zastavit).
  /// </summary>
  public class UseProgressActivity : IUseProgressActivity
  {
    readonly Window window;
    readonly TextBlock text;
    readonly ProgressBar progress;
    readonly string textInfo;
    DateTime lastRefresh = DateTime.MinValue;

    public bool StopSignal { get; private set; }

    /// <summary>
    /// With canStop false there is no stop button, and the close box only hides the window without
    /// signalling a stop.
    /// </summary>
    public UseProgressActivity(Window owner, string title, string text, bool canStop)
    {
      textInfo = text ?? string.Empty;
      window = new Window() { Title = title ?? string.Empty, Width = 400, SizeToContent = SizeToContent.Height, ResizeMode = ResizeMode.NoResize, ShowInTaskbar = false, Owner = owner };
      window.WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
      StackPanel panel = new StackPanel() { Margin = new Thickness(10) };
      this.text = new TextBlock() { Text = textInfo };
      progress = new ProgressBar() { Height = 20, Margin = new Thickness(0, 10, 0, 0) };
      panel.Children.Add(this.text);
      panel.Children.Add(progress);
      if (canStop)
      {
        Button stop = new Button() { Content = "Zastavit", HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 80, Margin = new Thickness(0, 10, 0, 0) };
        stop.Click += (s, e) => { StopSignal = true; };
        panel.Children.Add(stop);
      }
      window.Content = panel;
      // zavreni krizkem = zastaveni; okno se jen skryje, aby slo pouzit znovu
      window.Closing += (s, e) => { e.Cancel = true; StopSignal = canStop || StopSignal; window.Hide(); };
    }

    /// <summary>
    /// Celkovy pocet polozek; 0 ... neznamy (neurcity prubeh)
    /// </summary>
    public void Items(int count)
    {
      // A count of 0 or less makes the bar indeterminate, with Maximum kept at 1. For example,
      // after Items(0) the bar animates and ItemActual updates only the text.
      progress.IsIndeterminate = count <= 0;
      progress.Maximum = count > 0 ? count : 1;
      progress.Value = 0;
    }

    public void Start()
    {
      // Clearing StopSignal here stops a stop from an earlier run from ending the new one.
      StopSignal = false;
      text.Text = textInfo;
      window.Show();
      Refresh(true);
    }

    public void ItemActual(uint item)
    {
      text.Text = textInfo + ": " + item;
      // The value is clamped to Maximum; for example, with 10 items ItemActual(15) shows a full
      // bar.
      if (!progress.IsIndeterminate) { progress.Value = System.Math.Min(item, progress.Maximum); }
      Refresh(false);
    }

    public void Hide()
    {
      window.Hide();
    }

    void Refresh(bool now)
    {
      // Pumping at most every 100 ms keeps frequent ItemActual calls cheap; Start forces a pump.
      if (!now && (DateTime.Now - lastRefresh).TotalMilliseconds < 100) { return; }
      lastRefresh = DateTime.Now;
      // Invoking an empty delegate at Background priority returns only after the dispatcher has
      // handled work of higher priority, such as rendering and input.
      window.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
    }
  }
}
