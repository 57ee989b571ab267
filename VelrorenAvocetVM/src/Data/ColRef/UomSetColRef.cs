/*
 * Holds DbColRef references for fourteen UOM_SET columns, which are created and registered in
 * alphabetical order of their names. The constructor applies an optional UOM_SET_ prefix, passes
 * each reference to the base container, and binds them to a DataTable only when one is supplied.
 * The bool-only overload creates an unbound set of references.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class UomSetColRef:DbColRefContainer
	{
		public DbColRef db_id;
		public DbColRef dimension_class;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef name;
		public DbColRef period;
		public DbColRef property_class;
		public DbColRef row_id;
		public DbColRef start_datetime;
		public DbColRef uom_id;
		public DbColRef version;

		/// <summary>
		/// Chains with a null table, producing registered but unbound references.
		/// </summary>
		public UomSetColRef(bool isQualified) : this(null, isQualified) {}
		public UomSetColRef(DataTable dt, bool isQualified) {
			_PreConstruct();

			// The prefix is empty unless qualified, so uom_id maps to UOM_ID or, qualified, to
			// UOM_SET_UOM_ID.
			string prefix = string.Empty;
			if(isQualified) {
				prefix = "UOM_SET_";
			}
			db_id = new DbColRef(prefix + "DB_ID", -1);
			dimension_class = new DbColRef(prefix + "DIMENSION_CLASS", -1);
			end_datetime = new DbColRef(prefix + "END_DATETIME", -1);
			event_type = new DbColRef(prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(prefix + "LAST_UPDT_USER", -1);
			name = new DbColRef(prefix + "NAME", -1);
			period = new DbColRef(prefix + "PERIOD", -1);
			property_class = new DbColRef(prefix + "PROPERTY_CLASS", -1);
			row_id = new DbColRef(prefix + "ROW_ID", -1);
			start_datetime = new DbColRef(prefix + "START_DATETIME", -1);
			uom_id = new DbColRef(prefix + "UOM_ID", -1);
			version = new DbColRef(prefix + "VERSION", -1);

			// The references are registered after all are created and in the same alphabetical
			// order, so the container sees the final prefixed names.
			_AddColumnToHash(db_id);
			_AddColumnToHash(dimension_class);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(name);
			_AddColumnToHash(period);
			_AddColumnToHash(property_class);
			_AddColumnToHash(row_id);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(uom_id);
			_AddColumnToHash(version);

			// Binding to the table is the last step and happens only for a non-null table.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
