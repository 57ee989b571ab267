/*
 * Builds the column-name references for the PROD_TEST_DT table, following the same construction
 * sequence as the other containers: _PreConstruct, prefix composition, one DbColRef per column,
 * registration of each through _AddColumnToHash, then _SetColumnReferences only when a DataTable
 * is passed. The two-argument constructor supplies a null table, so it yields name strings without
 * that last step. Results are read through the public fields.
 */
namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// Class PROD_TEST_DT
	/// </summary>
	public class ProdTestDtColRef : DbColRefContainer
	{

		/// <summary>
		/// Twenty-eight public column references, null until the constructor assigns them; each is
		/// created once and registered once, in alphabetical column-name order.
		/// </summary>
		public DbColRef create_source;
		public DbColRef data_series;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef flw_gas_vol_rt;
		public DbColRef flw_oil_vol_rt;
		public DbColRef flw_wat_vol_rt;
		public DbColRef gas_density;
		public DbColRef gas_mass_rt;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef oil_density;
		public DbColRef oil_mass_rt;
		public DbColRef period;
		public DbColRef press;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef sample_id;
		public DbColRef sample_time;
		public DbColRef start_datetime;
		public DbColRef temp;
		public DbColRef update_source;
		public DbColRef version;
		public DbColRef wat_density;
		public DbColRef wat_mass_rt;
		public DbColRef well_profile;

		/// <summary>
		/// Composed prefix used for every column name; assigned once in the constructor.
		/// </summary>
		private string _prefix;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="isQualified">Include table prefix if true</param>
		/// <param name="prefix">Class name prefix</param>
		public ProdTestDtColRef(bool isQualified, string prefix)
			: this(null, isQualified,prefix) {}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dt">Current drawing from database. Pass null if only qualified column names will be used.</param>
		/// <param name="isQualified">Include table prefix if true</param>
		/// <param name="prefix">Class name prefix</param>
		public ProdTestDtColRef(System.Data.DataTable dt, bool isQualified, string prefix)
		{
			// Must stay ahead of the creation and registration steps that follow it.
			_PreConstruct();

			// The qualifier here is "PROD_TEST_DT_", so qualified names stay distinct from the
			// PROD_TEST container's names even where the column names match. For example,
			// qualified with prefix "A_" gives "A_PROD_TEST_DT_SAMPLE_ID" for sample_id. A null
			// prefix behaves like an empty one, so unqualified with null gives "SAMPLE_ID".
			if (isQualified)
				_prefix = (prefix != null ? prefix : string.Empty) + "PROD_TEST_DT_";
			else
				_prefix = (prefix != null ? prefix : string.Empty);

			// Every name is the composed prefix plus the fixed column name; the field that
			// receives it is how callers reach that column.
			create_source = new DbColRef(_prefix + "CREATE_SOURCE");
			data_series = new DbColRef(_prefix + "DATA_SERIES");
			db_id = new DbColRef(_prefix + "DB_ID");
			end_datetime = new DbColRef(_prefix + "END_DATETIME");
			event_type = new DbColRef(_prefix + "EVENT_TYPE");
			flw_gas_vol_rt = new DbColRef(_prefix + "FLW_GAS_VOL_RT");
			flw_oil_vol_rt = new DbColRef(_prefix + "FLW_OIL_VOL_RT");
			flw_wat_vol_rt = new DbColRef(_prefix + "FLW_WAT_VOL_RT");
			gas_density = new DbColRef(_prefix + "GAS_DENSITY");
			gas_mass_rt = new DbColRef(_prefix + "GAS_MASS_RT");
			item_id = new DbColRef(_prefix + "ITEM_ID");
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE");
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER");
			oil_density = new DbColRef(_prefix + "OIL_DENSITY");
			oil_mass_rt = new DbColRef(_prefix + "OIL_MASS_RT");
			period = new DbColRef(_prefix + "PERIOD");
			press = new DbColRef(_prefix + "PRESS");
			row_id = new DbColRef(_prefix + "ROW_ID");
			row_status = new DbColRef(_prefix + "ROW_STATUS");
			sample_id = new DbColRef(_prefix + "SAMPLE_ID");
			sample_time = new DbColRef(_prefix + "SAMPLE_TIME");
			start_datetime = new DbColRef(_prefix + "START_DATETIME");
			temp = new DbColRef(_prefix + "TEMP");
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE");
			version = new DbColRef(_prefix + "VERSION");
			wat_density = new DbColRef(_prefix + "WAT_DENSITY");
			wat_mass_rt = new DbColRef(_prefix + "WAT_MASS_RT");
			well_profile = new DbColRef(_prefix + "WELL_PROFILE");

			// Registration mirrors the creation block one for one and in the same order; a new
			// column needs a line in both.
			_AddColumnToHash(create_source);
			_AddColumnToHash(data_series);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(flw_gas_vol_rt);
			_AddColumnToHash(flw_oil_vol_rt);
			_AddColumnToHash(flw_wat_vol_rt);
			_AddColumnToHash(gas_density);
			_AddColumnToHash(gas_mass_rt);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(oil_density);
			_AddColumnToHash(oil_mass_rt);
			_AddColumnToHash(period);
			_AddColumnToHash(press);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(sample_id);
			_AddColumnToHash(sample_time);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(temp);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			_AddColumnToHash(wat_density);
			_AddColumnToHash(wat_mass_rt);
			_AddColumnToHash(well_profile);
			// Applied only with a non-null table and only after every column is registered;
			// otherwise the container holds names only.
			if (dt != null)
				_SetColumnReferences(dt);
		}
	}
}
