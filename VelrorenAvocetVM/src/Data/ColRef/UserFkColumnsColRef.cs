using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// This is an object that allows references to columns of the
	/// USER_FK_COLUMNS view in all Commands and DataTables.
	/// </summary>
	public class UserFkColumnsColRef:DbColRefContainer
	{
		/// <summary>
		/// Reference to column: COLUMN_ORDER.
		/// </summary>
		public DbColRef column_order;
		/// <summary>
		/// Reference to column: DELETE_RULE.
		/// </summary>
		public DbColRef delete_rule;
		/// <summary>
		/// Reference to column: FK_COLUMN_NAME.
		/// </summary>
		public DbColRef fk_column_name;
		/// <summary>
		/// Reference to column: FK_NAME.
		/// </summary>
		public DbColRef fk_name;
		/// <summary>
		/// Reference to column: FK_TABLE_NAME.
		/// </summary>
		public DbColRef fk_table_name;
		/// <summary>
		/// Reference to column: REF_COLUMN_NAME.
		/// </summary>
		public DbColRef ref_column_name;
		/// <summary>
		/// Reference to column: REF_TABLE_NAME.
		/// </summary>
		public DbColRef ref_table_name;
		/// <summary>
		/// Reference to column: UPDATE_RULE.
		/// </summary>
		public DbColRef update_rule;

		/// <summary>
		/// These names have no qualified form; the view's columns are always referenced unprefixed.
		/// </summary>
		public UserFkColumnsColRef() : this(null) {}
		public UserFkColumnsColRef(DataTable dt) {
			// Runs before any column is created or registered, so the container is ready for
			// _AddColumnToHash.
			_PreConstruct();

			// Every index starts at -1 and stays there unless a data table is given to resolve it.
			column_order = new DbColRef("COLUMN_ORDER", -1);
			delete_rule = new DbColRef("DELETE_RULE", -1);
			fk_column_name = new DbColRef("FK_COLUMN_NAME", -1);
			fk_name = new DbColRef("FK_NAME", -1);
			fk_table_name = new DbColRef("FK_TABLE_NAME", -1);
			ref_column_name = new DbColRef("REF_COLUMN_NAME", -1);
			ref_table_name = new DbColRef("REF_TABLE_NAME", -1);
			update_rule = new DbColRef("UPDATE_RULE", -1);

			// Every created reference is registered, so all eight take part in resolution against
			// a table.
			_AddColumnToHash(column_order);
			_AddColumnToHash(delete_rule);
			_AddColumnToHash(fk_column_name);
			_AddColumnToHash(fk_name);
			_AddColumnToHash(fk_table_name);
			_AddColumnToHash(ref_column_name);
			_AddColumnToHash(ref_table_name);
			_AddColumnToHash(update_rule);

			// A null table leaves all indexes at -1.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
