namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// A collection whose change notifications can be held back during a bulk edit.
    /// </summary>
    public interface IObservableCollection
    {
        bool SuppressNotification { get; set; }

        void Reset();

        void BeginEdit();

        void EndEdit();
    }
}
