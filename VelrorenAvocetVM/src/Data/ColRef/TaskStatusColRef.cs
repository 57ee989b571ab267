/*
 * Builds one column reference for each column of a task status row, naming each by a shared prefix
 * plus a fixed upper-case column name, and registers every reference with the base container
 * through _AddColumnToHash. When a DataTable is supplied, the container is handed that table
 * through _SetColumnReferences; without one, the references are only named and registered. The
 * constructor runs _PreConstruct before anything else, so it comes before any column is built or
 * registered.
 */
using System.Data;


namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// This class is generated; avoid manual changes
	/// </summary>
	public class TaskStatusColRef : DbColRefContainer
	{
		public DbColRef						blob_id;
		public DbColRef						cntxt1_item_id;
		public DbColRef						cntxt2_item_id;
		public DbColRef						create_source;
		public DbColRef						db_id;
		public DbColRef						end_datetime;
		public DbColRef						event_type;
		public DbColRef						item_id;
		public DbColRef						key_context;
		public DbColRef						last_updt_date;
		public DbColRef						last_updt_user;
		public DbColRef						period;
		public DbColRef						process_id;
		public DbColRef						process_run_id;
		public DbColRef						process_period;
		public DbColRef						row_id;
		public DbColRef						row_status;
		public DbColRef						start_datetime;
		public DbColRef						task_message;
		public DbColRef						task_status;
		public DbColRef						task_type;
		public DbColRef						update_source;
		public DbColRef						version;
        /// <summary>
        /// Holds the composed prefix put in front of every column name; it is set once per
        /// construction and read only while the names are built.
        /// </summary>
        private string _prefix;

		/// <summary>
		/// Delegates with a null table, so the columns are named and registered but
		/// _SetColumnReferences is skipped.
		/// </summary>
		public TaskStatusColRef(bool isQualified, string prefix) : this(null, isQualified, prefix)
		{
		}

		public TaskStatusColRef(DataTable dt, bool isQualified, string prefix)
		{
			_PreConstruct();

			// A null prefix counts as empty. When qualified, prefix "X_" gives
			// "X_TASK_STATUS_ITEM_ID" and a null prefix gives "TASK_STATUS_ITEM_ID". When
			// unqualified, only the caller's prefix is used, so a null prefix yields the bare
			// "ITEM_ID".
			if (isQualified)
			{
				this._prefix = (prefix ?? string.Empty) + "TASK_STATUS_";
			}
			else
			{
                this._prefix = prefix ?? string.Empty;
			}

			// Every reference gets the joined name and -1 as its second argument.
			blob_id = new DbColRef(this._prefix + "BLOB_ID", -1);
			cntxt1_item_id = new DbColRef(this._prefix + "CNTXT1_ITEM_ID", -1);
			cntxt2_item_id = new DbColRef(this._prefix + "CNTXT2_ITEM_ID", -1);
			create_source = new DbColRef(this._prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(this._prefix + "DB_ID", -1);
			end_datetime = new DbColRef(this._prefix + "END_DATETIME", -1);
			event_type = new DbColRef(this._prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(this._prefix + "ITEM_ID", -1);
			key_context = new DbColRef(this._prefix + "KEY_CONTEXT", -1);
			last_updt_date = new DbColRef(this._prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(this._prefix + "LAST_UPDT_USER", -1);
			period = new DbColRef(this._prefix + "PERIOD", -1);
			process_id = new DbColRef(this._prefix + "PROCESS_ID", -1);
			process_run_id = new DbColRef(this._prefix + "PROCESS_RUN_ID", -1);
			process_period = new DbColRef(this._prefix + "PROCESS_PERIOD", -1);
			row_id = new DbColRef(this._prefix + "ROW_ID", -1);
			row_status = new DbColRef(this._prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(this._prefix + "START_DATETIME", -1);
			task_message = new DbColRef(this._prefix + "TASK_MESSAGE", -1);
			task_status = new DbColRef(this._prefix + "TASK_STATUS", -1);
			task_type = new DbColRef(this._prefix + "TASK_TYPE", -1);
			update_source = new DbColRef(this._prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(this._prefix + "VERSION", -1);

			// Registration begins only after every field has been assigned, so no call receives a
			// null field. The order matches the declarations above.
			_AddColumnToHash(blob_id);
			_AddColumnToHash(cntxt1_item_id);
			_AddColumnToHash(cntxt2_item_id);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(key_context);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(process_id);
			_AddColumnToHash(process_run_id);
			_AddColumnToHash(process_period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(task_message);
			_AddColumnToHash(task_status);
			_AddColumnToHash(task_type);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);

			// The table step comes last, after every reference is registered, and is skipped when
			// no table is given.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}


	}
}
