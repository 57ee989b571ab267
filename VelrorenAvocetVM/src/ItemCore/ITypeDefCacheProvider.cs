namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// The type definition cache as the app registers it (ItemTypeDefCacheProvider); screens
    /// resolve it and read property definitions through it.
    /// </summary>
    public interface ITypeDefCacheProvider : IItemPropertyDefCacheProvider
    {
    }
}
