/*
 * Builds the column references for tank-interval rows as DbColRefDomain fields. Most columns carry
 * a transaction name as well as the joined prefix, while create_source and update_source are built
 * from the joined name alone. Every constructor calls _Initialize, which computes _prefix, creates
 * the twenty-one fields, passes each one to _AddColumnToHash, and binds them to a table only when
 * one is given. The join-definition constructor takes the prefix, the qualifier, the qualified
 * flag and the transaction name from the join instead of the "TANK_INTERVAL" constant.
 */
using System.Data;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
namespace Velroren.AvocetVM.Data.ColRef
{
	public class TankIntervalColRef : DbColRefContainer
	{
		#region Fields (23) 

		public DbColRefDomain create_source;
		public DbColRefDomain db_id;
		public DbColRefDomain end_datetime;
		public DbColRefDomain event_group_id;
		public DbColRefDomain event_type;
		public DbColRefDomain interval_id;
		public DbColRefDomain item_id;
		public DbColRefDomain last_updt_date;
		public DbColRefDomain last_updt_user;
		public DbColRefDomain level;
		public DbColRefDomain level_frac;
		public DbColRefDomain level_frac_div;
		public DbColRefDomain level_ft;
		public DbColRefDomain level_in;
		public DbColRefDomain level_pct;
		public DbColRefDomain period;
		public DbColRefDomain row_id;
		public DbColRefDomain row_status;
		public DbColRefDomain start_datetime;
		public DbColRefDomain update_source;
		public DbColRefDomain version;
		private string _prefix;
		/// <summary>
		/// Default transaction name for the constructors that take no join definition.
		/// </summary>
		private const string _typeName = "TANK_INTERVAL";
		#endregion Fields 

		#region Constructors (6) 

		/// <summary>
		/// Values are taken from joinDef: names are qualified only when
		/// IsTransactionNameRemovedResolved is false, the qualifier is TransactionType plus "_",
		/// and TransactionType also becomes the transaction name. A null joinDef throws
		/// NullReferenceException.
		/// </summary>
		public TankIntervalColRef(DataTable table, TransactionJoinDefBase joinDef)
		{
			_Initialize(table, !joinDef.IsTransactionNameRemovedResolved, joinDef.TransactionType + "_", joinDef.Prefix,joinDef.TransactionType);
		}

		/// <summary>
		/// Uses "TANK_INTERVAL_" as the qualifier and _typeName as the transaction name, with no
		/// table to bind.
		/// </summary>
		public TankIntervalColRef(bool isQualified, string prefix) : base()
		{
			_Initialize(null, isQualified, "TANK_INTERVAL_", prefix, _typeName);
		}
		public TankIntervalColRef(bool isQualified, string qualifier, string prefix) : base()
		{
			_Initialize(null, isQualified, qualifier, prefix, _typeName);
		}
		public TankIntervalColRef(DataTable table, bool isQualified, string prefix) : base()
		{
			_Initialize(table, isQualified, "TANK_INTERVAL_", prefix, _typeName);
		}
		public TankIntervalColRef(DataTable table, bool isQualified, string qualifier, string prefix) : base()
		{
			_Initialize(table, isQualified, qualifier, prefix, _typeName);
		}
		/// <summary>
		/// transactionName is passed to every column except create_source and update_source.
		/// </summary>
		private void _Initialize(DataTable dt, bool isQualified, string qualifier, string prefix, string transactionName)
		{
			_PreConstruct();
			// A null prefix or qualifier counts as empty. For example, prefix "J_" with qualifier
			// "TANK_INTERVAL_" gives "J_TANK_INTERVAL_" when qualified, and "J_" when not.
			if (isQualified)
				_prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
			else
				_prefix = prefix ?? string.Empty;

			// Built with the two-argument form and _prefix already joined on, so this column and
			// update_source carry no transaction name.
			create_source = new DbColRefDomain(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRefDomain(transactionName, _prefix, "DB_ID", -1);
			end_datetime = new DbColRefDomain(transactionName, _prefix, "END_DATETIME", -1);
			event_group_id = new DbColRefDomain(transactionName, _prefix, "EVENT_GROUP_ID", -1);
			event_type = new DbColRefDomain(transactionName, _prefix, "EVENT_TYPE", -1);
			interval_id = new DbColRefDomain(transactionName, _prefix, "INTERVAL_ID", -1);
			item_id = new DbColRefDomain(transactionName, _prefix, "ITEM_ID", -1);
			last_updt_date = new DbColRefDomain(transactionName, _prefix, "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRefDomain(transactionName, _prefix, "LAST_UPDT_USER", -1);
			level = new DbColRefDomain(transactionName, _prefix, "LEVEL", -1);
			level_frac = new DbColRefDomain(transactionName, _prefix, "LEVEL_FRAC", -1);
			// The field is level_frac_div, but the column name is "LVL_FRAC_DIV".
			level_frac_div = new DbColRefDomain(transactionName, _prefix, "LVL_FRAC_DIV", -1);
			level_ft = new DbColRefDomain(transactionName, _prefix, "LEVEL_FT", -1);
			level_in = new DbColRefDomain(transactionName, _prefix, "LEVEL_IN", -1);
			level_pct = new DbColRefDomain(transactionName, _prefix, "LEVEL_PCT", -1);
			period = new DbColRefDomain(transactionName, _prefix, "PERIOD", -1);
			row_id = new DbColRefDomain(transactionName, _prefix, "ROW_ID", -1);
			row_status = new DbColRefDomain(transactionName, _prefix, "ROW_STATUS", -1);
			start_datetime = new DbColRefDomain(transactionName, _prefix, "START_DATETIME", -1);
			update_source = new DbColRefDomain(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRefDomain(transactionName, _prefix, "VERSION", -1);

			// Every field is registered in declaration order; a new column needs both a creation
			// line and a registration line.
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_group_id);
			_AddColumnToHash(event_type);
			_AddColumnToHash(interval_id);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(level);
			_AddColumnToHash(level_frac);
			_AddColumnToHash(level_frac_div);
			_AddColumnToHash(level_ft);
			_AddColumnToHash(level_in);
			_AddColumnToHash(level_pct);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);

			// Binding runs only when a table was passed.
			if (dt != null) _SetColumnReferences(dt);
		}
		#endregion Constructors 
	}
}
