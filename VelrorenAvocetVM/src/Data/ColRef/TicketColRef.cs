/*
 * Describes the columns of a ticket row as DbColRefDomain references, each built from a type name,
 * a shared prefix and a column name, then registered with the base container and optionally bound
 * to a DataTable. Every constructor except the parameterless one, and both Initialize methods,
 * funnel into _Initialize. They differ only in the table, qualifier, prefix and type name they
 * pass. The parameterless constructor builds nothing, so all column fields stay null until an
 * Initialize method runs. Inside _Initialize the order is fixed: _PreConstruct, prefix
 * composition, creation of every column, registration of every column, then the optional table
 * step.
 */
using System.Data;

using Velroren.AvocetVM.Balancing;

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// This class is generated; avoid manual changes
	/// </summary>
	public class TicketColRef : DbColRefContainer
	{
		/// <summary>
		/// One public field per ticket column. Each is null until _Initialize runs, and each run
		/// replaces it with a new reference.
		/// </summary>
		public DbColRefDomain						alt_ticket_no;
		public DbColRefDomain						bsw_mass_frac;
		public DbColRefDomain						bsw_vol_frac;
		public DbColRefDomain						calc_ticket_vol;
		public DbColRefDomain						chlorides;
		public DbColRefDomain						close_amb_temp;
		public DbColRefDomain						close_emul_frac;
		public DbColRefDomain						close_f_liq_vol;
		public DbColRefDomain						close_liq_vol;
		public DbColRefDomain						close_liq_mass;
		public DbColRefDomain						close_lvl;
		public DbColRefDomain						close_lvl_fr_d;
		public DbColRefDomain						close_lvl_frac;
		public DbColRefDomain						close_lvl_ft;
		public DbColRefDomain						close_lvl_in;
		public DbColRefDomain						close_lvl_pct;
		public DbColRefDomain						close_oil_vol;
		public DbColRefDomain						close_press;
		public DbColRefDomain						close_press_cf;
		public DbColRefDomain						close_rf_c_vol;
		public DbColRefDomain						close_sh_tmp_cf;
		public DbColRefDomain						close_temp;
		public DbColRefDomain						close_temp_cf;
		public DbColRefDomain						close_wat_vol;
		public DbColRefDomain						create_source;
		public DbColRefDomain						db_id;
		public DbColRefDomain						density;
		public DbColRefDomain						disp_type;
		public DbColRefDomain						end_datetime;
		public DbColRefDomain						event_group_id;
		public DbColRefDomain						event_type;
		public DbColRefDomain						flw_density;
		public DbColRefDomain						flw_liq_vol;
		public DbColRefDomain						gather_item_id;
		public DbColRefDomain						item_id;
		public DbColRefDomain						last_updt_date;
		public DbColRefDomain						last_updt_user;
		public DbColRefDomain						liq_mass;
		public DbColRefDomain						liq_vol;
		public DbColRefDomain						mtr_factor;
		public DbColRefDomain						obs_temp;
		public DbColRefDomain						oil_mass;
		public DbColRefDomain						oil_vol;
		public DbColRefDomain						open_amb_temp;
		public DbColRefDomain						open_emul_frac;
		public DbColRefDomain						open_f_liq_vol;
		public DbColRefDomain						open_liq_vol;
		public DbColRefDomain						open_liq_mass;
		public DbColRefDomain						open_lvl;
		public DbColRefDomain						open_lvl_fr_d;
		public DbColRefDomain						open_lvl_frac;
		public DbColRefDomain						open_lvl_ft;
		public DbColRefDomain						open_lvl_in;
		public DbColRefDomain						open_lvl_pct;
		public DbColRefDomain						open_oil_vol;
		public DbColRefDomain						open_press;
		public DbColRefDomain						open_press_cf;
		public DbColRefDomain						open_rf_c_vol;
		public DbColRefDomain						open_sh_tmp_cf;
		public DbColRefDomain						open_temp;
		public DbColRefDomain						open_temp_cf;
		public DbColRefDomain						open_wat_vol;
		public DbColRefDomain						ovrd_ticket_vol;
		public DbColRefDomain						period;
		public DbColRefDomain						press;
		public DbColRefDomain						press_corr_fact;
		public DbColRefDomain						product;
		public DbColRefDomain						purchaser_vol;
		public DbColRefDomain						rec_type;
		public DbColRefDomain						remarks;
		public DbColRefDomain						reset_liq_vol;
		public DbColRefDomain						row_id;
		public DbColRefDomain						row_status;
		public DbColRefDomain						sand;
		public DbColRefDomain						sand_vol_frac;
		public DbColRefDomain						src_item_id;
		public DbColRefDomain						start_datetime;
		public DbColRefDomain						sulphur_frac;
		public DbColRefDomain						temp;
		public DbColRefDomain						temp_corr_fact;
		public DbColRefDomain						temp_line;
		public DbColRefDomain						ticket_egy;
		public DbColRefDomain						ticket_mass;
		public DbColRefDomain						ticket_no;
		public DbColRefDomain						ticket_vol;
		public DbColRefDomain						transp_item_id;
		public DbColRefDomain						transp_name;
		public DbColRefDomain						truck_number;
		public DbColRefDomain						type;
		public DbColRefDomain						update_source;
		public DbColRefDomain						use_purch_vol;
		public DbColRefDomain						version;
		public DbColRefDomain						water_mass;
		public DbColRefDomain						water_vol;
		public DbColRefDomain						xfer_item_id;
		public DbColRefDomain						xfer_name;
		public DbColRefDomain						sales_product;
		public DbColRefDomain						sales_product_des;

        /// <summary>
        /// The composed prefix, made of the caller's prefix followed by the qualifier when
        /// qualified. It is prepended to, or passed along with, every column name and is rewritten
        /// on each _Initialize call.
        /// </summary>
        private string _prefix;

        /// <summary>
        /// The type name that the constructors and the three-parameter Initialize pass into
        /// _Initialize. Only the overriding Initialize lets a caller supply a different one.
        /// </summary>
        private const string _typeName = "TICKET";

		/// <summary>
		/// Leaves every column field null, so a caller using this constructor must call an
		/// Initialize method before touching any column. The base() call is explicit here; the
		/// table constructors call the same base constructor implicitly.
		/// </summary>
		public TicketColRef() : base()
		{
		}

        /// <summary>
        /// With no table, the columns are named and registered and the table step is skipped. The
        /// qualifier is fixed at "TICKET_", so a qualified name is the prefix, then "TICKET_", then
        /// the column name.
        /// </summary>
        public TicketColRef(bool isQualified, string prefix) : base()
        {
            _Initialize(
                null,
                isQualified,
                "TICKET_",
                prefix,
                _typeName);
        }

        /// <summary>
        /// The qualifier is passed through unchanged, so the caller must include any separator. For
        /// example, qualifier "T_" with prefix "A_" gives the composed prefix "A_T_". Unlike the
        /// four-argument table constructor, no underscore is added here.
        /// </summary>
        public TicketColRef(bool isQualified, string qualifier, string prefix)
            : base()
        {
            _Initialize(
                null, 
                isQualified, 
                qualifier, 
                prefix, 
                _typeName);
        }

        /// <summary>
        /// Defaults to a qualified name with no caller prefix, so new TicketColRef(table) composes
        /// the prefix "TICKET_" and then runs the table step if the table is not null.
        /// </summary>
        public TicketColRef(DataTable table, bool isQualified = true, string prefix = "")
        {
            // Passing the table here means _SetColumnReferences runs at the very end of
            // construction when the table is non-null.
            _Initialize(
                table,
                isQualified,
                "TICKET_",
                prefix,
                _typeName);
        }

        /// <summary>
        /// Appends the underscore itself, so qualifier "T" becomes "T_". A null qualifier becomes
        /// "_", because string concatenation treats null as empty.
        /// </summary>
        public TicketColRef(DataTable table, bool isQualified, string qualifier, string prefix)
        {
            _Initialize(
                table,
                isQualified,
                qualifier + "_",
                prefix,
                _typeName);
        }

        /// <summary>
        /// Re-runs the full setup on an existing instance with the fixed "TICKET_" qualifier and
        /// the "TICKET" type name, replacing every column field with a new reference. Called with
        /// all defaults, it gives a qualified setup with no caller prefix and no table.
        /// </summary>
        public void Initialize(
            DataTable table = null,
			bool isQualified = true,
			string prefix = ""
            )
        {
            _Initialize(
                table,
                isQualified,
                "TICKET_",
                prefix,
                _typeName);
        }

        /// <summary>
        /// Overrides the base hook and forwards every argument unchanged, including typeName, so
        /// columns can be built under a type name other than "TICKET". The qualifier is used
        /// exactly as given, with no separator added.
        /// </summary>
        public override void Initialize(
            DataTable table,
            bool isQualified,
            string qualifier,
            string prefix,
            string typeName)
        {
            _Initialize(
                table,
                isQualified,
                qualifier,
                prefix,
                typeName);
        }

        /// <summary>
        /// Builds all column references in a fixed order. Its callers differ only in the arguments
        /// they pass, and the qualifier must already carry its separator when it arrives here.
        /// </summary>
        private void _Initialize(
            DataTable dt,
            bool isQualified,
            string qualifier,
            string prefix,
            string typeName)
		{
			// Runs before anything is built, so whatever it does comes before both column creation
			// and registration.
			_PreConstruct();

			// The prefix comes first and the qualifier second, and a null for either counts as
			// empty. For example, prefix "SRC_" and qualifier "TICKET_" give "SRC_TICKET_". When
			// not qualified, the qualifier is ignored, so "SRC_" stays "SRC_" and a null prefix
			// gives an empty one.
			if (isQualified)
			{
				this._prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
			}
			else
			{
				this._prefix = prefix ?? string.Empty;
			}

			// Most columns use the four-argument form, which passes the type name, the composed
			// prefix and the bare column name separately rather than as one joined string.
			alt_ticket_no = new DbColRefDomain(typeName, this._prefix, "ALT_TICKET_NO", -1);
			bsw_mass_frac = new DbColRefDomain(typeName, this._prefix, "BSW_MASS_FRAC", -1);
			bsw_vol_frac = new DbColRefDomain(typeName, this._prefix, "BSW_VOL_FRAC", -1);
			calc_ticket_vol = new DbColRefDomain(typeName, this._prefix, "CALC_TICKET_VOL", -1);
			chlorides = new DbColRefDomain(typeName, this._prefix, "CHLORIDES", -1);
			// This column uses the two-argument form, which passes only the joined name (for
			// example "TICKET_CLOSE_AMB_TEMP") and no type name. Eight columns in all are built
			// this way: the close and open ambient temperature, rf_c_vol and sh_tmp_cf columns,
			// plus create_source and update_source.
			close_amb_temp = new DbColRefDomain(this._prefix + "CLOSE_AMB_TEMP", -1);
			close_emul_frac = new DbColRefDomain(typeName, this._prefix, "CLOSE_EMUL_FRAC", -1);
			close_f_liq_vol = new DbColRefDomain(typeName, this._prefix, "CLOSE_F_LIQ_VOL", -1);
			close_liq_vol = new DbColRefDomain(typeName, this._prefix, "CLOSE_LIQ_VOL", -1);
			close_liq_mass = new DbColRefDomain(typeName, this._prefix, "CLOSE_LIQ_MASS", -1);
			close_lvl = new DbColRefDomain(typeName, this._prefix, "CLOSE_LVL", -1);
			close_lvl_fr_d = new DbColRefDomain(typeName, this._prefix, "CLOSE_LVL_FR_D", -1);
			close_lvl_frac = new DbColRefDomain(typeName, this._prefix, "CLOSE_LVL_FRAC", -1);
			close_lvl_ft = new DbColRefDomain(typeName, this._prefix, "CLOSE_LVL_FT", -1);
			close_lvl_in = new DbColRefDomain(typeName, this._prefix, "CLOSE_LVL_IN", -1);
			close_lvl_pct = new DbColRefDomain(typeName, this._prefix, "CLOSE_LVL_PCT", -1);
			close_oil_vol = new DbColRefDomain(typeName, this._prefix, "CLOSE_OIL_VOL", -1);
			close_press = new DbColRefDomain(typeName, this._prefix, "CLOSE_PRESS", -1);
			close_press_cf = new DbColRefDomain(typeName, this._prefix, "CLOSE_PRESS_CF", -1);
			// Two-argument form again, so no type name reaches this reference or the next one.
			close_rf_c_vol = new DbColRefDomain(this._prefix + "CLOSE_RF_C_VOL", -1);
			close_sh_tmp_cf = new DbColRefDomain(this._prefix + "CLOSE_SH_TMP_CF", -1);
			close_temp = new DbColRefDomain(typeName, this._prefix, "CLOSE_TEMP", -1);
			close_temp_cf = new DbColRefDomain(typeName, this._prefix, "CLOSE_TEMP_CF", -1);
			close_wat_vol = new DbColRefDomain(typeName, this._prefix, "CLOSE_WAT_VOL", -1);
			// Two-argument form; with the prefix "TICKET_", the single name passed is
			// "TICKET_CREATE_SOURCE".
			create_source = new DbColRefDomain(this._prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRefDomain(typeName, this._prefix, "DB_ID", -1);
			density = new DbColRefDomain(typeName, this._prefix, "DENSITY", -1);
			disp_type = new DbColRefDomain(typeName, this._prefix, "DISP_TYPE", -1);
			end_datetime = new DbColRefDomain(typeName, this._prefix, "END_DATETIME", -1);
			event_group_id = new DbColRefDomain(typeName, this._prefix, "EVENT_GROUP_ID", -1);
			event_type = new DbColRefDomain(typeName, this._prefix, "EVENT_TYPE", -1);
			flw_density = new DbColRefDomain(typeName, this._prefix, "FLW_DENSITY", -1);
			flw_liq_vol = new DbColRefDomain(typeName, this._prefix, "FLW_LIQ_VOL", -1);
			gather_item_id = new DbColRefDomain(typeName, this._prefix, "GATHER_ITEM_ID", -1);
			item_id = new DbColRefDomain(typeName, this._prefix, "ITEM_ID", -1);
			last_updt_date = new DbColRefDomain(typeName, this._prefix, "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRefDomain(typeName, this._prefix, "LAST_UPDT_USER", -1);
			liq_mass = new DbColRefDomain(typeName, this._prefix, "LIQ_MASS", -1);
			liq_vol = new DbColRefDomain(typeName, this._prefix, "LIQ_VOL", -1);
			mtr_factor = new DbColRefDomain(typeName, this._prefix, "MTR_FACTOR", -1);
			obs_temp = new DbColRefDomain(typeName, this._prefix, "OBS_TEMP", -1);
			oil_mass = new DbColRefDomain(typeName, this._prefix, "OIL_MASS", -1);
			oil_vol = new DbColRefDomain(typeName, this._prefix, "OIL_VOL", -1);
			// Two-argument form, mirroring close_amb_temp.
			open_amb_temp = new DbColRefDomain(this._prefix + "OPEN_AMB_TEMP", -1);
			open_emul_frac = new DbColRefDomain(typeName, this._prefix, "OPEN_EMUL_FRAC", -1);
			open_f_liq_vol = new DbColRefDomain(typeName, this._prefix, "OPEN_F_LIQ_VOL", -1);
			open_liq_vol = new DbColRefDomain(typeName, this._prefix, "OPEN_LIQ_VOL", -1);
			open_liq_mass = new DbColRefDomain(typeName, this._prefix, "OPEN_LIQ_MASS", -1);
			open_lvl = new DbColRefDomain(typeName, this._prefix, "OPEN_LVL", -1);
			open_lvl_fr_d = new DbColRefDomain(typeName, this._prefix, "OPEN_LVL_FR_D", -1);
			open_lvl_frac = new DbColRefDomain(typeName, this._prefix, "OPEN_LVL_FRAC", -1);
			open_lvl_ft = new DbColRefDomain(typeName, this._prefix, "OPEN_LVL_FT", -1);
			open_lvl_in = new DbColRefDomain(typeName, this._prefix, "OPEN_LVL_IN", -1);
			open_lvl_pct = new DbColRefDomain(typeName, this._prefix, "OPEN_LVL_PCT", -1);
			open_oil_vol = new DbColRefDomain(typeName, this._prefix, "OPEN_OIL_VOL", -1);
			open_press = new DbColRefDomain(typeName, this._prefix, "OPEN_PRESS", -1);
			open_press_cf = new DbColRefDomain(typeName, this._prefix, "OPEN_PRESS_CF", -1);
			// Two-argument form, mirroring close_rf_c_vol and close_sh_tmp_cf.
			open_rf_c_vol = new DbColRefDomain(this._prefix + "OPEN_RF_C_VOL", -1);
			open_sh_tmp_cf = new DbColRefDomain(this._prefix + "OPEN_SH_TMP_CF", -1);
			open_temp = new DbColRefDomain(typeName, this._prefix, "OPEN_TEMP", -1);
			open_temp_cf = new DbColRefDomain(typeName, this._prefix, "OPEN_TEMP_CF", -1);
			open_wat_vol = new DbColRefDomain(typeName, this._prefix, "OPEN_WAT_VOL", -1);
			ovrd_ticket_vol = new DbColRefDomain(typeName, this._prefix, "OVRD_TICKET_VOL", -1);
			period = new DbColRefDomain(typeName, this._prefix, "PERIOD", -1);
			press = new DbColRefDomain(typeName, this._prefix, "PRESS", -1);
			press_corr_fact = new DbColRefDomain(typeName, this._prefix, "PRESS_CORR_FACT", -1);
			product = new DbColRefDomain(typeName, this._prefix, "PRODUCT", -1);
			purchaser_vol = new DbColRefDomain(typeName, this._prefix, "PURCHASER_VOL", -1);
			rec_type = new DbColRefDomain(typeName, this._prefix, "REC_TYPE", -1);
			remarks = new DbColRefDomain(typeName, this._prefix, "REMARKS", -1);
			reset_liq_vol = new DbColRefDomain(typeName, this._prefix, "RESET_LIQ_VOL", -1);
			row_id = new DbColRefDomain(typeName, this._prefix, "ROW_ID", -1);
			row_status = new DbColRefDomain(typeName, this._prefix, "ROW_STATUS", -1);
			sand = new DbColRefDomain(typeName, this._prefix, "SAND", -1);
			sand_vol_frac = new DbColRefDomain(typeName, this._prefix, "SAND_VOL_FRAC", -1);
			src_item_id = new DbColRefDomain(typeName, this._prefix, "SRC_ITEM_ID", -1);
			start_datetime = new DbColRefDomain(typeName, this._prefix, "START_DATETIME", -1);
			sulphur_frac = new DbColRefDomain(typeName, this._prefix, "SULPHUR_FRAC", -1);
			temp = new DbColRefDomain(typeName, this._prefix, "TEMP", -1);
			temp_corr_fact = new DbColRefDomain(typeName, this._prefix, "TEMP_CORR_FACT", -1);
			temp_line = new DbColRefDomain(typeName, this._prefix, "TEMP_LINE", -1);
			ticket_egy = new DbColRefDomain(typeName, this._prefix, "TICKET_EGY", -1);
			ticket_mass = new DbColRefDomain(typeName, this._prefix, "TICKET_MASS", -1);
			ticket_no = new DbColRefDomain(typeName, this._prefix, "TICKET_NO", -1);
			ticket_vol = new DbColRefDomain(typeName, this._prefix, "TICKET_VOL", -1);
			transp_item_id = new DbColRefDomain(typeName, this._prefix, "TRANSP_ITEM_ID", -1);
			transp_name = new DbColRefDomain(typeName, this._prefix, "TRANSP_NAME", -1);
			truck_number = new DbColRefDomain(typeName, this._prefix, "TRUCK_NUMBER", -1);
			type = new DbColRefDomain(typeName, this._prefix, "TYPE", -1);
			// Two-argument form, like create_source.
			update_source = new DbColRefDomain(this._prefix + "UPDATE_SOURCE", -1);
			use_purch_vol = new DbColRefDomain(typeName, this._prefix, "USE_PURCH_VOL", -1);
			version = new DbColRefDomain(typeName, this._prefix, "VERSION", -1);
			water_mass = new DbColRefDomain(typeName, this._prefix, "WATER_MASS", -1);
			water_vol = new DbColRefDomain(typeName, this._prefix, "WATER_VOL", -1);
			xfer_item_id = new DbColRefDomain(typeName, this._prefix, "XFER_ITEM_ID", -1);
			xfer_name = new DbColRefDomain(typeName, this._prefix, "XFER_NAME", -1);
			// The column name here is whatever PropertyNameMappingUtils.GetMappedPropertyName
			// returns for "SALES_PRODUCT", not the literal itself. The mapping, not this class,
			// decides the name this reference carries.
			sales_product = new DbColRefDomain(typeName, this._prefix, PropertyNameMappingUtils.GetMappedPropertyName("SALES_PRODUCT"), -1);
			// Looks up "SALES_PROD_DES", a key that differs from the field name sales_product_des.
			// Changing either the key or the mapping changes the name this reference carries.
			sales_product_des = new DbColRefDomain(typeName, this._prefix, PropertyNameMappingUtils.GetMappedPropertyName("SALES_PROD_DES"), -1);

			// Registration begins only after every field has been assigned, so each call receives
			// a constructed reference rather than null. The order below follows the field
			// declarations.
			_AddColumnToHash(alt_ticket_no);
			_AddColumnToHash(bsw_mass_frac);
			_AddColumnToHash(bsw_vol_frac);
			_AddColumnToHash(calc_ticket_vol);
			_AddColumnToHash(chlorides);
			_AddColumnToHash(close_amb_temp);
			_AddColumnToHash(close_emul_frac);
			_AddColumnToHash(close_f_liq_vol);
			_AddColumnToHash(close_liq_vol);
			_AddColumnToHash(close_liq_mass);
			_AddColumnToHash(close_lvl);
			_AddColumnToHash(close_lvl_fr_d);
			_AddColumnToHash(close_lvl_frac);
			_AddColumnToHash(close_lvl_ft);
			_AddColumnToHash(close_lvl_in);
			_AddColumnToHash(close_lvl_pct);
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
			_AddColumnToHash(obs_temp);
			_AddColumnToHash(oil_mass);
			_AddColumnToHash(oil_vol);
			_AddColumnToHash(open_amb_temp);
			_AddColumnToHash(open_emul_frac);
			_AddColumnToHash(open_f_liq_vol);
			_AddColumnToHash(open_liq_vol);
			_AddColumnToHash(open_liq_mass);
			_AddColumnToHash(open_lvl);
			_AddColumnToHash(open_lvl_fr_d);
			_AddColumnToHash(open_lvl_frac);
			_AddColumnToHash(open_lvl_ft);
			_AddColumnToHash(open_lvl_in);
			_AddColumnToHash(open_lvl_pct);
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
			_AddColumnToHash(purchaser_vol);
			_AddColumnToHash(rec_type);
			_AddColumnToHash(remarks);
			_AddColumnToHash(reset_liq_vol);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(sand);
			_AddColumnToHash(sand_vol_frac);
			_AddColumnToHash(src_item_id);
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
			_AddColumnToHash(use_purch_vol);
			_AddColumnToHash(version);
			_AddColumnToHash(water_mass);
			_AddColumnToHash(water_vol);
			_AddColumnToHash(xfer_item_id);
			_AddColumnToHash(xfer_name);
			// The two mapped columns are registered like the rest, under whatever names the
			// mapping produced.
			_AddColumnToHash(sales_product);
            _AddColumnToHash(sales_product_des);

			// The table step runs last and only for a non-null table. The constructors without a
			// table, and Initialize with its default, skip it entirely.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}


	}
}
