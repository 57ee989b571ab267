using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// This is an object that allows references to columns of the
	/// USER_PKS view in all Commands and DataTables.
	/// </summary>
	public class UserPksColRef:DbColRefContainer
	{
		/// <summary>
		/// Reference to column: PK_NAME.
		/// </summary>
		public DbColRef pk_name;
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
		public UserPksColRef() : this(null) {}
		public UserPksColRef(DataTable dt) {
			// Runs before any column is created or registered.
			_PreConstruct();

			pk_name = new DbColRef("PK_NAME", -1);
			table_name = new DbColRef("TABLE_NAME", -1);
			tablespace_name = new DbColRef("TABLESPACE_NAME", -1);

			_AddColumnToHash(pk_name);
			_AddColumnToHash(table_name);
			_AddColumnToHash(tablespace_name);

			// A null table leaves all indexes at -1.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
