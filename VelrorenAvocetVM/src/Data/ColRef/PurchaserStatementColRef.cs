/*
 * Builds one column reference for each column of the TICKET table or view and names each from a
 * prefix the caller chooses, so queries can name ticket columns through typed fields instead of
 * literal strings. Every constructor except the parameterless one, and the Initialize override,
 * hands off to _Initialize. _Initialize runs the base container's _PreConstruct, computes _prefix,
 * and creates all the DbColRefDomain fields from it. It then registers each field with the base
 * container through _AddColumnToHash and calls _SetColumnReferences only when a DataTable is
 * supplied. _prefix is the one piece of state the column constructors share, so it is settled
 * before any field is built, and a later Initialize call reassigns every field.
 */
using System.Data;

//============================================================================
// This file was generated with Database Interface Generator
//
// Velroren.AvocetVM.Data.ColRef.PurchaserStatementColRef provides common 
// references to database table columns which represent data fields used in LINQ 
// and SQL queries.
//============================================================================

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// Container class of DbColRefDomain types for columns in PurchaserStatement.
	/// </summary>
	public  class PurchaserStatementColRef : DbColRefContainer
	{
		/// <summary>
		/// One public reference per table column. Each field stays null until _Initialize assigns
		/// it, and each is both exposed here and registered with the base container.
		/// </summary>
		public DbColRefDomain alt_ticket_no;
		public DbColRefDomain bsw_mass_frac;
		public DbColRefDomain bsw_vol_frac;
		public DbColRefDomain chlorides;
		public DbColRefDomain close_amb_temp;
		public DbColRefDomain close_emul_frac;
		public DbColRefDomain close_f_liq_vol;
		public DbColRefDomain close_liq_vol;
		public DbColRefDomain close_lvl;
		public DbColRefDomain close_lvl_fr_d;
		public DbColRefDomain close_lvl_frac;
		public DbColRefDomain close_lvl_ft;
		public DbColRefDomain close_lvl_in;
		public DbColRefDomain close_oil_vol;
		public DbColRefDomain close_press;
		public DbColRefDomain close_press_cf;
		public DbColRefDomain close_rf_c_vol;
		public DbColRefDomain close_sh_tmp_cf;
		public DbColRefDomain close_temp;
		public DbColRefDomain close_temp_cf;
		public DbColRefDomain close_wat_vol;
		public DbColRefDomain create_source;
		public DbColRefDomain db_id;
		public DbColRefDomain density;
		public DbColRefDomain disp_type;
		public DbColRefDomain end_datetime;
		public DbColRefDomain event_group_id;
		public DbColRefDomain event_type;
		public DbColRefDomain flw_density;
		public DbColRefDomain flw_liq_vol;
		public DbColRefDomain gather_item_id;
		public DbColRefDomain item_id;
		public DbColRefDomain last_updt_date;
		public DbColRefDomain last_updt_user;
		public DbColRefDomain liq_mass;
		public DbColRefDomain liq_vol;
		public DbColRefDomain mtr_factor;
		public DbColRefDomain oil_mass;
		public DbColRefDomain oil_vol;
		public DbColRefDomain open_amb_temp;
		public DbColRefDomain open_emul_frac;
		public DbColRefDomain open_f_liq_vol;
		public DbColRefDomain open_liq_vol;
		public DbColRefDomain open_lvl;
		public DbColRefDomain open_lvl_fr_d;
		public DbColRefDomain open_lvl_frac;
		public DbColRefDomain open_lvl_ft;
		public DbColRefDomain open_lvl_in;
		public DbColRefDomain open_oil_vol;
		public DbColRefDomain open_press;
		public DbColRefDomain open_press_cf;
		public DbColRefDomain open_rf_c_vol;
		public DbColRefDomain open_sh_tmp_cf;
		public DbColRefDomain open_temp;
		public DbColRefDomain open_temp_cf;
		public DbColRefDomain open_wat_vol;
		public DbColRefDomain ovrd_ticket_vol;
		public DbColRefDomain period;
		public DbColRefDomain press;
		public DbColRefDomain press_corr_fact;
		public DbColRefDomain product;
		public DbColRefDomain rec_type;
		public DbColRefDomain remarks;
		public DbColRefDomain reset_liq_vol;
		public DbColRefDomain row_id;
		public DbColRefDomain row_status;
		public DbColRefDomain sand;
		public DbColRefDomain start_datetime;
		public DbColRefDomain sulphur_frac;
		public DbColRefDomain temp;
		public DbColRefDomain temp_corr_fact;
		public DbColRefDomain temp_line;
		public DbColRefDomain ticket_egy;
		public DbColRefDomain ticket_mass;
		public DbColRefDomain ticket_no;
		public DbColRefDomain ticket_vol;
		public DbColRefDomain transp_item_id;
		public DbColRefDomain transp_name;
		public DbColRefDomain truck_number;
		public DbColRefDomain type;
		public DbColRefDomain update_source;
		public DbColRefDomain version;
		public DbColRefDomain water_mass;
		public DbColRefDomain water_vol;
		public DbColRefDomain xfer_item_id;
		public DbColRefDomain xfer_name;

		/// <summary>
		/// Combined name prefix computed by _Initialize and joined to the column names. It is
		/// overwritten on every _Initialize call.
		/// </summary>
		string _prefix;

		/// <summary>
		/// Constant value as the name of the database table or view represented for the type 
		/// that this container class references.
		/// </summary>
		private const string _typeName = "TICKET";
		/// <summary>
		/// Initializes a new instance of the PurchaserStatementColRef class.
		/// </summary>
		public PurchaserStatementColRef() {}

		/// <summary>
		/// Uses the fixed qualifier "TICKET_" and the TICKET constant as the table name. With
		/// isQualified true and prefix "A_", _prefix becomes "A_TICKET_". No DataTable is passed,
		/// so the _SetColumnReferences step is skipped.
		/// </summary>
		public PurchaserStatementColRef(bool isQualified, string prefix)
		{
			// This version of the constructor is for backwards compatibility with generated code < 11.0.0
			_Initialize(null, isQualified, "TICKET_", prefix, _typeName);
		}

		/// <summary>
		/// The caller supplies the qualifier, while the table name is still the TICKET constant. A
		/// null qualifier or prefix is treated as an empty string.
		/// </summary>
		public PurchaserStatementColRef(bool isQualified, string qualifier, string prefix)
		{
			_Initialize(null, isQualified, qualifier, prefix, _typeName);
		}

		/// <summary>
		/// Same as the two-argument form above, with "TICKET_" as the qualifier. It also passes the
		/// DataTable on, so _SetColumnReferences runs at the end of _Initialize when the table is
		/// not null.
		/// </summary>
		public PurchaserStatementColRef(System.Data.DataTable table, bool isQualified, string prefix)
		{
			// This version of the constructor is for backwards compatibility with generated code < 11.0.0
			_Initialize(table, isQualified, "TICKET_", prefix, _typeName);
		}

		/// <summary>
		/// Full form: the caller chooses the qualifier and prefix and may pass a DataTable. A null
		/// table skips the _SetColumnReferences step.
		/// </summary>
		public PurchaserStatementColRef(System.Data.DataTable table, bool isQualified, string qualifier, string prefix)
		{
			_Initialize(table, isQualified, qualifier, prefix, _typeName);
		}

		/// <summary>
		/// Override of the base container hook. Unlike the constructors, it takes typeName from the
		/// caller instead of the TICKET constant, and that value goes to every three-argument
		/// DbColRefDomain. It is the only way to assign the column fields after the parameterless
		/// constructor, whose body sets none of them.
		/// </summary>
		public override void Initialize(System.Data.DataTable table, bool isQualified, string qualifier, string prefix, string typeName)
		{
			_Initialize(table, isQualified, qualifier, prefix, typeName);
		} // end of Initialize

		/// <summary>
		/// Shared body of Initialize and of every constructor except the parameterless one. The
		/// steps run in a fixed order: _PreConstruct, then _prefix, then the fields that read
		/// _prefix, then registration, then optional binding to dt. Registering before the fields
		/// are assigned would hand null references to _AddColumnToHash.
		/// </summary>
		private void _Initialize(System.Data.DataTable dt, bool isQualified, string qualifier, string prefix, string typeName)
		{
			// Base-container step, run before any column is created or registered.
			_PreConstruct(); // From DbColRefContainer

			// Qualified names put the caller prefix before the qualifier: prefix "A_" with
			// qualifier "TICKET_" gives "A_TICKET_". A null prefix and a null qualifier together
			// give an empty string.
			if (isQualified)
			{
				_prefix = (prefix   ?? string.Empty) + 
						  (qualifier  ?? string.Empty);
			}
			else
			{
				// Unqualified names ignore the qualifier entirely: prefix "A_" gives "A_", and
				// null gives an empty string, so the columns carry bare names.
				_prefix = prefix ?? string.Empty;
			}
			
			// Most columns use the three-argument DbColRefDomain overload, which receives the
			// table name and the prefix separately from the column name.
			alt_ticket_no = new DbColRefDomain(typeName, _prefix, "ALT_TICKET_NO", -1);
			bsw_mass_frac = new DbColRefDomain(typeName, _prefix, "BSW_MASS_FRAC", -1);
			bsw_vol_frac = new DbColRefDomain(typeName, _prefix, "BSW_VOL_FRAC", -1);
			chlorides = new DbColRefDomain(typeName, _prefix, "CHLORIDES", -1);
			// This column and seven others use the two-argument overload: CLOSE_RF_C_VOL,
			// CLOSE_SH_TMP_CF, CREATE_SOURCE, OPEN_AMB_TEMP, OPEN_RF_C_VOL, OPEN_SH_TMP_CF and
			// UPDATE_SOURCE. For these the prefix is concatenated here and no table name is
			// passed, so with _prefix "A_TICKET_" the string handed over is
			// "A_TICKET_CLOSE_AMB_TEMP".
			close_amb_temp = new DbColRefDomain(_prefix + "CLOSE_AMB_TEMP", -1);
			close_emul_frac = new DbColRefDomain(typeName, _prefix, "CLOSE_EMUL_FRAC", -1);
			close_f_liq_vol = new DbColRefDomain(typeName, _prefix, "CLOSE_F_LIQ_VOL", -1);
			close_liq_vol = new DbColRefDomain(typeName, _prefix, "CLOSE_LIQ_VOL", -1);
			close_lvl = new DbColRefDomain(typeName, _prefix, "CLOSE_LVL", -1);
			close_lvl_fr_d = new DbColRefDomain(typeName, _prefix, "CLOSE_LVL_FR_D", -1);
			close_lvl_frac = new DbColRefDomain(typeName, _prefix, "CLOSE_LVL_FRAC", -1);
			close_lvl_ft = new DbColRefDomain(typeName, _prefix, "CLOSE_LVL_FT", -1);
			close_lvl_in = new DbColRefDomain(typeName, _prefix, "CLOSE_LVL_IN", -1);
			close_oil_vol = new DbColRefDomain(typeName, _prefix, "CLOSE_OIL_VOL", -1);
			close_press = new DbColRefDomain(typeName, _prefix, "CLOSE_PRESS", -1);
			close_press_cf = new DbColRefDomain(typeName, _prefix, "CLOSE_PRESS_CF", -1);
			// This column and the next use the two-argument overload: the prefix is joined here
			// and no table name is passed.
			close_rf_c_vol = new DbColRefDomain(_prefix + "CLOSE_RF_C_VOL", -1);
			close_sh_tmp_cf = new DbColRefDomain(_prefix + "CLOSE_SH_TMP_CF", -1);
			close_temp = new DbColRefDomain(typeName, _prefix, "CLOSE_TEMP", -1);
			close_temp_cf = new DbColRefDomain(typeName, _prefix, "CLOSE_TEMP_CF", -1);
			close_wat_vol = new DbColRefDomain(typeName, _prefix, "CLOSE_WAT_VOL", -1);
			// Two-argument overload: the prefix is joined here and no table name is passed.
			create_source = new DbColRefDomain(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRefDomain(typeName, _prefix, "DB_ID", -1);
			density = new DbColRefDomain(typeName, _prefix, "DENSITY", -1);
			disp_type = new DbColRefDomain(typeName, _prefix, "DISP_TYPE", -1);
			end_datetime = new DbColRefDomain(typeName, _prefix, "END_DATETIME", -1);
			event_group_id = new DbColRefDomain(typeName, _prefix, "EVENT_GROUP_ID", -1);
			event_type = new DbColRefDomain(typeName, _prefix, "EVENT_TYPE", -1);
			flw_density = new DbColRefDomain(typeName, _prefix, "FLW_DENSITY", -1);
			flw_liq_vol = new DbColRefDomain(typeName, _prefix, "FLW_LIQ_VOL", -1);
			gather_item_id = new DbColRefDomain(typeName, _prefix, "GATHER_ITEM_ID", -1);
			item_id = new DbColRefDomain(typeName, _prefix, "ITEM_ID", -1);
			last_updt_date = new DbColRefDomain(typeName, _prefix, "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRefDomain(typeName, _prefix, "LAST_UPDT_USER", -1);
			liq_mass = new DbColRefDomain(typeName, _prefix, "LIQ_MASS", -1);
			liq_vol = new DbColRefDomain(typeName, _prefix, "LIQ_VOL", -1);
			mtr_factor = new DbColRefDomain(typeName, _prefix, "MTR_FACTOR", -1);
			oil_mass = new DbColRefDomain(typeName, _prefix, "OIL_MASS", -1);
			oil_vol = new DbColRefDomain(typeName, _prefix, "OIL_VOL", -1);
			// Two-argument overload, built the same way as CLOSE_AMB_TEMP.
			open_amb_temp = new DbColRefDomain(_prefix + "OPEN_AMB_TEMP", -1);
			open_emul_frac = new DbColRefDomain(typeName, _prefix, "OPEN_EMUL_FRAC", -1);
			open_f_liq_vol = new DbColRefDomain(typeName, _prefix, "OPEN_F_LIQ_VOL", -1);
			open_liq_vol = new DbColRefDomain(typeName, _prefix, "OPEN_LIQ_VOL", -1);
			open_lvl = new DbColRefDomain(typeName, _prefix, "OPEN_LVL", -1);
			open_lvl_fr_d = new DbColRefDomain(typeName, _prefix, "OPEN_LVL_FR_D", -1);
			open_lvl_frac = new DbColRefDomain(typeName, _prefix, "OPEN_LVL_FRAC", -1);
			open_lvl_ft = new DbColRefDomain(typeName, _prefix, "OPEN_LVL_FT", -1);
			open_lvl_in = new DbColRefDomain(typeName, _prefix, "OPEN_LVL_IN", -1);
			open_oil_vol = new DbColRefDomain(typeName, _prefix, "OPEN_OIL_VOL", -1);
			open_press = new DbColRefDomain(typeName, _prefix, "OPEN_PRESS", -1);
			open_press_cf = new DbColRefDomain(typeName, _prefix, "OPEN_PRESS_CF", -1);
			// This column and the next use the two-argument overload, like their CLOSE_
			// counterparts.
			open_rf_c_vol = new DbColRefDomain(_prefix + "OPEN_RF_C_VOL", -1);
			open_sh_tmp_cf = new DbColRefDomain(_prefix + "OPEN_SH_TMP_CF", -1);
			open_temp = new DbColRefDomain(typeName, _prefix, "OPEN_TEMP", -1);
			open_temp_cf = new DbColRefDomain(typeName, _prefix, "OPEN_TEMP_CF", -1);
			open_wat_vol = new DbColRefDomain(typeName, _prefix, "OPEN_WAT_VOL", -1);
			ovrd_ticket_vol = new DbColRefDomain(typeName, _prefix, "OVRD_TICKET_VOL", -1);
			period = new DbColRefDomain(typeName, _prefix, "PERIOD", -1);
			press = new DbColRefDomain(typeName, _prefix, "PRESS", -1);
			press_corr_fact = new DbColRefDomain(typeName, _prefix, "PRESS_CORR_FACT", -1);
			product = new DbColRefDomain(typeName, _prefix, "PRODUCT", -1);
			rec_type = new DbColRefDomain(typeName, _prefix, "REC_TYPE", -1);
			remarks = new DbColRefDomain(typeName, _prefix, "REMARKS", -1);
			reset_liq_vol = new DbColRefDomain(typeName, _prefix, "RESET_LIQ_VOL", -1);
			row_id = new DbColRefDomain(typeName, _prefix, "ROW_ID", -1);
			row_status = new DbColRefDomain(typeName, _prefix, "ROW_STATUS", -1);
			sand = new DbColRefDomain(typeName, _prefix, "SAND", -1);
			start_datetime = new DbColRefDomain(typeName, _prefix, "START_DATETIME", -1);
			sulphur_frac = new DbColRefDomain(typeName, _prefix, "SULPHUR_FRAC", -1);
			temp = new DbColRefDomain(typeName, _prefix, "TEMP", -1);
			temp_corr_fact = new DbColRefDomain(typeName, _prefix, "TEMP_CORR_FACT", -1);
			temp_line = new DbColRefDomain(typeName, _prefix, "TEMP_LINE", -1);
			ticket_egy = new DbColRefDomain(typeName, _prefix, "TICKET_EGY", -1);
			ticket_mass = new DbColRefDomain(typeName, _prefix, "TICKET_MASS", -1);
			ticket_no = new DbColRefDomain(typeName, _prefix, "TICKET_NO", -1);
			ticket_vol = new DbColRefDomain(typeName, _prefix, "TICKET_VOL", -1);
			transp_item_id = new DbColRefDomain(typeName, _prefix, "TRANSP_ITEM_ID", -1);
			transp_name = new DbColRefDomain(typeName, _prefix, "TRANSP_NAME", -1);
			truck_number = new DbColRefDomain(typeName, _prefix, "TRUCK_NUMBER", -1);
			type = new DbColRefDomain(typeName, _prefix, "TYPE", -1);
			// Two-argument overload, like CREATE_SOURCE.
			update_source = new DbColRefDomain(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRefDomain(typeName, _prefix, "VERSION", -1);
			water_mass = new DbColRefDomain(typeName, _prefix, "WATER_MASS", -1);
			water_vol = new DbColRefDomain(typeName, _prefix, "WATER_VOL", -1);
			xfer_item_id = new DbColRefDomain(typeName, _prefix, "XFER_ITEM_ID", -1);
			xfer_name = new DbColRefDomain(typeName, _prefix, "XFER_NAME", -1);

			// Registration is one explicit call per field, made in creation order. A new column
			// field needs a matching call here as well as a creation line above.
			_AddColumnToHash(alt_ticket_no);
			_AddColumnToHash(bsw_mass_frac);
			_AddColumnToHash(bsw_vol_frac);
			_AddColumnToHash(chlorides);
			_AddColumnToHash(close_amb_temp);
			_AddColumnToHash(close_emul_frac);
			_AddColumnToHash(close_f_liq_vol);
			_AddColumnToHash(close_liq_vol);
			_AddColumnToHash(close_lvl);
			_AddColumnToHash(close_lvl_fr_d);
			_AddColumnToHash(close_lvl_frac);
			_AddColumnToHash(close_lvl_ft);
			_AddColumnToHash(close_lvl_in);
			_AddColumnToHash(close_oil_vol);
			_AddColumnToHash(close_press);
			_AddColumnToHash(close_press_cf);
			_AddColumnToHash(close_rf_c_vol);
			_AddColumnToHash(close_sh_tmp_cf);
			_AddColumnToHash(close_temp);
			_AddColumnToHash(close_temp_cf);
			_AddColumnToHash(close_wat_vol);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(density);
			_AddColumnToHash(disp_type);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_group_id);
			_AddColumnToHash(event_type);
			_AddColumnToHash(flw_density);
			_AddColumnToHash(flw_liq_vol);
			_AddColumnToHash(gather_item_id);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(liq_mass);
			_AddColumnToHash(liq_vol);
			_AddColumnToHash(mtr_factor);
			_AddColumnToHash(oil_mass);
			_AddColumnToHash(oil_vol);
			_AddColumnToHash(open_amb_temp);
			_AddColumnToHash(open_emul_frac);
			_AddColumnToHash(open_f_liq_vol);
			_AddColumnToHash(open_liq_vol);
			_AddColumnToHash(open_lvl);
			_AddColumnToHash(open_lvl_fr_d);
			_AddColumnToHash(open_lvl_frac);
			_AddColumnToHash(open_lvl_ft);
			_AddColumnToHash(open_lvl_in);
			_AddColumnToHash(open_oil_vol);
			_AddColumnToHash(open_press);
			_AddColumnToHash(open_press_cf);
			_AddColumnToHash(open_rf_c_vol);
			_AddColumnToHash(open_sh_tmp_cf);
			_AddColumnToHash(open_temp);
			_AddColumnToHash(open_temp_cf);
			_AddColumnToHash(open_wat_vol);
			_AddColumnToHash(ovrd_ticket_vol);
			_AddColumnToHash(period);
			_AddColumnToHash(press);
			_AddColumnToHash(press_corr_fact);
			_AddColumnToHash(product);
			_AddColumnToHash(rec_type);
			_AddColumnToHash(remarks);
			_AddColumnToHash(reset_liq_vol);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(sand);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(sulphur_frac);
			_AddColumnToHash(temp);
			_AddColumnToHash(temp_corr_fact);
			_AddColumnToHash(temp_line);
			_AddColumnToHash(ticket_egy);
			_AddColumnToHash(ticket_mass);
			_AddColumnToHash(ticket_no);
			_AddColumnToHash(ticket_vol);
			_AddColumnToHash(transp_item_id);
			_AddColumnToHash(transp_name);
			_AddColumnToHash(truck_number);
			_AddColumnToHash(type);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			_AddColumnToHash(water_mass);
			_AddColumnToHash(water_vol);
			_AddColumnToHash(xfer_item_id);
			_AddColumnToHash(xfer_name);
			
			// Binding to a DataTable happens last, after every column has been registered. When dt
			// is null, this step is skipped.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		} // end of _Initialize
	} // end of PurchaserStatementColRef
} // end of Velroren.AvocetVM.Data.ColRef
