namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Current is valid only after MoveNext returns true; Reset goes back before the first element.
    /// </summary>
    public interface IItemLinkDefEnumerator
    {
        ItemLinkDef Current { get; }

        bool MoveNext();

        void Reset();
    }
}
