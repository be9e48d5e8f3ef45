/*
 * Code-behind for a WPF user control of main buttons. Each button's Loaded handler applies
 * language texts and pads a button's caption. A shared click handler converts the clicked button
 * to a main-button value or, failing that, an extra-button value, and raises the matching event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using XUtils.Collections;
using static XUtils.Delegates.DelegatesUniversal;
using static FrameworkClasses.Common.FrameworkConstants;
using static FrameworkClasses.Common.FrameworkUtils;
using Label = System.Windows.Controls.Label;
///////////////////////////////////
namespace FrameworkClasses.GUI;
///////////////////////////////////

/// <summary>
/// Interaction logic for UCPanelMain.xaml
/// </summary>
public partial class UCPanelMain : UserControl
{
    ///////////////////////////////////
    public UCPanelMain()
    {
        InitializeComponent();
    }
    ///////////////////////////////////
    private void btLoaded_Loaded(object sender, RoutedEventArgs e)
    {
        LanguagesTexts.texts.ToControl((Control)sender, "FW", "FW");
        if (sender is Button)
            ((Button)sender).Content = "   " + ((Button)sender).Content?.ToString() + "   ";
    }
    ///////////////////////////////////
    public void OnButtonClick(object sender, EventArgs e)
    {
        // `is var` always matches, so any button that maps to None here raises OnButtonExtraClick
        // with whatever the second conversion returns.
        if (ButtonToEnum<MainControlButton>(sender, false) is var toEnum1 && toEnum1 != MainControlButton.None)
            OnButtonClickEnum?.Invoke(toEnum1);
        else if (ButtonToEnum<EnumExtraMainButtons>(sender, false) is var toEnum2)
            OnButtonExtraClick?.Invoke(toEnum2);
    }
    public event DelegateUniversalGenerToVoid<MainControlButton>? OnButtonClickEnum;
    public event DelegateUniversalGenerToVoid<EnumExtraMainButtons>? OnButtonExtraClick;
    ///////////////////////////////////
}
