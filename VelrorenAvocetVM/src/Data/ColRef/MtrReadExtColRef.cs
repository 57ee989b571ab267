namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// The MTR_READ_EXT ColRef is a hand created object 
    /// </summary>
    public class MtrReadExtColRef : DbColRefContainer
    {
        /// <summary>
        /// Column reference for the CREATE_SOURCE field.
        /// </summary>
        public DbColRef create_source;
        /// <summary>
        /// Column reference for the DB_ID field.
        /// </summary>
        public DbColRef db_id;
        /// <summary>
        /// Column reference for the END_DATETIME field.
        /// </summary>
        public DbColRef end_datetime;
        /// <summary>
        /// Column reference for the EVENT_TYPE field.
        /// </summary>
        public DbColRef event_type;
        /// <summary>
        /// Column reference for the FLW_GAS_M_RATE field.
        /// </summary>
        public DbColRef flw_gas_m_rate;
        /// <summary>
        /// Column reference for the FLW_GAS_V_FRAC field.
        /// </summary>
        public DbColRef flw_gas_v_frac;
        /// <summary>
        /// Column reference for the FLW_GAS_V_RATE field.
        /// </summary>
        public DbColRef flw_gas_v_rate;
        /// <summary>
        /// Column reference for the FLW_GLR field.
        /// </summary>
        public DbColRef flw_glr;
        /// <summary>
        /// Column reference for the FLW_GOR field.
        /// </summary>
        public DbColRef flw_gor;
        /// <summary>
        /// Column reference for the FLW_GVF field.
        /// </summary>
        public DbColRef flw_gvf;
        /// <summary>
        /// Column reference for the FLW_OIL_M_RATE field.
        /// </summary>
        public DbColRef flw_oil_m_rate;
        /// <summary>
        /// Column reference for the FLW_OIL_V_FRAC field.
        /// </summary>
        public DbColRef flw_oil_v_frac;
        /// <summary>
        /// Column reference for the FLW_OIL_V_RATE field.
        /// </summary>
        public DbColRef flw_oil_v_rate;
        /// <summary>
        /// Column reference for the FLW_WAT_M_RATE field.
        /// </summary>
        public DbColRef flw_wat_m_rate;
        /// <summary>
        /// Column reference for the FLW_WAT_V_FRAC field.
        /// </summary>
        public DbColRef flw_wat_v_frac;
        /// <summary>
        /// Column reference for the FLW_WAT_V_RATE field.
        /// </summary>
        public DbColRef flw_wat_v_rate;
        /// <summary>
        /// Column reference for the FLW_WLR field.
        /// </summary>
        public DbColRef flw_wlr;
        /// <summary>
        /// Column reference for the GAS_MASS_RATE field.
        /// </summary>
        public DbColRef gas_mass_rate;
        /// <summary>
        /// Column reference for the GAS_V_FRAC field.
        /// </summary>
        public DbColRef gas_v_frac;
        /// <summary>
        /// Column reference for the GLR field.
        /// </summary>
        public DbColRef glr;
        /// <summary>
        /// Column reference for the GOR field.
        /// </summary>
        public DbColRef gor;
        /// <summary>
        /// Column reference for the GVF field.
        /// </summary>
        public DbColRef gvf;
        /// <summary>
        /// Column reference for the ITEM_ID field.
        /// </summary>
        public DbColRef item_id;
        /// <summary>
        /// Column reference for the LAST_UPDT_DATE field.
        /// </summary>
        public DbColRef last_updt_date;
        /// <summary>
        /// Column reference for the LAST_UPDT_USER field.
        /// </summary>
        public DbColRef last_updt_user;
        /// <summary>
        /// Column reference for the NPT_GAS_V_RATE field.
        /// </summary>
        public DbColRef npt_gas_v_rate;
        /// <summary>
        /// Column reference for the NPT_GAS_VOL field.
        /// </summary>
        public DbColRef npt_gas_vol;
        /// <summary>
        /// Column reference for the NPT_OIL_V_RATE field.
        /// </summary>
        public DbColRef npt_oil_v_rate;
        /// <summary>
        /// Column reference for the NPT_OIL_VOL field.
        /// </summary>
        public DbColRef npt_oil_vol;
        /// <summary>
        /// Column reference for the NPT_WAT_V_RATE field.
        /// </summary>
        public DbColRef npt_wat_v_rate;
        /// <summary>
        /// Column reference for the NPT_WAT_VOL field.
        /// </summary>
        public DbColRef npt_wat_vol;
        /// <summary>
        /// Column reference for the OIL_MASS_RATE field.
        /// </summary>
        public DbColRef oil_mass_rate;
        /// <summary>
        /// Column reference for the OIL_V_FRAC field.
        /// </summary>
        public DbColRef oil_v_frac;
        /// <summary>
        /// Column reference for the PERIOD field.
        /// </summary>
        public DbColRef period;
        /// <summary>
        /// Column reference for the ROW_ID field.
        /// </summary>
        public DbColRef row_id;
        /// <summary>
        /// Column reference for the ROW_STATUS field.
        /// </summary>
        public DbColRef row_status;
        /// <summary>
        /// Column reference for the START_DATETIME field.
        /// </summary>
        public DbColRef start_datetime;
        /// <summary>
        /// Column reference for the update_source field.
        /// </summary>
        public DbColRef update_source;
        /// <summary>
        /// Column reference for the VERSION field.
        /// </summary>
        public DbColRef version;
        /// <summary>
        /// Column reference for the WATER_MASS_RATE field.
        /// </summary>
        public DbColRef water_mass_rate;
        /// <summary>
        /// Column reference for the WATER_V_FRAC field.
        /// </summary>
        public DbColRef water_v_frac;
        /// <summary>
        /// Column reference for the WLR field.
        /// </summary>
        public DbColRef wlr;

        /// <summary>
        /// Prefix placed in front of every column name built by the constructor; it never contains
        /// null, because null inputs are replaced by an empty string.
        /// </summary>
        private string _prefix;

        /// <summary>
        /// Builds unbound references only: passing a null table skips the binding step, so every
        /// reference keeps the -1 it is created with.
        /// </summary>
        public MtrReadExtColRef(bool isQualified, string qualifier, string prefix)
            : this(null, isQualified, qualifier, prefix)
        {
        }

        /// <summary>
        /// Uses "MTR_READ_EXT_" as the qualifier, so with isQualified true and prefix "R_" the WLR
        /// column is named "R_MTR_READ_EXT_WLR". With isQualified false the qualifier is ignored.
        /// </summary>
        public MtrReadExtColRef(System.Data.DataTable dt, bool isQualified, string prefix)
            : this(dt, isQualified, "MTR_READ_EXT_", prefix)
        {
        }

        /// <summary>
        /// All other constructors end here. The steps run in a fixed order: prepare the container,
        /// work out the prefix, create each reference, register each one, then bind to the table if
        /// one was given.
        /// </summary>
        public MtrReadExtColRef(System.Data.DataTable dt, bool isQualified,
            string qualifier, string prefix)
        {
            // Runs before any reference is created or registered, so the container is prepared
            // before _AddColumnToHash is first called.
            this._PreConstruct();

            // The caller's prefix comes first and the qualifier second. For example, prefix "X_"
            // and qualifier "Q_" give names such as "X_Q_ROW_ID". A null prefix or qualifier
            // counts as empty, so the name never begins with the text "null".
            if (isQualified)
            {
                _prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
            }
            else
            {
                // Unqualified names ignore the qualifier completely. With prefix "X_" the column
                // name is "X_ROW_ID", and with a null prefix it is the bare "ROW_ID".
                _prefix = prefix ?? string.Empty;
            }

            // Every reference starts with -1 as its index. When no table is given, nothing in this
            // constructor changes that value.
            this.create_source = new DbColRef(this._prefix + "CREATE_SOURCE",-1);
            this.db_id = new DbColRef(this._prefix + "DB_ID",-1);
            this.end_datetime = new DbColRef(this._prefix + "END_DATETIME",-1);
            this.event_type = new DbColRef(this._prefix + "EVENT_TYPE",-1);
            this.flw_gas_m_rate = new DbColRef(this._prefix + "FLW_GAS_M_RATE",-1);
            this.flw_gas_v_frac = new DbColRef(this._prefix + "FLW_GAS_V_FRAC",-1);
            this.flw_gas_v_rate = new DbColRef(this._prefix + "FLW_GAS_V_RATE",-1);
            this.flw_glr = new DbColRef(this._prefix + "FLW_GLR",-1);
            this.flw_gor = new DbColRef(this._prefix + "FLW_GOR",-1);
            this.flw_gvf = new DbColRef(this._prefix + "FLW_GVF",-1);
            this.flw_oil_m_rate = new DbColRef(this._prefix + "FLW_OIL_M_RATE",-1);
            this.flw_oil_v_frac = new DbColRef(this._prefix + "FLW_OIL_V_FRAC",-1);
            this.flw_oil_v_rate = new DbColRef(this._prefix + "FLW_OIL_V_RATE",-1);
            this.flw_wat_m_rate = new DbColRef(this._prefix + "FLW_WAT_M_RATE",-1);
            this.flw_wat_v_frac = new DbColRef(this._prefix + "FLW_WAT_V_FRAC",-1);
            this.flw_wat_v_rate = new DbColRef(this._prefix + "FLW_WAT_V_RATE",-1);
            this.flw_wlr = new DbColRef(this._prefix + "FLW_WLR",-1);
            this.gas_mass_rate = new DbColRef(this._prefix + "GAS_MASS_RATE",-1);
            this.gas_v_frac = new DbColRef(this._prefix + "GAS_V_FRAC",-1);
            this.glr = new DbColRef(this._prefix + "GLR",-1);
            this.gor = new DbColRef(this._prefix + "GOR",-1);
            this.gvf = new DbColRef(this._prefix + "GVF",-1);
            this.item_id = new DbColRef(this._prefix + "ITEM_ID",-1);
            this.last_updt_date = new DbColRef(this._prefix + "LAST_UPDT_DATE",-1);
            this.last_updt_user = new DbColRef(this._prefix + "LAST_UPDT_USER",-1);
            this.npt_gas_v_rate = new DbColRef(this._prefix + "NPT_GAS_V_RATE",-1);
            this.npt_gas_vol = new DbColRef(this._prefix + "NPT_GAS_VOL",-1);
            this.npt_oil_v_rate = new DbColRef(this._prefix + "NPT_OIL_V_RATE",-1);
            this.npt_oil_vol = new DbColRef(this._prefix + "NPT_OIL_VOL",-1);
            this.npt_wat_v_rate = new DbColRef(this._prefix + "NPT_WAT_V_RATE",-1);
            this.npt_wat_vol = new DbColRef(this._prefix + "NPT_WAT_VOL",-1);
            this.oil_mass_rate = new DbColRef(this._prefix + "OIL_MASS_RATE",-1);
            this.oil_v_frac = new DbColRef(this._prefix + "OIL_V_FRAC",-1);
            this.period = new DbColRef(this._prefix + "PERIOD",-1);
            this.row_id = new DbColRef(this._prefix + "ROW_ID",-1);
            this.row_status = new DbColRef(this._prefix + "ROW_STATUS",-1);
            this.start_datetime = new DbColRef(this._prefix + "START_DATETIME",-1);
            this.update_source = new DbColRef(this._prefix + "UPDATE_SOURCE",-1);
            this.version = new DbColRef(this._prefix + "VERSION",-1);
            this.water_mass_rate = new DbColRef(this._prefix + "WATER_MASS_RATE",-1);
            this.water_v_frac = new DbColRef(this._prefix + "WATER_V_FRAC",-1);
            this.wlr = new DbColRef(this._prefix + "WLR",-1);

            // Each reference created above must also be registered here. A reference that is
            // created but left out of this list is not added to the container, so keep both lists
            // in step when you add or remove a column.
            this._AddColumnToHash(this.create_source);
            this._AddColumnToHash(this.db_id);
            this._AddColumnToHash(this.end_datetime);
            this._AddColumnToHash(this.event_type);
            this._AddColumnToHash(this.flw_gas_m_rate);
            this._AddColumnToHash(this.flw_gas_v_frac);
            this._AddColumnToHash(this.flw_gas_v_rate);
            this._AddColumnToHash(this.flw_glr);
            this._AddColumnToHash(this.flw_gor);
            this._AddColumnToHash(this.flw_gvf);
            this._AddColumnToHash(this.flw_oil_m_rate);
            this._AddColumnToHash(this.flw_oil_v_frac);
            this._AddColumnToHash(this.flw_oil_v_rate);
            this._AddColumnToHash(this.flw_wat_m_rate);
            this._AddColumnToHash(this.flw_wat_v_frac);
            this._AddColumnToHash(this.flw_wat_v_rate);
            this._AddColumnToHash(this.flw_wlr);
            this._AddColumnToHash(this.gas_mass_rate);
            this._AddColumnToHash(this.gas_v_frac);
            this._AddColumnToHash(this.glr);
            this._AddColumnToHash(this.gor);
            this._AddColumnToHash(this.gvf);
            this._AddColumnToHash(this.item_id);
            this._AddColumnToHash(this.last_updt_date);
            this._AddColumnToHash(this.last_updt_user);
            this._AddColumnToHash(this.npt_gas_v_rate);
            this._AddColumnToHash(this.npt_gas_vol);
            this._AddColumnToHash(this.npt_oil_v_rate);
            this._AddColumnToHash(this.npt_oil_vol);
            this._AddColumnToHash(this.npt_wat_v_rate);
            this._AddColumnToHash(this.npt_wat_vol);
            this._AddColumnToHash(this.oil_mass_rate);
            this._AddColumnToHash(this.oil_v_frac);
            this._AddColumnToHash(this.period);
            this._AddColumnToHash(this.row_id);
            this._AddColumnToHash(this.row_status);
            this._AddColumnToHash(this.start_datetime);
            this._AddColumnToHash(this.update_source);
            this._AddColumnToHash(this.version);
            this._AddColumnToHash(this.water_mass_rate);
            this._AddColumnToHash(this.water_v_frac);
            this._AddColumnToHash(this.wlr);

            // Binding needs a table, so it is skipped on null. It runs only after all references
            // are registered, so it sees the complete set.
            if (dt != null)
            {
                this._SetColumnReferences(dt);
            }

        }
    }
}
