/*
 * Builds the column-name references for the PROD_TEST table: one DbColRef per column, named by an
 * optional caller prefix, an optional table qualifier and the upper-case column name. The
 * two-argument constructor forwards to the three-argument one with a null table, so both paths run
 * the same steps in the same order. Those steps are _PreConstruct, composing the prefix, creating
 * every DbColRef, registering each through the inherited _AddColumnToHash, and finally
 * _SetColumnReferences when a DataTable is supplied. Callers read the public fields directly after
 * construction.
 */
namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// Class PROD_TEST
	/// </summary>
	public class ProdTestColRef : DbColRefContainer
	{

		/// <summary>
		/// One public DbColRef per table column, 48 in all; each stays null until the constructor
		/// assigns it, and each is created and passed to _AddColumnToHash exactly once. The
		/// declaration order here differs from the alphabetical column-name order used in the
		/// constructor. Adding a column therefore means editing the declaration, the creation and
		/// the registration separately.
		/// </summary>
		public DbColRef avg_gas_density;
		public DbColRef avg_oil_density;
		public DbColRef avg_wat_density;
		public DbColRef avg_gas_mass_rt;
		public DbColRef avg_oil_mass_rt;
		public DbColRef avg_wat_mass_rt;
		public DbColRef avg_press;
		public DbColRef avg_temp;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef flw_gas_vol_rt;
		public DbColRef flw_oil_vol_rt;
		public DbColRef flw_wat_vol_rt;
		public DbColRef gas_density;
		public DbColRef gas_mass_rt;
		public DbColRef gas_vol_rt;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef oil_density;
		public DbColRef oil_mass_rt;
		public DbColRef oil_vol_rt;
		public DbColRef ovrd_gas_dens;
		public DbColRef ovrd_gas_mass_r;
		public DbColRef ovrd_gas_vol_rt;
		public DbColRef ovrd_oil_dens;
		public DbColRef ovrd_oil_mass_r;
		public DbColRef ovrd_oil_vol_rt;
		public DbColRef ovrd_press;
		public DbColRef ovrd_temp;
		public DbColRef ovrd_wat_dens;
		public DbColRef ovrd_wat_mass_r;
		public DbColRef ovrd_wat_vol_rt;
		public DbColRef period;
		public DbColRef press;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef stable_end;
		public DbColRef stable_start;
		public DbColRef start_datetime;
		public DbColRef temp;
		public DbColRef update_source;
		public DbColRef version;
		public DbColRef wat_density;
		public DbColRef wat_mass_rt;
		public DbColRef wat_vol_rt;

		/// <summary>
		/// Holds the composed prefix that is prepended to every column name below; it is set once
		/// in the constructor and not changed afterwards in this class.
		/// </summary>
		private string _prefix;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="isQualified">Include table prefix if true</param>
		/// <param name="prefix">Class name prefix</param>
		public ProdTestColRef(bool isQualified, string prefix)
			: this(null, isQualified,prefix) {}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dt">Current drawing from database. Pass null if only qualified column names will be used.</param>
		/// <param name="isQualified">Include table prefix if true</param>
		/// <param name="prefix">Class name prefix</param>
		public ProdTestColRef(System.Data.DataTable dt, bool isQualified, string prefix)
		{
			// Runs before any column is created or registered, so keep it first; the
			// _AddColumnToHash calls that follow depend on the container being set up by this
			// call.
			_PreConstruct();

			// A null prefix is treated as empty. When qualified, the table name and an underscore
			// come after the caller prefix. For example, qualified with prefix "X" gives
			// "XPROD_TEST_", so avg_press is named "XPROD_TEST_AVG_PRESS". Unqualified with a null
			// prefix gives just "AVG_PRESS", which collides with same-named columns of other
			// tables such as PROD_TEST_DT.
			if (isQualified)
				_prefix = (prefix != null ? prefix : string.Empty) + "PROD_TEST_";
			else
				_prefix = (prefix != null ? prefix : string.Empty);

			// Each name is the composed prefix plus the fixed upper-case column name, created in
			// alphabetical order of that name; the field receiving it must match, since callers
			// reach columns only through these fields.
			avg_gas_density = new DbColRef(_prefix + "AVG_GAS_DENSITY");
			avg_gas_mass_rt = new DbColRef(_prefix + "AVG_GAS_MASS_RT");
			avg_oil_density = new DbColRef(_prefix + "AVG_OIL_DENSITY");
			avg_oil_mass_rt = new DbColRef(_prefix + "AVG_OIL_MASS_RT");
			avg_press = new DbColRef(_prefix + "AVG_PRESS");
			avg_temp = new DbColRef(_prefix + "AVG_TEMP");
			avg_wat_density = new DbColRef(_prefix + "AVG_WAT_DENSITY");
			avg_wat_mass_rt = new DbColRef(_prefix + "AVG_WAT_MASS_RT");
			create_source = new DbColRef(_prefix + "CREATE_SOURCE");
			db_id = new DbColRef(_prefix + "DB_ID");
			end_datetime = new DbColRef(_prefix + "END_DATETIME");
			event_type = new DbColRef(_prefix + "EVENT_TYPE");
			flw_gas_vol_rt = new DbColRef(_prefix + "FLW_GAS_VOL_RT");
			flw_oil_vol_rt = new DbColRef(_prefix + "FLW_OIL_VOL_RT");
			flw_wat_vol_rt = new DbColRef(_prefix + "FLW_WAT_VOL_RT");
			gas_density = new DbColRef(_prefix + "GAS_DENSITY");
			gas_mass_rt = new DbColRef(_prefix + "GAS_MASS_RT");
			gas_vol_rt = new DbColRef(_prefix + "GAS_VOL_RT");
			item_id = new DbColRef(_prefix + "ITEM_ID");
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE");
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER");
			oil_density = new DbColRef(_prefix + "OIL_DENSITY");
			oil_mass_rt = new DbColRef(_prefix + "OIL_MASS_RT");
			oil_vol_rt = new DbColRef(_prefix + "OIL_VOL_RT");
			ovrd_gas_dens = new DbColRef(_prefix + "OVRD_GAS_DENS");
			ovrd_gas_mass_r = new DbColRef(_prefix + "OVRD_GAS_MASS_R");
			ovrd_gas_vol_rt = new DbColRef(_prefix + "OVRD_GAS_VOL_RT");
			ovrd_oil_dens = new DbColRef(_prefix + "OVRD_OIL_DENS");
			ovrd_oil_mass_r = new DbColRef(_prefix + "OVRD_OIL_MASS_R");
			ovrd_oil_vol_rt = new DbColRef(_prefix + "OVRD_OIL_VOL_RT");
			ovrd_press = new DbColRef(_prefix + "OVRD_PRESS");
			ovrd_temp = new DbColRef(_prefix + "OVRD_TEMP");
			ovrd_wat_dens = new DbColRef(_prefix + "OVRD_WAT_DENS");
			ovrd_wat_mass_r = new DbColRef(_prefix + "OVRD_WAT_MASS_R");
			ovrd_wat_vol_rt = new DbColRef(_prefix + "OVRD_WAT_VOL_RT");
			period = new DbColRef(_prefix + "PERIOD");
			press = new DbColRef(_prefix + "PRESS");
			row_id = new DbColRef(_prefix + "ROW_ID");
			row_status = new DbColRef(_prefix + "ROW_STATUS");
			stable_end = new DbColRef(_prefix + "STABLE_END");
			stable_start = new DbColRef(_prefix + "STABLE_START");
			start_datetime = new DbColRef(_prefix + "START_DATETIME");
			temp = new DbColRef(_prefix + "TEMP");
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE");
			version = new DbColRef(_prefix + "VERSION");
			wat_density = new DbColRef(_prefix + "WAT_DENSITY");
			wat_mass_rt = new DbColRef(_prefix + "WAT_MASS_RT");
			wat_vol_rt = new DbColRef(_prefix + "WAT_VOL_RT");

			// Registers every created reference with the base container in the same order as the
			// creation block; a column created above but left out here would exist as a field
			// without being registered.
			_AddColumnToHash(avg_gas_density);
			_AddColumnToHash(avg_gas_mass_rt);
			_AddColumnToHash(avg_oil_density);
			_AddColumnToHash(avg_oil_mass_rt);
			_AddColumnToHash(avg_press);
			_AddColumnToHash(avg_temp);
			_AddColumnToHash(avg_wat_density);
			_AddColumnToHash(avg_wat_mass_rt);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(flw_gas_vol_rt);
			_AddColumnToHash(flw_oil_vol_rt);
			_AddColumnToHash(flw_wat_vol_rt);
			_AddColumnToHash(gas_density);
			_AddColumnToHash(gas_mass_rt);
			_AddColumnToHash(gas_vol_rt);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(oil_density);
			_AddColumnToHash(oil_mass_rt);
			_AddColumnToHash(oil_vol_rt);
			_AddColumnToHash(ovrd_gas_dens);
			_AddColumnToHash(ovrd_gas_mass_r);
			_AddColumnToHash(ovrd_gas_vol_rt);
			_AddColumnToHash(ovrd_oil_dens);
			_AddColumnToHash(ovrd_oil_mass_r);
			_AddColumnToHash(ovrd_oil_vol_rt);
			_AddColumnToHash(ovrd_press);
			_AddColumnToHash(ovrd_temp);
			_AddColumnToHash(ovrd_wat_dens);
			_AddColumnToHash(ovrd_wat_mass_r);
			_AddColumnToHash(ovrd_wat_vol_rt);
			_AddColumnToHash(period);
			_AddColumnToHash(press);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(stable_end);
			_AddColumnToHash(stable_start);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(temp);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			_AddColumnToHash(wat_density);
			_AddColumnToHash(wat_mass_rt);
			_AddColumnToHash(wat_vol_rt);
			// Runs only when a table is given, and only after all 48 registrations, so it sees the
			// complete set. Through the two-argument constructor dt is null, this step is skipped,
			// and only the name strings built above are available.
			if (dt != null)
				_SetColumnReferences(dt);
		}
	}
}
