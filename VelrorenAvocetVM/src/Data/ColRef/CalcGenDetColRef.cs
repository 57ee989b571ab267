using System.Data;
namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// CalcGenDetColRef - a typed DataTable column reference container (DbColRefContainer) for CALC_GEN_DET.
	/// </summary>
	public class CalcGenDetColRef : DbColRefContainer
	{
		/// <summary>
		/// This container covers the CALC_GEN_DET columns, which differ from the ACT_DAY family;
		/// each starts at index -1 until resolved.
		/// </summary>
		public DbColRef calc_id;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef period;
		public DbColRef res_value;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef src_date;
		public DbColRef src_val;
		public DbColRef src_var;
		public DbColRef start_datetime;
		public DbColRef unique_id;
		public DbColRef update_source;
		public DbColRef version;

		/// <summary>
		/// Holds the text put in front of every column name; it is fixed once in the constructor.
		/// </summary>
		private string _prefix;

		/// <summary>
		/// The CalcGenDetColRef constructor prepares a col ref container for using when a DataTable is not available.
		/// It does not set any col values - they are by default == -1, which is an invalid col reference. 
		/// </summary>
		/// <param name="isQualified">if true, qualify the columns with the type name</param>
		public CalcGenDetColRef(bool isQualified, string prefix) : this(null, isQualified, prefix) { }

		/// <summary>
		/// The CalcGenDetColRef constructor sets the col value for each col that belongs to CALC_GEN_DET, if present in the DataTable.
		/// </summary>
		/// <param name="dt">the table hosting the columns to be referenced</param>
		/// <param name="isQualified">if true, qualify the columns with the type name</param>
		/// <param name="prefix">when prefixing a qualified column col, use this string in front of the table_name</param>
		public CalcGenDetColRef(DataTable dt, bool isQualified, string prefix)
		{
			// _PreConstruct must run before any column is registered below.
			_PreConstruct();
			// Example: prefix "X_" with isQualified gives "X_CALC_GEN_DET_CALC_ID"; otherwise
			// "X_CALC_ID". A null prefix is treated as empty.
			if (isQualified)
				_prefix = (prefix ?? string.Empty) + "CALC_GEN_DET_";
			else
				_prefix = prefix ?? string.Empty;
			this.calc_id = new DbColRef(_prefix + "CALC_ID", -1);
			this.create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			this.db_id = new DbColRef(_prefix + "DB_ID", -1);
			this.end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			this.event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			this.item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			this.last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			this.last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			this.period = new DbColRef(_prefix + "PERIOD", -1);
			this.res_value = new DbColRef(_prefix + "RES_VALUE", -1);
			this.row_id = new DbColRef(_prefix + "ROW_ID", -1);
			this.row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			this.src_date = new DbColRef(_prefix + "SRC_DATE", -1);
			this.src_val = new DbColRef(_prefix + "SRC_VAL", -1);
			this.src_var = new DbColRef(_prefix + "SRC_VAR", -1);
			this.start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			this.unique_id = new DbColRef(_prefix + "UNIQUE_ID", -1);
			this.update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			this.version = new DbColRef(_prefix + "VERSION", -1);
			// Registration has to come before _SetColumnReferences so each column can be matched
			// by name.
			this._AddColumnToHash(this.calc_id);
			this._AddColumnToHash(this.create_source);
			this._AddColumnToHash(this.db_id);
			this._AddColumnToHash(this.end_datetime);
			this._AddColumnToHash(this.event_type);
			this._AddColumnToHash(this.item_id);
			this._AddColumnToHash(this.last_updt_date);
			this._AddColumnToHash(this.last_updt_user);
			this._AddColumnToHash(this.period);
			this._AddColumnToHash(this.res_value);
			this._AddColumnToHash(this.row_id);
			this._AddColumnToHash(this.row_status);
			this._AddColumnToHash(this.src_date);
			this._AddColumnToHash(this.src_val);
			this._AddColumnToHash(this.src_var);
			this._AddColumnToHash(this.start_datetime);
			this._AddColumnToHash(this.unique_id);
			this._AddColumnToHash(this.update_source);
			this._AddColumnToHash(this.version);
			// Without a table, all indexes stay -1 and the container holds names only.
			if (dt != null)
			{
				this._SetColumnReferences(dt);
			}
		}
	}
}
