using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Validation;
using System;

namespace MobileClientObjectsShared.Utilities
{
    public static class ThemeColorUtils<T>
    {
        /// <summary>
        /// Gets the color as per validation and has data.
        /// </summary>
        /// <returns>The color as per validation and has data.</returns>
        /// <param name="validationResult">Validation result.</param>
        /// <param name="hasData">If set to <c>true</c> has data.</param>
        /// <param name="themeColors">Theme colors based on platform</param>
        public static T GetColorAsPerValidation(ValidationLevel? validationResult, bool hasData, IThemeColors<T> themeColors)
        {
            T bgColor;
            if (validationResult.HasValue)
            {
                switch (validationResult)
                {
                    case ValidationLevel.Error:
                        bgColor = themeColors.VelrorenRedColor;
                        break;
                    case ValidationLevel.Warning:
                        bgColor = themeColors.VelrorenYellowColor;
                        break;
                    case ValidationLevel.Valid:
                        bgColor = hasData ? themeColors.VelrorenGreenColor : themeColors.VelrorenMediumGreyColor2;
                        break;
                    default:
                        bgColor = themeColors.WhiteBackgroundColor;
                        break;
                }
            }
            else
            {
                bgColor = themeColors.WhiteBackgroundColor;
            }

            return bgColor;
        }

        /// <summary>
        /// Gets the color as per data status.
        /// </summary>
        /// <returns>The color as per data status.</returns>
        /// <param name="IsDataSyncing">If set to <c>true</c> is data syncing.</param>
        /// <param name="themeColors">Theme colors based on platform</param>
        public static T GetColorAsPerDataStatus(bool? IsDataSyncing, IThemeColors<T> themeColors)
        {
            T bgColor;
            if (IsDataSyncing.HasValue)
            {
                if (IsDataSyncing.Value)
                {
                    bgColor = themeColors.DarkTextColor;
                }
                else
                {
                    bgColor = themeColors.VelrorenRedColor;
                }
            }
            else
            {
                bgColor = themeColors.VelrorenMediumGreyColor2;
            }

            return bgColor;
        }

        /// <summary>
        /// Gets the color from hex.
        /// </summary>
        /// <returns>The color from hex.</returns>
        /// <param name="hexColorString">Hexadecimal Color Code as string</param>
        /// <param name="themeColors">Theme colors based on platform</param>
        public static T GetColorFromHex(string hexColorString, IThemeColors<T> themeColors)
        {
            T returnColor = themeColors.WhiteBackgroundColor;
            float r = 0, g = 0, b = 0;

            if (string.IsNullOrEmpty(hexColorString))
            {
                return returnColor;
            }

            if (hexColorString.StartsWith("#"))
            {
                hexColorString = hexColorString.Replace("#", string.Empty);
                if (hexColorString.Length > 6)
                {
                    r = Convert.ToInt32(hexColorString.Substring(2, 2), 16) / 255f;
                    g = Convert.ToInt32(hexColorString.Substring(4, 2), 16) / 255f;
                    b = Convert.ToInt32(hexColorString.Substring(6, 2), 16) / 255f;
                }
                else if (hexColorString.Length == 6)//Handle 6 character RBG value
                {
                    r = Convert.ToInt32(hexColorString.Substring(0, 2), 16) / 255f;
                    g = Convert.ToInt32(hexColorString.Substring(2, 2), 16) / 255f;
                    b = Convert.ToInt32(hexColorString.Substring(4, 2), 16) / 255f;
                }

                returnColor = themeColors.GetColorFromRGB(r, g, b);
            }

            return returnColor;

        }
    }
}
