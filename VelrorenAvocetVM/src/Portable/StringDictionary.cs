/*
 * String-to-string dictionary with default, case-sensitive ordinal key comparison.
 */
using System.Collections.Generic;

namespace Velroren.AvocetVM.Portable
{
	public class StringDictionary : Dictionary<string, string>
	{
		public StringDictionary()
		{
		}
	}
}
