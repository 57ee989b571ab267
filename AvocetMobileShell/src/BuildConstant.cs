/*
 * Holds a fixed UTC timestamp, parsed once from a constant string when the class is first used.
 */
using System;

namespace AvocetMobile.Shell
{
    /// <summary>
    /// Contains the build date of the assembly.
    /// </summary>
    class BuildConstant
    {
        /// <summary>
        /// AssumeUniversal reads the zone-less string as UTC, and AdjustToUniversal keeps the
        /// result as UTC.
        /// </summary>
        public static readonly DateTime BuildDateUtc = DateTime.Parse(BuildDateString, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
        private const String BuildDateString = "Monday, January 28, 2019 7:14:00 AM";     
    }
}
