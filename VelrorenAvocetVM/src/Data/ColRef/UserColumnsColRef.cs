using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// This is an object that allows references to columns of the
	/// USER_COLUMNS view in all Commands and DataTables.
	/// </summary>
	public class UserColumnsColRef:DbColRefContainer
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
		/// Reference to column: DATA_PRECISION.
		/// </summary>
		public DbColRef data_precision;
		/// <summary>
		/// Reference to column: DATA_SCALE.
		/// </summary>
		public DbColRef data_scale;
		/// <summary>
		/// Reference to column: DATA_TYPE.
		/// </summary>
		public DbColRef data_type;
		/// <summary>
		/// Reference to column: DEFAULT_VALUE.
		/// </summary>
		public DbColRef default_value;
		/// <summary>
		/// Reference to column: IS_IDENTITY.
		/// </summary>
		public DbColRef is_identity;
		/// <summary>
		/// Reference to column: IS_NULLABLE.
		/// </summary>
		public DbColRef is_nullable;
		/// <summary>
		/// Reference to column: PK_ORDER.
		/// </summary>
		public DbColRef pk_order;
		/// <summary>
		/// Reference to column: TABLE_NAME.
		/// </summary>
		public DbColRef table_name;

		/// <summary>
		/// These names have no qualified form; the view's columns are always referenced unprefixed.
		/// </summary>
		public UserColumnsColRef() : this(null) {}
		public UserColumnsColRef(DataTable dt) {
			// Runs before any column is created or registered, so the container is ready for
			// _AddColumnToHash.
			_PreConstruct();

			// Every index starts at -1 and stays there unless a data table is given to resolve it.
			column_name = new DbColRef("COLUMN_NAME", -1);
			column_order = new DbColRef("COLUMN_ORDER", -1);
			data_precision = new DbColRef("DATA_PRECISION", -1);
			data_scale = new DbColRef("DATA_SCALE", -1);
			data_type = new DbColRef("DATA_TYPE", -1);
			default_value = new DbColRef("DEFAULT_VALUE", -1);
			is_identity = new DbColRef("IS_IDENTITY", -1);
			is_nullable = new DbColRef("IS_NULLABLE", -1);
			pk_order = new DbColRef("PK_ORDER", -1);
			table_name = new DbColRef("TABLE_NAME", -1);

			// Every created reference is registered, so all ten take part in resolution against a
			// table.
			_AddColumnToHash(column_name);
			_AddColumnToHash(column_order);
			_AddColumnToHash(data_precision);
			_AddColumnToHash(data_scale);
			_AddColumnToHash(data_type);
			_AddColumnToHash(default_value);
			_AddColumnToHash(is_identity);
			_AddColumnToHash(is_nullable);
			_AddColumnToHash(pk_order);
			_AddColumnToHash(table_name);

			// A null table leaves all indexes at -1, for example when only column names are needed
			// to build a command.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
