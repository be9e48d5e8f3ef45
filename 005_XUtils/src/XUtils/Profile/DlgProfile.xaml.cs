/*
 * Dialog code that forwards each button and setup change to the ProfileUtils01 instance in
 * profileUtils, which must be set before any handler runs; OK sets DialogResult, which closes a
 * dialog shown with ShowDialog.
 */
using System.Windows;

namespace XUtils.Profile
{
  /// <summary>
  /// Profile selection dialog opened by ProfileUtils01.Select
  /// </summary>
  public partial class DlgProfile : Window
  {
    /// <summary>
    /// Set by ProfileUtils01 before the dialog is shown
    /// </summary>
    public ProfileUtils01 profileUtils;

    public DlgProfile()
    {
      InitializeComponent();
      // Offers the two new-profile types as combo box items; OnCreateClick casts the selected one
      // to string, which is null when nothing is chosen.
      cbNewType.ItemsSource = new[] { ProfileUtils01.profileNewTyepA, ProfileUtils01.profileNewTyepB };
    }

    private void OnSetupChanged(object sender, RoutedEventArgs e)
    {
      bSaveSettings.IsEnabled = profileUtils.ButtonSettngSaveEnable();
    }

    private void OnSaveSettingsClick(object sender, RoutedEventArgs e)
    {
      profileUtils.SaveSettings();
    }

    private void OnCreateClick(object sender, RoutedEventArgs e)
    {
      profileUtils.Create((string)cbNewType.SelectedItem, tbName.Text, tbNote.Text);
    }

    private void OnRemoveClick(object sender, RoutedEventArgs e)
    {
      profileUtils.Remove();
    }

    private void OnOkClick(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
    }
  }
}
