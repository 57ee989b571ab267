/*
 * Upper-case names of properties that get special handling: user account fields such as name,
 * password and profile, and per-row bookkeeping columns. A list collects the bookkeeping names.
 */
using System.Collections.Generic;

namespace Velroren.AvocetVM.Enums.ItemCore
{
    public class SpecialPropertiesEnum
    {
        public const string Name = "NAME";
        public const string Password = "PASSWORD";
        public const string PasswordHashAlgorithm = "PWD_HASH_ALG";
        public const string WindowsId = "WINDOWS_ID";
        /// <summary>
        /// Several constant names differ from their text, e.g. SecurityProfile is "PROFILE" and
        /// ActiveUser is "ACTIVE". Search by value when tracing where a name is used.
        /// </summary>
        public const string SecurityProfile = "PROFILE";
        public const string DistinguishedName = "DIST_NAME";
        public const string DirectoryUser = "DIR_USER";
        public const string ActiveUser = "ACTIVE";
        public const string ReadOnlyUser = "READ_ONLY";
        public const string MobileUser = "MOBILE_USER";
        public const string MailAddress = "MAIL_ADDRESS";
        public const string RowId = "ROW_ID";
        public const string CreateSource = "CREATE_SOURCE";
        public const string EndDatetime = "END_DATETIME";
        public const string EventType = "EVENT_TYPE";
        public const string ItemId = "ITEM_ID";
        public const string LastUpdateDate = "LAST_UPDT_DATE";
        public const string LastUpdateUser = "LAST_UPDT_USER";
        public const string Period = "PERIOD";
        public const string RowStatus = "ROW_STATUS";
        public const string StartDatetime = "START_DATETIME";
        public const string UpdateSource = "UPDATE_SOURCE";
        public const string Version = "VERSION";
        public const string ScenarioId = "SCENARIO_ID";
        public const string LegacyId = "LEGACY_ID";
        /// <summary>
        /// Static list built once, when the class is first used, and shared by every caller, so
        /// changes made through it are seen everywhere. It holds twelve names: those from RowId
        /// through ScenarioId except RowStatus, plus none of the user account fields or LegacyId.
        /// </summary>
        public static List<string> TransactionSpecialList = new List<string>() {CreateSource, EndDatetime, EventType, ItemId, 
                                                                                   LastUpdateDate, LastUpdateUser, Period, RowId, 
                                                                                   StartDatetime, UpdateSource, Version, ScenarioId };
    }
}
