/*
 * Builds the named column references for switch-flow rows. Each name is made from an optional
 * prefix, an optional qualifier and a fixed column name. Every constructor except the
 * parameterless one, and the Initialize override, call _Initialize. That method sets the shared
 * _prefix, creates all seventeen column fields, passes each one to _AddColumnToHash, and calls
 * _SetColumnReferences only when a DataTable is supplied. Most columns also receive a type name,
 * "SWITCH_FLOW" by default, while create_source and update_source are built from the joined name
 * alone.
 */
using System.Data;
using Velroren.AvocetVM.Data;
namespace Velroren.AvocetVM.Data.ColRef
{
	public class SwitchFlowColRef : DbColRefContainer
	{
		#region Fields (19) 

		public DbColRefDomain context;
		public DbColRefDomain create_source;
		public DbColRefDomain db_id;
		public DbColRefDomain end_datetime;
		public DbColRefDomain event_type;
		public DbColRefDomain flow_frac;
		public DbColRefDomain from_item_id;
		public DbColRefDomain item_id;
		public DbColRefDomain last_updt_date;
		public DbColRefDomain last_updt_user;
		public DbColRefDomain period;
		public DbColRefDomain row_id;
		public DbColRefDomain row_status;
		public DbColRefDomain start_datetime;
		public DbColRefDomain to_item_id;
		public DbColRefDomain update_source;
		public DbColRefDomain version;
		private string _prefix;
		/// <summary>
		/// Type name the constructors pass to _Initialize; only the Initialize override can supply
		/// a different one.
		/// </summary>
		private const  string _typeName = "SWITCH_FLOW"; 
		#endregion Fields 

		#region Constructors (7) 

		/// <summary>
		/// Skips _Initialize, so every column field and _prefix stay null until Initialize is
		/// called.
		/// </summary>
		public SwitchFlowColRef() : base()
		{
		}
		/// <summary>
		/// "SWITCH_FLOW_" is used as the qualifier, but it only reaches the column names when
		/// isQualified is true.
		/// </summary>
		public SwitchFlowColRef(bool isQualified, string prefix) : base()
		{
			_Initialize(null, isQualified, "SWITCH_FLOW_", prefix, _typeName);
		}
		public SwitchFlowColRef(bool isQualified, string qualifier, string prefix) : base()
		{
			_Initialize(null, isQualified, qualifier, prefix, _typeName);
		}
		public SwitchFlowColRef(DataTable table, bool isQualified, string prefix) : base()
		{
			_Initialize(table, isQualified, "SWITCH_FLOW_", prefix, _typeName);
		}
		public SwitchFlowColRef(DataTable table, bool isQualified, string qualifier, string prefix) : base()
		{
			_Initialize(table, isQualified, qualifier, prefix, _typeName);
		}
		/// <summary>
		/// Repeats the whole set-up with values chosen by the caller, replacing _prefix and every
		/// column field. The typeName given here replaces the SWITCH_FLOW constant for the columns
		/// built with a type name.
		/// </summary>
		public override void Initialize(DataTable table, bool isQualified, string qualifier, string prefix, string typeName)
		{
			_Initialize(table, isQualified, qualifier, prefix, typeName);
		}
		private void _Initialize(DataTable dt, bool isQualified, string qualifier, string prefix, string typeName)
		{
			_PreConstruct();
			// A null prefix or qualifier counts as empty, and the prefix always comes first. For
			// example, prefix "X_" with the default qualifier gives "X_SWITCH_FLOW_" when
			// qualified, and just "X_" when not.
			if (isQualified)
				_prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
			else
				_prefix = prefix ?? string.Empty;

			context = new DbColRefDomain(typeName, _prefix, "CONTEXT", -1);
			// create_source and update_source use the two-argument form with _prefix already
			// joined on, so unlike the other columns they carry no type name.
			create_source = new DbColRefDomain(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRefDomain(typeName, _prefix, "DB_ID", -1);
			end_datetime = new DbColRefDomain(typeName, _prefix, "END_DATETIME", -1);
			event_type = new DbColRefDomain(typeName, _prefix, "EVENT_TYPE", -1);
			flow_frac = new DbColRefDomain(typeName, _prefix, "FLOW_FRAC", -1);
			from_item_id = new DbColRefDomain(typeName, _prefix, "FROM_ITEM_ID", -1);
			item_id = new DbColRefDomain(typeName, _prefix, "ITEM_ID", -1);
			last_updt_date = new DbColRefDomain(typeName, _prefix, "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRefDomain(typeName, _prefix, "LAST_UPDT_USER", -1);
			period = new DbColRefDomain(typeName, _prefix, "PERIOD", -1);
			row_id = new DbColRefDomain(typeName, _prefix, "ROW_ID", -1);
			row_status = new DbColRefDomain(typeName, _prefix, "ROW_STATUS", -1);
			start_datetime = new DbColRefDomain(typeName, _prefix, "START_DATETIME", -1);
			to_item_id = new DbColRefDomain(typeName, _prefix, "TO_ITEM_ID", -1);
			update_source = new DbColRefDomain(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRefDomain(typeName, _prefix, "VERSION", -1);

			// Every field created above is registered here. A new column must be both created and
			// registered, or the container will not know about it.
			_AddColumnToHash(context);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(flow_frac);
			_AddColumnToHash(from_item_id);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(to_item_id);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);

			// Binding to a table is optional; without one, _SetColumnReferences is never called.
			if (dt != null) _SetColumnReferences(dt);
		}
		#endregion Constructors 
	}
}
