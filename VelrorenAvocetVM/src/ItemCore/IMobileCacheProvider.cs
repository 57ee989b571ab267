/*
 * Declares four raw fetches, for types, links, properties and type references, each taking an
 * existing version string and returning name-value pairs.
 */
using System.Collections.Generic;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
    public interface IMobileCacheProvider
    {
		List<NameValuePair> GetRawMobileTypes(string existingVer);

		List<NameValuePair> GetRawMobileLinks(string existingVer);

		List<NameValuePair> GetRawMobileProperties(string existingVer);

		List<NameValuePair> GetRawMobileTypeRefs(string existingVer);
	}
}
