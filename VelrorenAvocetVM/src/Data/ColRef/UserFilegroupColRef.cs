using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// This is an object that allows references to columns of the
	/// USER_FILEGROUPS view in all Commands and DataTables.
	/// </summary>
	public class UserFilegroupColRef:DbColRefContainer
	{
		/// <summary>
		/// Reference to column: NAME.
		/// </summary>
		public DbColRef name;

		/// <summary>
		/// A single unprefixed column; there is no qualified form.
		/// </summary>
		public UserFilegroupColRef() : this(null) {}
		public UserFilegroupColRef(DataTable dt) {
			// Runs before the column is created or registered.
			_PreConstruct();

			name = new DbColRef("NAME", -1);

			_AddColumnToHash(name);

			// A null table leaves the index at -1.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
