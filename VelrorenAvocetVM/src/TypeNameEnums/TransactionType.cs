/*
 * Defines fixed upper-case string codes in three holder classes: codes for transaction kinds,
 * codes for link kinds and codes used by tests. The classes hold only these values, with no logic
 * or shared state, so other code compares or passes the strings wherever a kind has to be named.
 */
namespace Velroren.AvocetVM.TypeNameEnums
{
	/// <summary>
	/// Each member is a const, so its value is copied into every calling assembly at compile time.
	/// Changing a value here means rebuilding those callers, or they keep the old text. Values do
	/// not always match the member name in upper case: MeterReadDayExt is MTR_READ_EXT_D and
	/// WellReadExtDay is WREAD_EXT_DAY. Any lookup by stored text must therefore compare against
	/// the value, not the member name.
	/// </summary>
	public class TransactionName
	{
		public const string Actual = "ACTUAL";
        public const string ActualDay = "ACT_DAY";
        public const string ActualMonth = "ACT_MTH";
        public const string BatteryRead = "BATTERY_READ";
        public const string Calculator = "CALCULATOR";
        public const string CalculatorDetail = "CALCULATOR_DET";
        public const string Comment = "COMMENT";
        public const string CommentWeek = "COMMENT_WK";
        public const string CommentMonth = "COMMENT_MTH";
        public const string ComponentAnalysis = "COMP_ANALYSIS";
        public const string Downtime = "DOWNTIME";
        public const string DowntimeDay = "DOWNTIME_DAY";
        public const string EspRead = "ESP_READ";
        public const string Estimate = "ESTIMATE";
        public const string EstimateDay = "EST_DAY";
        public const string EstimateMonth = "EST_MTH";
        public const string Forecast = "FORECAST";
        public const string ForecastDay = "FCAST_DAY";
        public const string ForecastWeek = "FCAST_WK";
        public const string ForecastMonth = "FCAST_MTH";
        public const string GasAnalysis = "GAS_ANALYSIS";
        public const string GasCompAnalysis = "GAS_COMP_ANLYS";
        public const string Inventory = "INVENTORY";
        public const string InventoryDay = "INVENTORY_DAY";
        public const string InventoryDet = "INVENTORY_DET";
        public const string InventoryMonth = "INVENTORY_MTH";
        public const string ItemActual = "ITEM_ACTUAL";
        public const string ItemFlow = "ITEM_FLOW";
        public const string ItemInv = "ITEM_INV";
        public const string ItemInvDay = "ITEM_INV_DAY";
        public const string ItemInvMonth = "ITEM_INV_MTH";
        public const string ItemTicket = "ITEM_TICKET";
        public const string MeterEst = "MTR_EST";
        public const string MeterRead = "MTR_READ";
        public const string MeterReadExt = "MTR_READ_EXT";
        public const string MeterReadDay = "MTR_READ_DAY";
        public const string MeterReadHour = "MTR_READ_HR";
        public const string MeterReadDayExt = "MTR_READ_EXT_D";
        public const string MeterReadWeek = "MTR_READ_WK";
        public const string MeterReadMonth = "MTR_READ_MTH";
        public const string OilAnalysis = "OIL_ANALYSIS";
        public const string OilCompAnalysis = "OIL_COMP_ANLYS";
        public const string PigRun = "PIG_RUN";
        public const string PurchaserStatement = "PURCHASER_STMT";
		public const string SwitchFlow = "SWITCH_FLOW";
        public const string SourceColor = "SOURCE_COLOR";
        public const string TagMap = "TAG_MAP";
        public const string TankInvertal = "TANK_INTERVAL";
        public const string TankStrap = "TANK_STRAP";
        public const string TankStrapDet = "TANK_STRAP_DET";
        public const string Ticket = "TICKET";
        public const string Validity = "VALIDITY";
        public const string WellRead = "WELL_READ";
        public const string WellReadDay = "WELL_READ_DAY";
        public const string WellReadExt = "WELL_READ_EXT";
        public const string WellReadExtDay = "WREAD_EXT_DAY";
        public const string WellReadExtMonth = "WREAD_EXT_MTH";
        public const string WellReadExtWeek = "WEAD_EXT_WK";
        public const string WellReadWeek = "WELL_READ_WK";
        public const string WellReadMonth = "WELL_READ_MTH";
        public const string WellTest = "WELL_TEST";
        public const string WellTestExt = "WELL_TEST_EXT";
	}

    /// <summary>
    /// Link kind codes are kept apart from the transaction codes and are also consts. Some of their
    /// values shorten the member name, for example DefTransporter is DEF_TRANSPORT and
    /// RouteStopItems is RT_STOP_ITEMS.
    /// </summary>
    public class LinkName
    {
        public const string BatteryItem = "BATTERY_ITEM";
        public const string DefGatherer = "DEF_GATHERER";
        public const string DefTransporter = "DEF_TRANSPORT";
        public const string OrgItem = "ORG_ITEM";
        public const string RouteItem = "ROUTE_ITEM";
        public const string RouteStopItems = "RT_STOP_ITEMS";
        public const string WellMeter = "WELL_METER";
    }

    /// <summary>
    /// Unlike the two classes above, these members are static string fields, not consts. Callers
    /// read the current value at run time, and any code can reassign a field, which changes it for
    /// every later reader in the process.
    /// </summary>
    public class TestTypeName
    {
        public static string TestBlob = "TEST_BLOB";

        public static string TestItemType = "TEST_ITEM";

        public static string TestItemType2 = "TEST_ITEM_2";

        public static string TestItemLinkType = "TEST_LINK";

        public static string TestItemLinkType2 = "TEST_LINK_2";

        /// <summary>
        /// Each member ending in 2 has a value distinct from its unnumbered twin, such as
        /// TEST_TR_DAY and TEST_TR_DAY2, so any comparison treats the two as separate kinds.
        /// </summary>
        public static string TestTrDay = "TEST_TR_DAY";

        public static string TestTrDay2 = "TEST_TR_DAY2";

        public static string TestTrEvent = "TEST_TR_EVENT";

        public static string TestTrEvent2 = "TEST_TR_EVENT2";

        public static string TestTrFixed = "TEST_TR_FIXED";

        public static string TestTrFixed2 = "TEST_TR_FIXED2";

        public static string TestTrMonth = "TEST_TR_MONTH";

        public static string TestTrMonth2 = "TEST_TR_MONTH2";

        public static string TestTransactionType = "TEST_UI_ALL";

        public static string TestTransactionChild = "TEST_UI_CHILD";

        public static string TestUnitTestType = "UNITTEST_ITEM";

        /// <summary>
        /// Its value differs from every other code in these three classes, so a comparison against
        /// any of them fails.
        /// </summary>
        public static string RandomInvalidType = "TESTXYZ123";
    }
}
