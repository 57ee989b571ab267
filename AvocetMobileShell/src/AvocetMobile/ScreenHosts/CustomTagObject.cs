/*
 * Holds an integer position in a Java.Lang.Object subclass for Android APIs.
 */
using Java.Lang;

namespace AvocetMobile.ScreenHosts
{
	internal class CustomTagObject : Object
	{
		public int Position;
	}
}
