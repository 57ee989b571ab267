namespace Velroren.AvocetVM.Enums
{
    /// <summary>
    /// Sort direction keywords written in lower case.
    /// </summary>
    public class SortEnum
    {
        /// <summary>
        /// Sort ascending
        /// </summary>
        public const string Ascending = "asc";
        /// <summary>
        /// Sort descending
        /// </summary>
        public const string Descending = "desc";
    }
    /// <summary>
    /// Sort orders for date lists.
    /// </summary>
    public class DateSortEnum
    {
        /// <summary>
        /// Sort newest to oldest
        /// </summary>
        public const string NewToOld = "newtoold";
        /// <summary>
        /// Sort oldest to newest
        /// </summary>
        public const string OldToNew = "oldtonew";

    }
}
