/*
 * Runs a WPF settings dialog whose visible tabs, title and editable fields are chosen by a
 * bit-flag value passed in through ConfigEnable. It reads from and writes to the shared static
 * setup objects in FrameworkStatic. The ConfigEnable setter fills the controls from those objects,
 * and OKButtonClick copies the control values back, calls the storage save and closes the dialog
 * with a true result. In monitor mode A the user picks a monitor from catalogue XML files that are
 * loaded lazily through the framework object. In mode B the user resizes an on-screen picture, and
 * its scale is stored. A developer tab builds an activation string from a chosen month, an app
 * letter, two rows of check boxes and a checksum.
 */
using FrameworkClasses.Common;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using UniversalStorageV4.AppExt;
using XUtils.Collections;
using XUtils.Controls;
using static XUtils.Delegates.DelegatesUniversal;
using XUtils.Infos;
using XUtils.Security;
using Screen = System.Windows.Forms.Screen;

namespace FrameworkClasses.GUI
{
	//====================================================================================================================================================
	//                                                 class DlgFrameworkConfig
	//====================================================================================================================================================
	//    Bindings = "AppValues" &!,  UserValues     &?,  AppValuesDefault <-   UserValuesDefault  &!,  *SetupEnable
	//----------------------------------------------------------------------------------------------------------------------------------------------------
	/// <summary>
	/// Interaction logic for DlgFrameworkConfigWin.xaml
	/// NEEDS REFERENCE TO ACTUAL PROJECT
	///  
	/// Approach A: 
	/// 001 
	///    App.xaml     StartupURI="xxxMainWindow.xaml"     ... starts when app starts   BUT 002  FW in STATIC var, usable in MainWindow.xaml   ... 004 ==> &! F2 and F3 are here !!
	/// 
	/// Approach B:
	/// 001
	///    app.xaml   set   Main="Program/Main.cs"  ... modify Main() to create App(), BUT 002  FW in STATIC var, usable in MainWindow.xaml  ... 005 ==> &? F2 and F3 are NOT here !!
	///    
	/// Design Tim: app wait to activate, no default main window show, ActivateDlgNotOK now shows hidden window, not activated ==>> F2 not working 
	///
	/// </summary>
	public partial class DlgFrameworkConfig : System.Windows.Window
	{
		/// <summary>
		/// Bit flags that decide which tabs are shown and which setup groups OKButtonClick writes
		/// back, so OK saves exactly what the setter loaded.
		/// </summary>
		private FrameworkConstants.EnumConfigEnable configEnable;    // may be set from App and it's own fwApplication or only from fwApplication !!
		/// <summary>
		/// Needed by the monitor catalogue loaders and by btSendMessageClick, so it must be
		/// assigned through Framework before those handlers run.
		/// </summary>
		private FrameworkCommon framework;                                     // for create from fwApplication &?
		/// <summary>
		/// Cache of the monitor type list, filled on the first opening of the type drop-down and
		/// reused for the rest of the dialog's life.
		/// </summary>
		private MonitorsTypesAndFiles monitorTypeFiles;
		private bool skip;
		private bool noMessage;

		//--------------------------------------------------------------------------------
		public DlgFrameworkConfig() { InitializeComponent(); }
		//--------------------------------------------------------------------------------
		private void itemLoaded_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// Passes each control that raises Loaded to the shared language texts with the "FW"
			// group, so its captions are filled when it appears.
			LanguagesTexts.texts.ToControl((System.Windows.Controls.Control)sender, "FW", "FW");
		}

