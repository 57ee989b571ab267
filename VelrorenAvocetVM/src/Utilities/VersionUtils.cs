using System;

namespace Velroren.AvocetVM.Utilities
{
	public static class VersionUtils
	{
		#region Constants

		/// <summary>
		/// Two-digit years in the build number are offsets from this year.
		/// </summary>
		private const int _baseYear = 2000;

		#endregion

		#region Public Methods

        public static Version Clone(this Version version, bool deep)
        {
            if (version.Build < 0)
                return new Version(version.Major, version.Minor);
            if (version.Revision < 0)
                return new Version(version.Major, version.Minor, version.Build);
            return new Version(version.Major, version.Minor, version.Build, version.Revision);
        }

		/// <summary>
		/// Major and Minor come from the assembly; Build is yyDDD and Revision is HHmmss, e.g.
		/// 14:05:09 on 2019-02-01 gives build 19032, revision 140509.
		/// </summary>
		public static Version ToAssemblyBasedVersion(DateTime asOf)
		{
			Version baseVersion = VersionInfo.SharedInterfacesVersion; // This Version instance has the correct Major and Minor information
			return new Version(baseVersion.Major, baseVersion.Minor, _GetDayOfYearVersionProperty(asOf), _GetTimeVersionProperty(asOf));
		}

		public static DateTime? ToDateTime(Version version)
		{
			DateTime? ret = null;
			try
			{
				// The last three digits are the day of year and the rest is the year offset, so
				// 19032 gives year 19, day 032.
				string sBuild = version.Build.ToString();
				int yearDigits = 3; // placeholder for number of digits we will use for the year portion of the build.  Set to 4 if project weathers through the year 9999
				string buildYear = sBuild.Substring(0, sBuild.Length - yearDigits);
				string buildDay = sBuild.Substring(sBuild.Length - yearDigits, yearDigits);
				// Pads the time digits to six, so 140509 splits into 14, 05, 09.
				string sTimeVersionProperty = version.Revision.ToString().PadLeft(6, '0');

				#region
				//---- To change any parts of this, make sure to change the formatting call in _GetTimeVersionProperty()!!
				int hours = int.Parse(sTimeVersionProperty.Substring(0, 2));
				int minutes = int.Parse(sTimeVersionProperty.Substring(2, 2));
				int seconds = int.Parse(sTimeVersionProperty.Substring(4, 2));
				#endregion

				ret = new DateTime(_baseYear + int.Parse(buildYear), 1, 1, hours, minutes, seconds).AddDays(int.Parse(buildDay) - 1); // subtract 1 from days so day 1 translates to Jan 1.
			}
			catch (Exception)
			{
				ret = null;
			}

			return ret;
		}

		#endregion

		#region Private Methods

		private static int _GetTimeVersionProperty(DateTime asOf)
		{
			return int.Parse(asOf.ToString("HHmmss")); // Ensure this will match part of ToDateTime!!
		}
		private static int _GetDayOfYearVersionProperty(DateTime asOf)
		{
			return int.Parse(asOf.ToString("yy") + asOf.DayOfYear.ToString("000"));
		}

		#endregion
	}
}
