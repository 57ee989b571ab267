/*
 * Builds the column references for system-constant rows, one DbColRef for each of nineteen
 * columns. Each name is the computed _prefix followed by a fixed column name. The constructor
 * creates every field, passes each one to _AddColumnToHash, and binds them to a DataTable only
 * when one is given. Unlike the domain-based column sets, no type name is passed, so each
 * reference holds only its joined name.
 */
using System.Data;
using Velroren.AvocetVM.Data;
namespace Velroren.AvocetVM.Data.ColRef
{
	public class SystemConstColRef : DbColRefContainer
	{
		#region Fields (20) 

        public DbColRef const_string;
        public DbColRef const_type;
        public DbColRef const_value;
        public DbColRef context;
        public DbColRef create_source;
        public DbColRef db_id;
        public DbColRef end_datetime;
        public DbColRef event_type;
        public DbColRef item_id;
        public DbColRef last_updt_date;
        public DbColRef last_updt_user;
        public DbColRef name;
        public DbColRef period;
        public DbColRef row_id;
        public DbColRef row_status;
        public DbColRef start_datetime;
        public DbColRef uom;
        public DbColRef update_source;
        public DbColRef version;
		/// <summary>
		/// Set once in the constructor and used as the start of every column name.
		/// </summary>
		private string _prefix;
		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Delegates with a null table, so the columns are created and registered but not bound.
		/// </summary>
		public SystemConstColRef(bool isQualified, string prefix)
			: this(null, isQualified, prefix)
		{
		}
		public SystemConstColRef(DataTable dt, bool isQualified, string prefix)
		{
			_PreConstruct();
			// The qualifier is fixed at "SYSTEM_CONST_", and a null prefix counts as empty. For
			// example, prefix "P_" gives "P_SYSTEM_CONST_NAME" when qualified, and "P_NAME" when
			// not.
			if (isQualified)
				_prefix = (prefix ?? string.Empty) + "SYSTEM_CONST_";
			else
				_prefix = prefix ?? string.Empty;

			// Each reference is created from the joined name and the same -1 argument; no type
			// name is involved.
			const_string = new DbColRef(_prefix + "CONST_STRING", -1);
			const_type = new DbColRef(_prefix + "CONST_TYPE", -1);
			const_value = new DbColRef(_prefix + "CONST_VALUE", -1);
			context = new DbColRef(_prefix + "CONTEXT", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			name = new DbColRef(_prefix + "NAME", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			uom = new DbColRef(_prefix + "UOM", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);

			// Registration follows the field order. A column left out here would exist as a field
			// but would not be known to the container.
			_AddColumnToHash(const_string);
			_AddColumnToHash(const_type);
			_AddColumnToHash(const_value);
			_AddColumnToHash(context);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(name);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(uom);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);

			// _SetColumnReferences runs only after all columns are registered, and only when a
			// table was passed.
			if (dt != null) _SetColumnReferences(dt);
		}


		#endregion Constructors 
	}
}
