/*
 * Gives derived observable objects localized text by handing each lookup to ResMgr, and can pick
 * the first of several keys that resolves to non-empty text.
 */
using System;
using System.Linq;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Shell
{
	public abstract class LocalizableObject : ObservableObject
	{
		public string GetString(string resourceName, string defaultEnUsValue)
		{
			return ResMgr.GetString(resourceName, defaultEnUsValue);
		}

		public string GetString(string resourceName)
		{
			return ResMgr.GetString(resourceName);
		}

		public string GetStringFormat(string resourceName, string defaultEnUsFormat, params Object[] values)
		{
			return ResMgr.GetStringFormat(resourceName, defaultEnUsFormat, values);
		}

		public string SelectResourceString(params string[] keys)
		{
			// A null or empty key array throws VmLogicalException; it does not return an empty
			// string.
			if (keys == null || keys.Length == 0)
				throw new VmLogicalException("keys must have at least one value.");

			// Null or empty keys are skipped, and each remaining key is looked up with an empty
			// default. The query is lazy, so lookups stop at the first non-empty result. For keys
			// ("", "A", "B") where "A" yields "" and "B" yields "Bee", the result is "Bee". If
			// nothing resolves, String.Empty is returned.
			return keys.Where(key => !String.IsNullOrEmpty(key))
				   .Select(key => new { key = key, result = ResMgr.GetString(key, String.Empty) })
				   .Where(a => !String.IsNullOrEmpty(a.result))
				   .Select(a => a.result)
				   .FirstOrDefault() ?? String.Empty;
		}
	}
}
