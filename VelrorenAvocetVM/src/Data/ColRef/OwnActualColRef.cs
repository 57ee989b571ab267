namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// The OWN_ACTUAL ColRef is a hand created object 
    /// </summary>
    public class OwnActualColRef : DbColRefContainer
    {
        /// <summary>
        /// Column reference for the ALLOCATOR field.
        /// </summary>
        public DbColRef allocator;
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
        /// Column reference for the GAS_EGY field.
        /// </summary>
        public DbColRef gas_egy;
        /// <summary>
        /// Column reference for the GAS_MASS field.
        /// </summary>
        public DbColRef gas_mass;
        /// <summary>
        /// Column reference for the GAS_VOL field.
        /// </summary>
        public DbColRef gas_vol;
        /// <summary>
        /// Column reference for the INTEREST_TYPE field.
        /// </summary>
        public DbColRef interest_type;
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
        /// Column reference for the LIQUID_EGY field.
        /// </summary>
        public DbColRef liquid_egy;
        /// <summary>
        /// Column reference for the LIQUID_MASS field.
        /// </summary>
        public DbColRef liquid_mass;
        /// <summary>
        /// Column reference for the LIQUID_VOL field.
        /// </summary>
        public DbColRef liquid_vol;
        /// <summary>
        /// Column reference for the OWNER field.
        /// </summary>
        public DbColRef owner;
        /// <summary>
        /// Column reference for the PERIOD field.
        /// </summary>
        public DbColRef period;
        /// <summary>
        /// Column reference for the PRODUCT field.
        /// </summary>
        public DbColRef product;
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
        /// Prefix placed in front of every column name. It never holds null, because null inputs
        /// are replaced by an empty string.
        /// </summary>
        private string _prefix;

        /// <summary>
        /// Builds unbound references: the null table skips binding, so each reference keeps its
        /// initial -1.
        /// </summary>
        public OwnActualColRef(bool isQualified, string prefix)
            : this(null, isQualified, prefix)
        {
        }

        /// <summary>
        /// The qualifier is fixed to "OWN_ACTUAL_". This map has the same columns as
        /// OwnActDayColRef and differs from it only in that qualifier.
        /// </summary>
        public OwnActualColRef(System.Data.DataTable dt, bool isQualified, string prefix)
        {
            // Runs before any reference is created or registered.
            this._PreConstruct();

            if (isQualified)
            {
                // Prefix first, then the fixed qualifier. For example, "A_" gives
                // "A_OWN_ACTUAL_OWNER", and a null prefix gives "OWN_ACTUAL_OWNER".
                _prefix = (prefix ?? string.Empty) + "OWN_ACTUAL_";
            }
            else
            {
                // Without qualification only the prefix is used, so these names match those built
                // by OwnActDayColRef with the same prefix.
                _prefix = prefix ?? string.Empty;
            }

            // Every reference starts with -1 as its index. When no table is given, nothing in this
            // constructor changes that value.
            this.allocator = new DbColRef(this._prefix + "ALLOCATOR",-1);
            this.create_source = new DbColRef(this._prefix + "CREATE_SOURCE",-1);
            this.db_id = new DbColRef(this._prefix + "DB_ID",-1);
            this.end_datetime = new DbColRef(this._prefix + "END_DATETIME",-1);
            this.event_type = new DbColRef(this._prefix + "EVENT_TYPE",-1);
            this.gas_egy = new DbColRef(this._prefix + "GAS_EGY",-1);
            this.gas_mass = new DbColRef(this._prefix + "GAS_MASS",-1);
            this.gas_vol = new DbColRef(this._prefix + "GAS_VOL",-1);
            this.interest_type = new DbColRef(this._prefix + "INTEREST_TYPE",-1);
            this.item_id = new DbColRef(this._prefix + "ITEM_ID",-1);
            this.last_updt_date = new DbColRef(this._prefix + "LAST_UPDT_DATE",-1);
            this.last_updt_user = new DbColRef(this._prefix + "LAST_UPDT_USER",-1);
            this.liquid_egy = new DbColRef(this._prefix + "LIQUID_EGY",-1);
            this.liquid_mass = new DbColRef(this._prefix + "LIQUID_MASS",-1);
            this.liquid_vol = new DbColRef(this._prefix + "LIQUID_VOL",-1);
            this.owner = new DbColRef(this._prefix + "OWNER",-1);
            this.period = new DbColRef(this._prefix + "PERIOD",-1);
            this.product = new DbColRef(this._prefix + "PRODUCT",-1);
            this.row_id = new DbColRef(this._prefix + "ROW_ID",-1);
            this.row_status = new DbColRef(this._prefix + "ROW_STATUS",-1);
            this.start_datetime = new DbColRef(this._prefix + "START_DATETIME",-1);
            this.update_source = new DbColRef(this._prefix + "UPDATE_SOURCE",-1);
            this.version = new DbColRef(this._prefix + "VERSION",-1);

            // Every reference created above must also be registered here. A reference that is
            // created but left out of this list is not part of the container.
            this._AddColumnToHash(this.allocator);
            this._AddColumnToHash(this.create_source);
            this._AddColumnToHash(this.db_id);
            this._AddColumnToHash(this.end_datetime);
            this._AddColumnToHash(this.event_type);
            this._AddColumnToHash(this.gas_egy);
            this._AddColumnToHash(this.gas_mass);
            this._AddColumnToHash(this.gas_vol);
            this._AddColumnToHash(this.interest_type);
            this._AddColumnToHash(this.item_id);
            this._AddColumnToHash(this.last_updt_date);
            this._AddColumnToHash(this.last_updt_user);
            this._AddColumnToHash(this.liquid_egy);
            this._AddColumnToHash(this.liquid_mass);
            this._AddColumnToHash(this.liquid_vol);
            this._AddColumnToHash(this.owner);
            this._AddColumnToHash(this.period);
            this._AddColumnToHash(this.product);
            this._AddColumnToHash(this.row_id);
            this._AddColumnToHash(this.row_status);
            this._AddColumnToHash(this.start_datetime);
            this._AddColumnToHash(this.update_source);
            this._AddColumnToHash(this.version);

            // Binding is skipped for a null table and runs only after all references are
            // registered.
            if (dt != null)
            {
                this._SetColumnReferences(dt);
            }

        }
    }
}
