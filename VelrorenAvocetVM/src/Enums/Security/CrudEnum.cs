namespace Velroren.AvocetVM.Enums.Security
{
    /// <summary>
    /// Crud Enumerator for checking users allowed actions
    /// </summary>
    public enum CrudEnum
    {
        /// <summary>
        /// create
        /// </summary>
        Create,
        /// <summary>
        /// read
        /// </summary>
        Read,
        /// <summary>
        /// update
        /// </summary>
        Update,
        /// <summary>
        /// delete
        /// </summary>
        Delete,
    }
}
