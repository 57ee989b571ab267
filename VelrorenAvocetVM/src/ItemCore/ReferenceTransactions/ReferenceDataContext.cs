namespace Velroren.AvocetVM.ItemCore.ReferenceTransactions
{
    /// <summary>
    /// The display context a reference transaction is active for.
    /// </summary>
    public enum ReferenceDataContext
    {
        /// <summary>The parent (major) collection: "Parent"</summary>
        MajorParentCollection,
        /// <summary>The child (minor) collection: "Child"</summary>
        MinorChildCollection
    }
}
