/*
 * Maps the columns of a comment row set to named DbColRef fields: seven numbered comment text
 * columns plus code, type, period and row bookkeeping columns. The constructor chooses a prefix,
 * creates each DbColRef, registers it through _AddColumnToHash, and binds a non-null table with
 * _SetColumnReferences. The two-argument constructor chains with a null table, so it never binds.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class CommentColRef : DbColRefContainer
	{
		public CommentColRef(bool isQualified, string prefix) : this(null, isQualified, prefix)
		{
		}

		public CommentColRef(DataTable dt, bool isQualified, string prefix)
		{
			// Runs before the prefix is chosen or any column is created.
			_PreConstruct();
			
			// In qualified mode the qualifier repeats the word COMMENT: prefix "c." gives
			// "c.COMMENT_COMMENT_1" and "c.COMMENT_PERIOD". Unqualified gives "c.COMMENT_1", and a
			// null prefix counts as empty.
			if (isQualified)
			{
				_prefix = (prefix != null ? prefix : string.Empty) + "COMMENT_";
			}
			else
			{
				_prefix = prefix != null ? prefix : string.Empty;
			}

			// Creates 22 columns, all with -1 as the second argument.
			comment_1 = new DbColRef(_prefix + "COMMENT_1", -1);
			comment_2 = new DbColRef(_prefix + "COMMENT_2", -1);
			comment_3 = new DbColRef(_prefix + "COMMENT_3", -1);
			comment_4 = new DbColRef(_prefix + "COMMENT_4", -1);
			comment_5 = new DbColRef(_prefix + "COMMENT_5", -1);
			comment_6 = new DbColRef(_prefix + "COMMENT_6", -1);
			comment_7 = new DbColRef(_prefix + "COMMENT_7", -1);
			comment_code = new DbColRef(_prefix + "COMMENT_CODE", -1);
			comment_type = new DbColRef(_prefix + "COMMENT_TYPE", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);

			// Registers all 22 columns in creation order. A new column needs both a creation and a
			// registration line.
			_AddColumnToHash(comment_1);
			_AddColumnToHash(comment_2);
			_AddColumnToHash(comment_3);
			_AddColumnToHash(comment_4);
			_AddColumnToHash(comment_5);
			_AddColumnToHash(comment_6);
			_AddColumnToHash(comment_7);
			_AddColumnToHash(comment_code);
			_AddColumnToHash(comment_type);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);

			// Binding is skipped when no table is supplied.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}

		/// <summary>
		/// These public fields are assigned once, in the three-argument constructor.
		/// </summary>
		public DbColRef comment_1;

		public DbColRef comment_2;

		public DbColRef comment_3;

		public DbColRef comment_4;

		public DbColRef comment_5;

		public DbColRef comment_6;

		public DbColRef comment_7;

		public DbColRef comment_code;

		public DbColRef comment_type;

		public DbColRef create_source;

		public DbColRef db_id;

		public DbColRef end_datetime;

		public DbColRef event_type;

		public DbColRef item_id;

		public DbColRef last_updt_date;

		public DbColRef last_updt_user;

		public DbColRef period;

		public DbColRef row_id;

		public DbColRef row_status;

		public DbColRef start_datetime;

		public DbColRef update_source;

		public DbColRef version;

		/// <summary>
		/// Set once in the constructor and not changed afterwards in this class.
		/// </summary>
		private string _prefix;
	}
}
