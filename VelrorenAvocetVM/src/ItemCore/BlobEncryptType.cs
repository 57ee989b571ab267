/*
 * Holds the string codes that name how a blob's content is encrypted or hashed, as plain public
 * static fields.
 */
namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// ITEM_TYPE_DEF.BLOB_ENCRYPT_TYPE
    /// </summary>
    public class BlobEncryptType
    {
        #region BLOB_ENCRYPT_TYPE

        public static string None = "None";
        public static string MD5 = "MD5";
        public static string SaltedHash = "SaltedHash";

        #endregion
    }
}
