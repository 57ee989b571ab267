namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// The interface for local caching provider, which used by the mobile version only
	/// </summary>
	public interface ILocalCacheProvider
	{
		/// <summary>
		/// The return value tells the caller whether the local cache could be loaded.
		/// </summary>
		bool LoadFromLocalCache();
		void WriteToLocalCache();
		void DumpLocalCache();
	}
}
