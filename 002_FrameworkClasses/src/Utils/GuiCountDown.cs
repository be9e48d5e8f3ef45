/*
 * Shows a large semi-transparent number in the middle of a panel that counts down whole seconds,
 * then beeps and runs a callback. Start stores the callback, places and sizes a Viewbox over the
 * panel and records the start time. The caller must then call Count repeatedly, because nothing in
 * this class schedules the updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using XUtils.Delegates;
using WUtils = System.Windows;
using WMedia = System.Windows.Media;
using WControl = System.Windows.Controls;
using System.Windows;

namespace FrameworkClasses.Utils
{
  public class GUICountDown
  {

    DelegatesUniversal.DelegateUniversalVoidToVoid delAfterZero;


    DateTime dateTimeStart;

    public Panel Panel
    {
      get; set;
    }

    WControl.Viewbox viewBox = new WControl.Viewbox{ HorizontalAlignment=WUtils.HorizontalAlignment.Center, VerticalAlignment=WUtils.VerticalAlignment.Center };
    TextBlock textBlock = new TextBlock{ FontWeight = WUtils.FontWeights.Bold };
    public double WidthHeight { get; set; } = 0.8f;

    public int NumberOfSec { get; set; } = 10;
    public double Opacity { get; set; } = 0.7f;


    public GUICountDown() {
      viewBox.Child = textBlock;
    }



    public void Start(DelegatesUniversal.DelegateUniversalVoidToVoid delAfterZeroIn) {
      delAfterZero = delAfterZeroIn;
      if (Panel != null) {
        if (!Panel.Children.Contains(viewBox))
          Panel.Children.Add(viewBox);
        // The box is a square sized as the WidthHeight fraction of the smaller panel side. An 800
        // by 600 panel with 0.8 gives 480, placed at left 160 and top 60. The Canvas offsets take
        // effect only when the panel is a Canvas.
        int size = (int)(Math.Min(Panel.ActualWidth, Panel.ActualHeight) * WidthHeight);
        viewBox.Width = viewBox.Height = size;
        Canvas.SetLeft(viewBox, Panel.ActualWidth / 2 - viewBox.Width / 2);
        Canvas.SetTop(viewBox, Panel.ActualHeight / 2 - viewBox.Height / 2);
        Panel.SetZIndex(viewBox, 10000);
        textBlock.Text = NumberOfSec.ToString();
        textBlock.Opacity = Opacity;
      }
      dateTimeStart = DateTime.Now;
    }
    public void Count() {
      if (delAfterZero != null) {
        // Elapsed seconds are truncated, so with NumberOfSec 10 and 3.7 seconds gone the text
        // shows 7. Count before Start, or after the callback has run, does nothing.
        int sec = (int)(DateTime.Now - dateTimeStart).TotalSeconds;
        if (sec < NumberOfSec) {
          textBlock.Text = (NumberOfSec - sec).ToString();
        }
        else {
          System.Media.SystemSounds.Beep.Play();
          var delAfterZeroOut = delAfterZero;
          // Cleared and the box removed before the call so the beep and callback happen only once
          // per Start, and a callback that calls Start again keeps its new round.
          delAfterZero = null;
          if (Panel != null)
            if (Panel.Children.Contains(viewBox))
              Panel.Children.Remove(viewBox);
          delAfterZeroOut();
        }
      }
    }


  }
}
