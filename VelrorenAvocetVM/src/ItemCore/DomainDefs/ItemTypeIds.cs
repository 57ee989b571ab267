/*
 * Defines string constants: two type codes, then the property codes of the INVENTORY and
 * INVENTORY_DET types. The type codes take their values from TransactionName, while each property
 * code is a literal equal to its own identifier, so a code doubles as its name without any lookup
 * table. The two property classes overlap heavily, and equal strings compare equal whichever class
 * they come from. Because these are const, callers compile the values in, so changing one means
 * rebuilding every caller.
 */
using Velroren.AvocetVM.TypeNameEnums;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Type codes of the domain definitions.
    /// </summary>
    public static class ItemTypeId
    {
        /// <summary>
        /// Bound to TransactionName.Inventory instead of a literal, so this code always equals that
        /// constant, which therefore has to be a compile-time constant string itself.
        /// </summary>
        public const string INVENTORY = TransactionName.Inventory;
        /// <summary>
        /// Bound the same way, to TransactionName.InventoryDet.
        /// </summary>
        public const string INVENTORY_DET = TransactionName.InventoryDet;
    }

    /// <summary>
    /// Property codes of the INVENTORY transaction type; each value is its name.
    /// </summary>
    public static class ItemInventoryPropertyId
    {
        /// <summary>
        /// Seventy-three codes sorted by ordinal comparison of the names, which is why FLW_GAS_VOL
        /// comes before FL_GAS_VOL_DIFF: 'W' sorts below '_'.
        /// </summary>
        public const string AMBIENT_TEMP = "AMBIENT_TEMP";
        public const string BSW_MASS_FRAC = "BSW_MASS_FRAC";
        public const string BSW_VOL_FRAC = "BSW_VOL_FRAC";
        public const string CALC_GAS_VOL = "CALC_GAS_VOL";
        public const string CALC_OIL_VOL = "CALC_OIL_VOL";
        public const string CALC_SAND_VOL = "CALC_SAND_VOL";
        public const string CALC_WATER_VOL = "CALC_WATER_VOL";
        public const string CREATE_SOURCE = "CREATE_SOURCE";
        public const string DB_ID = "DB_ID";
        public const string END_DATETIME = "END_DATETIME";
        public const string EVENT_GROUP_ID = "EVENT_GROUP_ID";
        public const string EVENT_TYPE = "EVENT_TYPE";
        public const string FLW_GAS_VOL = "FLW_GAS_VOL";
        public const string FLW_LIQ_DENS = "FLW_LIQ_DENS";
        public const string FLW_LIQ_VOL = "FLW_LIQ_VOL";
        public const string FLW_OIL_DENS = "FLW_OIL_DENS";
        public const string FLW_WAT_DENS = "FLW_WAT_DENS";
        public const string FLW_WET_OIL_VOL = "FLW_WET_OIL_VOL";
        /// <summary>
        /// The FL_, FR_ and plain _DIFF codes spell water as WAT, while WATER_VOL spells it out,
        /// and each value repeats its own spelling exactly.
        /// </summary>
        public const string FL_GAS_VOL_DIFF = "FL_GAS_VOL_DIFF";
        public const string FL_LIQ_VOL_DIFF = "FL_LIQ_VOL_DIFF";
        public const string FL_OIL_VOL_DIFF = "FL_OIL_VOL_DIFF";
        public const string FREE_WAT_VOL = "FREE_WAT_VOL";
        public const string FR_WAT_VOL_DIFF = "FR_WAT_VOL_DIFF";
        /// <summary>
        /// FW_LVL and its FRAC, FRAC_DIV, FT, IN and PCT forms mirror the LEVEL group below, but
        /// each form is its own key string.
        /// </summary>
        public const string FW_LVL = "FW_LVL";
        public const string FW_LVL_FRAC = "FW_LVL_FRAC";
        public const string FW_LVL_FRAC_DIV = "FW_LVL_FRAC_DIV";
        public const string FW_LVL_FT = "FW_LVL_FT";
        public const string FW_LVL_IN = "FW_LVL_IN";
        public const string FW_LVL_PCT = "FW_LVL_PCT";
        public const string GAS_VOL = "GAS_VOL";
        public const string GAS_VOL_DIFF = "GAS_VOL_DIFF";
        public const string ITEM_ID = "ITEM_ID";
        public const string LAST_UPDT_DATE = "LAST_UPDT_DATE";
        public const string LAST_UPDT_USER = "LAST_UPDT_USER";
        /// <summary>
        /// The LEVEL group also has LEVEL_PH and LEVEL_SLD, which have no FW_LVL counterpart.
        /// </summary>
        public const string LEVEL = "LEVEL";
        public const string LEVEL_FRAC = "LEVEL_FRAC";
        public const string LEVEL_FRAC_DIV = "LEVEL_FRAC_DIV";
        public const string LEVEL_FT = "LEVEL_FT";
        public const string LEVEL_IN = "LEVEL_IN";
        public const string LEVEL_PCT = "LEVEL_PCT";
        public const string LEVEL_PH = "LEVEL_PH";
        public const string LEVEL_SLD = "LEVEL_SLD";
        public const string LIQ_DENS = "LIQ_DENS";
        public const string LIQ_VOL = "LIQ_VOL";
        public const string LIQ_VOL_DIFF = "LIQ_VOL_DIFF";
        public const string OBS_TEMP = "OBS_TEMP";
        public const string OIL_DENS = "OIL_DENS";
        public const string OIL_MASS = "OIL_MASS";
        public const string OIL_VOL = "OIL_VOL";
        public const string OIL_VOL_DIFF = "OIL_VOL_DIFF";
        /// <summary>
        /// The OVRD_ codes cover GAS, LIQ, OIL and WATER, while the CALC_ codes above cover GAS,
        /// OIL, SAND and WATER, so the two sets do not pair one for one.
        /// </summary>
        public const string OVRD_GAS_VOL = "OVRD_GAS_VOL";
        public const string OVRD_LIQ_VOL = "OVRD_LIQ_VOL";
        public const string OVRD_OIL_VOL = "OVRD_OIL_VOL";
        public const string OVRD_WATER_VOL = "OVRD_WATER_VOL";
        public const string PERIOD = "PERIOD";
        public const string PRESSURE = "PRESSURE";
        public const string PRESS_CORR_FACT = "PRESS_CORR_FACT";
        public const string ROOF_CORR_VOL = "ROOF_CORR_VOL";
        public const string ROW_ID = "ROW_ID";
        public const string ROW_STATUS = "ROW_STATUS";
        public const string SAND_VOL = "SAND_VOL";
        public const string SHELL_CORR_F = "SHELL_CORR_F";
        public const string START_DATETIME = "START_DATETIME";
        public const string TEMPERATURE = "TEMPERATURE";
        public const string TEMP_CORR_FACT = "TEMP_CORR_FACT";
        public const string UPDATE_SOURCE = "UPDATE_SOURCE";
        public const string VERSION = "VERSION";
        public const string WATER_DENS = "WATER_DENS";
        public const string WATER_MASS = "WATER_MASS";
        public const string WATER_VOL = "WATER_VOL";
        public const string WAT_IN_OIL_VOL = "WAT_IN_OIL_VOL";
        public const string WAT_VOL_DIFF = "WAT_VOL_DIFF";
        public const string WET_OIL_VOL = "WET_OIL_VOL";
    }

    /// <summary>
    /// Property codes of the INVENTORY_DET transaction type; each value is its name.
    /// </summary>
    public static class ItemInventoryDetPropertyId
    {
        /// <summary>
        /// Twenty-one codes. All but DESCRIPTION carry the same string as the INVENTORY code of the
        /// same name, so ItemInventoryDetPropertyId.LEVEL equals ItemInventoryPropertyId.LEVEL.
        /// </summary>
        public const string BSW_VOL_FRAC = "BSW_VOL_FRAC";
        public const string CREATE_SOURCE = "CREATE_SOURCE";
        public const string DB_ID = "DB_ID";
        /// <summary>
        /// DESCRIPTION is the only code here with no INVENTORY counterpart.
        /// </summary>
        public const string DESCRIPTION = "DESCRIPTION";
        public const string END_DATETIME = "END_DATETIME";
        public const string EVENT_GROUP_ID = "EVENT_GROUP_ID";
        public const string EVENT_TYPE = "EVENT_TYPE";
        public const string FLW_LIQ_VOL = "FLW_LIQ_VOL";
        public const string ITEM_ID = "ITEM_ID";
        public const string LAST_UPDT_DATE = "LAST_UPDT_DATE";
        public const string LAST_UPDT_USER = "LAST_UPDT_USER";
        public const string LEVEL = "LEVEL";
        public const string LEVEL_FRAC = "LEVEL_FRAC";
        public const string LEVEL_FT = "LEVEL_FT";
        public const string LEVEL_IN = "LEVEL_IN";
        public const string PERIOD = "PERIOD";
        public const string ROW_ID = "ROW_ID";
        public const string ROW_STATUS = "ROW_STATUS";
        public const string START_DATETIME = "START_DATETIME";
        public const string UPDATE_SOURCE = "UPDATE_SOURCE";
        public const string VERSION = "VERSION";
    }
}
