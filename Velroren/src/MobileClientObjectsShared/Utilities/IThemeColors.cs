using System.Linq;

namespace MobileClientObjectsShared.Utilities
{
    /// <summary>
    /// Colour palette contract; T is the platform colour type, so shared code can ask for theme
    /// colours without referencing one UI toolkit.
    /// </summary>
    public interface IThemeColors<T>
    {
        /// <summary>
        /// The regular light grey color.
        /// </summary>
        T VelrorenLightGreyColor { get; }

        /// <summary>
        /// The second light grey color.
        /// </summary>
        T VelrorenLightGreyColor2 { get; }

        /// <summary>
        /// The third light grey color.
        /// </summary>
        T VelrorenLightGreyColor3 { get; }

        /// <summary>
        /// The fourth light grey color.
        /// </summary>
        T VelrorenLightGreyColor4 { get; }

        /// <summary>
        /// The regular medium grey color.
        /// </summary>
        T VelrorenMediumGreyColor { get; }

        /// <summary>
        /// The second medium grey color.
        /// </summary>
        T VelrorenMediumGreyColor2 { get; }

        /// <summary>
        /// The regular dark grey color.
        /// </summary>
        T VelrorenDarkGreyColor { get; }

        /// <summary>
        /// The second dark grey color.
        /// </summary>
        T VelrorenDarkGreyColor2 { get; }

        /// <summary>
        /// The third dark grey color.
        /// </summary>
        T VelrorenDarkGreyColor3 { get; }

        /// <summary>
        /// The regular blue color.
        /// </summary>
        T VelrorenBlueColor { get; }

        /// <summary>
        /// The regular green color.
        /// </summary>
        T VelrorenGreenColor { get; }

        /// <summary>
        /// The regular yellow color.
        /// </summary>
        T VelrorenYellowColor { get; }

        /// <summary>
        /// The regular red color.
        /// </summary>
        T VelrorenRedColor { get; }

        /// <summary>
        /// The dark background color.
        /// </summary>
        T DarkBackgroundColor { get; }

        /// <summary>
        /// The dark text color.
        /// </summary>
        T DarkTextColor { get; }

        /// <summary>
        /// The light background color.
        /// </summary>
        T LightBackgroundColor { get; }

        /// <summary>
        /// The white background color.
        /// </summary>
        T WhiteBackgroundColor { get; }

        /// <summary>
        /// The alternating light background color.
        /// </summary>
        T AlternatingLightBackgroundColor { get; }

        /// <summary>
        /// The light text color.
        /// </summary>
        T LightTextColor { get; }

        /// <summary>
        /// Gets the normalized color from RGB.
        /// </summary>
        T GetColorFromRGB(float red, float green, float blue);
    }
}
