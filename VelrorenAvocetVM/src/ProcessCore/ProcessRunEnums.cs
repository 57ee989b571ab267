/*
 * Groups string constants under nested static classes: key names for a results dictionary and the
 * status names a process run can carry. Each value is identical to its member name.
 */
using System.Collections.Generic;

namespace Velroren.AvocetVM.ProcessCore
{
    /// <summary>
    /// ProcessRunEnums - Represents Shared Process related enumerations
    /// </summary>
    public class ProcessRunEnums
    {
        /// <summary>
        /// Define Results Dictionary Keys
        /// </summary>
        public static class DictionaryKeys
        {

            /// <summary>
            /// These are const strings, so code that uses them gets the literal values compiled in
            /// and has to be rebuilt if a value here changes.
            /// </summary>
            public const string Process = "Process";

            public const string LogTable = "LogTable";

            public const string Status = "Status";

            public const string Message = "Message";
            
            public const string LayerTable = "LayerTable";
        }

        /// <summary>
        /// Process Status Definitions
        /// </summary>
        public static class Status
        {
            public const string Pending = "Pending";

            public const string Working = "Working";

            public const string Succeeded = "Succeeded";

            public const string Failed = "Failed";

            public const string Cancelled = "Cancelled";

            public const string NotRun = "NotRun";
        }
    }
}
