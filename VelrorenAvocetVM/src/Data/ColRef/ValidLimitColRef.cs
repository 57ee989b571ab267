/*
 * Holds DbColRef references for nineteen VALID_LIMIT columns. Each name is built from a
 * caller-supplied prefix, optionally followed by VALID_LIMIT_. The constructor registers every
 * reference with the base container and binds them to a DataTable only when one is passed.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class ValidLimitColRef:DbColRefContainer
	{
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef high;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef level;
		public DbColRef low;
		public DbColRef period;
		public DbColRef property_name;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef type_name;
		public DbColRef unique_id;
		public DbColRef update_source;
		public DbColRef version;

		/// <summary>
		/// Keeps the full prefix computed in the constructor, caller prefix included.
		/// </summary>
		private string _prefix;

		/// <summary>
		/// Chains with a null table, so the references are registered but left unbound.
		/// </summary>
		public ValidLimitColRef(bool isQualified, string prefix) : this(null, isQualified, prefix) {}
		public ValidLimitColRef(DataTable dt, bool isQualified, string prefix) {
			_PreConstruct();

			// A null caller prefix counts as empty. For example, prefix X_ qualified gives
			// X_VALID_LIMIT_LOW, the same prefix unqualified gives X_LOW, and null unqualified
			// gives LOW.
			if(isQualified) {
				_prefix = (prefix ?? string.Empty) + "VALID_LIMIT_";
			} else {
				_prefix = prefix ?? string.Empty;
			}
			// Every column name below uses the same computed prefix, so all nineteen references
			// share one naming scheme.
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			high = new DbColRef(_prefix + "HIGH", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			level = new DbColRef(_prefix + "LEVEL", -1);
			low = new DbColRef(_prefix + "LOW", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			property_name = new DbColRef(_prefix + "PROPERTY_NAME", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			type_name = new DbColRef(_prefix + "TYPE_NAME", -1);
			unique_id = new DbColRef(_prefix + "UNIQUE_ID", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);

			// Registration happens only after every field holds its final prefixed name, in the
			// order the fields were created.
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(high);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(level);
			_AddColumnToHash(low);
			_AddColumnToHash(period);
			_AddColumnToHash(property_name);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(type_name);
			_AddColumnToHash(unique_id);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);

			// Binding is the final step and is skipped when no table is given.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
