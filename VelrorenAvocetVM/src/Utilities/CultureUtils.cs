/*
 * Builds a CultureInfo from a culture id and makes it the thread culture. The id comes from the
 * "culture" input argument, or else from the config default. When the culture's default calendar
 * cannot cover years 1900 to 9000, a Gregorian calendar is swapped in.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Velroren.AvocetVM.Config;

namespace Velroren.AvocetVM.Utilities
{
    public class CultureUtils
    {
        public static CultureInfo GetCorrectedCulture(string cultureId)
        {
            var cultureEnUS = new CultureInfo(cultureId);
            // Optional calendars are matched by runtime type name. If none spans both bounds, the
            // culture keeps its default calendar.
            if (cultureEnUS.Calendar.MinSupportedDateTime.Year > 1900 ||
                cultureEnUS.Calendar.MaxSupportedDateTime.Year < 9000)
            {
                foreach (var calendar in cultureEnUS.OptionalCalendars)
                {
                    if (calendar.GetType().Name == "GregorianCalendar")
                    {
                        if (calendar.MaxSupportedDateTime.Year > 9000)
                        {
                            if (calendar.MinSupportedDateTime.Year < 1900)
                            {
                                cultureEnUS.DateTimeFormat.Calendar = calendar;
                                break;
                            }
                        }
                    }
                }
            }

            return cultureEnUS;
        }

        public static void SetUpCulture(Dictionary<string, string> inputArguments)
        {
            var culture = "en-US";
            // Keys match regardless of case, so keys differing only in case make ToDictionary
            // throw. A failed lookup overwrites the "en-US" initial value with null, which is why
            // the config fallback must follow.
            if (!inputArguments.ToDictionary(k => k.Key, v => v.Value, System.StringComparer.OrdinalIgnoreCase).TryGetValue("culture", out culture))
            {
                culture = ConfigCache.GetRawValueSafe("//cultures/default", "en-US");
            }

            ThreadUtils.CurrentCulture = GetCorrectedCulture(culture);
        }
    }
}
