/*
 * Holds the string codes that name how a blob's content is compressed, as plain public static
 * fields.
 */
namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// ITEM_TYPE_DEF.BLOB_COMPRESS_TYPE
    /// </summary>
    public class BlobCompressType
    {
        #region BLOB_COMPRESS_TYPE

        public static string None = "None";
        public static string ZipFile = "Zip";
        public static string ZipStream = "ZipStream";

        #endregion
    }
}
