/*
 * Builds the column references for tank-strap rows, seventeen DbColRef fields, each named by
 * _prefix plus a fixed column name. The main constructor has optional arguments, so passing only a
 * table gives names qualified with "TANK_STRAP_" and no prefix. It creates every field, passes
 * each one to _AddColumnToHash, and calls _SetColumnReferences only when the table is not null.
 */
using System.Data;
using Velroren.AvocetVM.Data;
namespace Velroren.AvocetVM.Data.ColRef
{
	public class TankStrapColRef
		: DbColRefContainer
	{
		#region Fields (18) 

		public DbColRef below_plate_vol;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef fraction;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef strap_model_id;
		public DbColRef strap_model_type;
		public DbColRef update_source;
		public DbColRef version;
		private string _prefix;
		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Delegates with a null table, so the columns are registered but not bound.
		/// </summary>
		public TankStrapColRef(bool isQualified, string prefix) : this(null, isQualified, prefix)
		{
		}
		/// <summary>
		/// With the defaults, new TankStrapColRef(dt) names its columns like "TANK_STRAP_DB_ID".
		/// </summary>
		public TankStrapColRef(DataTable dt, bool isQualified = true, string prefix = "")
		{
			_PreConstruct();
			// A null prefix counts as empty. Prefix "S_" gives "S_TANK_STRAP_FRACTION" when
			// qualified, and "S_FRACTION" when not.
			if (isQualified)
				_prefix = (prefix ?? string.Empty) + "TANK_STRAP_";
			else
				_prefix = prefix ?? string.Empty;

			below_plate_vol = new DbColRef(_prefix + "BELOW_PLATE_VOL", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			fraction = new DbColRef(_prefix + "FRACTION", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			strap_model_id = new DbColRef(_prefix + "STRAP_MODEL_ID", -1);
			// The field is strap_model_type, but the column name is "STRAP_TBL_TYPE".
			strap_model_type = new DbColRef(_prefix + "STRAP_TBL_TYPE", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);

			// Registration follows declaration order and covers every field.
			_AddColumnToHash(below_plate_vol);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(fraction);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(strap_model_id);
			_AddColumnToHash(strap_model_type);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);

			// The table is optional; with null, no binding is attempted.
			if (dt != null) _SetColumnReferences(dt);
		}

		#endregion Constructors 
	}
}
