// ReSharper disable All

namespace Velroren.AvocetVM.Data.ColRef
{
	using System.Data;

	/// <summary>
	/// Builds column references for the DOWNTIME_REF_ record, where the qualifier is fixed in code
	/// rather than passed in. The table constructor does all the work: it sets the prefix, creates
	/// and registers each public field, and binds to a table only when one is given.
	/// </summary>
	public class DowntimeRefColRef : DbColRefContainer
	{
		/// <summary>
		/// Chains with a typed null table, so column names are set but no binding runs.
		/// </summary>
		public DowntimeRefColRef(bool isQualified, string prefix)
			: this(null as DataTable, isQualified, prefix)
		{ }
		public DowntimeRefColRef(DataTable dt, bool isQualified, string prefix)
		{
			_PreConstruct();
			// Qualified names append the fixed "DOWNTIME_REF_": prefix "D." gives
			// "D.DOWNTIME_REF_IS_DOWN", and a null prefix gives "DOWNTIME_REF_IS_DOWN".
			// Unqualified names use the prefix alone.
			if (isQualified)
			{
				_prefix = (prefix    ?? string.Empty) + "DOWNTIME_REF_";
			}
			else
			{
				_prefix =  prefix    ?? string.Empty;
			}
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_group_id = new DbColRef(_prefix + "EVENT_GROUP_ID", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			is_down = new DbColRef(_prefix + "IS_DOWN", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			ref_item_id = new DbColRef(_prefix + "REF_ITEM_ID", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			// Every field created above is registered here, before the optional binding step at
			// the end.
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_group_id);
			_AddColumnToHash(event_type);
			_AddColumnToHash(is_down);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(ref_item_id);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_group_id;
		public DbColRef event_type;
		public DbColRef is_down;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef period;
		public DbColRef ref_item_id;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef update_source;
		public DbColRef version;

		private string _prefix;
	}
}
