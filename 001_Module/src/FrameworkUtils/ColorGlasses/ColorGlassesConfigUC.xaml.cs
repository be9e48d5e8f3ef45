/*
 * Edits the colour glasses settings in a dialog tab. The settings are a glasses type, a black or
 * white background, and three colours (left, right and background), each shown both as a 0–100
 * level and as 0–255 RGB channels. ClassesToDlg takes the setup object from the passed list,
 * SetValues fills the controls, and GetValues writes only the RGB checkbox back. Level edits go
 * through GlassesColors.SetColorFromLevel and RGB edits write the colours directly; in both cases
 * ValuesUpdate then refreshes the preview fills and the other set of spinners. Colour work uses
 * the static GlassesMain.setup.Items, while combo choices are stored in the glassesSetup field.
 */
namespace FrameworkUtils.ColorGlasses
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using XUtils.Collections;
    using XUtils.DialogsSimple;
    using XUtils.GUIControls;

    public partial class ColorGlassesConfigUC : UserControl, ITabControlItemInfoUserControl
    {
        /// <summary>
        /// Setup object taken from the list given to ClassesToDlg; the combo handlers and GetValues
        /// write into it.
        /// </summary>
        private GlassesSetup glassesSetup;
        /// <summary>
        /// True while SetValues fills the controls, so the selection handlers do not write the
        /// values being loaded back into the setup.
        /// </summary>
        private bool init;
        public ColorGlassesConfigUC()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Passes the loaded control and the module's text key to LanguagesTexts.texts.ToControl so
        /// its texts are applied.
        /// </summary>
        private void itemLoaded_Loaded(object sender, RoutedEventArgs e)
        {
            LanguagesTexts.texts.ToControl((FrameworkElement)((Control)sender), GlassesConsts.TextIdent, null);
        }
        /// <summary>
        /// Bit flags telling ValuesUpdate which spinner group to refresh from the stored colours;
        /// SetValues combines both.
        /// </summary>
        private enum EnumToX
        {
            None = 0x00,
            ToLevel = 0x01,
            ToRGB = 0x02,
        }
        public void ClassesToDlg(System.Collections.Generic.List<object> objs)
        {
            try
            {
                // Any exception during the lookup leaves glassesSetup null, and SetValues then
                // reads its fields from that null reference.
                this.glassesSetup = XUtils.Others.ClassUtils01.GetClassFromList<XUtils.Setup.SetupWrapper<GlassesSetup>>(objs, 0).Items;
            }
            catch
            {
                this.glassesSetup = null;
                return;
            }
        }
        /// <summary>
        /// Requires a prior successful ClassesToDlg. Combo item texts come from keys built as the
        /// prefix plus the enum name, e.g. "GlassesType" + "LeftRedAndRightBlue".
        /// </summary>
        public void SetValues()
        {
            this.init = true;
            XUtils.Controls.ItemToFromControl.ToComboBoxEnum(this.GlassesType, this.glassesSetup.glassesType, strKey => FrameworkClasses.Common.FrameworkCommon.GetText("GlassesType" + strKey.ToString(), GlassesConsts.TextIdent, null, null), null);
            XUtils.Controls.ItemToFromControl.ToComboBoxEnum(this.GlassBackColorType, this.glassesSetup.ColorBackType, strKey => FrameworkClasses.Common.FrameworkCommon.GetText("GlassBackColorType" + strKey.ToString(), GlassesConsts.TextIdent, null, null), null);
            this.cbSetByRGB.IsChecked = this.glassesSetup.SetByRGB;
            // Both flags are set so the level and RGB spinners match the stored colours when the
            // tab opens.
            this.ValuesUpdate(EnumToX.ToLevel | EnumToX.ToRGB);
            this.init = false;
        }
        public void GetValues()
        {
            // A null (indeterminate) checkbox state is stored as false.
            this.glassesSetup.SetByRGB = this.cbSetByRGB.IsChecked == true;
        }
        private void GlassesTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs before the init check, so the colour panel is shown or hidden for the loaded
            // type even while SetValues is filling the combo.
            this.ColorSettings.Visibility = this.glassesSetup.glassesType == GlassesSetup.EnumGlassesType.None ? Visibility.Collapsed : Visibility.Visible;
            if (this.init) return;
            this.glassesSetup.glassesType = XUtils.Controls.ItemToFromControl.FromComboBoxAny<GlassesSetup.EnumGlassesType>(this.GlassesType);
            this.ColorSettings.Visibility = this.glassesSetup.glassesType == GlassesSetup.EnumGlassesType.None ? Visibility.Collapsed : Visibility.Visible;
            // For a real glasses type, rebuilds the colours from the current level spinners and
            // refreshes the RGB spinners.
            if (this.glassesSetup.glassesType != GlassesSetup.EnumGlassesType.None)
                this.GlassesLevelChange(null, (double)0);
        }
        /// <summary>
        /// Stores the new background type and, when called from a control, resets all colours to
        /// the defaults for that background.
        /// </summary>
        private void GlassesBackColorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.init) return;
            this.glassesSetup.ColorBackType = XUtils.Controls.ItemToFromControl.FromComboBoxAny<GlassesSetup.EnumColorBackType>(this.GlassBackColorType);
            // A call without a sender only records the type and skips the reset.
            if (sender == null) return;
            this.GlassesResetValues(sender, e);
        }
        private void GlassesResetValues(object sender, RoutedEventArgs e)
        {
            // Reset picks defaults from the current background and glasses type, so the type must
            // already be stored.
            GlassesColors.Reset();
            this.nudBackLevel.Value = 0.0;
            // Back level 0 and eye levels 100 mirror the full-intensity defaults Reset has just
            // written.
            this.nudLeftLevel.Value = this.nudRightLevel.Value = 100.0;
            // Only an explicit unchecked state refreshes the level spinners; a checked or null
            // state refreshes the RGB spinners.
            this.ValuesUpdate(this.cbSetByRGB.IsChecked == false ? EnumToX.ToLevel : EnumToX.ToRGB);
        }
        private void GlassesLevelChange(object sender, double val)
        {
            // Spinner values are cast to byte, which drops any fraction (e.g. 40.7 becomes 40)
            // before they are passed as percentages.
            GlassesColors.SetColorFromLevel((byte)this.nudLeftLevel.Value, (byte)this.nudBackLevel.Value, (byte)this.nudRightLevel.Value);
            this.ValuesUpdate(EnumToX.ToRGB);
        }
        /// <summary>
        /// Builds each colour from its own three RGB spinners, then derives the level spinners from
        /// the new colours.
        /// </summary>
        private void GlassesRGBChange(object sender, double val)
        {
            GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb((byte)this.nudLeftR.Value, (byte)this.nudLeftG.Value, (byte)this.nudLeftB.Value);
            GlassesMain.setup.Items.ColorBack.Color = Color.FromRgb((byte)this.nudBackR.Value, (byte)this.nudBackG.Value, (byte)this.nudBackB.Value);
            GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb((byte)this.nudRightR.Value, (byte)this.nudRightG.Value, (byte)this.nudRightB.Value);
            this.ValuesUpdate(EnumToX.ToLevel);
        }
        /// <summary>
        /// Always repaints the three preview fills, then updates only the spinner groups named by
        /// toX.
        /// </summary>
        private void ValuesUpdate(EnumToX toX)
        {
            this.BackgroundLevel.Fill = XUtils.Graphics.Brushes.GetSolidColorBrush(GlassesMain.setup.Items.ColorBack.Color);
            this.LeftLevel.Fill = XUtils.Graphics.Brushes.GetSolidColorBrush(GlassesMain.setup.Items.ColorLeft.Color);
            this.RightLevel.Fill = XUtils.Graphics.Brushes.GetSolidColorBrush(GlassesMain.setup.Items.ColorRight.Color);
            if (toX.HasFlag(EnumToX.ToLevel))
            {
                if (GlassesMain.setup.Items.ColorBackType == GlassesSetup.EnumColorBackType.Black)
                {
                    // Converts a 0–255 channel to a percentage rounded away from zero, e.g. 102 /
                    // 2.55 gives 40. On black the background level is its red channel.
                    this.nudBackLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorBack.Color.R / 2.55f, System.MidpointRounding.AwayFromZero);
                    switch (GlassesMain.setup.Items.glassesType)
                    {
                        case GlassesSetup.EnumGlassesType.LeftRedAndRightGreen:
                            this.nudLeftLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorLeft.Color.R / 2.55f, System.MidpointRounding.AwayFromZero);
                            this.nudRightLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorRight.Color.G / 2.55f, System.MidpointRounding.AwayFromZero);
                            break;
                        case GlassesSetup.EnumGlassesType.LeftRedAndRightBlue:
                            this.nudLeftLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorLeft.Color.R / 2.55f, System.MidpointRounding.AwayFromZero);
                            this.nudRightLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorRight.Color.B / 2.55f, System.MidpointRounding.AwayFromZero);
                            break;
                        case GlassesSetup.EnumGlassesType.LeftWhiteAndRightWhite:
                            this.nudLeftLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorLeft.Color.R / 2.55f, System.MidpointRounding.AwayFromZero);
                            this.nudRightLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorRight.Color.R / 2.55f, System.MidpointRounding.AwayFromZero);
                            break;
                    }
                }
                // On white, the background level and the white-white eye levels are inverted (100
                // minus the percentage). Coloured eyes read the channel that SetColorFromLevel
                // writes for white.
                if (GlassesMain.setup.Items.ColorBackType == GlassesSetup.EnumColorBackType.White)
                {
                    // Example: a white background (R 255) gives level 0, and a black one gives
                    // 100.
                    this.nudBackLevel.Value = (byte)System.Math.Round(100 - GlassesMain.setup.Items.ColorBack.Color.R / 2.55f, System.MidpointRounding.AwayFromZero);
                    switch (GlassesMain.setup.Items.glassesType)
                    {
                        // On white the eyes are swapped compared with black: left reads green (or
                        // blue) and right reads red.
                        case GlassesSetup.EnumGlassesType.LeftRedAndRightGreen:
                            this.nudLeftLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorLeft.Color.G / 2.55f, System.MidpointRounding.AwayFromZero);
                            this.nudRightLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorRight.Color.R / 2.55f, System.MidpointRounding.AwayFromZero);
                            break;
                        case GlassesSetup.EnumGlassesType.LeftRedAndRightBlue:
                            this.nudLeftLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorLeft.Color.B / 2.55f, System.MidpointRounding.AwayFromZero);
                            this.nudRightLevel.Value = (byte)System.Math.Round(GlassesMain.setup.Items.ColorRight.Color.R / 2.55f, System.MidpointRounding.AwayFromZero);
                            break;
                        case GlassesSetup.EnumGlassesType.LeftWhiteAndRightWhite:
                            this.nudLeftLevel.Value = (byte)System.Math.Round(100 - GlassesMain.setup.Items.ColorLeft.Color.R / 2.55f, System.MidpointRounding.AwayFromZero);
                            this.nudRightLevel.Value = (byte)System.Math.Round(100 - GlassesMain.setup.Items.ColorRight.Color.R / 2.55f, System.MidpointRounding.AwayFromZero);
                            break;
                    }
                }
            }
            // Copies the stored channels straight into the nine RGB spinners without conversion.
            if (toX.HasFlag(EnumToX.ToRGB))
            {
                this.nudLeftR.Value = GlassesMain.setup.Items.ColorLeft.Color.R;
                this.nudLeftG.Value = GlassesMain.setup.Items.ColorLeft.Color.G;
                this.nudLeftB.Value = GlassesMain.setup.Items.ColorLeft.Color.B;
                this.nudBackR.Value = GlassesMain.setup.Items.ColorBack.Color.R;
                this.nudBackG.Value = GlassesMain.setup.Items.ColorBack.Color.G;
                this.nudBackB.Value = GlassesMain.setup.Items.ColorBack.Color.B;
                this.nudRightR.Value = GlassesMain.setup.Items.ColorRight.Color.R;
                this.nudRightG.Value = GlassesMain.setup.Items.ColorRight.Color.G;
                this.nudRightB.Value = GlassesMain.setup.Items.ColorRight.Color.B;
            }
        }
    }
}
