namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// The ORG_HIER_FLAT ColRef is a hand created object 
    /// </summary>
    public class OrgHierFlatColRef : DbColRefContainer
    {
        /// <summary>
        /// Column reference for the BATTERY field.
        /// </summary>
        public DbColRef battery;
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
        /// Column reference for the UPDATE_SOURCE field.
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
        public OrgHierFlatColRef(bool isQualified, string prefix)
            : this(null, isQualified, prefix)
        {
        }

        /// <summary>
        /// Unlike the other maps, this one has no qualifier parameter; the qualifier is fixed to
        /// "ORG_HIER_FLAT_". The steps run in order: prepare, set the prefix, create, register,
        /// then bind.
        /// </summary>
        public OrgHierFlatColRef(System.Data.DataTable dt, bool isQualified, string prefix)
        {
            // Runs before any reference is created or registered.
            this._PreConstruct();

            if (isQualified)
            {
                // Prefix first, then the fixed qualifier. For example, "H_" gives
                // "H_ORG_HIER_FLAT_BATTERY", and a null prefix gives "ORG_HIER_FLAT_BATTERY".
                _prefix = (prefix ?? string.Empty) + "ORG_HIER_FLAT_";
            }
            else
            {
                _prefix = prefix ?? string.Empty;
            }

            this.battery = new DbColRef(this._prefix + "BATTERY",-1);
            this.create_source = new DbColRef(this._prefix + "CREATE_SOURCE",-1);
            this.db_id = new DbColRef(this._prefix + "DB_ID",-1);
            this.end_datetime = new DbColRef(this._prefix + "END_DATETIME",-1);
            this.event_type = new DbColRef(this._prefix + "EVENT_TYPE",-1);
            this.item_id = new DbColRef(this._prefix + "ITEM_ID",-1);
            this.last_updt_date = new DbColRef(this._prefix + "LAST_UPDT_DATE",-1);
            this.last_updt_user = new DbColRef(this._prefix + "LAST_UPDT_USER",-1);
            this.period = new DbColRef(this._prefix + "PERIOD",-1);
            this.row_id = new DbColRef(this._prefix + "ROW_ID",-1);
            this.row_status = new DbColRef(this._prefix + "ROW_STATUS",-1);
            this.start_datetime = new DbColRef(this._prefix + "START_DATETIME",-1);
            this.update_source = new DbColRef(this._prefix + "UPDATE_SOURCE",-1);
            this.version = new DbColRef(this._prefix + "VERSION",-1);

            // Every reference created above must also be registered here, or it is not part of the
            // container.
            this._AddColumnToHash(this.battery);
            this._AddColumnToHash(this.create_source);
            this._AddColumnToHash(this.db_id);
            this._AddColumnToHash(this.end_datetime);
            this._AddColumnToHash(this.event_type);
            this._AddColumnToHash(this.item_id);
            this._AddColumnToHash(this.last_updt_date);
            this._AddColumnToHash(this.last_updt_user);
            this._AddColumnToHash(this.period);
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
