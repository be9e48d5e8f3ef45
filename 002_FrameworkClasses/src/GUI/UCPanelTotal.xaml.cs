/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout and adds no
 * behaviour of its own.
 */
using System.Windows.Controls;

///////////////////////////////////
namespace FrameworkClasses.GUI;
///////////////////////////////////

/// <summary>
/// Logica di interazione per UCPanelTotal.xaml
/// </summary>
public partial class UCPanelTotal : UserControl
{
    ///////////////////////////////////
    public UCPanelTotal()
    {
        InitializeComponent();
    }
    ///////////////////////////////////
}
