/*
 * Fixed keys and type names used to store the security configuration. VersionType and VersionKey
 * hold the same text.
 */
namespace Velroren.AvocetVM.Enums.Security
{
    public class SecurityConstants
    {
        public const string BlobId = "securityConfigBlobKey.......FILL";
        public const string SecurityDefaultItemId = "securityDefaultBlobKey......FILL";

        public const string TypeName = "SYS_SEC_ROLE";
        public const string BlobTypeName = "SEC_CFG_BLB";
        public const string VersionType = "SECURITY";
        public const string VersionKey = "SECURITY";
    }
}
