/*
 * Builds the column references for tag-map rows, thirty-four DbColRef fields named from a prefix
 * plus an optional qualifier. Two constructors supply defaults and delegate to the four-argument
 * one: one passes a null table, the other passes the qualifier "TAG_MAP_". The four-argument
 * constructor computes _prefix, creates every field, passes each one to _AddColumnToHash, and
 * calls _SetColumnReferences only when a table is given. Most field names mirror their column
 * names; use_server_aggr does not.
 */
using System.Data;
using Velroren.AvocetVM.Data;
namespace Velroren.AvocetVM.Data.ColRef
{
	public class TagMapColRef : DbColRefContainer
	{
		#region Fields (35) 

		public DbColRef access;
		public DbColRef create_source;
		public DbColRef data_type;
		public DbColRef db_id;
		public DbColRef def_key_prop1;
		public DbColRef def_key_prop2;
		public DbColRef def_key_prop3;
		public DbColRef def_key_val1;
		public DbColRef def_key_val2;
		public DbColRef def_key_val3;
		public DbColRef description;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef instr_name;
		public DbColRef instr_type;
		public DbColRef interval;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef name;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef tag_id;
		public DbColRef tag_map_type;
		public DbColRef target_id;
		public DbColRef time_offset;
		public DbColRef trans_property;
		public DbColRef trans_type;
		public DbColRef uom;
		public DbColRef update_source;
		public DbColRef use_server_aggr;
		public DbColRef version;
		/// <summary>
		/// Holds the prefix and, when qualified, the qualifier; every column name starts with it.
		/// </summary>
		private string _prefix;
		#endregion Fields 

		#region Constructors (3) 

		/// <summary>
		/// The caller supplies the qualifier, and the null table means the columns are created but
		/// not bound.
		/// </summary>
		public TagMapColRef(bool isQualified, string qualifier, string prefix) : this(null, isQualified, qualifier, prefix)
		{
		}
		/// <summary>
		/// Uses "TAG_MAP_" as the qualifier, which only reaches the names when isQualified is true.
		/// </summary>
		public TagMapColRef(DataTable dt, bool isQualified, string prefix) : this(dt, isQualified, "TAG_MAP_", prefix)
		{
		}
		/// <summary>
		/// All construction paths end here, so changes to naming or registration belong in this
		/// constructor.
		/// </summary>
		public TagMapColRef(DataTable dt, bool isQualified, string qualifier, string prefix)  : base()
		{
			_PreConstruct();
			// A null prefix or qualifier counts as empty. For example, prefix "T_" with qualifier
			// "TAG_MAP_" gives "T_TAG_MAP_TAG_ID" when qualified, and "T_TAG_ID" when not.
			if (isQualified)
				_prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
			else
				_prefix = (prefix ?? string.Empty);

			access = new DbColRef(_prefix + "ACCESS", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			data_type = new DbColRef(_prefix + "DATA_TYPE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			// The three key properties and their three values are separate numbered columns, each
			// with its own field.
			def_key_prop1 = new DbColRef(_prefix + "DEF_KEY_PROP1", -1);
			def_key_prop2 = new DbColRef(_prefix + "DEF_KEY_PROP2", -1);
			def_key_prop3 = new DbColRef(_prefix + "DEF_KEY_PROP3", -1);
			def_key_val1 = new DbColRef(_prefix + "DEF_KEY_VAL1", -1);
			def_key_val2 = new DbColRef(_prefix + "DEF_KEY_VAL2", -1);
			def_key_val3 = new DbColRef(_prefix + "DEF_KEY_VAL3", -1);
			description = new DbColRef(_prefix + "DESCRIPTION", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			instr_name = new DbColRef(_prefix + "INSTR_NAME", -1);
			instr_type = new DbColRef(_prefix + "INSTR_TYPE", -1);
			interval = new DbColRef(_prefix + "INTERVAL", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			name = new DbColRef(_prefix + "NAME", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			tag_id = new DbColRef(_prefix + "TAG_ID", -1);
			tag_map_type = new DbColRef(_prefix + "TAG_MAP_TYPE", -1);
			target_id = new DbColRef(_prefix + "TARGET_ID", -1);
			time_offset = new DbColRef(_prefix + "TIME_OFFSET", -1);
			trans_property =  new DbColRef(_prefix + "TRANS_PROPERTY", -1);
			trans_type = new DbColRef(_prefix + "TRANS_TYPE", -1);
			uom = new DbColRef(_prefix + "UOM", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			// The field is named use_server_aggr, but the column it refers to is "USE_SRV_AGGR". A
			// lookup by field name would not find it.
			use_server_aggr = new DbColRef(_prefix + "USE_SRV_AGGR", -1);
			version = new DbColRef(_prefix + "VERSION", -1);

			// Every field is registered in declaration order; leaving one out would hide that
			// column from the container.
			_AddColumnToHash(access);
			_AddColumnToHash(create_source);
			_AddColumnToHash(data_type);
			_AddColumnToHash(db_id);
			_AddColumnToHash(def_key_prop1);
			_AddColumnToHash(def_key_prop2);
			_AddColumnToHash(def_key_prop3);
			_AddColumnToHash(def_key_val1);
			_AddColumnToHash(def_key_val2);
			_AddColumnToHash(def_key_val3);
			_AddColumnToHash(description);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(instr_name);
			_AddColumnToHash(instr_type);
			_AddColumnToHash(interval);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(name);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(tag_id);
			_AddColumnToHash(tag_map_type);
			_AddColumnToHash(target_id);
			_AddColumnToHash(time_offset);
			_AddColumnToHash(trans_property);
			_AddColumnToHash(trans_type);
			_AddColumnToHash(uom);
			_AddColumnToHash(update_source);
			_AddColumnToHash(use_server_aggr);
			_AddColumnToHash(version);

			// Binding is skipped when no table was passed.
			if (dt != null) _SetColumnReferences(dt);
		}

		#endregion Constructors 
	}
}
