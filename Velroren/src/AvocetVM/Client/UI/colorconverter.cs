/*
 * Converts a color expression string to a Color by handing it to MiscUtils.GetColorFromName.
 */
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Portable.Media;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.UI
{
	public class ColorConverter
	{
		public static Color ConvertFromString(string expression)
		{
			return MiscUtils.GetColorFromName(expression);
		}
	}
}
