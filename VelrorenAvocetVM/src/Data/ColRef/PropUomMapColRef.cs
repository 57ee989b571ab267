/*
 * Builds the column-name references for the PROP_UOM_MAP table. Unlike the sibling containers, it
 * takes no caller prefix, so each column has only two possible names, bare or table-qualified. The
 * constructor creates one DbColRef per column and registers each through _AddColumnToHash. It
 * calls _SetColumnReferences only when a DataTable is supplied, and the single-argument
 * constructor supplies null.
 */
namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// Class PROP_UOM_MAP
	/// </summary>
	public class PropUomMapColRef : DbColRefContainer
	{

		/// <summary>
		/// Sixteen public column references, each created and registered exactly once in the
		/// constructor.
		/// </summary>
		public DbColRef context;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef is_default;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef period;
		public DbColRef property_class;
		public DbColRef row_id;
		public DbColRef start_datetime;
		public DbColRef uom_id;
		public DbColRef update_source;
		public DbColRef version;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="isQualified">Include table prefix if true</param>
		public PropUomMapColRef(bool isQualified)
			: this(null, isQualified) {}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dt">Current drawing from database. Pass null if only qualified column names will be used.</param>
		/// <param name="isQualified">Include table prefix if true</param>
		public PropUomMapColRef(System.Data.DataTable dt, bool isQualified)
		{
			// Kept ahead of column creation and registration.
			_PreConstruct();

			// The prefix is a local here, not a stored field, and is either empty or the table
			// qualifier. For example, context is named "CONTEXT" when unqualified and
			// "PROP_UOM_MAP_CONTEXT" when qualified.
			var prefix = System.String.Empty;
			if (isQualified)
				prefix = "PROP_UOM_MAP_";

			// Every name is the chosen prefix plus the fixed column name, in alphabetical order.
			context = new DbColRef(prefix + "CONTEXT");
			create_source = new DbColRef(prefix + "CREATE_SOURCE");
			db_id = new DbColRef(prefix + "DB_ID");
			end_datetime = new DbColRef(prefix + "END_DATETIME");
			event_type = new DbColRef(prefix + "EVENT_TYPE");
			is_default = new DbColRef(prefix + "IS_DEFAULT");
			item_id = new DbColRef(prefix + "ITEM_ID");
			last_updt_date = new DbColRef(prefix + "LAST_UPDT_DATE");
			last_updt_user = new DbColRef(prefix + "LAST_UPDT_USER");
			period = new DbColRef(prefix + "PERIOD");
			property_class = new DbColRef(prefix + "PROPERTY_CLASS");
			row_id = new DbColRef(prefix + "ROW_ID");
			start_datetime = new DbColRef(prefix + "START_DATETIME");
			uom_id = new DbColRef(prefix + "UOM_ID");
			update_source = new DbColRef(prefix + "UPDATE_SOURCE");
			version = new DbColRef(prefix + "VERSION");

			// Mirrors the creation block one for one; a new column needs an entry in both.
			_AddColumnToHash(context);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(is_default);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(property_class);
			_AddColumnToHash(row_id);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(uom_id);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			// Runs only with a non-null table and after all sixteen registrations, so it sees the
			// full column set.
			if (dt != null)
				_SetColumnReferences(dt);
		}
	}
}
