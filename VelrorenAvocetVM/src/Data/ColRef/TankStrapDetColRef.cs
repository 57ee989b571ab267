/*
 * Builds the column references for tank-strap detail rows, twenty-two DbColRef fields named by
 * _prefix plus a fixed column name. The qualifier is fixed at "TANK_STRAP_DET_", and the main
 * constructor's optional arguments default to qualified names with an empty prefix. The
 * constructor creates every field, passes each one to _AddColumnToHash, and calls
 * _SetColumnReferences only when a table is supplied. Height columns are split into separate feet,
 * inch and fraction fields with matching column names, such as "END_FT", "END_IN" and "END_FRAC".
 */
using System.Data;
using Velroren.AvocetVM.Data;
namespace Velroren.AvocetVM.Data.ColRef
{
	public class TankStrapDetColRef
		: DbColRefContainer
	{
		#region Fields (23) 

		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef end_frac;
		public DbColRef end_ft;
		public DbColRef end_ht;
		public DbColRef end_in;
		public DbColRef event_type;
		public DbColRef inc_vol;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef st_ht;
		public DbColRef st_volume;
		public DbColRef start_datetime;
		public DbColRef unique_id;
		public DbColRef update_source;
		public DbColRef version;
		public DbColRef volume;
		private string _prefix;
		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Delegates with a null table, leaving the columns unbound.
		/// </summary>
		public TankStrapDetColRef(bool isQualified, string prefix) : this(null, isQualified, prefix)
		{
		}
		/// <summary>
		/// With the defaults, new TankStrapDetColRef(dt) gives names like "TANK_STRAP_DET_VOLUME".
		/// </summary>
		public TankStrapDetColRef(DataTable dt, bool isQualified = true, string prefix = "")
		{
			_PreConstruct();
			// A null prefix counts as empty. Prefix "D_" gives "D_TANK_STRAP_DET_ST_HT" when
			// qualified, and "D_ST_HT" when not.
			if (isQualified)
				_prefix = (prefix ?? string.Empty) + "TANK_STRAP_DET_";
			else
				_prefix = prefix ?? string.Empty;
			// Every column is a plain DbColRef built from the joined name and the same -1
			// argument, with no type name.
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			end_frac = new DbColRef(_prefix + "END_FRAC", -1);
			end_ft = new DbColRef(_prefix + "END_FT", -1);
			end_ht = new DbColRef(_prefix + "END_HT", -1);
			end_in = new DbColRef(_prefix + "END_IN", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			inc_vol = new DbColRef(_prefix + "INC_VOL", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			st_ht = new DbColRef(_prefix + "ST_HT", -1);
			st_volume = new DbColRef(_prefix + "ST_VOLUME", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			unique_id = new DbColRef(_prefix + "UNIQUE_ID", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			volume = new DbColRef(_prefix + "VOLUME", -1);

			// All twenty-two fields are registered in declaration order; a column missing here
			// would be unknown to the container.
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(end_frac);
			_AddColumnToHash(end_ft);
			_AddColumnToHash(end_ht);
			_AddColumnToHash(end_in);
			_AddColumnToHash(event_type);
			_AddColumnToHash(inc_vol);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(st_ht);
			_AddColumnToHash(st_volume);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(unique_id);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			_AddColumnToHash(volume);

			// Binding happens only after registration, and only when a table was given.
			if (dt != null) _SetColumnReferences(dt);
		}

		#endregion Constructors 
	}
}