		//--------------------------------------------------------------------------------
		public FrameworkCommon Framework    // In case of &? F2 and F3
		{
			// Setter only: the dialog never hands the framework object back out.
			set { framework = value; }
		}
		//--------------------------------------------------------------------------------
		public FrameworkConstants.EnumConfigEnable ConfigEnable     // In case of &!    it's ok,   activationEnable in case of &?  ATTENTION is set before HOME & SERVER 
		{                                                           // In case of &? F2 and F3 are ATTENTION here !! is set after HOME & SERVER
			set
			{
				// Stored first, because OKButtonClick later tests the same flags to decide which
				// values to write back.
				configEnable = value;

				// Activation, Monitor and Message each set Title in that order, so when several of
				// these flags are combined the last matching one wins, and Message takes priority.
				if ((configEnable & FrameworkConstants.EnumConfigEnable.Activation) != 0)
				{
					Title = FrameworkCommon.GetText("FWCfgBscTit");
					EnableItemsAreaAndLocationAndIdentAndPass();
				}

				// Loads the stored patient distance into the numeric box, and OK writes it back as
				// an int.
				if ((configEnable & FrameworkConstants.EnumConfigEnable.Pacient) != 0)
				{
					nudPacDist.Value = FrameworkStatic.SetupMonitor.Items.patientDistance;
				}

				// Fills the set-type combo from the enum with translated item texts, then shows
				// and fills the panel for the stored type.
				if ((configEnable & FrameworkConstants.EnumConfigEnable.Monitor) != 0)
				{
					Title = FrameworkCommon.GetText("FWCfgAppTit");
					cbMonSetType.ToComboBoxEnum(FrameworkStatic.SetupMonitor.Items.MonitorSetType,
																			item => LanguagesTexts.texts.GetText("FWcbMonSetType" + item.ToString(), "FW"));
					MonitorSetParamsType(FrameworkStatic.SetupMonitor.Items.MonitorSetType);
				}

				// These server and client fields are loaded whatever the flags are, and OK copies
				// them back unconditionally as well.
				cbProfileEnable.IsChecked = FrameworkStatic.SetupApp.Items.ProfileEnable;
				tbServerAddress.Text = FrameworkStatic.SetupApp.Items.ServerAddress;
				tbServerPort.Text = FrameworkStatic.SetupApp.Items.ServerPort;
				tbClientAddress.Text = FrameworkStatic.SetupApp.Items.ClientAddress;
				tbClientPort.Text = FrameworkStatic.SetupApp.Items.ClientPort;

				if ((configEnable & FrameworkConstants.EnumConfigEnable.Message) != 0)
				{
					Title = FrameworkCommon.GetText("FWCfgMsgTit");
				}

				if ((configEnable & FrameworkConstants.EnumConfigEnable.UserInfo) != 0)
				{
					tbUserInfoName.Text = FrameworkStatic.SetupInfo.Items.Name;
					tbUserInfoContact.Text = FrameworkStatic.SetupInfo.Items.Contact;
					tbUserInfoAddress.Text = FrameworkStatic.SetupInfo.Items.Address;
				}

				if ((configEnable & FrameworkConstants.EnumConfigEnable.DevelopCode) != 0)
				{
					// Each target combo gets a single entry taken from the current user info, and
					// the app combo offers three fixed letters, which become part of the generated
					// code.
					cbCodeAndPassTargetArea.ItemsSource = new string[] { InfoUserStatic.Info.TargetArea };
					cbCodeAndPassTargetArea.SelectedIndex = 0;
					cbCodeAndPassTargetLocation.ItemsSource = new string[] { InfoUserStatic.Info.TargetLocation };
					cbCodeAndPassTargetLocation.SelectedIndex = 0;
					cbAppName.ItemsSource = new string[] { "Z", "A", "B" };
					cbAppName.SelectedIndex = 0;
					// Only months from next month onward can be shown, so the code generator
					// always works from a future month.
					calendar1.DisplayDateStart = DateTime.Today.AddMonths(1);
					calendar1.DisplayDateEnd = new DateTime(2030, 1, 1);
					// After a click on a month or year, CalendarItem keeps the mouse capture, so
					// the next click elsewhere would be swallowed. Releasing the capture and
					// raising Click on the clicked element lets the selection complete in one
					// click.
					calendar1.PreviewMouseUp += (o, e) =>     // trick of reseting "mouse capture" after click on month/year
													 {
														 base.OnPreviewMouseUp(e);
														 if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
														 {
															 Mouse.Capture(null);
															 if (e.OriginalSource is System.Windows.FrameworkElement fe)
															 {
																 fe.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
															 }
														 }
													 };
				}
				// visibility oof Tabs
				TabDevelopCode.Visibility = (configEnable & FrameworkConstants.EnumConfigEnable.DevelopCode) != 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				TabLocalSetup.Visibility = (configEnable & FrameworkConstants.EnumConfigEnable.NextConfig) != 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				TabUserInfo.Visibility = (configEnable & FrameworkConstants.EnumConfigEnable.UserInfo) != 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				TabMessageToServer.Visibility = (configEnable & FrameworkConstants.EnumConfigEnable.Message) != 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				TabUserCode.Visibility = (configEnable & FrameworkConstants.EnumConfigEnable.Activation) != 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				TabMonitor.Visibility = (configEnable & FrameworkConstants.EnumConfigEnable.Monitor) != 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				TabInfo.Visibility = (configEnable & FrameworkConstants.EnumConfigEnable.Info) != 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				// sellect first visible
				TabDevelopCode.IsSelected = (configEnable & FrameworkConstants.EnumConfigEnable.DevelopCode) != 0;
				// TabControl keeps a single selection, so each true assignment takes the selection
				// from the one before it, while false on an unselected tab does nothing. Among the
				// enabled tabs, the one latest in this sequence ends up selected.
				TabLocalSetup.IsSelected = (configEnable & FrameworkConstants.EnumConfigEnable.NextConfig) != 0;
				TabUserInfo.IsSelected = (configEnable & FrameworkConstants.EnumConfigEnable.UserInfo) != 0;
				TabMonitor.IsSelected = (configEnable & FrameworkConstants.EnumConfigEnable.Monitor) != 0;
				TabUserCode.IsSelected = (configEnable & FrameworkConstants.EnumConfigEnable.Activation) != 0;
				TabMessageToServer.IsSelected = (configEnable & FrameworkConstants.EnumConfigEnable.Message) != 0;
			}
		}

