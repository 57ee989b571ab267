/*
 * Holds DbColRef references for twenty-six VALIDATION_LOG columns. Each name is built from a
 * caller-supplied prefix, optionally followed by VALIDATION_LOG_. The constructor creates every
 * reference, registers each one with the base container, and binds them to a DataTable only when
 * one is supplied.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class ValidationLogColRef:DbColRefContainer
	{
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_group_id;
		public DbColRef event_type;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef message;
		public DbColRef period;
		public DbColRef process_id;
		public DbColRef property_name;
		public DbColRef ref_row_id;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef ack_comment;
		public DbColRef ack_level;
		public DbColRef valid_row_id;
		public DbColRef valid_status;
		public DbColRef type_name;
		public DbColRef update_source;
		public DbColRef valid_datetime;
		public DbColRef valid_rule_id;
		public DbColRef validator;
		public DbColRef version;

		/// <summary>
		/// Stores the full prefix computed in the constructor, including any caller prefix.
		/// </summary>
		private string _prefix;

		/// <summary>
		/// Chains with a null table, leaving the references unbound.
		/// </summary>
		public ValidationLogColRef(bool isQualified, string prefix) : this(null, isQualified, prefix) {}
		public ValidationLogColRef(DataTable dt, bool isQualified, string prefix) {
			_PreConstruct();

			// A null caller prefix is treated as empty. For example, prefix P_ qualified gives
			// P_VALIDATION_LOG_MESSAGE, and null unqualified gives MESSAGE.
			if(isQualified) {
				_prefix = (prefix ?? string.Empty) + "VALIDATION_LOG_";
			} else {
				_prefix = prefix ?? string.Empty;
			}
			// Every name below starts with the same computed prefix, so changing the prefix logic
			// renames all twenty-six columns together.
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_group_id = new DbColRef(_prefix + "EVENT_GROUP_ID", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			// valid_row_id is declared near the end of the field list but is created here right
			// after item_id, and it is registered in that same position below.
			valid_row_id = new DbColRef(_prefix + "VALID_ROW_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			message = new DbColRef(_prefix + "MESSAGE", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			process_id = new DbColRef(_prefix + "PROCESS_ID", -1);
			property_name = new DbColRef(_prefix + "PROPERTY_NAME", -1);
			ref_row_id = new DbColRef(_prefix + "REF_ROW_ID", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			ack_comment = new DbColRef(_prefix + "ACK_COMMENT", -1);
			// The string literal is passed to DbColRef exactly as written, with the same prefix as
			// the other columns.
			ack_level = new DbColRef(_prefix + "ACK_LEVEl", -1);
			valid_status = new DbColRef(_prefix + "VALID_STATUS", -1);
			type_name = new DbColRef(_prefix + "TYPE_NAME", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			valid_datetime = new DbColRef(_prefix + "VALID_DATETIME", -1);
			valid_rule_id = new DbColRef(_prefix + "VALID_RULE_ID", -1);
			validator = new DbColRef(_prefix + "VALIDATOR", -1);
			version = new DbColRef(_prefix + "VERSION", -1);

			// Registration starts only after all references hold their final names, and it follows
			// the creation order.
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_group_id);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(valid_row_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(message);
			_AddColumnToHash(period);
			_AddColumnToHash(process_id);
			_AddColumnToHash(property_name);
			_AddColumnToHash(ref_row_id);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(ack_comment);
			_AddColumnToHash(ack_level);
			_AddColumnToHash(valid_status);
			_AddColumnToHash(type_name);
			_AddColumnToHash(update_source);
			_AddColumnToHash(valid_datetime);
			_AddColumnToHash(valid_rule_id);
			_AddColumnToHash(validator);
			_AddColumnToHash(version);

			// Binding is the last step and is skipped for a null table.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
