/*
 * Supplies fixed theme colours as Android Color values through one shared instance. The private
 * constructor blocks other instances, and GetSingleton returns the instance created when the type
 * is initialised. Each property builds a new Color from constant RGB components on every read, and
 * GetColorFromRGB turns fractional components into a Color.
 */
using Android.Graphics;
using MobileClientObjectsShared.Utilities;

namespace Velroren.Avocet.Android.ClientObjects.Utilities
{
    /// <summary>
    /// The theme colours as Android colours; one shared instance.
    /// </summary>
    public class ThemeColorsAndroid : IThemeColors<Color>
    {
        private static readonly ThemeColorsAndroid _singleton = new ThemeColorsAndroid();

        private ThemeColorsAndroid()
        {
        }

        public static ThemeColorsAndroid GetSingleton()
        {
            return _singleton;
        }

        public Color VelrorenLightGreyColor => Color.Rgb(217, 217, 214);
        public Color VelrorenLightGreyColor2 => Color.Rgb(230, 230, 228);
        public Color VelrorenLightGreyColor3 => Color.Rgb(240, 240, 240);
        public Color VelrorenLightGreyColor4 => Color.Rgb(247, 247, 247);
        public Color VelrorenMediumGreyColor => Color.Rgb(177, 179, 179);
        public Color VelrorenMediumGreyColor2 => Color.Rgb(153, 153, 153);
        public Color VelrorenDarkGreyColor => Color.Rgb(99, 102, 106);
        public Color VelrorenDarkGreyColor2 => Color.Rgb(83, 86, 90);
        public Color VelrorenDarkGreyColor3 => Color.Rgb(51, 51, 51);
        public Color VelrorenBlueColor => Color.Rgb(0, 114, 198);
        public Color VelrorenGreenColor => Color.Rgb(0, 153, 51);
        public Color VelrorenYellowColor => Color.Rgb(224, 223, 0);
        public Color VelrorenRedColor => Color.Rgb(204, 0, 0);
        /// <summary>
        /// Same components as VelrorenDarkGreyColor3, and the light and alternating backgrounds
        /// below repeat VelrorenLightGreyColor3 and VelrorenLightGreyColor4, so a change to one of
        /// a pair does not change the other.
        /// </summary>
        public Color DarkBackgroundColor => Color.Rgb(51, 51, 51);
        public Color DarkTextColor => Color.Black;
        public Color LightBackgroundColor => Color.Rgb(240, 240, 240);
        public Color WhiteBackgroundColor => Color.White;
        public Color AlternatingLightBackgroundColor => Color.Rgb(247, 247, 247);
        public Color LightTextColor => Color.White;

        public Color GetColorFromRGB(float red, float green, float blue)
        {
            // Multiplies each component by 255 and truncates toward zero rather than rounding: 0.5
            // gives 127 and 1.0 gives 255.
            return Color.Rgb((int)(red * 255), (int)(green * 255), (int)(blue * 255));
        }
    }
}
