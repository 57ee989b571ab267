using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// This is an object that allows references to columns of the
	/// USER_INDEX_COLUMNS view in all Commands and DataTables.
	/// </summary>
	public class UserIndexColumnsColRef:DbColRefContainer
	{
		/// <summary>
		/// Reference to column: COLUMN_NAME.
		/// </summary>
		public DbColRef column_name;
		/// <summary>
		/// Reference to column: COLUMN_ORDER.
		/// </summary>
		public DbColRef column_order;
		/// <summary>
		/// Reference to column: INDEX_NAME.
		/// </summary>
		public DbColRef index_name;
		/// <summary>
		/// Reference to column: IS_UNIQUE.
		/// </summary>
		public DbColRef is_unique;
		/// <summary>
		/// Reference to column: TABLE_NAME.
		/// </summary>
		public DbColRef table_name;
		/// <summary>
		/// Reference to column: TABLESPACE_NAME.
		/// </summary>
		public DbColRef tablespace_name;

		/// <summary>
		/// These names have no qualified form; the view's columns are always referenced unprefixed.
		/// </summary>
		public UserIndexColumnsColRef() : this(null) {}
		public UserIndexColumnsColRef(DataTable dt) {
			// Runs before any column is created or registered, so the container is ready for
			// _AddColumnToHash.
			_PreConstruct();

			// Every index starts at -1 and stays there unless a data table is given to resolve it.
			column_name = new DbColRef("COLUMN_NAME", -1);
			column_order = new DbColRef("COLUMN_ORDER", -1);
			index_name = new DbColRef("INDEX_NAME", -1);
			is_unique = new DbColRef("IS_UNIQUE", -1);
			table_name = new DbColRef("TABLE_NAME", -1);
			tablespace_name = new DbColRef("TABLESPACE_NAME", -1);

			_AddColumnToHash(column_name);
			_AddColumnToHash(column_order);
			_AddColumnToHash(index_name);
			_AddColumnToHash(is_unique);
			_AddColumnToHash(table_name);
			_AddColumnToHash(tablespace_name);

			// A null table leaves all indexes at -1.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
