using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// This is an object that allows references to columns of the
	/// USER_TRIGGERS view in all Commands and DataTables.
	/// </summary>
	public class UserTriggersColRef:DbColRefContainer
	{
		/// <summary>
		/// Reference to column: TABLE_NAME.
		/// </summary>
		public DbColRef table_name;
		/// <summary>
		/// Reference to column: TRIGGER_NAME.
		/// </summary>
		public DbColRef trigger_name;
		/// <summary>
		/// Reference to column: TRIGGER_SOURCE.
		/// </summary>
		public DbColRef trigger_source;
		/// <summary>
		/// Reference to column: TRIGGER_HEADER.
		/// </summary>
		public DbColRef trigger_header;
		/// <summary>
		/// Reference to column: TRIGGER_BODY.
		/// </summary>
		public DbColRef trigger_body;
		/// <summary>
		/// Reference to column: STATUS.
		/// </summary>
		public DbColRef trigger_status;

		/// <summary>
		/// These names have no qualified form; the view's columns are always referenced unprefixed.
		/// </summary>
		public UserTriggersColRef() : this(null) {}
		public UserTriggersColRef(DataTable dt) {
			// Runs before any column is created or registered, so the container is ready for
			// _AddColumnToHash.
			_PreConstruct();

			table_name = new DbColRef("TABLE_NAME", -1);
			trigger_name = new DbColRef("TRIGGER_NAME", -1);
			trigger_source = new DbColRef("TRIGGER_SOURCE", -1);
			trigger_header = new DbColRef("TRIGGER_HEADER", -1);
			trigger_body = new DbColRef("TRIGGER_BODY", -1);
			// The field is named trigger_status but the column it resolves is STATUS.
			trigger_status = new DbColRef("STATUS", -1);

			_AddColumnToHash(table_name);
			_AddColumnToHash(trigger_name);
			_AddColumnToHash(trigger_source);
			_AddColumnToHash(trigger_header);
			_AddColumnToHash(trigger_body);
			_AddColumnToHash(trigger_status);

			// A null table leaves all indexes at -1.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
