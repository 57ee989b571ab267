namespace Velroren.AvocetVM.Utilities.Cache
{
    using SQLite;

    //// EVERY CacheKeyBase derived object must be derived from 'SqliteCacheStorageKeyBase' object
    public class SqliteCacheStorageKeyBase : CacheKeyBase
    {
        [PrimaryKey]
        [AutoIncrement]
        public int PrimaryKey { get; set; }

        /// <summary>
        /// Indexed because every key lookup filters on this column.
        /// </summary>
        [Indexed]
        public string CustomKey
        {
            get { return ToString(); }
            // The setter ignores the stored value; the column always mirrors ToString, so key data
            // must be restored from other columns.
            set { var unused = ToString(); }
        }
    }
}
