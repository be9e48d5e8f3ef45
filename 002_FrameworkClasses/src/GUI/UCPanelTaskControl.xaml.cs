/*
 * Measures how long the info label is held pressed, by mouse or by touch, and reports that
 * duration through OnMouseDownAndUp. Both input paths share timeMouseDown: a down event sets it
 * and an up event reads it.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
///////////////////////////////////
namespace FrameworkClasses.GUI;
///////////////////////////////////

/// <summary>
/// Interaction logic for UCPanelTaskControlWPF.xaml
/// </summary>
public partial class UCPanelTaskControl : UserControl
{
    ///////////////////////////////////
    public UCPanelTaskControl()
    {
        InitializeComponent();
    }
    ///////////////////////////////////
    public delegate void DelegateMouseDownAndUp(TimeSpan timeSpan);
    public event DelegateMouseDownAndUp? OnMouseDownAndUp;
    /// <summary>
    /// Starts at construction time, so a release with no prior press reports the time since the
    /// control was created.
    /// </summary>
    private DateTime timeMouseDown = DateTime.Now;
    private void InfoLabelOnMouseLeftButtonDown (object sender, MouseButtonEventArgs e) => timeMouseDown = DateTime.Now;
    private void InfoLabelOnTouchDown           (object sender, TouchEventArgs  e     ) => timeMouseDown = DateTime.Now;

    /// <summary>
    /// For example, a press at 10.0 s and a release at 10.8 s raise the event with 0.8 s.
    /// </summary>
    private void InfoLabelOnMouseLeftButtonUp (object sender, MouseButtonEventArgs e) { TimeSpan ts = DateTime.Now - timeMouseDown; OnMouseDownAndUp?.Invoke(ts); }
    private void InfoLabelOnTouchUp           (object sender, TouchEventArgs  e     ) { TimeSpan ts = DateTime.Now - timeMouseDown; OnMouseDownAndUp?.Invoke(ts); }
    ///////////////////////////////////
}
