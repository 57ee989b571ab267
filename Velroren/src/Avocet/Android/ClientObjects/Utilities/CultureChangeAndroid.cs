/*
 * Picks a .NET CultureInfo for the device locale by trying progressively shorter names taken from
 * the Android system configuration. When .NET knows none of them, it falls back to ENUSCulture.
 */
using System.Globalization;
using MobileClientObjectsShared.Utilities;
using Android.Content.Res;
using Java.Util;

namespace Velroren.Avocet.Android.ClientObjects.Utilities
{
    public class CultureChangeAndroid : CultureChangeBase
    {
        public override CultureInfo GetDeviceCulture()
        {
            // Android locale strings use underscores, so "en_US" becomes "en-US". A locale
            // carrying a script, such as "sr_RS_#Latn", fails here and moves on to the next
            // attempt.
            try
            {
                // WORKAROUND: in future Xamarin 73777734 (forms), 75329581 (android) fix this!
                return CultureInfo.GetCultureInfo(Resources.System.Configuration.Locale.ToString().Replace('_', '-'));
            }
            catch (CultureNotFoundException)
            {
                try
                {
                    Locale l = Resources.System.Configuration.Locale;
                    // Rebuilds the name from language and country alone, for example "sr-RS". An
                    // empty country gives a name like "de-", which fails and drops to the
                    // language-only attempt.
                    return CultureInfo.GetCultureInfo(l.Language + "-" + l.Country);
                }
                catch (CultureNotFoundException)
                {
                    try
                    {
                        return CultureInfo.GetCultureInfo(Resources.System.Configuration.Locale.Language);
                    }
                    catch (CultureNotFoundException)
                    {
                        return CultureInfo.GetCultureInfo(ENUSCulture);
                    }
                }
            }
        }
    }
}
