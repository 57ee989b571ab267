/*
 * Builds the column-name references for the PROD_TEST_EQP table. The constructor composes a prefix
 * and creates one DbColRef per column, then registers each with the base container and calls
 * _SetColumnReferences only when a DataTable is given. The two-argument constructor passes a null
 * table and so skips that final step.
 */
namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// Class PROD_TEST_EQP
	/// </summary>
	public class ProdTestEqpColRef : DbColRefContainer
	{

		/// <summary>
		/// Sixteen public column references, each created and registered exactly once by the
		/// constructor.
		/// </summary>
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef equip_item_id;
		public DbColRef event_type;
		public DbColRef is_used;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef operation;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef update_source;
		public DbColRef version;

		/// <summary>
		/// Composed prefix shared by every column name; set once in the constructor.
		/// </summary>
		private string _prefix;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="isQualified">Include table prefix if true</param>
		/// <param name="prefix">Class name prefix</param>
		public ProdTestEqpColRef(bool isQualified, string prefix)
			: this(null, isQualified,prefix) {}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dt">Current drawing from database. Pass null if only qualified column names will be used.</param>
		/// <param name="isQualified">Include table prefix if true</param>
		/// <param name="prefix">Class name prefix</param>
		public ProdTestEqpColRef(System.Data.DataTable dt, bool isQualified, string prefix)
		{
			// Kept first, before any column is created or registered.
			_PreConstruct();

			// A null prefix counts as empty. Qualified with prefix "P" yields "PPROD_TEST_EQP_",
			// so is_used becomes "PPROD_TEST_EQP_IS_USED"; unqualified with null yields "IS_USED".
			if (isQualified)
				_prefix = (prefix != null ? prefix : string.Empty) + "PROD_TEST_EQP_";
			else
				_prefix = (prefix != null ? prefix : string.Empty);

			create_source = new DbColRef(_prefix + "CREATE_SOURCE");
			db_id = new DbColRef(_prefix + "DB_ID");
			end_datetime = new DbColRef(_prefix + "END_DATETIME");
			equip_item_id = new DbColRef(_prefix + "EQUIP_ITEM_ID");
			event_type = new DbColRef(_prefix + "EVENT_TYPE");
			is_used = new DbColRef(_prefix + "IS_USED");
			item_id = new DbColRef(_prefix + "ITEM_ID");
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE");
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER");
			operation = new DbColRef(_prefix + "OPERATION");
			period = new DbColRef(_prefix + "PERIOD");
			row_id = new DbColRef(_prefix + "ROW_ID");
			row_status = new DbColRef(_prefix + "ROW_STATUS");
			start_datetime = new DbColRef(_prefix + "START_DATETIME");
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE");
			version = new DbColRef(_prefix + "VERSION");

			// Same set and order as the creation block; both must change together.
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(equip_item_id);
			_AddColumnToHash(event_type);
			_AddColumnToHash(is_used);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(operation);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			// Reached only when a table is supplied, after all registrations are done.
			if (dt != null)
				_SetColumnReferences(dt);
		}
	}
}
