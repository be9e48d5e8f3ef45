/*
 * Converts between 0–100 levels and the stored left, right and background colours in the shared
 * GlassesMain.setup.Items. Each method branches first on the background type and then on the
 * glasses type. On black the lit channel grows with the level. On white the background and
 * white-white eye colours are inverted, and the coloured eyes swap which one gets red. Reset
 * restores full-strength defaults, SetColorFromLevel scales levels by 2.55, and GetColor reads one
 * stored colour back.
 */
namespace FrameworkUtils.ColorGlasses
{
    using System.Windows.Media;
    using XUtils.DirsAndFiles;
    using XUtils.Graphics;
    using XUtils.Setup;

    public class GlassesColors
    {
        /// <summary>
        /// Two background choices, listed in the same order as GlassesSetup.EnumColorBackType.
        /// </summary>
        public enum EnumBackType
        {
            Black,
            White
        }
        /// <summary>
        /// Power-of-two values naming a colour target; GetColor compares against the single values
        /// only.
        /// </summary>
        public enum EnumTargetType : byte
        {
            None = 0x0,
            Back = 0x01,
            Left = 0x02,
            Right = 0x04,
            Neutral = 0x08,
        }
        /// <summary>
        /// Writes defaults for the current background and glasses type. With glasses type None,
        /// only the background colour changes.
        /// </summary>
        public static void Reset()
        {
            if (GlassesMain.setup.Items.ColorBackType == GlassesSetup.EnumColorBackType.Black)
            {
                GlassesMain.setup.Items.ColorBack.Color = Color.FromRgb(0, 0, 0);
                switch (GlassesMain.setup.Items.glassesType)
                {
                    case GlassesSetup.EnumGlassesType.LeftRedAndRightGreen:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb(255, 0, 0);
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb(0, 255, 0);
                        break;
                    case GlassesSetup.EnumGlassesType.LeftRedAndRightBlue:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb(255, 0, 0);
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb(0, 0, 255);
                        break;
                    case GlassesSetup.EnumGlassesType.LeftWhiteAndRightWhite:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb(255, 255, 255);
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb(255, 255, 255);
                        break;
                }
            }
            if (GlassesMain.setup.Items.ColorBackType == GlassesSetup.EnumColorBackType.White)
            {
                GlassesMain.setup.Items.ColorBack.Color = Color.FromRgb(255, 255, 255);
                switch (GlassesMain.setup.Items.glassesType)
                {
                    case GlassesSetup.EnumGlassesType.LeftRedAndRightGreen:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb(0, 255, 0);
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb(255, 0, 0);
                        break;
                    case GlassesSetup.EnumGlassesType.LeftRedAndRightBlue:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb(0, 0, 255);
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb(255, 0, 0);
                        break;
                    case GlassesSetup.EnumGlassesType.LeftWhiteAndRightWhite:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb(0, 0, 0);
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb(0, 0, 0);
                        break;
                }
            }
        }
        /// <summary>
        /// Levels are expected in 0–100; each is multiplied by 2.55 and rounded away from zero, so
        /// 40 gives 102 and 100 gives 255. Coloured glasses set only the eye's own channel and zero
        /// the others, while white glasses set all three channels alike.
        /// </summary>
        public static void SetColorFromLevel(float leftLevel, float backLevel, float rightLevel)
        {
            if (GlassesMain.setup.Items.ColorBackType == GlassesSetup.EnumColorBackType.Black)
            {
                switch (GlassesMain.setup.Items.glassesType)
                {
                    case GlassesSetup.EnumGlassesType.LeftRedAndRightGreen:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb((byte)System.Math.Round(leftLevel * 2.55f, System.MidpointRounding.AwayFromZero), 0, 0);
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb(0, (byte)System.Math.Round(rightLevel * 2.55f, System.MidpointRounding.AwayFromZero), 0);
                        break;
                    case GlassesSetup.EnumGlassesType.LeftRedAndRightBlue:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb((byte)System.Math.Round(leftLevel * 2.55f, System.MidpointRounding.AwayFromZero), 0, 0);
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb(0, 0, (byte)System.Math.Round(rightLevel * 2.55f, System.MidpointRounding.AwayFromZero));
                        break;
                    case GlassesSetup.EnumGlassesType.LeftWhiteAndRightWhite:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb((byte)System.Math.Round(leftLevel * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round(leftLevel * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round(leftLevel * 2.55f, System.MidpointRounding.AwayFromZero));
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb((byte)System.Math.Round(rightLevel * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round(rightLevel * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round(rightLevel * 2.55f, System.MidpointRounding.AwayFromZero));
                        break;
                }
                // On black the background is grey at the level, e.g. 20 gives (51,51,51). The
                // return keeps the white branch from running.
                GlassesMain.setup.Items.ColorBack.Color = Color.FromRgb((byte)System.Math.Round(backLevel * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round(backLevel * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round(backLevel * 2.55f, System.MidpointRounding.AwayFromZero));
                return;
            }
            if (GlassesMain.setup.Items.ColorBackType == GlassesSetup.EnumColorBackType.White)
            {
                switch (GlassesMain.setup.Items.glassesType)
                {
                    // On white the eyes are swapped: left uses green or blue, right uses red, and
                    // the level is not inverted.
                    case GlassesSetup.EnumGlassesType.LeftRedAndRightGreen:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb(0, (byte)System.Math.Round(leftLevel * 2.55f, System.MidpointRounding.AwayFromZero), 0);
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb((byte)System.Math.Round(rightLevel * 2.55f, System.MidpointRounding.AwayFromZero), 0, 0);
                        break;
                    case GlassesSetup.EnumGlassesType.LeftRedAndRightBlue:
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb(0, 0, (byte)System.Math.Round(leftLevel * 2.55f, System.MidpointRounding.AwayFromZero));
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb((byte)System.Math.Round(rightLevel * 2.55f, System.MidpointRounding.AwayFromZero), 0, 0);
                        break;
                    case GlassesSetup.EnumGlassesType.LeftWhiteAndRightWhite:
                        // White-white eyes are inverted here, so level 100 gives black and level 0
                        // gives white.
                        GlassesMain.setup.Items.ColorLeft.Color = Color.FromRgb((byte)System.Math.Round((100f - leftLevel) * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round((100f - leftLevel) * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round((100f - leftLevel) * 2.55f, System.MidpointRounding.AwayFromZero));
                        GlassesMain.setup.Items.ColorRight.Color = Color.FromRgb((byte)System.Math.Round((100f - rightLevel) * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round((100f - rightLevel) * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round((100f - rightLevel) * 2.55f, System.MidpointRounding.AwayFromZero));
                        break;
                }
                // Background is inverted on white, e.g. level 20 gives 80 × 2.55 = 204 per
                // channel.
                GlassesMain.setup.Items.ColorBack.Color = Color.FromRgb((byte)System.Math.Round((100f - backLevel) * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round((100f - backLevel) * 2.55f, System.MidpointRounding.AwayFromZero), (byte)System.Math.Round((100f - backLevel) * 2.55f, System.MidpointRounding.AwayFromZero));
            }
        }
        /// <summary>
        /// Only Back, Left and Right return a stored colour; None, Neutral and any combination of
        /// flags fall through to black.
        /// </summary>
        public static Color GetColor(EnumTargetType colorType)
        {
            switch (colorType)
            {
                case EnumTargetType.Back: return GlassesMain.setup.Items.ColorBack.Color;
                case EnumTargetType.Left: return GlassesMain.setup.Items.ColorLeft.Color;
                case EnumTargetType.Right: return GlassesMain.setup.Items.ColorRight.Color;
            }
            return Colors.Black;
        }
    }
}
