/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout and adds no
 * behaviour of its own.
 */
using System.Windows.Controls;
///////////////////////////////////
namespace FrameworkClasses.GUI;
///////////////////////////////////

/// <summary>
/// Interaction logic for UCPanelTaskSpace.xaml
/// </summary>
public partial class UCPanelTaskSpace : UserControl
{
    ///////////////////////////////////
    public UCPanelTaskSpace()
    {
        InitializeComponent();
    }
    ///////////////////////////////////
}