		//--------------------------------------------------------------------------------
		private void OKButtonClick(object sender, System.Windows.RoutedEventArgs e)
		{
			// Each block is guarded by the same flag as in the ConfigEnable setter, so groups for
			// hidden tabs keep their stored values.
			if ((configEnable & FrameworkConstants.EnumConfigEnable.Pacient) != 0)
			{
				FrameworkStatic.SetupMonitor.Items.patientDistance = (int)this.nudPacDist.Value;
			}

			if ((configEnable & FrameworkConstants.EnumConfigEnable.Monitor) != 0)
			{
				// The set type is read from the combo the user may have switched, so the branches
				// below follow the new choice rather than the loaded one.
				FrameworkStatic.SetupMonitor.Items.MonitorSetType = cbMonSetType.FromComboBoxAny<SetupMonitor.EnSetType>();  // may changed to Type B
				if (FrameworkStatic.SetupMonitor.Items.MonitorSetType == SetupMonitor.EnSetType.ParamsA)
				{
					// The selected MonitorParams object itself becomes the stored parameters, and
					// the type is stored by its display text.
					FrameworkStatic.SetupMonitor.Items.MonTypeAType = cbMonitorType.SelectedItem.ToString();
					FrameworkStatic.SetupMonitor.Items.MonTypeAParams = (MonitorParams)cbMonitorNames.SelectedItem;
					// Only the custom entry, recognized by its "Vlastni nastaveni" prefix, takes
					// the resolution and size from the numeric boxes; catalogue entries keep their
					// own values.
					if (FrameworkStatic.SetupMonitor.Items.MonTypeAParams.ToString().StartsWith("Vlastni nastaveni"))
					{
						FrameworkStatic.SetupMonitor.Items.MonTypeAParams.resWidth = (ushort)nudResX.Value;
						FrameworkStatic.SetupMonitor.Items.MonTypeAParams.resHeight = (ushort)nudResY.Value;
						FrameworkStatic.SetupMonitor.Items.MonTypeAParams.sizeWidth = (float)nudSizeX.Value;
						FrameworkStatic.SetupMonitor.Items.MonTypeAParams.sizeHeight = (float)nudSizeY.Value;
					}
				}
				if (FrameworkStatic.SetupMonitor.Items.MonitorSetType == SetupMonitor.EnSetType.ParamsB)
				{
					// Stores the picture size divided by the same constants MonitorSetParamsType
					// multiplies by. For example, a width of 131.25 is saved as about 24.31, and
					// reopening the dialog multiplies it back to 131.25.
					FrameworkStatic.SetupMonitor.Items.MonTypeBHorScale = iMonitor2.Width / 5.4;
					FrameworkStatic.SetupMonitor.Items.MonTypeBVerScale = iMonitor2.Height / 8.6;
				}

			}

			// The save runs here, before the SetupApp and SetupInfo values below are copied, so
			// those copies come after this call.
			UniStoreSimple.Storage.SetupSave();

			//------------------------ local settings -----------------------------
			FrameworkStatic.SetupApp.Items.ProfileEnable = cbProfileEnable.IsChecked.Value;
			FrameworkStatic.SetupApp.Items.ServerAddress = tbServerAddress.Text;
			FrameworkStatic.SetupApp.Items.ServerPort = tbServerPort.Text;
			FrameworkStatic.SetupApp.Items.ClientAddress = tbClientAddress.Text;
			FrameworkStatic.SetupApp.Items.ClientPort = tbClientPort.Text;

			if ((configEnable & FrameworkConstants.EnumConfigEnable.UserInfo) != 0)
			{
				FrameworkStatic.SetupInfo.Items.Name = tbUserInfoName.Text;
				FrameworkStatic.SetupInfo.Items.Contact = tbUserInfoContact.Text;
				FrameworkStatic.SetupInfo.Items.Address = tbUserInfoAddress.Text;
			}

			// Both branches set true. Assigning DialogResult closes a dialog that was shown with
			// ShowDialog.
			if (configEnable == FrameworkConstants.EnumConfigEnable.Message)
			{
				DialogResult = true;
			}
			else
			{
				/* DialogResult is always OK because when app start only user ident and pass will be configured */
				DialogResult = true;
			}
		}

