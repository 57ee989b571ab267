/*
 * Builds the column references for system unit-of-measure rows. Unlike the other sets, it takes no
 * prefix: names are either bare column names or start with the fixed "SYSTEM_UOM_". The
 * constructor creates all twenty-three DbColRef fields, passes each one to _AddColumnToHash, and
 * calls _SetColumnReferences only when a DataTable is supplied. The qualifier is a local variable,
 * so the class keeps no prefix state after construction.
 */
using System.Data;
using Velroren.AvocetVM.Data;
namespace Velroren.AvocetVM.Data.ColRef
{
	public class SystemUomColRef : DbColRefContainer
	{
		#region Fields (23) 

		public DbColRef a;
		public DbColRef b;
		public DbColRef base_uom_id;
		public DbColRef c;
		public DbColRef catalog_name;
		public DbColRef create_source;
		public DbColRef d;
		public DbColRef db_id;
		public DbColRef dimension_class;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef layer_name;
		public DbColRef name;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef start_datetime;
		public DbColRef unit_system;
		public DbColRef uom_id;
		public DbColRef update_source;
		public DbColRef version;
		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Delegates with a null table, leaving the columns registered but unbound.
		/// </summary>
		public SystemUomColRef(bool isQualified)
			: this(null, isQualified)
		{
		}
		public SystemUomColRef(DataTable dt, bool isQualified)
		{
			_PreConstruct();
			// With isQualified false the qualifier stays empty, so a becomes "A"; with true it
			// becomes "SYSTEM_UOM_A".
			string qualifier = string.Empty;
			if (isQualified) qualifier = "SYSTEM_UOM_";
			// The fields a, b, c and d map to the columns "A", "B", "C" and "D", with the same
			// qualifier as the rest.
			a = new DbColRef(qualifier + "A", -1);
			b = new DbColRef(qualifier + "B", -1);
			base_uom_id = new DbColRef(qualifier + "BASE_UOM_ID", -1);
			c = new DbColRef(qualifier + "C", -1);
			catalog_name = new DbColRef(qualifier + "CATALOG_NAME", -1);
			create_source = new DbColRef(qualifier + "CREATE_SOURCE", -1);
			d = new DbColRef(qualifier + "D", -1);
			db_id = new DbColRef(qualifier + "DB_ID", -1);
			dimension_class = new DbColRef(qualifier + "DIMENSION_CLASS", -1);
			end_datetime = new DbColRef(qualifier + "END_DATETIME", -1);
			event_type = new DbColRef(qualifier + "EVENT_TYPE", -1);
			item_id = new DbColRef(qualifier + "ITEM_ID", -1);
			last_updt_date = new DbColRef(qualifier + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(qualifier + "LAST_UPDT_USER", -1);
			layer_name = new DbColRef(qualifier + "LAYER_NAME", -1);
			name = new DbColRef(qualifier + "NAME", -1);
			period = new DbColRef(qualifier + "PERIOD", -1);
			row_id = new DbColRef(qualifier + "ROW_ID", -1);
			start_datetime = new DbColRef(qualifier + "START_DATETIME", -1);
			unit_system = new DbColRef(qualifier + "UNIT_SYSTEM", -1);
			uom_id = new DbColRef(qualifier + "UOM_ID", -1);
			update_source = new DbColRef(qualifier + "UPDATE_SOURCE", -1);
			version = new DbColRef(qualifier + "VERSION", -1);

			// All twenty-three fields are registered in declaration order; a column added above
			// also needs a line here.
			_AddColumnToHash(a);
			_AddColumnToHash(b);
			_AddColumnToHash(base_uom_id);
			_AddColumnToHash(c);
			_AddColumnToHash(catalog_name);
			_AddColumnToHash(create_source);
			_AddColumnToHash(d);
			_AddColumnToHash(db_id);
			_AddColumnToHash(dimension_class);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(layer_name);
			_AddColumnToHash(name);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(unit_system);
			_AddColumnToHash(uom_id);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);

			// Binding happens last, and only for a non-null table.
			if (dt != null) _SetColumnReferences(dt);
		}

		#endregion Constructors 
	}
}
