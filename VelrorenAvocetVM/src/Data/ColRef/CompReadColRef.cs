// ReSharper disable All

namespace Velroren.AvocetVM.Data.ColRef
{
	using System.Data;

	/// <summary>
	/// Builds one named column reference for each column of the COMP_READ_ record, registers each
	/// with the base container, and binds them to a DataTable only when one is given. The full
	/// four-argument constructor computes the prefix, creates and registers every public field, and
	/// then optionally binds. The two shorter constructors chain into it, so each instance is
	/// complete once constructed. There is no parameterless form and no Initialize override here.
	/// </summary>
	public class CompReadColRef : DbColRefContainer
	{
		/// <summary>
		/// Passes a typed null table into the full constructor, so column names are set but the
		/// final binding step is skipped.
		/// </summary>
		public CompReadColRef(bool isQualified, string qualifier, string prefix)
			: this(null as DataTable, isQualified, qualifier, prefix)
		{ }
		/// <summary>
		/// Defaults the qualifier to "COMP_READ_", which applies only when isQualified is true:
		/// prefix "R." gives names like "R.COMP_READ_RPM" when qualified and "R.RPM" when not.
		/// </summary>
		public CompReadColRef(DataTable dt, bool isQualified, string prefix)
			: this(dt, isQualified, "COMP_READ_", prefix)
		{ }
		/// <summary>
		/// Does all the work for the chained constructors, in this order: _PreConstruct, the
		/// prefix, field creation, registration, and then optional binding.
		/// </summary>
		public CompReadColRef(DataTable dt, bool isQualified, string qualifier, string prefix)
		{
			_PreConstruct();
			// A null prefix or qualifier is treated as empty, so a qualified call with a null
			// prefix and qualifier "Q_" yields _prefix "Q_".
			if (isQualified)
			{
				_prefix = (prefix    ?? string.Empty) + (qualifier    ?? string.Empty);
			}
			else
			{
				_prefix =  prefix    ?? string.Empty;
			}
			// Each ref gets _prefix plus its fixed column text, with -1 as the second argument;
			// the column text is used exactly as written.
			cum_run_time = new DbColRef(_prefix + "CUM_RUN_TIME", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			disc_press = new DbColRef(_prefix + "DISC_PRESS", -1);
			disc_temp = new DbColRef(_prefix + "DISC_TEMP", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			fuel_vol = new DbColRef(_prefix + "FUEL_VOL", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_service = new DbColRef(_prefix + "LAST_SERVICE", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			oil_press = new DbColRef(_prefix + "OIL_PRESS", -1);
			oil_temp = new DbColRef(_prefix + "OIL_TEMP", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			rpm = new DbColRef(_prefix + "RPM", -1);
			run_time = new DbColRef(_prefix + "RUN_TIME", -1);
			seal_press = new DbColRef(_prefix + "SEAL_PRESS", -1);
			service_dur = new DbColRef(_prefix + "SERVICE_DUR", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			stg2_press = new DbColRef(_prefix + "STG2_PRESS", -1);
			stg2_temp = new DbColRef(_prefix + "STG2_TEMP", -1);
			stg3_press = new DbColRef(_prefix + "STG3_PRESS", -1);
			stg3_temp = new DbColRef(_prefix + "STG3_TEMP", -1);
			stg4_press = new DbColRef(_prefix + "STG4_PRESS", -1);
			stg4_temp = new DbColRef(_prefix + "STG4_TEMP", -1);
			suct_press = new DbColRef(_prefix + "SUCT_PRESS", -1);
			suct_temp = new DbColRef(_prefix + "SUCT_TEMP", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			water_temp = new DbColRef(_prefix + "WATER_TEMP", -1);
			// Registration must follow the field creation above; any field constructed but not
			// listed here is not registered with the container.
			_AddColumnToHash(cum_run_time);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(disc_press);
			_AddColumnToHash(disc_temp);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(fuel_vol);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_service);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(oil_press);
			_AddColumnToHash(oil_temp);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(rpm);
			_AddColumnToHash(run_time);
			_AddColumnToHash(seal_press);
			_AddColumnToHash(service_dur);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(stg2_press);
			_AddColumnToHash(stg2_temp);
			_AddColumnToHash(stg3_press);
			_AddColumnToHash(stg3_temp);
			_AddColumnToHash(stg4_press);
			_AddColumnToHash(stg4_temp);
			_AddColumnToHash(suct_press);
			_AddColumnToHash(suct_temp);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			_AddColumnToHash(water_temp);
			// Binding happens only when a table is supplied, and only after every column has been
			// registered.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}
		/// <summary>
		/// Public column handles, assigned once in the constructor; a new column needs a field
		/// here, a construction line, and a registration call.
		/// </summary>
		public DbColRef cum_run_time;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef disc_press;
		public DbColRef disc_temp;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef fuel_vol;
		public DbColRef item_id;
		public DbColRef last_service;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef oil_press;
		public DbColRef oil_temp;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef rpm;
		public DbColRef run_time;
		public DbColRef seal_press;
		public DbColRef service_dur;
		public DbColRef start_datetime;
		public DbColRef stg2_press;
		public DbColRef stg2_temp;
		public DbColRef stg3_press;
		public DbColRef stg3_temp;
		public DbColRef stg4_press;
		public DbColRef stg4_temp;
		public DbColRef suct_press;
		public DbColRef suct_temp;
		public DbColRef update_source;
		public DbColRef version;
		public DbColRef water_temp;

		private string _prefix;
	}
}
