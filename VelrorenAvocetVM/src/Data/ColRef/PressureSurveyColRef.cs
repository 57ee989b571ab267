namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// The PRESS_SURVEY_ ColRef is a hand created object based on COMMON and
    /// REF_DOMAIN columns.
    /// </summary>
    public class PressureSurveyColRef : DbColRefContainer
    {
        /// <summary>
        /// Column reference for the COMMENTS field.
        /// </summary>
        public DbColRef comments;
        /// <summary>
        /// Column reference for the CREATE_SOURCE field.
        /// </summary>
        public DbColRef create_source;
        /// <summary>
        /// Column reference for the DATUM_DEPTH field.
        /// </summary>
        public DbColRef datum_depth;
        /// <summary>
        /// Column reference for the DATUM_PRESSURE field.
        /// </summary>
        public DbColRef datum_pressure;
        /// <summary>
        /// Column reference for the DB_ID field.
        /// </summary>
        public DbColRef db_id;
        /// <summary>
        /// Column reference for the DEPTH field.
        /// </summary>
        public DbColRef depth;
        /// <summary>
        /// Column reference for the END_DATETIME field.
        /// </summary>
        public DbColRef end_datetime;
        /// <summary>
        /// Column reference for the EVENT_TYPE field.
        /// </summary>
        public DbColRef event_type;
        /// <summary>
        /// Column reference for the GRADIENT field.
        /// </summary>
        public DbColRef gradient;
        /// <summary>
        /// Column reference for the ITEM_ID field.
        /// </summary>
        public DbColRef item_id;
        /// <summary>
        /// Column reference for the KELLY_BUSHING field.
        /// </summary>
        public DbColRef kelly_bushing;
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
        /// Column reference for the SPEC_WEIGHT field.
        /// </summary>
        public DbColRef spec_weight;
        /// <summary>
        /// Column reference for the START_DATETIME field.
        /// </summary>
        public DbColRef start_datetime;
        /// <summary>
        /// Column reference for the SURVEY_ID field.
        /// </summary>
        public DbColRef survey_id;
        /// <summary>
        /// Column reference for the TEMP field.
        /// </summary>
        public DbColRef temp;
        /// <summary>
        /// Column reference for the TEST_TYPE field.
        /// </summary>
        public DbColRef test_type;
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
        /// Builds unbound references with a qualifier chosen by the caller. The null table skips
        /// binding, so each reference keeps its initial -1.
        /// </summary>
        public PressureSurveyColRef(bool isQualified, string qualifier, string prefix)
            : this(null, isQualified, qualifier, prefix)
        {
        }

        /// <summary>
        /// Uses "PRESS_SURVEY_" as the default qualifier. With isQualified true and prefix "P_" the
        /// DEPTH column is named "P_PRESS_SURVEY_DEPTH".
        /// </summary>
        public PressureSurveyColRef(System.Data.DataTable dt, bool isQualified, string prefix)
            : this(dt, isQualified, "PRESS_SURVEY_", prefix)
        {
        }

        /// <summary>
        /// All other constructors end here. The steps run in a fixed order: prepare, set the
        /// prefix, create, register, then bind if a table was given.
        /// </summary>
        public PressureSurveyColRef(System.Data.DataTable dt, bool isQualified,
            string qualifier, string prefix)
        {
            // Runs before any reference is created or registered.
            this._PreConstruct();

            if (isQualified)
            {
                // The caller's prefix comes first and the qualifier second. A null prefix or
                // qualifier counts as empty, so for example a null prefix with "Q_" gives
                // "Q_DEPTH".
                _prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
            }
            else
            {
                // Unqualified names ignore the qualifier completely. A null prefix gives bare
                // names such as "DEPTH".
                _prefix = prefix ?? string.Empty;
            }

            // Every reference starts with -1 as its index. When no table is given, nothing in this
            // constructor changes that value.
            this.comments = new DbColRef(this._prefix + "COMMENTS",-1);
            this.create_source = new DbColRef(this._prefix + "CREATE_SOURCE",-1);
            this.datum_depth = new DbColRef(this._prefix + "DATUM_DEPTH",-1);
            this.datum_pressure = new DbColRef(this._prefix + "DATUM_PRESSURE",-1);
            this.db_id = new DbColRef(this._prefix + "DB_ID",-1);
            this.depth = new DbColRef(this._prefix + "DEPTH",-1);
            this.end_datetime = new DbColRef(this._prefix + "END_DATETIME",-1);
            this.event_type = new DbColRef(this._prefix + "EVENT_TYPE",-1);
            this.gradient = new DbColRef(this._prefix + "GRADIENT",-1);
            this.item_id = new DbColRef(this._prefix + "ITEM_ID",-1);
            this.kelly_bushing = new DbColRef(this._prefix + "KELLY_BUSHING",-1);
            this.last_updt_date = new DbColRef(this._prefix + "LAST_UPDT_DATE",-1);
            this.last_updt_user = new DbColRef(this._prefix + "LAST_UPDT_USER",-1);
            this.period = new DbColRef(this._prefix + "PERIOD",-1);
            this.pressure = new DbColRef(this._prefix + "PRESSURE",-1);
            this.row_id = new DbColRef(this._prefix + "ROW_ID",-1);
            this.row_status = new DbColRef(this._prefix + "ROW_STATUS",-1);
            this.spec_weight = new DbColRef(this._prefix + "SPEC_WEIGHT",-1);
            this.start_datetime = new DbColRef(this._prefix + "START_DATETIME",-1);
            this.survey_id = new DbColRef(this._prefix + "SURVEY_ID",-1);
            this.temp = new DbColRef(this._prefix + "TEMP",-1);
            this.test_type = new DbColRef(this._prefix + "TEST_TYPE",-1);
            this.update_source = new DbColRef(this._prefix + "UPDATE_SOURCE",-1);
            this.version = new DbColRef(this._prefix + "VERSION",-1);

            // Every reference created above must also be registered here. A reference that is
            // created but left out of this list is not part of the container.
            this._AddColumnToHash(this.comments);
            this._AddColumnToHash(this.create_source);
            this._AddColumnToHash(this.datum_depth);
            this._AddColumnToHash(this.datum_pressure);
            this._AddColumnToHash(this.db_id);
            this._AddColumnToHash(this.depth);
            this._AddColumnToHash(this.end_datetime);
            this._AddColumnToHash(this.event_type);
            this._AddColumnToHash(this.gradient);
            this._AddColumnToHash(this.item_id);
            this._AddColumnToHash(this.kelly_bushing);
            this._AddColumnToHash(this.last_updt_date);
            this._AddColumnToHash(this.last_updt_user);
            this._AddColumnToHash(this.period);
            this._AddColumnToHash(this.pressure);
            this._AddColumnToHash(this.row_id);
            this._AddColumnToHash(this.row_status);
            this._AddColumnToHash(this.spec_weight);
            this._AddColumnToHash(this.start_datetime);
            this._AddColumnToHash(this.survey_id);
            this._AddColumnToHash(this.temp);
            this._AddColumnToHash(this.test_type);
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
