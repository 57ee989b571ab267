/*
 * Holds DbColRef references for seventeen columns with fixed names and no prefix option. Most of
 * the names begin with VALIDITY_, but CREATE_SOURCE and UPDATE_SOURCE do not, and the field names
 * follow the same split. The constructor creates every reference, registers each one with the base
 * container, and binds them to a DataTable only when one is passed.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class ValidityColRef:DbColRefContainer
	{
		public DbColRef create_source;
		public DbColRef validity_db_id;
		public DbColRef validity_end_datetime;
		public DbColRef validity_event_group_id;
		public DbColRef validity_event_type;
		public DbColRef validity_item_id;
		public DbColRef validity_last_updt_date;
		public DbColRef validity_last_updt_user;
		public DbColRef validity_period;
		public DbColRef validity_row_id;
		public DbColRef validity_row_status;
		public DbColRef validity_start_datetime;
		public DbColRef validity_trans_row_id;
		public DbColRef validity_type_name;
		public DbColRef update_source;
		public DbColRef validity_validity_type;
		public DbColRef validity_version;

		/// <summary>
		/// Chains with a null table, so the references are registered but never bound.
		/// </summary>
		public ValidityColRef() : this(null) {}
		public ValidityColRef(DataTable dt) {
			_PreConstruct();

			// The names are literal strings; create_source and update_source lack the VALIDITY_
			// part that the other fields and names carry.
			create_source = new DbColRef("CREATE_SOURCE", -1);
			validity_db_id = new DbColRef("VALIDITY_DB_ID", -1);
			validity_end_datetime = new DbColRef("VALIDITY_END_DATETIME", -1);
			validity_event_group_id = new DbColRef("VALIDITY_EVENT_GROUP_ID", -1);
			validity_event_type = new DbColRef("VALIDITY_EVENT_TYPE", -1);
			validity_item_id = new DbColRef("VALIDITY_ITEM_ID", -1);
			validity_last_updt_date = new DbColRef("VALIDITY_LAST_UPDT_DATE", -1);
			validity_last_updt_user = new DbColRef("VALIDITY_LAST_UPDT_USER", -1);
			validity_period = new DbColRef("VALIDITY_PERIOD", -1);
			validity_row_id = new DbColRef("VALIDITY_ROW_ID", -1);
			validity_row_status = new DbColRef("VALIDITY_ROW_STATUS", -1);
			validity_start_datetime = new DbColRef("VALIDITY_START_DATETIME", -1);
			validity_trans_row_id = new DbColRef("VALIDITY_TRANS_ROW_ID", -1);
			validity_type_name = new DbColRef("VALIDITY_TYPE_NAME", -1);
			update_source = new DbColRef("UPDATE_SOURCE", -1);
			// The field name repeats the word to match its literal column name,
			// VALIDITY_VALIDITY_TYPE.
			validity_validity_type = new DbColRef("VALIDITY_VALIDITY_TYPE", -1);
			validity_version = new DbColRef("VALIDITY_VERSION", -1);

			// Registration follows creation order and begins only after all seventeen fields are
			// assigned.
			_AddColumnToHash(create_source);
			_AddColumnToHash(validity_db_id);
			_AddColumnToHash(validity_end_datetime);
			_AddColumnToHash(validity_event_group_id);
			_AddColumnToHash(validity_event_type);
			_AddColumnToHash(validity_item_id);
			_AddColumnToHash(validity_last_updt_date);
			_AddColumnToHash(validity_last_updt_user);
			_AddColumnToHash(validity_period);
			_AddColumnToHash(validity_row_id);
			_AddColumnToHash(validity_row_status);
			_AddColumnToHash(validity_start_datetime);
			_AddColumnToHash(validity_trans_row_id);
			_AddColumnToHash(validity_type_name);
			_AddColumnToHash(update_source);
			_AddColumnToHash(validity_validity_type);
			_AddColumnToHash(validity_version);

			// The table is bound last and only when it is not null.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