		private void cbUserLoggedYes_Checked(object sender, System.Windows.RoutedEventArgs e)
		{

		}

		//--------------------------------------------------------------------------------
		private void EnableItemsAreaAndLocationAndIdentAndPass()
		{
		}

		//--------------------------------------------------------------------------------
		private void bLocalSetupDataDir_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog()
			{
				InitialDirectory = "",
				Multiselect = false,
				Filter = "All files (*.*)|*.*",
				FilterIndex = 1
			};
			ofd.ShowDialog();
		}

		//--------------------------------------------------------------------------------
		//--------------------------------------------------------------------------------
		private void MonitorSetParamsTypeOnDropDownClosed(object sender, EventArgs e)
		{
			// Fired when the set-type combo closes, so the matching panel switches as soon as the
			// user picks A or B.
			MonitorSetParamsType(((System.Windows.Controls.ComboBox)sender).FromComboBoxAny<SetupMonitor.EnSetType>());
		}
		//----------------------------------------------------------
		private void MonitorSetParamsType(SetupMonitor.EnSetType monTypeParsms)
		{
			// Only the panel for the chosen type is visible, and any other type hides both panels.
			MonType1Enable.Visibility = monTypeParsms == SetupMonitor.EnSetType.ParamsA ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
			MonType2Enable.Visibility = monTypeParsms == SetupMonitor.EnSetType.ParamsB ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
			if (monTypeParsms == SetupMonitor.EnSetType.ParamsA)
			{
				// Until a drop-down is opened, each combo holds only the stored item, so the
				// dialog opens without loading any catalogue files.
				cbMonitorType.ItemsSource = new List<MonitorsType> { new MonitorsType { monitorsType = FrameworkStatic.SetupMonitor.Items.MonTypeAType } };
				cbMonitorType.SelectedIndex = 0;
				// The stored parameters are wrapped in a new MonitorParams marked stored, and this
				// is the object that OK saves unless the user picks another entry.
				cbMonitorNames.ItemsSource = new List<MonitorParams> { new MonitorParams ( FrameworkStatic.SetupMonitor.Items.MonTypeAParams ) { stored = true } };
				cbMonitorNames.SelectedIndex = 0;
				// A null sender forces the numeric boxes to load even for the custom entry, so
				// stored custom values appear on open.
				MonitorParamsANameOnDropDownClosed ( null, null );
				EnableDisableParams ( FrameworkStatic.SetupMonitor.Items.MonTypeAParams );
			}
			if (monTypeParsms == SetupMonitor.EnSetType.ParamsB)
			{
				// Stored scales are applied only when both are above 1.0; otherwise the picture
				// keeps its XAML size, for example on first use when nothing is stored.
				if ((FrameworkStatic.SetupMonitor.Items.MonTypeBHorScale > 1.0) && (FrameworkStatic.SetupMonitor.Items.MonTypeBVerScale > 1.0))
				{
					iMonitor2.Width = FrameworkStatic.SetupMonitor.Items.MonTypeBHorScale * 5.4;
					iMonitor2.Height = FrameworkStatic.SetupMonitor.Items.MonTypeBVerScale * 8.6;
				}
				// A null sender only refreshes the scale label and leaves the size alone.
				MonitorParamsBOnClick ( null, null );
			}
		}
		//----------------------------------------------------------
		private async void MonitorParamsATypeOnDropDownOpened(object sender, EventArgs e)
		{
			// The type list is loaded once per dialog and cached in monitorTypeFiles. Later
			// openings keep the list and the current selection, unless a switch of the set type
			// has put back the single stored item.
			if (monitorTypeFiles != null && cbMonitorType.ItemsSource == monitorTypeFiles.monitorsFiles)
				return;
			// This is an async load from the "10MonitorConfig" area through framework, so
			// framework must already be set.
			if (monitorTypeFiles == null)
				monitorTypeFiles = await framework.ServerAppDataFiles.LoadFileAsXmlClass<MonitorsTypesAndFiles>("10MonitorConfig", "MonitorsTypes.xml");
			// ItemsSource is cleared before being assigned the same list, which makes the combo
			// rebuild its items.
			cbMonitorType.ItemsSource = null;
			cbMonitorType.ItemsSource = monitorTypeFiles.monitorsFiles;
			cbMonitorType.SelectedIndex = 0;
			try
			{
				// First throws when no type matches the stored text, and the catch then keeps the
				// first entry selected.
				cbMonitorType.SelectedItem =
					monitorTypeFiles.monitorsFiles.First ( item => item.ToString () == FrameworkStatic.SetupMonitor.Items.MonTypeAType );
			}
			catch
			{
				cbMonitorType.SelectedIndex = 0;
			}
		}
		//----------------------------------------------------------
		private async void MonitorParamsATypeOnDropDownClosed(object sender, EventArgs e)
		{
			MonitorsType monitorsFile = (MonitorsType)cbMonitorType.SelectedItem;
			// Each type's parameter file is loaded only once and kept on the MonitorsType object,
			// so reopening reuses it together with the custom entry already inserted.
			if (monitorsFile.monitorsParams == null)
			{
				monitorsFile.monitorsParams = await framework.ServerAppDataFiles.LoadFileAsXmlClass<MonitorsParams>("10MonitorConfig", monitorsFile.monitorsFile + ".xml");
				// The custom entry is inserted at index 0, so the fallback SelectedIndex = 0 below
				// lands on it when the stored parameters match no catalogue monitor.
				monitorsFile.monitorsParams.Monitors.Insert ( 0, new MonitorParams { firm = "Vlastni nastaveni [ " + monitorsFile.monitorsType + " ]" } );
			}
			cbMonitorNames.ItemsSource = null;
			cbMonitorNames.ItemsSource = monitorsFile.monitorsParams.Monitors;
			try
			{
				// Matching is by ToString, so the stored parameters are found again even though
				// they are a different object from the freshly loaded one.
				cbMonitorNames.SelectedItem =
					monitorsFile.monitorsParams.Monitors.First ( item => item.ToString () == FrameworkStatic.SetupMonitor.Items.MonTypeAParams.ToString () );
			}
			catch
			{
				cbMonitorNames.SelectedIndex = 0;
			}
			EnableDisableParams ( (MonitorParams)cbMonitorNames.SelectedItem );
		}
		//----------------------------------------------------------
		private void MonitorParamsANameOnDropDownClosed(object sender, EventArgs e)
		{
			MonitorParams monitorParams = (MonitorParams)cbMonitorNames.SelectedItem;
			// A catalogue entry always overwrites the boxes. Picking the custom entry from the
			// drop-down keeps whatever the user typed, while the initial call, with a null sender,
			// loads the stored custom values.
			if ((!monitorParams.firm.StartsWith ( "Vlastni nastaveni" )) || (sender == null))   // real is update first
			{
				nudResX.Value = monitorParams.resWidth;
				nudResY.Value = monitorParams.resHeight;
				nudSizeX.Value = monitorParams.sizeWidth;
				nudSizeY.Value = monitorParams.sizeHeight;
			}
			EnableDisableParams ( monitorParams );
		}
		//----------------------------------------------------------
		private void MonitorParamsAGetResOnClick(object sender, System.Windows.RoutedEventArgs e)
		{
			// Shows the bounds of the screen that holds this window, as reported by WinForms, for
			// the user to compare with the boxes.
			Screen s = Screen.FromHandle ( new System.Windows.Interop.WindowInteropHelper ( this ).Handle );
			lMonTypeARes.Content = "Hor (X) = " + s.Bounds.Width + " / Ver (Y) = " + s.Bounds.Height;
		}
		//----------------------------------------------------------
		private void MonitorParamsAUseResOnClick(object sender, System.Windows.RoutedEventArgs e)
		{
			// Acts only while the boxes are enabled, that is while the custom entry is selected,
			// so catalogue values are never overwritten.
			if ((nudResX.IsEnabled == false) || (nudResY.IsEnabled == false))
				return;
			Screen s = Screen.FromHandle ( new System.Windows.Interop.WindowInteropHelper ( this ).Handle );
			nudResX.Value = s.Bounds.Width;
			nudResY.Value = s.Bounds.Height;
		}
		//----------------------------------------------------------
		private void EnableDisableParams(MonitorParams monitorParams)
		{
			// Only the custom entry, found by its "Vlastni nastaveni" prefix, unlocks the four
			// numeric boxes.
			bool custon = monitorParams.firm.StartsWith ( "Vlastni nastaveni" );
			nudResX.IsEnabled = nudResY.IsEnabled = nudSizeX.IsEnabled = nudSizeY.IsEnabled = custon;
		}

		//----------------------------------------------------------
		/// <summary>
		/// Paramterers for monitor type B calculation
		/// </summary>
		private void MonitorParamsBOnClick(object sender, System.Windows.RoutedEventArgs e)
		{
			// Button tags choose a step of 1, 5 or 10 pixels. Decreases stop once the height is 50
			// or less, and increases stop at 90 percent of the container's actual height.
			if (sender != null)
			{
				string tag = (string)((System.Windows.Controls.Button)sender).Tag;
				// The height is truncated to an int before stepping, so a fractional height
				// restored from storage loses its fraction on the first click.
				int newHeight = (int)iMonitor2.Height;
				switch (tag)
				{
					case "Minus3":
						if (newHeight > 50)
							newHeight -= 10;
						break;
					case "Minus2":
						if (newHeight > 50)
							newHeight -= 5;
						break;
					case "Minus1":
						if (newHeight > 50)
							newHeight -= 1;
						break;
					case "Plus1":
						if (newHeight < gMonitor2.ActualHeight * 0.9)
							newHeight += 1;
						break;
					case "Plus2":
						if (newHeight < gMonitor2.ActualHeight * 0.9)
							newHeight += 5;
						break;
					case "Plus3":
						if (newHeight < gMonitor2.ActualHeight * 0.9)
							newHeight += 10;
						break;
				}
				iMonitor2.Height = newHeight;
				// The width always follows the height at 125/200, so the aspect ratio is fixed.
				// For example, a height of 200 with Plus3 becomes 210 high and 131.25 wide.
				iMonitor2.Width = newHeight / 200.0 * 125.0;
			}
			// Uses the same divisors as OKButtonClick, so the label shows the values that will be
			// stored. For example, 131.25 wide and 210 high show as 24.31 and 24.42.
			lMonitor2Info.Content = "Hor = " + (iMonitor2.Width / 5.4).ToString("F2") + " bodů/cm    Ver = " + (iMonitor2.Height / 8.6).ToString("F2") + " bodů/cm";
		}

		//--------------------------------------------------------------------------------
		private void btSendMessageClick(object sender, System.Windows.RoutedEventArgs e)
		{
			// Sends the typed text through framework and then clears the box for the next message.
			framework.ServerSendTechMsgs ( tbMessage.Text );
			tbMessage.Text = string.Empty;
		}

		//=======================================================================================
		//--------------------------------------------------------------------------------
		private void ButtonUSConfigOnClick(object sender, System.Windows.RoutedEventArgs e)
		{
			// Opens the storage's own configuration.
			UniStoreSimple.Storage.Configure();
		}

		//--------------------------------------------------------------------------------
		private void Calendar1OnDisplayModeChanged(object sender, System.Windows.Controls.CalendarModeChangedEventArgs e)
		{
			// Keeping the calendar in Year mode limits the choice to a month, which is all the
			// code generator reads from DisplayDate.
			if (calendar1.DisplayMode != System.Windows.Controls.CalendarMode.Year)
			{
				// force year mode only
				calendar1.DisplayMode = System.Windows.Controls.CalendarMode.Year;
			}
		}

		//--------------------------------------------------------------------------------
		/// <summary>
		/// Here is implemented code generator !!! because is must be known all over algorithm
		/// </summary>
		private void bCodeAndPassValid_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// dual char for YearMonth
			DateTime aTime = new DateTime ( 2010, 1, 31 );
			DateTime bTime = calendar1.DisplayDate;
			// Counts whole months from the fixed base month to the displayed month, comparing year
			// and month only. The count becomes two letters in base 26; for example, 27 gives
			// 'A'+1 and 'A'+1, which is "BB". Both letters stay within A–Z while the count is
			// below 676.
			int monthCount = 0;
			while (aTime.Year != bTime.Year || aTime.Month != bTime.Month)
			{
				aTime = aTime.AddMonths ( 1 );
				++monthCount;
			}
			// FY(alTime)
			string FYal = Convert.ToChar ( 'A' + monthCount / 26 ).ToString () + Convert.ToChar ( 'A' + monthCount % 26 ).ToString ();

			// access as dummy string
			string accs = (string)cbAppName.SelectedItem;

			// bit field as dual chars
			byte flag1 = (byte)((cbExtra8.IsChecked != false ? 128 : 0) +
													(cbExtra7.IsChecked != false ? 64 : 0) +
													(cbExtra6.IsChecked != false ? 32 : 0) +
													(cbExtra5.IsChecked != false ? 16 : 0) +
													(cbExtra4.IsChecked != false ? 8 : 0) +
													(cbExtra3.IsChecked != false ? 4 : 0) +
													(cbExtra2.IsChecked != false ? 2 : 0) +
													(cbExtra1.IsChecked != false ? 1 : 0)
				);
			// Splits the byte into two nibbles, each mapped to 'A'–'P'. For example, with boxes 8
			// and 1 checked the byte is 0x81, which gives "IB". A null IsChecked counts as checked
			// because the test is != false.
			string Flag1 = Convert.ToChar ( 'A' + ((flag1 & 0xf0) >> 4) ).ToString () + Convert.ToChar ( 'A' + ((flag1 & 0x0f) >> 0) ).ToString ();
			byte flag2 = (byte)((cbExoerm8.IsChecked != false ? 128 : 0) +
													(cbExoerm7.IsChecked != false ? 64 : 0) +
													(cbExoerm6.IsChecked != false ? 32 : 0) +
													(cbExoerm5.IsChecked != false ? 16 : 0) +
													(cbExoerm4.IsChecked != false ? 8 : 0) +
													(cbExoerm3.IsChecked != false ? 4 : 0) +
													(cbExoerm2.IsChecked != false ? 2 : 0) +
													(cbExoerm1.IsChecked != false ? 1 : 0)
				);
			// Encodes the second row of boxes the same way as Flag1.
			string Flag2 = Convert.ToChar ( 'A' + ((flag2 & 0xf0) >> 4) ).ToString () + Convert.ToChar ( 'A' + ((flag2 & 0x0f) >> 0) ).ToString ();

			// Saves the current user's ident and password, because GetCheckSum reads them from the
			// shared static info that is about to be overwritten.
			string i = InfoUserStatic.Info.Ident;
			string p = InfoUserStatic.Info.Psw;
			InfoUserStatic.Info.Ident = this.tbCodeAndPassUserIdent.Text;
			// get new psw
			InfoUserStatic.Info.Psw = FYal + accs + Flag1 + Flag2 + "---";
			// The static info temporarily holds the new ident and a password of the prefix
			// followed by "---", and the checksum is computed from that state with the app's sign
			// key. The shown password is the same prefix with the checksum in place of "---".
			string psw = UserIdentAndPsw.GetCheckSum ( InfoAppStatic.Info, InfoUserStatic.Info, InfoAppStatic.Info.AppActivation.SignKey );
			// set generated
			tbCodeAndPassPassword.Text = FYal + accs + Flag1 + Flag2 + psw;
			// restore
			InfoUserStatic.Info.Ident = i;
			// Puts the original ident and password back, so generating a code does not change the
			// logged-in user's own credentials.
			InfoUserStatic.Info.Psw = p;
		}
	}
}
