/*
 * Holds the fixed string keys that name configuration document groups, as constants for callers to
 * reference, and a method that gathers a subset of those keys into an array.
 */
namespace Velroren.AvocetVM.Config
{
    public static class ConfigFileDocGroupName
    {
        /// <summary>
        /// As const fields, these values are copied into any assembly that uses them, so changing
        /// one means rebuilding those callers too.
        /// </summary>
        public const string Analytics = "analyticsConfig";
        public const string BabelFish = "babelfishConfig";
        public const string CommonCodeBlocks = "commonCodeBlocks";
        public const string CustomNavigator = "customNavigators";
        public const string GridReport = "gridReportsConfig";
        public const string SubType = "subTypeConfig";
        public const string TransactionDataGrid = "transactionDataGridConfig";
        public const string TransactionRollupConfig = "transactionRollupConfig";
        public const string VM = "vmConfig";
        public const string HierarchicalRollup = "hierarchicalRollupConfig";
        public const string ReallocationConfig = "reallocationConfig";
        public const string HFConfig = "HFConfig";
        public const string SecurityProfile = "SecurityProfileConfig";
        public const string ShortfallManagementConfig = "shortfallManagementConfig";
        public const string DataInUseConfig = "dataInUseConfig";

        /// <summary>
        /// Builds a new array on every call, so callers may change it freely; it lists thirteen of
        /// the fifteen keys, leaving out HierarchicalRollup and HFConfig.
        /// </summary>
        public static string[] GetNames()
        {
            return new[] { Analytics, BabelFish,  CommonCodeBlocks, CustomNavigator,
                GridReport, ReallocationConfig,SecurityProfile, SubType, TransactionDataGrid, TransactionRollupConfig, VM, ShortfallManagementConfig, DataInUseConfig };
        }
    }
}
