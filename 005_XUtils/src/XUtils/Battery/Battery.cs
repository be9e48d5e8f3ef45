/*
 * Shows the computer's battery state in a small control. A bar's width follows the percentage and
 * turns orange-red at 20 % or less, with the percentage as text and a plus sign while on mains
 * power. Battery01 holds one shared control and a single 30-second timer. Assigning ControlBattery
 * swaps the target and refreshes it at once, and each tick reads the status from the Windows API
 * and passes it on.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace XUtils.Battery
{
  /// <summary>
  /// Ukazatel stavu baterie (vyplneny obdelnik a procenta)
  /// </summary>
  public class UCBattery : UserControl
  {
    readonly Border level;
    readonly TextBlock text;

    public UCBattery()
    {
      Grid grid = new Grid() { Width = 60, Margin = new Thickness(3) };
      Border frame = new Border() { BorderBrush = System.Windows.Media.Brushes.Black, BorderThickness = new Thickness(1) };
      level = new Border() { HorizontalAlignment = HorizontalAlignment.Left, Width = 0, Background = System.Windows.Media.Brushes.LightGreen };
      text = new TextBlock() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Text = "---" };
      grid.Children.Add(level);
      grid.Children.Add(frame);
      grid.Children.Add(text);
      Content = grid;
    }

    /// <summary>
    /// percent: 0..100, mimo rozsah ... neznamy stav
    /// </summary>
    public void SetValue(int percent, bool charging)
    {
      bool known = percent >= 0 && percent <= 100;
      // The grid is 60 wide and the frame's border takes 1 on each side, leaving 58 for the bar.
      // For example, 50 % gives a bar 29 wide, and an unknown state gives none.
      level.Width = known ? 58.0 * percent / 100 : 0;
      level.Background = !known || percent > 20 ? System.Windows.Media.Brushes.LightGreen : System.Windows.Media.Brushes.OrangeRed;
      text.Text = known ? percent + " %" + (charging ? " +" : string.Empty) : "---";
    }
  }

  /// <summary>
  /// Pravidelne zobrazuje stav baterie pocitace v zadanem ovladaci prvku
  /// </summary>
  public static class Battery01
  {
    /// <summary>
    /// Sequential layout keeps the fields in the native structure's order so the API can fill it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct SYSTEM_POWER_STATUS
    {
      public byte ACLineStatus;
      public byte BatteryFlag;
      public byte BatteryLifePercent;
      public byte SystemStatusFlag;
      public int BatteryLifeTime;
      public int BatteryFullLifeTime;
    }

    [DllImport("kernel32.dll")]
    static extern bool GetSystemPowerStatus(out SYSTEM_POWER_STATUS status);

    static UCBattery control;
    static DispatcherTimer timer;

    public static UCBattery ControlBattery
    {
      set
      {
        control = value;
        // The timer is created only on the first assignment; later assignments just change the
        // target, so one timer serves them all.
        if (timer == null)
        {
          timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(30) };
          timer.Tick += (s, e) => Update();
          timer.Start();
        }
        Update();
      }
    }

    static void Update()
    {
      // A null control makes each tick do nothing while the timer keeps running.
      if (control == null) { return; }
      SYSTEM_POWER_STATUS status;
      // If the call fails or throws, 255 is passed on; it lies outside 0..100, so the control
      // shows "---" with no plus sign. ACLineStatus 1 means mains power, which is shown as
      // charging.
      bool ok = false;
      try { ok = GetSystemPowerStatus(out status); }
      catch (Exception) { status = new SYSTEM_POWER_STATUS(); }
      // 255 ... stav baterie neznamy (napr. bez baterie)
      control.SetValue(ok ? status.BatteryLifePercent : 255, ok && status.ACLineStatus == 1);
    }
  }
}
