/*
 * Returns the value of the first pair whose Key equals the given name, or null when there is no
 * match.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Screens.ReturnInterpreter
{
	public class NamedTransactionReturnInterpreter
	{
		public static object GetNamedEntry(List<Utilities.NameValuePair> entries, string returnName)
		{
			object ret = null;

			// The null-conditional operator means a null list also gives null. If keys are
			// duplicated, the earliest one wins.
			Utilities.NameValuePair retPair = entries?.Find(x => x.Key == returnName);
			if(retPair!=null)
			{
				ret = retPair.Value;
			}
			

			return ret;
		}
	}
}
