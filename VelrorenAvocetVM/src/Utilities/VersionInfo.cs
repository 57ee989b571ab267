/*
 * Reads the executing assembly's version once, in the static constructor, and exposes it through a
 * read-only static property.
 */
using System;




using System.Reflection;

namespace Velroren.AvocetVM.Utilities
{
	public class VersionInfo
	{
		private static Version version;

		static VersionInfo()
		{
			version = Assembly.GetExecutingAssembly().GetName().Version;
		}

		public static Version SharedInterfacesVersion { get { return version; } }
	}
}
