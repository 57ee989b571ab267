/*
 * Builds one DbColRef per column of the MTR_EST_ group and exposes each as a public field, naming
 * every column as a computed prefix followed by a fixed suffix. The working constructor first
 * calls the base _PreConstruct and then fixes the prefix. It then creates every field, registers
 * each one with the base container through _AddColumnToHash, and calls _SetColumnReferences only
 * when a DataTable is supplied. The two-argument constructor runs the same path with a null table,
 * so its fields carry names but are not bound to any table here.
 */
namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// Adding a column takes three matching edits: a public field, its construction with the
    /// suffix, and its _AddColumnToHash call. A field that is built but not registered stays
    /// outside the base container's hash.
    /// </summary>
    public class MtrEstColRef : DbColRefContainer
    {
        // input constructor
        public MtrEstColRef(bool isQualified, string prefix)
            : this(null, isQualified, prefix) { }

        // output constructor
        public MtrEstColRef(System.Data.DataTable dt, bool isQualified, string prefix)
        {
            // _PreConstruct runs ahead of every field assignment and registration below. The input
            // constructor also arrives here, through its chained call with a null table.
            _PreConstruct();

            // assign prefix
            if (isQualified)
            {
                // Qualified names put the caller's prefix ahead of the MTR_EST_ marker: prefix
                // "A_" gives "A_MTR_EST_", so the first column becomes "A_MTR_EST_BSW_MASS_FRAC".
                // A null prefix counts as empty and gives "MTR_EST_BSW_MASS_FRAC".
                _prefix = (prefix ?? string.Empty) + "MTR_EST_";
            }
            else
            {
                // Unqualified names drop the MTR_EST_ marker and keep only the caller's prefix:
                // "A_" gives "A_BSW_MASS_FRAC", and a null or empty prefix leaves the bare suffix
                // "BSW_MASS_FRAC".
                _prefix = prefix ?? string.Empty;
            }

            // Each column is created from _prefix plus its fixed suffix, with -1 as the second
            // argument. No table is consulted at this point, so every name is settled before any
            // binding happens. Each name string is built here once, so later changes to _prefix
            // would not rename these objects.
            bsw_mass_frac = new DbColRef(_prefix + "BSW_MASS_FRAC", -1);
            bsw_vol_frac = new DbColRef(_prefix + "BSW_VOL_FRAC", -1);
            coefficient = new DbColRef(_prefix + "COEFFICIENT", -1);
            cum_gas_egy = new DbColRef(_prefix + "CUM_GAS_EGY", -1);
            cum_gas_vol = new DbColRef(_prefix + "CUM_GAS_VOL", -1);
            cum_liq_vol = new DbColRef(_prefix + "CUM_LIQ_VOL", -1);
            cum_mass = new DbColRef(_prefix + "CUM_MASS", -1);
            create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
            db_id = new DbColRef(_prefix + "DB_ID", -1);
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
            gas_vol = new DbColRef(_prefix + "GAS_VOL", -1);
            gas_vol_rate = new DbColRef(_prefix + "GAS_VOL_RATE", -1);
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
            liq_vol_rate = new DbColRef(_prefix + "LIQ_VOL_RATE", -1);
            mass_rate = new DbColRef(_prefix + "MASS_RATE", -1);
            meter_factor = new DbColRef(_prefix + "METER_FACTOR", -1);
            mtr_gas_dens = new DbColRef(_prefix + "MTR_GAS_DENS", -1);
            mtr_gas_vol = new DbColRef(_prefix + "MTR_GAS_VOL", -1);
            mtr_zfactor = new DbColRef(_prefix + "MTR_ZFACTOR", -1);
            oil_dens = new DbColRef(_prefix + "OIL_DENS", -1);
            oil_mass = new DbColRef(_prefix + "OIL_MASS", -1);
            oil_vol = new DbColRef(_prefix + "OIL_VOL", -1);
            oil_vol_rate = new DbColRef(_prefix + "OIL_VOL_RATE", -1);
            period = new DbColRef(_prefix + "PERIOD", -1);
            pipe_size = new DbColRef(_prefix + "PIPE_SIZE", -1);
            plate_size = new DbColRef(_prefix + "PLATE_SIZE", -1);
            press = new DbColRef(_prefix + "PRESS", -1);
            pulse_count = new DbColRef(_prefix + "PULSE_COUNT", -1);
            row_id = new DbColRef(_prefix + "ROW_ID", -1);
            row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
            start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
            stat_root = new DbColRef(_prefix + "STAT_ROOT", -1);
            temp = new DbColRef(_prefix + "TEMP", -1);
            thermal_exp_f = new DbColRef(_prefix + "THERMAL_EXP_F", -1);
            update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
            version = new DbColRef(_prefix + "VERSION", -1);
            water_dens = new DbColRef(_prefix + "WATER_DENS", -1);
            water_mass = new DbColRef(_prefix + "WATER_MASS", -1);
            water_vol = new DbColRef(_prefix + "WATER_VOL", -1);
            water_vol_rate = new DbColRef(_prefix + "WATER_VOL_RATE", -1);
            zfactor = new DbColRef(_prefix + "ZFACTOR", -1);
            eff_factor = new DbColRef(_prefix + "EFF_FACTOR", -1);

            // Registration comes after construction because each call hands over the field's
            // current value. Moving a call above its assignment would pass null instead of the
            // built reference.
            _AddColumnToHash(bsw_mass_frac);
            _AddColumnToHash(bsw_vol_frac);
            _AddColumnToHash(coefficient);
            _AddColumnToHash(cum_gas_egy);
            _AddColumnToHash(cum_gas_vol);
            _AddColumnToHash(cum_liq_vol);
            _AddColumnToHash(cum_mass);
            _AddColumnToHash(create_source);
            _AddColumnToHash(db_id);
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
            _AddColumnToHash(gas_vol);
            _AddColumnToHash(gas_vol_rate);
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
            _AddColumnToHash(liq_vol_rate);
            _AddColumnToHash(mass_rate);
            _AddColumnToHash(meter_factor);
            _AddColumnToHash(mtr_gas_dens);
            _AddColumnToHash(mtr_gas_vol);
            _AddColumnToHash(mtr_zfactor);
            _AddColumnToHash(oil_dens);
            _AddColumnToHash(oil_mass);
            _AddColumnToHash(oil_vol);
            _AddColumnToHash(oil_vol_rate);
            _AddColumnToHash(period);
            _AddColumnToHash(pipe_size);
            _AddColumnToHash(plate_size);
            _AddColumnToHash(press);
            _AddColumnToHash(pulse_count);
            _AddColumnToHash(row_id);
            _AddColumnToHash(row_status);
            _AddColumnToHash(start_datetime);
            _AddColumnToHash(stat_root);
            _AddColumnToHash(temp);
            _AddColumnToHash(thermal_exp_f);
            _AddColumnToHash(update_source);
            _AddColumnToHash(version);
            _AddColumnToHash(water_dens);
            _AddColumnToHash(water_mass);
            _AddColumnToHash(water_vol);
            _AddColumnToHash(water_vol_rate);
            _AddColumnToHash(zfactor);
            // This list must stay in step with the assignments above. A suffix added only there
            // would have a field but no entry in the base container.
            _AddColumnToHash(eff_factor);

            if (dt != null)
            {
                // Binding happens only after every column is registered, so _SetColumnReferences
                // works with the full set. With a null table, as from the input constructor, this
                // step is skipped and nothing in this constructor changes the -1 passed when each
                // reference was built.
                _SetColumnReferences(dt);
            }
        }

        #region Reference members

        /// <summary>
        /// These are public fields that callers read directly. Each is assigned once per
        /// constructor run and is the same object that was handed to _AddColumnToHash.
        /// </summary>
        public DbColRef bsw_mass_frac;

        public DbColRef bsw_vol_frac;

        public DbColRef coefficient;

        public DbColRef cum_gas_egy;

        public DbColRef cum_gas_vol;

        public DbColRef cum_liq_vol;

        public DbColRef cum_mass;

        public DbColRef create_source;

        public DbColRef db_id;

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

        public DbColRef gas_vol;

        public DbColRef gas_vol_rate;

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

        public DbColRef liq_vol_rate;

        public DbColRef mass_rate;

        public DbColRef meter_factor;

        public DbColRef mtr_gas_dens;

        public DbColRef mtr_gas_vol;

        public DbColRef mtr_zfactor;

        public DbColRef oil_dens;

        public DbColRef oil_mass;

        public DbColRef oil_vol;

        public DbColRef oil_vol_rate;

        public DbColRef period;

        public DbColRef pipe_size;

        public DbColRef plate_size;

        public DbColRef press;

        public DbColRef pulse_count;

        public DbColRef row_id;

        public DbColRef row_status;

        public DbColRef start_datetime;

        public DbColRef stat_root;

        public DbColRef temp;

        public DbColRef thermal_exp_f;

        public DbColRef update_source;

        public DbColRef version;

        public DbColRef water_dens;

        public DbColRef water_mass;

        public DbColRef water_vol;

        public DbColRef water_vol_rate;

        public DbColRef zfactor;
        /// <summary>
        /// eff_factor is declared last, matching its place at the end of both the build sequence
        /// and the registration sequence in the constructor.
        /// </summary>
        public DbColRef eff_factor;

        #endregion

        /// <summary>
        /// Holds the prefix chosen by the qualification flag. It is written only in the
        /// constructor, where it builds every column name.
        /// </summary>
        string _prefix;
    }
}
