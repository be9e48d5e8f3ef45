/*
 * Shared static brushes and colours for drawing in the module: a plain white brush, three gradient
 * brushes for normal front, normal back and selected states, and solid green and red brushes for
 * OK and error. The fields are public and not readonly, so every user reads the same instances,
 * and reassigning one changes it for all.
 */
using System.Windows.Media;
using Color = System.Windows.Media.Color;


namespace Module
{
    public class ModuleConstants
    {
        public static Brush brushWhite = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.White);
        /// <summary>
        /// Each gradient is built from two fully opaque colours, with the lighter one first.
        /// </summary>
        public static Brush brushNormalFront = XUtils.Graphics.Brushes.GetLinearGradientBrush(new Color[]
				{
					Color.FromArgb(255,230,230,255),
					Color.FromArgb(255,180,180,255)
				});
        public static Brush brushNormalBack = XUtils.Graphics.Brushes.GetLinearGradientBrush(new Color[]
				{
					Color.FromArgb(255,240,240,240),
					Color.FromArgb(255,200,200,200)
				});
        public static Brush brushSelect = XUtils.Graphics.Brushes.GetLinearGradientBrush(new Color[]
				{
					Color.FromArgb(255,255,150,150),
					Color.FromArgb(255,255,100,100)
				});

        public static Brush brushOK = XUtils.Graphics.Brushes.GetSolidColorBrush(Color.FromArgb(255, 80, 255, 80));
        public static Brush brushErr = XUtils.Graphics.Brushes.GetSolidColorBrush(Color.FromArgb(255, 255, 80, 80));

        public static Color LightBlue = Colors.Blue;
        public static Color LightGreen = Colors.Green;
        public static Color LightYellow = Colors.Yellow;
    }
}
