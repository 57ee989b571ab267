/*
 * Lists the string codes that classify a blob by what it holds, such as navigator data, documents,
 * settings, keys, scripts, logs or mobile licence data. The codes are public static fields rather
 * than constants, so they are read at run time.
 */
namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// ITEM_TYPE_DEF.BLOB_TYPE
    /// </summary>
    public class BlobType
    {
        #region BLOB_TYPE

        public static string Navigator = "NAVIGATOR_BLB";
        public static string OfficeDocument = "OFFICE_DOC_BLB";
        public static string UserSettings = "USER_SET_BLB";
        /// <summary>
        /// Not every code ends in BLB. This one, the SSL, SSH, script, email, mimic and mobile
        /// codes differ, so a match must use the exact literal.
        /// </summary>
        public static string UserSnapshot = "USER_SNAPSHOT";
        public static string Diagram = "DIAGRAM_BLB";
        public static string WellboreSchematic = "WBS_BLB";
        public static string SecurityConfig = "SEC_CFG_BLB";
        public static string ProcessGroupLog = "PROC_G_LOG_BLB";
        public static string ReportGridDef = "REP_GRID_BLB";
        public static string SSLCert = "SSL_CERT";
        public static string SSHKey = "SSH_KEY";
        public static string Script = "SCRIPT_BLOB";
        public static string EmailAttachment = "EMAIL";
        public static string ContextMenuConfig = "CTX_MENU_BLB";
        public static string Mimic = "MIMIC_BLOB";
        public static string MobileLicenseUserList = "MOBILE_USER";
        public static string MobileLicenseLogger = "MOBILE_LOG";

        #endregion
    }
}
