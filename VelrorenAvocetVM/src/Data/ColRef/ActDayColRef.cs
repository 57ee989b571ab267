/*
 * Maps the ACT_DAY columns to DbColRef objects held in public fields, one per column, so callers
 * reach a column through a named field. The two-argument constructor passes a null table to the
 * three-argument one, which does all the work. That constructor calls _PreConstruct first, then
 * builds one shared name prefix. It then creates every DbColRef from that prefix plus the column's
 * upper-case name with index -1, and registers each one with _AddColumnToHash. Only when a
 * DataTable is passed does it finish with _SetColumnReferences(dt); otherwise every index stays at
 * -1.
 */
using System.Data;
namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// ActDayColRef - a typed DataTable column reference container (DbColRefContainer) for ACT_DAY.
	/// </summary>
	public class ActDayColRef : DbColRefContainer
	{
		/// <summary>
		/// Each of these 39 fields is assigned once, in the three-argument constructor. A new
		/// column needs a field here, a DbColRef creation and an _AddColumnToHash call, or it is
		/// never registered with the container.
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
		public DbColRef inj_gas_egy;
		public DbColRef inj_gas_mass;
		public DbColRef inj_gas_vol;
		public DbColRef inj_liquid_egy;
		public DbColRef inj_liquid_ma;
		public DbColRef inj_liquid_vol;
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
		/// Holds the name prefix computed in the constructor; it is prepended to every column name,
		/// so all columns of one instance share it.
		/// </summary>
		private string _prefix;

		/// <summary>
		/// The ActDayColRef constructor prepares a col ref container for using when a DataTable is not available.
		/// It does not set any col values - they are by default == -1, which is an invalid col reference. 
		/// </summary>
		/// <param name="isQualified">if true, qualify the columns with the type name</param>
		public ActDayColRef(bool isQualified, string prefix) : this(null, isQualified, prefix) { }

		/// <summary>
		/// The ActDayColRef constructor sets the col value for each col that belongs to ACT_DAY, if present in the DataTable.
		/// </summary>
		/// <param name="dt">the table hosting the columns to be referenced</param>
		/// <param name="isQualified">if true, qualify the columns with the type name</param>
		/// <param name="prefix">when prefixing a qualified column col, use this string in front of the table_name</param>
		public ActDayColRef(DataTable dt, bool isQualified, string prefix)
		{
			// _PreConstruct runs before the prefix is built and before any DbColRef is created or
			// registered.
			_PreConstruct();
			// Qualified names put the table name after the caller's prefix: prefix "X_" gives
			// "X_ACT_DAY_ALLOCATOR" when qualified and "X_ALLOCATOR" when not. A null prefix
			// counts as empty, so unqualified with null yields plain "ALLOCATOR".
			if (isQualified)
				_prefix = (prefix ?? string.Empty) + "ACT_DAY_";
			else
				_prefix = prefix ?? string.Empty;
			// Every column starts with index -1, the invalid reference, which stays in place
			// unless a later step such as _SetColumnReferences resolves it.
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
			this.inj_gas_egy = new DbColRef(_prefix + "INJ_GAS_EGY", -1);
			this.inj_gas_mass = new DbColRef(_prefix + "INJ_GAS_MASS", -1);
			this.inj_gas_vol = new DbColRef(_prefix + "INJ_GAS_VOL", -1);
			this.inj_liquid_egy = new DbColRef(_prefix + "INJ_LIQUID_EGY", -1);
			this.inj_liquid_ma = new DbColRef(_prefix + "INJ_LIQUID_MA", -1);
			this.inj_liquid_vol = new DbColRef(_prefix + "INJ_LIQUID_VOL", -1);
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
			// Registration runs only after all DbColRef objects exist, in the same order as the
			// fields, and each call passes the very object held in its field.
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
			this._AddColumnToHash(this.inj_gas_egy);
			this._AddColumnToHash(this.inj_gas_mass);
			this._AddColumnToHash(this.inj_gas_vol);
			this._AddColumnToHash(this.inj_liquid_egy);
			this._AddColumnToHash(this.inj_liquid_ma);
			this._AddColumnToHash(this.inj_liquid_vol);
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
			// With a null table, as from the two-argument constructor, no lookup happens and every
			// column keeps index -1.
			if (dt != null)
			{
				// Called last, after every column has been created and registered under its final
				// prefixed name.
				this._SetColumnReferences(dt);
			}
		}
	}
}
