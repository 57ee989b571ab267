/*
 * Builds the set of named column references for inventory rows, in either a bare or a
 * type-qualified naming form. Every constructor except the empty one goes through _Initialize.
 * _Initialize computes one shared name prefix, creates a DbColRefDomain or DbColRef for each
 * public field and registers each with the base container through _AddColumnToHash. Only when a
 * DataTable is given does it pass that table to _SetColumnReferences. The public Initialize
 * override runs the same path later, which is how an instance made with the empty constructor gets
 * its fields.
 */
using System;
using System.Data;
using SQLite;
using Velroren.AvocetVM.Balancing;
using Velroren.AvocetVM.ItemCore.JoinDefs;

namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// Derives from DbColRefContainer and relies on its _PreConstruct, _AddColumnToHash and
    /// _SetColumnReferences helpers; the fields below are public so callers reach each column
    /// reference directly by member name.
    /// </summary>
    public class InventoryColRef : DbColRefContainer
    {
        /// <summary>
        /// One public reference per column, each null until _Initialize has run. Adding a column
        /// takes three edits kept in step: a field here, its construction in _Initialize, and its
        /// own _AddColumnToHash call, since the base container only receives the references passed
        /// to that method.
        /// </summary>
        public DbColRefDomain
            ambient_temp,
            bsw_mass_frac,
            bsw_vol_frac,
            calc_gas_vol,
            calc_oil_vol,
            calc_sand_vol,
            calc_water_vol,
            comment_1,
            create_source,
            db_id,
            end_datetime,
            event_group_id,
            event_type,
            fl_gas_vol_diff,
            fl_liq_vol_diff,
            fl_oil_vol_diff,
            flw_gas_vol,
            flw_liq_dens,
            flw_liq_vol,
            flw_oil_dens,
            flw_wat_dens,
            flw_wet_oil_vol,
            fr_wat_vol_diff,
            free_wat_vol,
            fw_lvl,
            fw_lvl_frac,
            fw_lvl_frac_div,
            fw_lvl_ft,
            fw_lvl_in,
            fw_lvl_pct,
            gas_egy,
            gas_mass,
            gas_vol,
            gas_vol_diff,
            item_id,
            last_updt_date,
            last_updt_user,
            level,
            level_frac,
            level_frac_div,
            level_ft,
            level_in,
            level_pct,
            level_ph,
            level_sld,
            liq_dens,
            liq_mass,
            liq_vol,
            liq_vol_diff,
            liquid_egy,
            obs_temp,
            oil_dens,
            oil_mass,
            oil_prod,
            oil_vol,
            oil_vol_diff,
            ovrd_gas_vol,
            ovrd_liq_vol,
            ovrd_oil_vol,
            ovrd_sand_vol,
            ovrd_water_vol,
            period,
            pressure,
            press_corr_fact,
            prod_day,
            roof_corr_vol,
            row_id,
            row_status,
            sales_product,
            sand_vol,
            sand_vol_frac,
            shell_corr_f,
            start_datetime,
            temperature,
            temp_corr_fact,
            update_source,
            version,
            wat_in_oil_vol,
            wat_vol_diff,
            water_dens,
            water_mass,
            water_prod,
            water_vol,
            wet_oil_vol;

        /// <summary>
        /// Name prefix shared by every column built in the last _Initialize call; it is recomputed
        /// on each call, so a later Initialize replaces it rather than appending to it.
        /// </summary>
        private string _prefix;

        // transaction type passed in, or INVENTORY if none passed in
        private readonly string _typeName = "INVENTORY";

        /// <summary>
        /// empty constructor for when we don't have a DataTable for any reason.
        /// </summary>
        public InventoryColRef()
        {
        }

        /// <summary>
        /// Builds the columns without a table, qualifying with the current type name plus an
        /// underscore, which here is always "INVENTORY_" because only the typeName constructor
        /// changes _typeName.
        /// </summary>
        public InventoryColRef(Boolean isQualified, String prefix)
        {
            _Initialize(null, isQualified, _typeName + "_", prefix, _typeName);
        }

        /// <summary>
        /// Same as above but the caller supplies the qualifier text; it is used only when
        /// isQualified is true, and the type name still stays "INVENTORY".
        /// </summary>
        public InventoryColRef(Boolean isQualified, String qualifier, String prefix)
        {
            _Initialize(null, isQualified, qualifier, prefix, _typeName);
        }

        /// <summary>
        /// With only a table given, the defaults make names qualified with "INVENTORY_" and no
        /// prefix, so the qualifier alone forms _prefix; the table is then passed on to
        /// _SetColumnReferences.
        /// </summary>
        public InventoryColRef(DataTable table, Boolean isQualified = true, String prefix = "")
        {
            _Initialize(table, isQualified, _typeName + "_", prefix, _typeName);
        }

        /// <summary>
        /// Table plus an explicit qualifier; typeName is fixed to "INVENTORY" whatever the
        /// qualifier text is.
        /// </summary>
        public InventoryColRef(DataTable table, Boolean isQualified, String qualifier, String prefix)
        {
            _Initialize(table, isQualified, qualifier, prefix, _typeName);
        }

        /// <summary>
        /// Takes its naming from the join definition: the transaction type serves as both type name
        /// and qualifier root, and names are qualified only when IsTransactionNameRemovedResolved
        /// is false. For example, TransactionType "TANK" with that flag false and Prefix "J1_"
        /// gives _prefix "J1_TANK_"; with the flag true it is just "J1_". _typeName is not
        /// consulted, and a null joinDef throws when its members are read.
        /// </summary>
        public InventoryColRef(DataTable table, TransactionJoinDefBase joinDef)
        {
            _Initialize(table, !joinDef.IsTransactionNameRemovedResolved, joinDef.TransactionType + "_", joinDef.Prefix, joinDef.TransactionType);
        }

        public InventoryColRef(DataTable table, string typeName, Boolean isQualified, String prefix)
        {
            // A readonly field may still be assigned inside a constructor, so this overwrites the
            // "INVENTORY" initializer before it forms the qualifier and type name; no other
            // constructor changes it.
            _typeName = typeName;
            _Initialize(table, isQualified, _typeName + "_", prefix, _typeName);
        }

        /// <summary>
        /// Lets a caller build or rebuild an existing instance with any naming, including one made
        /// with the empty constructor; every field is replaced by a new reference object, and the
        /// stored _typeName is left untouched since the typeName argument goes straight to
        /// _Initialize.
        /// </summary>
        public override void Initialize(DataTable table, Boolean isQualified, String qualifier, String prefix, string typeName)
        {
            _Initialize(table, isQualified, qualifier, prefix, typeName);
        }

        /// <summary>
        /// Shared by every non-empty constructor and by Initialize; dt may be null, in which case
        /// the columns are named but no table is handed to _SetColumnReferences.
        /// </summary>
        private void _Initialize(DataTable dt, Boolean isQualified, String qualifier, String prefix, string typeName)
        {
            // Called before any column is created or registered, so the base container's
            // preparation always precedes the _AddColumnToHash calls below.
            _PreConstruct();
            
            // A null prefix or qualifier counts as empty. Example: prefix "A_" and qualifier
            // "INVENTORY_" give "A_INVENTORY_" when qualified and "A_" when not; with both null
            // the result is the empty string.
            if (isQualified)
                _prefix = (prefix ?? String.Empty) + (qualifier ?? String.Empty);
            else
                _prefix = (prefix ?? String.Empty);

            // Most columns use the DbColRefDomain overload that receives the type name, the prefix
            // and the bare column name separately rather than one joined string; every reference
            // is created with -1 as its last argument.
            this.ambient_temp = new DbColRefDomain(typeName, _prefix, "AMBIENT_TEMP", -1);
            this.bsw_mass_frac = new DbColRefDomain(typeName, _prefix, "BSW_MASS_FRAC", -1);
            this.bsw_vol_frac = new DbColRefDomain(typeName, _prefix, "BSW_VOL_FRAC", -1);
            this.calc_gas_vol = new DbColRefDomain(typeName, _prefix, "CALC_GAS_VOL", -1);
            this.calc_oil_vol = new DbColRefDomain(typeName, _prefix, "CALC_OIL_VOL", -1);
            this.calc_sand_vol = new DbColRefDomain(typeName, _prefix, "CALC_SAND_VOL", -1);
            this.calc_water_vol = new DbColRefDomain(typeName, _prefix, "CALC_WATER_VOL", -1);
            this.comment_1 = new DbColRefDomain(typeName, _prefix, "COMMENT_1", -1);
            // Unlike its neighbours, this uses the single-name overload: the prefix is joined
            // directly to the column name and no type name is passed, so with _prefix
            // "A_INVENTORY_" the name is "A_INVENTORY_CREATE_SOURCE".
            this.create_source = new DbColRefDomain(_prefix + "CREATE_SOURCE", -1);
            this.db_id = new DbColRefDomain(typeName, _prefix, "DB_ID", -1);
            this.end_datetime = new DbColRefDomain(typeName, _prefix, "END_DATETIME", -1);
            this.event_group_id = new DbColRefDomain(typeName, _prefix, "EVENT_GROUP_ID", -1);
            this.event_type = new DbColRefDomain(typeName, _prefix, "EVENT_TYPE", -1);
            this.fl_gas_vol_diff = new DbColRefDomain(typeName, _prefix, "FL_GAS_VOL_DIFF", -1);
            this.fl_liq_vol_diff = new DbColRefDomain(typeName, _prefix, "FL_LIQ_VOL_DIFF", -1);
            this.fl_oil_vol_diff = new DbColRefDomain(typeName, _prefix, "FL_OIL_VOL_DIFF", -1);
            this.flw_gas_vol = new DbColRefDomain(typeName, _prefix, "FLW_GAS_VOL", -1);
            this.flw_liq_dens = new DbColRefDomain(typeName, _prefix, "FLW_LIQ_DENS", -1);
            this.flw_liq_vol = new DbColRefDomain(typeName, _prefix, "FLW_LIQ_VOL", -1);
            this.flw_oil_dens = new DbColRefDomain(typeName, _prefix, "FLW_OIL_DENS", -1);
            this.flw_wat_dens = new DbColRefDomain(typeName, _prefix, "FLW_WAT_DENS", -1);
            this.flw_wet_oil_vol = new DbColRefDomain(typeName, _prefix, "FLW_WET_OIL_VOL", -1);
            this.fr_wat_vol_diff = new DbColRefDomain(typeName, _prefix, "FR_WAT_VOL_DIFF", -1);
            this.free_wat_vol = new DbColRefDomain(typeName, _prefix, "FREE_WAT_VOL", -1);
            this.fw_lvl = new DbColRefDomain(typeName, _prefix, "FW_LVL", -1);
            this.fw_lvl_frac = new DbColRefDomain(typeName, _prefix, "FW_LVL_FRAC", -1);
            this.fw_lvl_frac_div = new DbColRefDomain(typeName, _prefix, "FW_LVL_FRAC_DIV", -1);
            this.fw_lvl_ft = new DbColRefDomain(typeName, _prefix, "FW_LVL_FT", -1);
            this.fw_lvl_in = new DbColRefDomain(typeName, _prefix, "FW_LVL_IN", -1);
            this.fw_lvl_pct = new DbColRefDomain(typeName, _prefix, "FW_LVL_PCT", -1);
            this.gas_egy = new DbColRefDomain(typeName, _prefix, "GAS_EGY", -1);
            this.gas_mass = new DbColRefDomain(typeName, _prefix, "GAS_MASS", -1);
            this.gas_vol = new DbColRefDomain(typeName, _prefix, "GAS_VOL", -1);
            this.gas_vol_diff = new DbColRefDomain(typeName, _prefix, "GAS_VOL_DIFF", -1);
            this.item_id = new DbColRefDomain(typeName, _prefix, "ITEM_ID", -1);
            this.last_updt_date = new DbColRefDomain(typeName, _prefix, "LAST_UPDT_DATE", -1);
            this.last_updt_user = new DbColRefDomain(typeName, _prefix, "LAST_UPDT_USER", -1);
            this.level = new DbColRefDomain(typeName, _prefix, "LEVEL", -1);
            this.level_frac = new DbColRefDomain(typeName, _prefix, "LEVEL_FRAC", -1);
            this.level_frac_div = new DbColRefDomain(typeName, _prefix, "LEVEL_FRAC_DIV", -1);
            this.level_ft = new DbColRefDomain(typeName, _prefix, "LEVEL_FT", -1);
            this.level_in = new DbColRefDomain(typeName, _prefix, "LEVEL_IN", -1);
            this.level_pct = new DbColRefDomain(typeName, _prefix, "LEVEL_PCT", -1);
            this.level_ph = new DbColRefDomain(typeName, _prefix, "LEVEL_PH", -1);
            this.level_sld = new DbColRefDomain(typeName, _prefix, "LEVEL_SLD", -1);
            this.liq_dens = new DbColRefDomain(typeName, _prefix, "LIQ_DENS", -1);
            this.liq_mass = new DbColRefDomain(typeName, _prefix, "LIQ_MASS", -1);
            this.liq_vol = new DbColRefDomain(typeName, _prefix, "LIQ_VOL", -1);
            this.liq_vol_diff = new DbColRefDomain(typeName, _prefix, "LIQ_VOL_DIFF", -1);
            this.liquid_egy = new DbColRefDomain(typeName, _prefix, "LIQUID_EGY", -1);
            this.obs_temp = new DbColRefDomain(typeName, _prefix, "OBS_TEMP", -1);
            this.oil_dens = new DbColRefDomain(typeName, _prefix, "OIL_DENS", -1);
            this.oil_mass = new DbColRefDomain(typeName, _prefix, "OIL_MASS", -1);
            this.oil_prod = new DbColRefDomain(typeName, _prefix, "OIL_PROD", -1);
            this.oil_vol = new DbColRefDomain(typeName, _prefix, "OIL_VOL", -1);
            this.oil_vol_diff = new DbColRefDomain(typeName, _prefix, "OIL_VOL_DIFF", -1);
            // The five override columns likewise use the single-name overload, with the prefix
            // concatenated and no type name.
            this.ovrd_gas_vol = new DbColRefDomain(_prefix + "OVRD_GAS_VOL", -1);
            this.ovrd_liq_vol = new DbColRefDomain(_prefix + "OVRD_LIQ_VOL", -1);
            this.ovrd_oil_vol = new DbColRefDomain(_prefix + "OVRD_OIL_VOL", -1);
            this.ovrd_sand_vol = new DbColRefDomain(_prefix + "OVRD_SAND_VOL", -1);
            this.ovrd_water_vol = new DbColRefDomain(_prefix + "OVRD_WATER_VOL", -1);
            this.period = new DbColRefDomain(typeName, _prefix, "PERIOD", -1);
            this.pressure = new DbColRefDomain(typeName, _prefix, "PRESSURE", -1);
            this.press_corr_fact = new DbColRefDomain(typeName, _prefix, "PRESS_CORR_FACT", -1);
            this.prod_day = new DbColRefDomain(typeName, _prefix, "PROD_DAY", -1);
            this.roof_corr_vol = new DbColRefDomain(typeName, _prefix, "ROOF_CORR_VOL", -1);
            this.row_id = new DbColRefDomain(typeName, _prefix, "ROW_ID", -1);
            this.row_status = new DbColRefDomain(typeName, _prefix, "ROW_STATUS", -1);
            // The column name here is not a literal: whatever
            // PropertyNameMappingUtils.GetMappedPropertyName returns for "SALES_PRODUCT" is the
            // name this reference is built with.
            this.sales_product = new DbColRefDomain(typeName, _prefix, PropertyNameMappingUtils.GetMappedPropertyName("SALES_PRODUCT"), -1);
            this.sand_vol = new DbColRefDomain(typeName, _prefix, "SAND_VOL", -1);
            this.sand_vol_frac = new DbColRefDomain(typeName, _prefix, "SAND_VOL_FRAC", -1);
            this.shell_corr_f = new DbColRefDomain(typeName, _prefix, "SHELL_CORR_F", -1);
            this.start_datetime = new DbColRefDomain(typeName, _prefix, "START_DATETIME", -1);
            this.temperature = new DbColRefDomain(typeName, _prefix, "TEMPERATURE", -1);
            this.temp_corr_fact = new DbColRefDomain(typeName, _prefix, "TEMP_CORR_FACT", -1);
            // Joined prefix and name again, with no type name, matching create_source.
            this.update_source = new DbColRefDomain(_prefix + "UPDATE_SOURCE", -1);
            this.version = new DbColRefDomain(typeName, _prefix, "VERSION", -1);
            this.wat_in_oil_vol = new DbColRefDomain(typeName, _prefix, "WAT_IN_OIL_VOL", -1);
            this.wat_vol_diff = new DbColRefDomain(typeName, _prefix, "WAT_VOL_DIFF", -1);
            this.water_dens = new DbColRefDomain(typeName, _prefix, "WATER_DENS", -1);
            this.water_mass = new DbColRefDomain(typeName, _prefix, "WATER_MASS", -1);
            this.water_prod = new DbColRefDomain(typeName, _prefix, "WATER_PROD", -1);
            this.water_vol = new DbColRefDomain(typeName, _prefix, "WATER_VOL", -1);
            this.wet_oil_vol = new DbColRefDomain(typeName, _prefix, "WET_OIL_VOL", -1);
            // Registration follows construction so each call receives the freshly built object;
            // the order matches the field declarations, and every field constructed above has
            // exactly one call here.
            this._AddColumnToHash(this.ambient_temp);
            this._AddColumnToHash(this.bsw_mass_frac);
            this._AddColumnToHash(this.bsw_vol_frac);
            this._AddColumnToHash(this.calc_gas_vol);
            this._AddColumnToHash(this.calc_oil_vol);
            this._AddColumnToHash(this.calc_sand_vol);
            this._AddColumnToHash(this.calc_water_vol);
            this._AddColumnToHash(this.comment_1);
            this._AddColumnToHash(this.create_source);
            this._AddColumnToHash(this.db_id);
            this._AddColumnToHash(this.end_datetime);
            this._AddColumnToHash(this.event_group_id);
            this._AddColumnToHash(this.event_type);
            this._AddColumnToHash(this.fl_gas_vol_diff);
            this._AddColumnToHash(this.fl_liq_vol_diff);
            this._AddColumnToHash(this.fl_oil_vol_diff);
            this._AddColumnToHash(this.flw_gas_vol);
            this._AddColumnToHash(this.flw_liq_dens);
            this._AddColumnToHash(this.flw_liq_vol);
            this._AddColumnToHash(this.flw_oil_dens);
            this._AddColumnToHash(this.flw_wat_dens);
            this._AddColumnToHash(this.flw_wet_oil_vol);
            this._AddColumnToHash(this.fr_wat_vol_diff);
            this._AddColumnToHash(this.free_wat_vol);
            this._AddColumnToHash(this.fw_lvl);
            this._AddColumnToHash(this.fw_lvl_frac);
            this._AddColumnToHash(this.fw_lvl_frac_div);
            this._AddColumnToHash(this.fw_lvl_ft);
            this._AddColumnToHash(this.fw_lvl_in);
            this._AddColumnToHash(this.fw_lvl_pct);
            this._AddColumnToHash(this.gas_egy);
            this._AddColumnToHash(this.gas_mass);
            this._AddColumnToHash(this.gas_vol);
            this._AddColumnToHash(this.gas_vol_diff);
            this._AddColumnToHash(this.item_id);
            this._AddColumnToHash(this.last_updt_date);
            this._AddColumnToHash(this.last_updt_user);
            this._AddColumnToHash(this.level);
            this._AddColumnToHash(this.level_frac);
            this._AddColumnToHash(this.level_frac_div);
            this._AddColumnToHash(this.level_ft);
            this._AddColumnToHash(this.level_in);
            this._AddColumnToHash(this.level_pct);
            this._AddColumnToHash(this.level_ph);
            this._AddColumnToHash(this.level_sld);
            this._AddColumnToHash(this.liq_dens);
            this._AddColumnToHash(this.liq_mass);
            this._AddColumnToHash(this.liq_vol);
            this._AddColumnToHash(this.liq_vol_diff);
            this._AddColumnToHash(this.liquid_egy);
            this._AddColumnToHash(this.obs_temp);
            this._AddColumnToHash(this.oil_dens);
            this._AddColumnToHash(this.oil_mass);
            this._AddColumnToHash(this.oil_prod);
            this._AddColumnToHash(this.oil_vol);
            this._AddColumnToHash(this.oil_vol_diff);
            this._AddColumnToHash(this.ovrd_gas_vol);
            this._AddColumnToHash(this.ovrd_liq_vol);
            this._AddColumnToHash(this.ovrd_oil_vol);
            this._AddColumnToHash(this.ovrd_sand_vol);
            this._AddColumnToHash(this.ovrd_water_vol);
            this._AddColumnToHash(this.period);
            this._AddColumnToHash(this.pressure);
            this._AddColumnToHash(this.press_corr_fact);
            this._AddColumnToHash(this.prod_day);
            this._AddColumnToHash(this.roof_corr_vol);
            this._AddColumnToHash(this.row_id);
            this._AddColumnToHash(this.row_status);
            this._AddColumnToHash(this.sales_product);
            this._AddColumnToHash(this.sand_vol);
            this._AddColumnToHash(this.sand_vol_frac);
            this._AddColumnToHash(this.shell_corr_f);
            this._AddColumnToHash(this.start_datetime);
            this._AddColumnToHash(this.temperature);
            this._AddColumnToHash(this.temp_corr_fact);
            this._AddColumnToHash(this.update_source);
            this._AddColumnToHash(this.version);
            this._AddColumnToHash(this.wat_in_oil_vol);
            this._AddColumnToHash(this.wat_vol_diff);
            this._AddColumnToHash(this.water_dens);
            this._AddColumnToHash(this.water_mass);
            this._AddColumnToHash(this.water_prod);
            this._AddColumnToHash(this.water_vol);
            this._AddColumnToHash(this.wet_oil_vol);

            // Only a non-null table is passed on; without one the references keep the state they
            // were constructed with.
            if (dt != null)
                _SetColumnReferences(dt);
        }
    }
}
