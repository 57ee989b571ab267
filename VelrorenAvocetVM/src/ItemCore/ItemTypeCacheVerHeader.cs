/*
 * Holds a client cache version string and an out-of-date flag.
 */
namespace Velroren.AvocetVM.ItemCore
{
	public class ItemTypeCacheVerHeader
	{
		public string ClientCacheVer = "";
		public bool CacheOutOfDate = false;
	}
}
