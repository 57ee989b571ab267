/*
 * Builds named DbColRef fields for the MTR_READ column group, naming each column as a prefix, an
 * optional qualifier and a fixed suffix. Every constructor except the parameterless one, and the
 * public Initialize override, leads into _Initialize. That method calls _PreConstruct, fixes
 * _prefix, creates each column, registers each with the base container through _AddColumnToHash,
 * and binds to a DataTable through _SetColumnReferences only when one is given. An object made
 * with the parameterless constructor needs Initialize before its fields are used. One member,
 * sales_product, is a DbColRefDomain whose suffix comes from PropertyNameMappingUtils rather than
 * a literal.
 */
using Velroren.AvocetVM.Balancing;
using Velroren.AvocetVM.ItemCore.JoinDefs;

namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// The qualifier is a parameter here, not fixed. The same column set can therefore be named
    /// under "MTR_READ_" or under a transaction-type qualifier taken from a join definition.
    /// </summary>
    public class MtrReadColRef : DbColRefContainer
    {
        #region type name constant

        /// <summary>
        /// The constructors that use the default qualifier pass the literal "MTR_READ_", with its
        /// trailing underscore, rather than this constant.
        /// </summary>
        private const string _typeName = "MTR_READ";
        #endregion

        /// <summary>
        /// Builds no columns, so every field stays null until the Initialize override runs. This
        /// lets a caller create the object first and supply the table, qualifier and prefix later.
        /// </summary>
        public MtrReadColRef() { }
        // input constructors
        public MtrReadColRef(bool isQualified, string prefix)
        {
            // Uses the default qualifier: with isQualified true and prefix "A_", columns get names
            // like "A_MTR_READ_GAS_VOL". No table is passed, so nothing is bound.
            _Initialize(null, isQualified, "MTR_READ_", prefix);
        }
        public MtrReadColRef(bool isQualified, string qualifier, string prefix)
        {
            // The caller-chosen qualifier is used only when isQualified is true. It is joined to
            // the suffix as given, so a qualifier without a trailing underscore runs straight into
            // the column suffix.
            _Initialize(null, isQualified, qualifier, prefix);
        }

        // output constructors
        public MtrReadColRef(System.Data.DataTable table, bool isQualified = true, string prefix = "")
        {
            // With the defaults, new MtrReadColRef(table) names columns "MTR_READ_BSW_MASS_FRAC"
            // and so on and binds them to table at once, provided table is not null.
            _Initialize(table, isQualified, "MTR_READ_", prefix);
        }
        public MtrReadColRef(System.Data.DataTable table, bool isQualified, string qualifier, string prefix)
        {
            // Same naming as the three-argument input form, but it binds against table at the end
            // of _Initialize when table is not null.
            _Initialize(table, isQualified, qualifier, prefix);
        }
        public MtrReadColRef(System.Data.DataTable table, TransactionJoinDefBase joinDef)
        {
            // Qualification is the inverse of joinDef.IsTransactionNameRemovedResolved. When that
            // flag is false, a name reads Prefix, then TransactionType and "_", then the suffix;
            // when it is true, only Prefix comes before the suffix. joinDef must not be null,
            // because its members are read as arguments before _Initialize runs.
            _Initialize(table, !joinDef.IsTransactionNameRemovedResolved, joinDef.TransactionType + "_", joinDef.Prefix);
        }
        /// <summary>
        /// Lets an object from the parameterless constructor be set up later. Each call reruns
        /// _Initialize, which replaces every field with a newly built object named from the new
        /// arguments.
        /// </summary>
        public override void Initialize(System.Data.DataTable table, bool isQualified, string qualifier, string prefix, string typeName) { _Initialize(table, isQualified, qualifier, prefix); }

        #region Initialize
        void _Initialize(System.Data.DataTable dt, bool isQualified, string qualifier, string prefix)
        {
            // _PreConstruct runs ahead of every column assignment and registration, on each path
            // that reaches _Initialize.
            _PreConstruct();

            // assign prefix
            if (isQualified)
            {
                // The prefix comes before the qualifier: prefix "T_" and qualifier "MTR_READ_"
                // give _prefix "T_MTR_READ_". A null on either side counts as empty, so a null
                // prefix leaves just "MTR_READ_".
                _prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
            }
            else
            {
                // Unqualified mode ignores the qualifier entirely, so prefix "T_" yields names
                // like "T_GAS_VOL".
                _prefix = prefix ?? string.Empty;
            }

            // All columns are created before any registration. Each name is _prefix plus a fixed
            // suffix, and -1 is passed for every one; no table is consulted yet.
            bsw_mass_frac = new DbColRef(_prefix + "BSW_MASS_FRAC", -1);
            bsw_vol_frac = new DbColRef(_prefix + "BSW_VOL_FRAC", -1);
            calc_gas_vol = new DbColRef(_prefix + "CALC_GAS_VOL", -1);
            calc_oil_vol = new DbColRef(_prefix + "CALC_OIL_VOL", -1);
            calc_water_vol = new DbColRef(_prefix + "CALC_WATER_VOL", -1);
            cgr = new DbColRef(_prefix + "CGR", -1);
            coefficient = new DbColRef(_prefix + "COEFFICIENT", -1);
            cum_gas_egy = new DbColRef(_prefix + "CUM_GAS_EGY", -1);
            cum_gas_vol = new DbColRef(_prefix + "CUM_GAS_VOL", -1);
            cum_liq_vol = new DbColRef(_prefix + "CUM_LIQ_VOL", -1);
            cum_mass = new DbColRef(_prefix + "CUM_MASS", -1);
            create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
            db_id = new DbColRef(_prefix + "DB_ID", -1);
            diff_pct = new DbColRef(_prefix + "DIFF_PCT", -1);
            diff_press = new DbColRef(_prefix + "DIFF_PRESS", -1);
            diff_root = new DbColRef(_prefix + "DIFF_ROOT", -1);
            egy_rate = new DbColRef(_prefix + "EGY_RATE", -1);
            end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
            event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
            exp_factor = new DbColRef(_prefix + "EXP_FACTOR", -1);
            flow_time = new DbColRef(_prefix + "FLOW_TIME", -1);
            flw_gas_dens = new DbColRef(_prefix + "FLW_GAS_DENS", -1);
            flw_gas_vol = new DbColRef(_prefix + "FLW_GAS_VOL", -1);
            flw_liq_dens = new DbColRef(_prefix + "FLW_LIQ_DENS", -1);
            flw_liq_vol = new DbColRef(_prefix + "FLW_LIQ_VOL", -1);
            flw_oil_dens = new DbColRef(_prefix + "FLW_OIL_DENS", -1);
            flw_oil_vol = new DbColRef(_prefix + "FLW_OIL_VOL", -1);
            flw_zfactor = new DbColRef(_prefix + "FLW_ZFACTOR", -1);
            gas_dens = new DbColRef(_prefix + "GAS_DENS", -1);
            gas_energy = new DbColRef(_prefix + "GAS_ENERGY", -1);
            gas_heat_mass = new DbColRef(_prefix + "GAS_HEAT_MASS", -1);
            gas_heat_vol = new DbColRef(_prefix + "GAS_HEAT_VOL", -1);
            gas_mass = new DbColRef(_prefix + "GAS_MASS", -1);
            gas_mass_rt = new DbColRef(_prefix + "GAS_MASS_RT", -1);
            gas_vol = new DbColRef(_prefix + "GAS_VOL", -1);
            gas_vol_rate = new DbColRef(_prefix + "GAS_VOL_RATE", -1);
            gor = new DbColRef(_prefix + "GOR", -1);
            ind_gas_egy = new DbColRef(_prefix + "IND_GAS_EGY", -1);
            ind_gas_mass = new DbColRef(_prefix + "IND_GAS_MASS", -1);
            ind_gas_vol = new DbColRef(_prefix + "IND_GAS_VOL", -1);
            ind_liq_mass = new DbColRef(_prefix + "IND_LIQ_MASS", -1);
            ind_liq_vol = new DbColRef(_prefix + "IND_LIQ_VOL", -1);
            item_id = new DbColRef(_prefix + "ITEM_ID", -1);
            kfactor = new DbColRef(_prefix + "KFACTOR", -1);
            last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
            last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
            liq_dens = new DbColRef(_prefix + "LIQ_DENS", -1);
            liq_energy = new DbColRef(_prefix + "LIQ_ENERGY", -1);
            liq_mass = new DbColRef(_prefix + "LIQ_MASS", -1);
            liq_vol = new DbColRef(_prefix + "LIQ_VOL", -1);
            liq_vol_rate = new DbColRef(_prefix + "LIQ_VOL_RATE", -1);
            mass_rate = new DbColRef(_prefix + "MASS_RATE", -1);
            meter_factor = new DbColRef(_prefix + "METER_FACTOR", -1);
            mtr_gas_dens = new DbColRef(_prefix + "MTR_GAS_DENS", -1);
            mtr_gas_heat = new DbColRef(_prefix + "MTR_GAS_HEAT", -1);
            mtr_gas_vol = new DbColRef(_prefix + "MTR_GAS_VOL", -1);
            mtr_zfactor = new DbColRef(_prefix + "MTR_ZFACTOR", -1);
            oil_dens = new DbColRef(_prefix + "OIL_DENS", -1);
            oil_mass = new DbColRef(_prefix + "OIL_MASS", -1);
            oil_vol = new DbColRef(_prefix + "OIL_VOL", -1);
            oil_vol_rate = new DbColRef(_prefix + "OIL_VOL_RATE", -1);
            ovrd_gas_vol = new DbColRef(_prefix + "OVRD_GAS_VOL", -1);
            ovrd_liq_vol = new DbColRef(_prefix + "OVRD_LIQ_VOL", -1);
            ovrd_oil_vol = new DbColRef(_prefix + "OVRD_OIL_VOL", -1);
            ovrd_water_vol = new DbColRef(_prefix + "OVRD_WATER_VOL", -1);
            period = new DbColRef(_prefix + "PERIOD", -1);
            pipe_size = new DbColRef(_prefix + "PIPE_SIZE", -1);
            plate_size = new DbColRef(_prefix + "PLATE_SIZE", -1);
            press = new DbColRef(_prefix + "PRESS", -1);
            press_corr_fact = new DbColRef(_prefix + "PRESS_CORR_FACT", -1);
            prod_day = new DbColRef(_prefix + "PROD_DAY", -1);
            pulse_count = new DbColRef(_prefix + "PULSE_COUNT", -1);
            reset_gas_vol = new DbColRef(_prefix + "RESET_GAS_VOL", -1);
            reset_liq_vol = new DbColRef(_prefix + "RESET_LIQ_VOL", -1);
            row_id = new DbColRef(_prefix + "ROW_ID", -1);
            row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
            start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
            stat_pct = new DbColRef(_prefix + "STAT_PCT", -1);
            stat_root = new DbColRef(_prefix + "STAT_ROOT", -1);
            temp = new DbColRef(_prefix + "TEMP", -1);
            obs_temp = new DbColRef(_prefix + "OBS_TEMP", -1);
            temp_corr_fact = new DbColRef(_prefix + "TEMP_CORR_FACT", -1);
            thermal_exp_f = new DbColRef(_prefix + "THERMAL_EXP_F", -1);
            use_override = new DbColRef(_prefix + "USE_OVERRIDE", -1);
            update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
            version = new DbColRef(_prefix + "VERSION", -1);
            water_dens = new DbColRef(_prefix + "WATER_DENS", -1);
            water_mass = new DbColRef(_prefix + "WATER_MASS", -1);
            water_vol = new DbColRef(_prefix + "WATER_VOL", -1);
            water_vol_rate = new DbColRef(_prefix + "WATER_VOL_RATE", -1);
            wgr = new DbColRef(_prefix + "WGR", -1);
            zfactor = new DbColRef(_prefix + "ZFACTOR", -1);
            eff_factor = new DbColRef(_prefix + "EFF_FACTOR", -1);
            // The suffix for sales_product is not a literal. _Initialize asks
            // PropertyNameMappingUtils.GetMappedPropertyName for "SALES_PRODUCT" and appends the
            // result to _prefix, so the final name depends on that mapping. This is also the only
            // column built as a DbColRefDomain.
            sales_product = new DbColRefDomain(_prefix + PropertyNameMappingUtils.GetMappedPropertyName("SALES_PRODUCT"), -1);

            // Registration must follow the assignments above because each call receives the
            // field's current value. An entry placed before its assignment would hand over null.
            _AddColumnToHash(bsw_mass_frac);
            _AddColumnToHash(bsw_vol_frac);
            _AddColumnToHash(calc_gas_vol);
            _AddColumnToHash(calc_oil_vol);
            _AddColumnToHash(calc_water_vol);
            _AddColumnToHash(cgr);
            _AddColumnToHash(coefficient);
            _AddColumnToHash(cum_gas_egy);
            _AddColumnToHash(cum_gas_vol);
            _AddColumnToHash(cum_liq_vol);
            _AddColumnToHash(cum_mass);
            _AddColumnToHash(create_source);
            _AddColumnToHash(db_id);
            _AddColumnToHash(diff_pct);
            _AddColumnToHash(diff_press);
            _AddColumnToHash(diff_root);
            _AddColumnToHash(egy_rate);
            _AddColumnToHash(end_datetime);
            _AddColumnToHash(event_type);
            _AddColumnToHash(exp_factor);
            _AddColumnToHash(flow_time);
            _AddColumnToHash(flw_gas_dens);
            _AddColumnToHash(flw_gas_vol);
            _AddColumnToHash(flw_liq_dens);
            _AddColumnToHash(flw_liq_vol);
            _AddColumnToHash(flw_oil_dens);
            _AddColumnToHash(flw_oil_vol);
            _AddColumnToHash(flw_zfactor);
            _AddColumnToHash(gas_dens);
            _AddColumnToHash(gas_energy);
            _AddColumnToHash(gas_heat_mass);
            _AddColumnToHash(gas_heat_vol);
            _AddColumnToHash(gas_mass);
            _AddColumnToHash(gas_mass_rt);
            _AddColumnToHash(gas_vol);
            _AddColumnToHash(gas_vol_rate);
            _AddColumnToHash(gor);
            _AddColumnToHash(ind_gas_egy);
            _AddColumnToHash(ind_gas_mass);
            _AddColumnToHash(ind_gas_vol);
            _AddColumnToHash(ind_liq_mass);
            _AddColumnToHash(ind_liq_vol);
            _AddColumnToHash(item_id);
            _AddColumnToHash(kfactor);
            _AddColumnToHash(last_updt_date);
            _AddColumnToHash(last_updt_user);
            _AddColumnToHash(liq_dens);
            _AddColumnToHash(liq_energy);
            _AddColumnToHash(liq_mass);
            _AddColumnToHash(liq_vol);
            _AddColumnToHash(liq_vol_rate);
            _AddColumnToHash(mass_rate);
            _AddColumnToHash(meter_factor);
            _AddColumnToHash(mtr_gas_dens);
            _AddColumnToHash(mtr_gas_heat);
            _AddColumnToHash(mtr_gas_vol);
            _AddColumnToHash(mtr_zfactor);
            _AddColumnToHash(oil_dens);
            _AddColumnToHash(oil_mass);
            _AddColumnToHash(oil_vol);
            _AddColumnToHash(oil_vol_rate);
            _AddColumnToHash(ovrd_gas_vol);
            _AddColumnToHash(ovrd_liq_vol);
            _AddColumnToHash(ovrd_oil_vol);
            _AddColumnToHash(ovrd_water_vol);
            _AddColumnToHash(period);
            _AddColumnToHash(pipe_size);
            _AddColumnToHash(plate_size);
            _AddColumnToHash(press);
            _AddColumnToHash(press_corr_fact);
            _AddColumnToHash(prod_day);
            _AddColumnToHash(pulse_count);
            _AddColumnToHash(reset_gas_vol);
            _AddColumnToHash(reset_liq_vol);
            _AddColumnToHash(row_id);
            _AddColumnToHash(row_status);
            _AddColumnToHash(start_datetime);
            _AddColumnToHash(stat_pct);
            _AddColumnToHash(stat_root);
            _AddColumnToHash(temp);
            _AddColumnToHash(obs_temp);
            _AddColumnToHash(temp_corr_fact);
            _AddColumnToHash(thermal_exp_f);
            _AddColumnToHash(use_override);
            _AddColumnToHash(update_source);
            _AddColumnToHash(version);
            _AddColumnToHash(water_dens);
            _AddColumnToHash(water_mass);
            _AddColumnToHash(water_vol);
            _AddColumnToHash(water_vol_rate);
            _AddColumnToHash(wgr);
            _AddColumnToHash(zfactor);
            _AddColumnToHash(eff_factor);
            // sales_product is registered last, after eff_factor, through the same
            // _AddColumnToHash call used for the plain columns.
            _AddColumnToHash(sales_product);

            // connect column references if appropriate
            if(dt != null)
            {
                // Binding runs only after all columns, including sales_product, are registered.
                // The input constructors, and Initialize with a null table, stop before this step,
                // so this method leaves their fields unbound.
                _SetColumnReferences(dt);
            }
        }
        #endregion

        #region Reference members

        /// <summary>
        /// These are public fields read directly by callers. Each holds the object built by the
        /// most recent _Initialize run, or null if none has run.
        /// </summary>
        public DbColRef bsw_mass_frac;

        public DbColRef bsw_vol_frac;

        public DbColRef calc_gas_vol;

        public DbColRef calc_oil_vol;

        public DbColRef calc_water_vol;

        public DbColRef cgr;

        public DbColRef coefficient;

        public DbColRef cum_gas_egy;

        public DbColRef cum_gas_vol;

        public DbColRef cum_liq_vol;

        public DbColRef cum_mass;

        public DbColRef create_source;

        public DbColRef db_id;

        public DbColRef diff_pct;

        public DbColRef diff_press;

        public DbColRef diff_root;

        public DbColRef egy_rate;

        public DbColRef end_datetime;

        public DbColRef event_type;

        public DbColRef exp_factor;

        public DbColRef flow_time;

        public DbColRef flw_gas_dens;

        public DbColRef flw_gas_vol;

        public DbColRef flw_liq_dens;

        public DbColRef flw_liq_vol;

        public DbColRef flw_oil_dens;

        public DbColRef flw_oil_vol;

        public DbColRef flw_zfactor;

        public DbColRef gas_dens;

        public DbColRef gas_energy;

        public DbColRef gas_heat_mass;

        public DbColRef gas_heat_vol;

        public DbColRef gas_mass;

        public DbColRef gas_mass_rt;

        public DbColRef gas_vol;

        public DbColRef gas_vol_rate;

        public DbColRef gor;

        public DbColRef ind_gas_egy;

        public DbColRef ind_gas_mass;

        public DbColRef ind_gas_vol;

        public DbColRef ind_liq_mass;

        public DbColRef ind_liq_vol;

        public DbColRef item_id;

        public DbColRef kfactor;

        public DbColRef last_updt_date;

        public DbColRef last_updt_user;

        public DbColRef liq_dens;

        public DbColRef liq_energy;

        public DbColRef liq_mass;

        public DbColRef liq_vol;

        public DbColRef liq_vol_rate;

        public DbColRef mass_rate;

        public DbColRef meter_factor;

        public DbColRef mtr_gas_dens;

        public DbColRef mtr_gas_heat;

        public DbColRef mtr_gas_vol;

        public DbColRef mtr_zfactor;

        public DbColRef oil_dens;

        public DbColRef oil_mass;

        public DbColRef oil_vol;

        public DbColRef oil_vol_rate;

        public DbColRef ovrd_gas_vol;

        public DbColRef ovrd_liq_vol;

        public DbColRef ovrd_oil_vol;

        public DbColRef ovrd_water_vol;

        public DbColRef period;

        public DbColRef pipe_size;

        public DbColRef plate_size;

        public DbColRef press;

        public DbColRef press_corr_fact;

        public DbColRef prod_day;

        public DbColRef pulse_count;

        public DbColRef reset_gas_vol;

        public DbColRef reset_liq_vol;

        public DbColRef row_id;

        public DbColRef row_status;

        public DbColRef start_datetime;

        public DbColRef stat_pct;

        public DbColRef stat_root;

        public DbColRef temp;

        public DbColRef obs_temp;

        public DbColRef temp_corr_fact;

        public DbColRef thermal_exp_f;

        public DbColRef update_source;

        public DbColRef use_override;

        public DbColRef version;

        public DbColRef water_dens;

        public DbColRef water_mass;

        public DbColRef water_vol;

        public DbColRef water_vol_rate;

        public DbColRef wgr;

        public DbColRef zfactor;

        public DbColRef eff_factor;

        /// <summary>
        /// Typed as DbColRefDomain, unlike the DbColRef fields above, to match the type it is
        /// constructed with in _Initialize.
        /// </summary>
        public  DbColRefDomain sales_product;
        #endregion

        /// <summary>
        /// The prefix chosen in _Initialize. It is rewritten on each run, and column names are
        /// built from its value at that time.
        /// </summary>
        string _prefix;
    }
}
