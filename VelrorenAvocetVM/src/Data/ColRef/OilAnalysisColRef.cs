using Velroren.AvocetVM.Balancing;

namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// The OIL_ANALYSIS ColRef is a hand created object based on both manually
    /// specified columns and a Validator created column for SALES_PRODUCT
    /// that contains an inline reference domain.
    /// </summary>
    public class OilAnalysisColRef : DbColRefContainer
    {
        /// <summary>
        /// Column reference for the BSW_MASS_FRAC field.
        /// </summary>
        public DbColRef bsw_mass_frac;
        /// <summary>
        /// Column reference for the BSW_VOL_FRAC field.
        /// </summary>
        public DbColRef bsw_vol_frac;
        /// <summary>
        /// Column reference for the CREATE_SOURCE field.
        /// </summary>
        public DbColRef create_source;
        /// <summary>
        /// Column reference for the DB_ID field.
        /// </summary>
        public DbColRef db_id;
        /// <summary>
        /// Column reference for the DENSITY field.
        /// </summary>
        public DbColRef density;
        /// <summary>
        /// Column reference for the END_DATETIME field.
        /// </summary>
        public DbColRef end_datetime;
        /// <summary>
        /// Column reference for the EVENT_TYPE field.
        /// </summary>
        public DbColRef event_type;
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
        /// Column reference for the MOL_MASS field.
        /// </summary>
        public DbColRef mol_mass;
        /// <summary>
        /// Column reference for the PERIOD field.
        /// </summary>
        public DbColRef period;
        /// <summary>
        /// Column reference for the PLUS_COMP field.
        /// </summary>
        public DbColRef plus_comp;
        /// <summary>
        /// Column reference for the PLUS_DENSITY field.
        /// </summary>
        public DbColRef plus_density;
        /// <summary>
        /// Column reference for the PLUS_MOL_WT field.
        /// </summary>
        public DbColRef plus_mol_wt;
        /// <summary>
        /// Column reference for the PRESSURE field.
        /// </summary>
        public DbColRef pressure;
        /// <summary>
        /// Column reference for the ROW_ID field.
        /// </summary>
        public DbColRef row_id;
        /// <summary>
        /// Column reference for the ROW_STATUS field.
        /// </summary>
        public DbColRef row_status;
        /// <summary>
        /// Column reference for the SALES_PRODUCT field.
        /// </summary>
        public DbColRefDomain sales_product;
        /// <summary>
        /// Column reference for the SALINITY field.
        /// </summary>
        public DbColRef salinity;
        /// <summary>
        /// Column reference for the SAMPLE_ID field.
        /// </summary>
        public DbColRef sample_id;
        /// <summary>
        /// Column reference for the SAMPLE_OFF field.
        /// </summary>
        public DbColRef sample_off;
        /// <summary>
        /// Column reference for the SAMPLE_ON field.
        /// </summary>
        public DbColRef sample_on;
        /// <summary>
        /// Column reference for the SAMPLE_VOL field.
        /// </summary>
        public DbColRef sample_vol;
        /// <summary>
        /// Column reference for the START_DATETIME field.
        /// </summary>
        public DbColRef start_datetime;
        /// <summary>
        /// Column reference for the TEMPERATURE field.
        /// </summary>
        public DbColRef temperature;
        /// <summary>
        /// Column reference for the UPDATE_SOURCE field.
        /// </summary>
        public DbColRef update_source;
        /// <summary>
        /// Column reference for the VALID_ANALYSIS field.
        /// </summary>
        public DbColRef valid_analysis;
        /// <summary>
        /// Column reference for the VERSION field.
        /// </summary>
        public DbColRef version;

        /// <summary>
        /// Prefix placed in front of every column name. It is set by _Initialize and never holds
        /// null after that.
        /// </summary>
        private string _prefix;
        private const string _typeName = "OIL_ANALYSIS";

        /// <summary>
        /// Does no setup at all. Every field, including _prefix, stays null until Initialize is
        /// called.
        /// </summary>
        public OilAnalysisColRef() 
        {
        }

        /// <summary>
        /// Defaults the qualifier to "OIL_ANALYSIS_". With isQualified true and prefix "S_" the
        /// DENSITY column is named "S_OIL_ANALYSIS_DENSITY". No table is bound.
        /// </summary>
        public OilAnalysisColRef(bool isQualified, string prefix = "")
        {
            this._Initialize(null, isQualified, "OIL_ANALYSIS_", prefix);
        }

        /// <summary>
        /// Uses the caller's qualifier in place of the default. A null qualifier counts as empty.
        /// </summary>
        public OilAnalysisColRef(bool isQualified, string qualifier, string prefix)
        {
            this._Initialize(null, isQualified, qualifier, prefix);
        }

        /// <summary>
        /// Same default qualifier as above, and binds the references to the table when it is not
        /// null.
        /// </summary>
        public OilAnalysisColRef(System.Data.DataTable table, bool isQualified, string prefix)
        {
            this._Initialize(table,isQualified,"OIL_ANALYSIS_",prefix);
        }

        public OilAnalysisColRef(System.Data.DataTable table, bool isQualified, string qualifier, string prefix)
        {
            this._Initialize(table, isQualified, qualifier, prefix);
        }

        /// <summary>
        /// Lets an instance made with the parameterless constructor be set up later. The typeName
        /// argument is not used, and each call rebuilds every reference from scratch.
        /// </summary>
        public override void Initialize(System.Data.DataTable table, bool isQualified, string qualifier, string prefix, string typeName)
        {
            this._Initialize(table,isQualified,qualifier,prefix);
        }

        /// <summary>
        /// Shared by every constructor that takes arguments and by Initialize, so all of them build
        /// names and register columns the same way.
        /// </summary>
        private void _Initialize(System.Data.DataTable dt, bool isQualified, string qualifier, string prefix)
        {
            // Runs before any reference is created or registered.
            this._PreConstruct();

            // The caller's prefix comes first and the qualifier second. For example, "S_" and
            // "OIL_ANALYSIS_" give "S_OIL_ANALYSIS_ROW_ID". Null parts count as empty.
            if (isQualified)
            {
                _prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
            }
            else
            {
                // Without qualification only the prefix is used. A null prefix gives bare names
                // such as "ROW_ID".
                _prefix = prefix ?? string.Empty;
            }

            this.bsw_mass_frac = new DbColRef(this._prefix + "BSW_MASS_FRAC",-1);
            this.bsw_vol_frac = new DbColRef(this._prefix + "BSW_VOL_FRAC",-1);
            this.create_source = new DbColRef(this._prefix + "CREATE_SOURCE",-1);
            this.db_id = new DbColRef(this._prefix + "DB_ID",-1);
            this.density = new DbColRef(this._prefix + "DENSITY",-1);
            this.end_datetime = new DbColRef(this._prefix + "END_DATETIME",-1);
            this.event_type = new DbColRef(this._prefix + "EVENT_TYPE",-1);
            this.item_id = new DbColRef(this._prefix + "ITEM_ID",-1);
            this.last_updt_date = new DbColRef(this._prefix + "LAST_UPDT_DATE",-1);
            this.last_updt_user = new DbColRef(this._prefix + "LAST_UPDT_USER",-1);
            this.mol_mass = new DbColRef(this._prefix + "MOL_MASS",-1);
            this.period = new DbColRef(this._prefix + "PERIOD",-1);
            this.plus_comp = new DbColRef(this._prefix + "PLUS_COMP",-1);
            this.plus_density = new DbColRef(this._prefix + "PLUS_DENSITY",-1);
            this.plus_mol_wt = new DbColRef(this._prefix + "PLUS_MOL_WT",-1);
            this.pressure = new DbColRef(this._prefix + "PRESSURE",-1);
            this.row_id = new DbColRef(this._prefix + "ROW_ID",-1);
            this.row_status = new DbColRef(this._prefix + "ROW_STATUS",-1);
            this.salinity = new DbColRef(this._prefix + "SALINITY",-1);
            this.sample_id = new DbColRef(this._prefix + "SAMPLE_ID",-1);
            this.sample_off = new DbColRef(this._prefix + "SAMPLE_OFF",-1);
            this.sample_on = new DbColRef(this._prefix + "SAMPLE_ON",-1);
            this.sample_vol = new DbColRef(this._prefix + "SAMPLE_VOL",-1);
            this.start_datetime = new DbColRef(this._prefix + "START_DATETIME",-1);
            this.temperature = new DbColRef(this._prefix + "TEMPERATURE",-1);
            this.update_source = new DbColRef(this._prefix + "UPDATE_SOURCE",-1);
            this.valid_analysis = new DbColRef(this._prefix + "VALID_ANALYSIS",-1);
            this.version = new DbColRef(this._prefix + "VERSION",-1);
            // This is the only name not written out literally: the SALES_PRODUCT name goes through
            // PropertyNameMappingUtils, so the final column name depends on that mapping. It is
            // also a DbColRefDomain rather than a plain DbColRef.
            this.sales_product = new DbColRefDomain(this._prefix + PropertyNameMappingUtils.GetMappedPropertyName("SALES_PRODUCT"),-1);

            // Each reference must be registered here as well as created above, including
            // sales_product. A reference missing from this list is not part of the container.
            this._AddColumnToHash(this.bsw_mass_frac);
            this._AddColumnToHash(this.bsw_vol_frac);
            this._AddColumnToHash(this.create_source);
            this._AddColumnToHash(this.db_id);
            this._AddColumnToHash(this.density);
            this._AddColumnToHash(this.end_datetime);
            this._AddColumnToHash(this.event_type);
            this._AddColumnToHash(this.item_id);
            this._AddColumnToHash(this.last_updt_date);
            this._AddColumnToHash(this.last_updt_user);
            this._AddColumnToHash(this.mol_mass);
            this._AddColumnToHash(this.period);
            this._AddColumnToHash(this.plus_comp);
            this._AddColumnToHash(this.plus_density);
            this._AddColumnToHash(this.plus_mol_wt);
            this._AddColumnToHash(this.pressure);
            this._AddColumnToHash(this.row_id);
            this._AddColumnToHash(this.row_status);
            this._AddColumnToHash(this.salinity);
            this._AddColumnToHash(this.sample_id);
            this._AddColumnToHash(this.sample_off);
            this._AddColumnToHash(this.sample_on);
            this._AddColumnToHash(this.sample_vol);
            this._AddColumnToHash(this.start_datetime);
            this._AddColumnToHash(this.temperature);
            this._AddColumnToHash(this.update_source);
            this._AddColumnToHash(this.valid_analysis);
            this._AddColumnToHash(this.version);
            this._AddColumnToHash(this.sales_product);

            // Binding is skipped for a null table and runs only after all references are
            // registered.
            if (dt != null)
            {
                this._SetColumnReferences(dt);
            }

        }
    }
}
