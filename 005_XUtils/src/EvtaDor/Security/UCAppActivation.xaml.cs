/*
 * Shows and edits the application activation settings, reading and writing the shared static
 * records InfoUserStatic.Info and InfoAppStatic.Info. On load the inputs are filled from those
 * records. The activate and deactivate buttons call AppActivationUtils and then OutText. OutText
 * rebuilds every label and enable flag from AppActivationUtils.ActivationState, so each action
 * must end by calling it.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using XUtils.Attributes;
using XUtils.Graphics;
using XUtils.Infos;

namespace XUtils.Security {

	/// <summary>
	/// Interaction logic for UCAppActivation.xaml
	/// </summary>
	public partial class UCAppActivation : UserControl {

		public UCAppActivation() => InitializeComponent();


		private void UserControlLoaded(object sender, RoutedEventArgs e) {
			// Both option lists come from a '|'-separated string, so "A|B" gives the items "A" and
			// "B"; a null or whitespace string leaves the list without items.
			cbTargetArea.ItemsSource = !String.IsNullOrWhiteSpace(InfoAppStatic.Info.Ext.TargetArea) ? InfoAppStatic.Info.Ext.TargetArea.Split('|') : null;
			cbTargetLocation.ItemsSource = !String.IsNullOrWhiteSpace(InfoAppStatic.Info.Ext.TargetLocation) ? InfoAppStatic.Info.Ext.TargetLocation.Split('|') : null;
			// A stored user choice wins; otherwise the first option is selected.
			if (!String.IsNullOrWhiteSpace(InfoUserStatic.Info.TargetArea))
				cbTargetArea.Text = InfoUserStatic.Info.TargetArea;
			else
				cbTargetArea.SelectedIndex = 0;
			if (!String.IsNullOrWhiteSpace(InfoUserStatic.Info.TargetLocation))
				cbTargetLocation.Text = InfoUserStatic.Info.TargetLocation;
			else
				cbTargetLocation.SelectedIndex = 0;

			if (!String.IsNullOrWhiteSpace(InfoUserStatic.Info.Ident))
				tbUserIdent.Text = InfoUserStatic.Info.Ident;
			else
				tbUserIdent.Text = "0101000011";

			// The password box is cleared on load; OutText refills it only when activation is
			// DoneActive.
			tbUserPsw.Text = String.Empty;
			OutText();
		}

		private async void OnActiveClick(object sender, RoutedEventArgs e) {
			//nuluji, ať to znovu načte
			InfoUserStatic.Info.Reset();
			// The inputs are copied after Reset, so activation runs with the values currently on
			// screen.
			InfoUserStatic.Info.TargetArea = cbTargetArea.Text;
			InfoUserStatic.Info.TargetLocation = cbTargetLocation.Text;

			InfoUserStatic.Info.Ident = tbUserIdent.Text;
			InfoUserStatic.Info.Psw = tbUserPsw.Text;

			// The handler is async void, so OutText runs only after activation finishes.
			await AppActivationUtils.Activate(null);

			OutText();
		}
		private void OnDeActiveClick(object sender, RoutedEventArgs e) {
			AppActivationUtils.DeActivate();

			OutText();
		}


		private void OutText() {

			tbUserPsw.Text = AppActivationUtils.ActivationState == AppActivationUtils.EnumActivationState.DoneActive ? InfoUserStatic.Info.Psw : String.Empty;


			var d = AttributesUtils.GetDescriptionAttribute(AppActivationUtils.ActivationState);
			lActivationStatus.Content = d.Name;
			// The error line depends on the state: DoneActive shows "(OK)", CheckUser shows the
			// user error description, and any other state shows the activation error description.
			if (AppActivationUtils.ActivationState == AppActivationUtils.EnumActivationState.DoneActive)
				lActivationError.Content = "(OK)";
			else if (AppActivationUtils.ActivationState == AppActivationUtils.EnumActivationState.CheckUser) {
				var d2 = AttributesUtils.GetDescriptionAttribute(InfoUserStatic.Info.UserError);
				lActivationError.Content = "Uživatel: " + d2.Name;
			} else {
				var d2 = AttributesUtils.GetDescriptionAttribute(AppActivationUtils.ActivationError);
				lActivationError.Content = "Chyba: " + d2.Name;
			}

			lActivationStatus.Foreground = SolidColorBrushes.GetByColor(AppActivationUtils.ActivationState == AppActivationUtils.EnumActivationState.DoneActive ? System.Windows.Media.Colors.Green : System.Windows.Media.Colors.Red);
			lUserTypeInfo.Content = AttributesUtils.GetDescriptionAttribute(InfoUserStatic.Info.UserType).Name;
			// No expiry value shows the "unlimited" text; otherwise the date is printed with day,
			// month and year labels.
			lTimeValidInfo.Content = !InfoUserStatic.Info.TimeValid.HasValue ? "(Neomezeno)" : InfoUserStatic.Info.TimeValid.Value.ToString("dd'(den) 'MM'(měsíc)' yyyy'(rok)'");

			lExtraTasksInfo.Content = UserIdentAndPsw.GetFrendlyStringFromGroups(InfoUserStatic.Info.ExtraGroups);
			lExpermTasksInfo.Content = UserIdentAndPsw.GetFrendlyStringFromGroups(InfoUserStatic.Info.ExpermGroups);

			lAppTypeInfo.Content = !String.IsNullOrWhiteSpace(InfoAppStatic.Info.AddTypeInfo) ? InfoAppStatic.Info.AddTypeInfo : "(Neuvedeno)";

			//zámky


			tbUserPsw.IsEnabled = bActivate.IsEnabled = tbUserIdent.IsEnabled = cbTargetLocation.IsEnabled = cbTargetArea.IsEnabled = AppActivationUtils.ActivationState != AppActivationUtils.EnumActivationState.DoneActive;
			// This is the inverse of the input locks above, so exactly one of the two buttons is
			// enabled.
			bDeActivate.IsEnabled = AppActivationUtils.ActivationState == AppActivationUtils.EnumActivationState.DoneActive;

		}
	}
}
