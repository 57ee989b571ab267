namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
    /// <summary>
    /// Collection of constants uses in the joined transaction LINQ expression.
    /// </summary>
    public class JoinDefConsts
    {
        /// <summary>
        /// Used when a transaction should only return if no match is found.  Must have a prefix assigned.
        /// </summary>
        public const string NoMatchGuid = "NO_MATCH";
    }
}
