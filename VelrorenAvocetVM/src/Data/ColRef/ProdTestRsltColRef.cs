/*
 * Builds the column-name references for the PROD_TEST_RSLT table. The constructor composes a
 * prefix, creates one DbColRef per column and registers each through _AddColumnToHash. When a
 * DataTable is passed, it finishes with _SetColumnReferences. The two-argument constructor
 * forwards a null table, so it produces names only.
 */
namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// Class PROD_TEST_RSLT
	/// </summary>
	public class ProdTestRsltColRef : DbColRefContainer
	{

		/// <summary>
		/// Eighteen public column references; each is null until assigned below and is created and
		/// registered exactly once.
		/// </summary>
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef item_id;
		public DbColRef key_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef period;
		public DbColRef result_date;
		public DbColRef result_item_id;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef test_end;
		public DbColRef test_start;
		public DbColRef update_source;
		public DbColRef version;

		/// <summary>
		/// Composed prefix prepended to every column name; assigned once in the constructor.
		/// </summary>
		private string _prefix;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="isQualified">Include table prefix if true</param>
		/// <param name="prefix">Class name prefix</param>
		public ProdTestRsltColRef(bool isQualified, string prefix)
			: this(null, isQualified,prefix) {}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dt">Current drawing from database. Pass null if only qualified column names will be used.</param>
		/// <param name="isQualified">Include table prefix if true</param>
		/// <param name="prefix">Class name prefix</param>
		public ProdTestRsltColRef(System.Data.DataTable dt, bool isQualified, string prefix)
		{
			// Must precede the creation and registration of columns.
			_PreConstruct();

			// A null prefix behaves like an empty one. Qualified with prefix "R" gives
			// "RPROD_TEST_RSLT_", so test_start is named "RPROD_TEST_RSLT_TEST_START". Unqualified
			// with a null prefix gives "TEST_START".
			if (isQualified)
				_prefix = (prefix != null ? prefix : string.Empty) + "PROD_TEST_RSLT_";
			else
				_prefix = (prefix != null ? prefix : string.Empty);

			// Names are created in alphabetical column order; each field is the only handle
			// callers have on its column.
			create_source = new DbColRef(_prefix + "CREATE_SOURCE");
			db_id = new DbColRef(_prefix + "DB_ID");
			end_datetime = new DbColRef(_prefix + "END_DATETIME");
			event_type = new DbColRef(_prefix + "EVENT_TYPE");
			item_id = new DbColRef(_prefix + "ITEM_ID");
			key_id = new DbColRef(_prefix + "KEY_ID");
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE");
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER");
			period = new DbColRef(_prefix + "PERIOD");
			result_date = new DbColRef(_prefix + "RESULT_DATE");
			result_item_id = new DbColRef(_prefix + "RESULT_ITEM_ID");
			row_id = new DbColRef(_prefix + "ROW_ID");
			row_status = new DbColRef(_prefix + "ROW_STATUS");
			start_datetime = new DbColRef(_prefix + "START_DATETIME");
			test_end = new DbColRef(_prefix + "TEST_END");
			test_start = new DbColRef(_prefix + "TEST_START");
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE");
			version = new DbColRef(_prefix + "VERSION");

			// Registration matches the creation block entry for entry; adding a column needs both
			// lines.
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(key_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(result_date);
			_AddColumnToHash(result_item_id);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(test_end);
			_AddColumnToHash(test_start);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			// Skipped when dt is null, as with the two-argument constructor; otherwise it runs
			// after every column is registered.
			if (dt != null)
				_SetColumnReferences(dt);
		}
	}
}
