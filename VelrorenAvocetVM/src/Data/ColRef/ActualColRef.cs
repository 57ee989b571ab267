using System.Data;
namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// ActualColRef - a typed DataTable column reference container (DbColRefContainer) for ACTUAL.
	/// </summary>
	public class ActualColRef : DbColRefContainer
	{
		/// <summary>
		/// Each field starts at index -1 until _SetColumnReferences matches it to a table column.
		/// </summary>
		public DbColRef allocator;
		public DbColRef corr_gas_egy;
		public DbColRef corr_gas_mass;
		public DbColRef corr_gas_vol;
		public DbColRef corr_liq_egy;
		public DbColRef corr_liq_mass;
		public DbColRef corr_liq_vol;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef est_gas_egy;
		public DbColRef est_gas_mass;
		public DbColRef est_gas_vol;
		public DbColRef est_liq_egy;
		public DbColRef est_liq_mass;
		public DbColRef est_liq_vol;
		public DbColRef event_type;
		public DbColRef gas_egy;
		public DbColRef gas_mass;
		public DbColRef gas_vol;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef liquid_egy;
		public DbColRef liquid_mass;
		public DbColRef liquid_vol;
		public DbColRef period;
		public DbColRef product;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef update_source;
		public DbColRef version;

		/// <summary>
		/// Combines prefix and qualifier and is set again each time _Initialize runs.
		/// </summary>
		private string _prefix;
		/// <summary>
		/// The two constructors that hardcode the qualifier pass a "ACTUAL_" literal directly
		/// rather than using this constant, and this constant has no trailing underscore.
		/// </summary>
		private const string _typeName = "ACTUAL";

		/// <summary>
		/// The ActualColRef constructor supports type elision in a super type reference.
		/// </summary>
		public ActualColRef()
		{
		}

		/// <summary>
		/// The ActualColRef constructor prepares a col ref container for using when a DataTable is not available.
		/// It does not set any col values - they are by default == -1, which is an invalid col reference. 
		/// It hardcodes the qualifier to the table name, using table name "ACTUAL"
		/// </summary>
		/// <param name="isQualified">if true, qualify the columns with the type name</param>
		public ActualColRef(bool isQualified, string prefix)
		{
			// The trailing underscore in "ACTUAL_" separates the qualifier from the column name,
			// for example "ACTUAL_GAS_VOL".
			this._Initialize(null, isQualified, "ACTUAL_", prefix);
		}

		/// <summary>
		/// The ActualColRef constructor prepares a col ref container for using when a DataTable is not available.
		/// It does not set any col values - they are by default == -1, which is an invalid col reference. 
		/// The qualifier can be the empty string, or null.
		/// </summary>
		/// <param name="isQualified">if true, qualify the columns with the type name or the qualifier</param>
		public ActualColRef(bool isQualified, string qualifier, string prefix)
		{
			// The qualifier is used exactly as given, so it should end with its own separator; a
			// null or empty qualifier leaves only the prefix in front.
			this._Initialize(null, isQualified, qualifier, prefix);
		}

		/// <summary>
		/// The ActualColRef constructor sets the col value for each col that belongs to ACTUAL, if present in the DataTable.
		/// It hardcodes the qualifier to the table name, using table name "ACTUAL". 
		/// Thus it is compatible with the pre-type-elision style.
		/// </summary>
		/// <param name="table">the table hosting the columns to be referenced</param>
		/// <param name="isQualified">if true, qualify the columns with the type name</param>
		/// <param name="prefix">when prefixing a qualified column col, use this string in front of the table_name</param>
		public ActualColRef(DataTable table, bool isQualified, string prefix)
		{
			this._Initialize(table, isQualified, "ACTUAL_", prefix);
		}

		/// <summary>
		/// The ActualColRef constructor sets the col value for each col that belongs to ACTUAL, if present in the DataTable.
		/// </summary>
		/// <param name="table">the table hosting the columns to be referenced</param>
		/// <param name="isQualified">if true, qualify the columns with the type name or the qualifier if qualifying is enabled</param>
		/// <param name="qualifier">the text to be used to qualify column names, usually the table name, but may be null if not qualifying easier for type elision support</param>
		/// <param name="prefix">when prefixing a qualified column col, use this string in front of the qualifier</param>
		public ActualColRef(DataTable table, bool isQualified, string qualifier, string prefix)
		{
			this._Initialize(table, isQualified, qualifier, prefix);
		}

		/// <summary>
		/// The Initialize method supports type elision for this class
		/// </summary>
		/// <param name="table">the table hosting the columns to be referenced</param>
		/// <param name="isQualified">if true, qualify the columns with the type name or the qualifier if qualifying is enabled</param>
		/// <param name="qualifier">the text to be used to qualify column names, usually the table name, but may be null if not qualifying easier for type elision support</param>
		/// <param name="prefix">when prefixing a qualified column col, use this string in front of the qualifier</param>
		/// <param name="typeName">in a typeElisionConstructor it has the concrete type</param>
		public override void Initialize(DataTable table, bool isQualified, string qualifier, string prefix, string typeName)
		{
			// ignore typename - create core columns only
			this._Initialize(table, isQualified, qualifier, prefix);
		}

		/// <summary>
		/// The _Initialize method provides core init for all constructors to this class
		/// </summary>
		/// <param name="dt">the table hosting the columns to be referenced</param>
		/// <param name="isQualified">if true, qualify the columns with the type name or the qualifier if qualifying is enabled</param>
		/// <param name="qualifier">the text to be used to qualify column names, usually the table name, but may be null if not qualifying easier for type elision support</param>
		/// <param name="prefix">when prefixing a qualified column col, use this string in front of the qualifier</param>
		private void _Initialize(DataTable dt, bool isQualified, string qualifier, string prefix)
		{
			// All constructors except the parameterless one go through here, so _PreConstruct runs
			// once for each; the parameterless constructor leaves every field null until
			// Initialize is called.
			_PreConstruct();
			// Example: prefix "P_" with qualifier "ACTUAL_" and isQualified gives
			// "P_ACTUAL_ITEM_ID"; with isQualified false the qualifier is dropped, giving
			// "P_ITEM_ID".
			if (isQualified)
				_prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
			else
				_prefix = prefix ?? string.Empty;
			this.allocator = new DbColRef(_prefix + "ALLOCATOR", -1);
			this.corr_gas_egy = new DbColRef(_prefix + "CORR_GAS_EGY", -1);
			this.corr_gas_mass = new DbColRef(_prefix + "CORR_GAS_MASS", -1);
			this.corr_gas_vol = new DbColRef(_prefix + "CORR_GAS_VOL", -1);
			this.corr_liq_egy = new DbColRef(_prefix + "CORR_LIQ_EGY", -1);
			this.corr_liq_mass = new DbColRef(_prefix + "CORR_LIQ_MASS", -1);
			this.corr_liq_vol = new DbColRef(_prefix + "CORR_LIQ_VOL", -1);
			this.create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			this.db_id = new DbColRef(_prefix + "DB_ID", -1);
			this.end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			this.est_gas_egy = new DbColRef(_prefix + "EST_GAS_EGY", -1);
			this.est_gas_mass = new DbColRef(_prefix + "EST_GAS_MASS", -1);
			this.est_gas_vol = new DbColRef(_prefix + "EST_GAS_VOL", -1);
			this.est_liq_egy = new DbColRef(_prefix + "EST_LIQ_EGY", -1);
			this.est_liq_mass = new DbColRef(_prefix + "EST_LIQ_MASS", -1);
			this.est_liq_vol = new DbColRef(_prefix + "EST_LIQ_VOL", -1);
			this.event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			this.gas_egy = new DbColRef(_prefix + "GAS_EGY", -1);
			this.gas_mass = new DbColRef(_prefix + "GAS_MASS", -1);
			this.gas_vol = new DbColRef(_prefix + "GAS_VOL", -1);
			this.item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			this.last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			this.last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			this.liquid_egy = new DbColRef(_prefix + "LIQUID_EGY", -1);
			this.liquid_mass = new DbColRef(_prefix + "LIQUID_MASS", -1);
			this.liquid_vol = new DbColRef(_prefix + "LIQUID_VOL", -1);
			this.period = new DbColRef(_prefix + "PERIOD", -1);
			this.product = new DbColRef(_prefix + "PRODUCT", -1);
			this.row_id = new DbColRef(_prefix + "ROW_ID", -1);
			this.row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			this.start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			this.update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			this.version = new DbColRef(_prefix + "VERSION", -1);
			// Registration has to come before _SetColumnReferences so each column can be matched
			// by name.
			this._AddColumnToHash(this.allocator);
			this._AddColumnToHash(this.corr_gas_egy);
			this._AddColumnToHash(this.corr_gas_mass);
			this._AddColumnToHash(this.corr_gas_vol);
			this._AddColumnToHash(this.corr_liq_egy);
			this._AddColumnToHash(this.corr_liq_mass);
			this._AddColumnToHash(this.corr_liq_vol);
			this._AddColumnToHash(this.create_source);
			this._AddColumnToHash(this.db_id);
			this._AddColumnToHash(this.end_datetime);
			this._AddColumnToHash(this.est_gas_egy);
			this._AddColumnToHash(this.est_gas_mass);
			this._AddColumnToHash(this.est_gas_vol);
			this._AddColumnToHash(this.est_liq_egy);
			this._AddColumnToHash(this.est_liq_mass);
			this._AddColumnToHash(this.est_liq_vol);
			this._AddColumnToHash(this.event_type);
			this._AddColumnToHash(this.gas_egy);
			this._AddColumnToHash(this.gas_mass);
			this._AddColumnToHash(this.gas_vol);
			this._AddColumnToHash(this.item_id);
			this._AddColumnToHash(this.last_updt_date);
			this._AddColumnToHash(this.last_updt_user);
			this._AddColumnToHash(this.liquid_egy);
			this._AddColumnToHash(this.liquid_mass);
			this._AddColumnToHash(this.liquid_vol);
			this._AddColumnToHash(this.period);
			this._AddColumnToHash(this.product);
			this._AddColumnToHash(this.row_id);
			this._AddColumnToHash(this.row_status);
			this._AddColumnToHash(this.start_datetime);
			this._AddColumnToHash(this.update_source);
			this._AddColumnToHash(this.version);
			// Without a table, all indexes stay -1.
			if (dt != null)
			{
				this._SetColumnReferences(dt);
			}
		}
	}
}
