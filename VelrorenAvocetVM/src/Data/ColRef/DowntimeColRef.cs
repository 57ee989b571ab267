// ReSharper disable All

namespace Velroren.AvocetVM.Data.ColRef
{
	using System.Data;

	/// <summary>
	/// Builds named column references for a downtime record, with the type text in the default
	/// qualifier replaceable per instance. All constructors and Initialize pass their arguments to
	/// _Initialize. _Initialize sets _prefix, creates and registers each public field, and binds to
	/// a table only when one is given. Constructors without an explicit qualifier build it from
	/// _typeName plus "_", so _typeName must be set before _Initialize runs.
	/// </summary>
	public class DowntimeColRef : DbColRefContainer
	{
		/// <summary>
		/// Marked readonly, so only a constructor can replace it; the Initialize override cannot
		/// change it and also ignores its own typeName argument.
		/// </summary>
		private readonly string _typeName = "DOWNTIME";

		/// <summary>
		/// Creates no columns, so Initialize must be called before any field is read.
		/// </summary>
		public DowntimeColRef() { }
		public DowntimeColRef(bool isQualified, string prefix)
		{
			_Initialize(null, isQualified, _typeName + "_", prefix);
		}
		/// <summary>
		/// Sets _typeName before building the qualifier: typeName "OUTAGE" with prefix "X." and
		/// isQualified gives names like "X.OUTAGE_DURATION". A null typeName yields qualifier "_",
		/// because concatenating null adds nothing.
		/// </summary>
		public DowntimeColRef(string typeName, bool isQualified, string prefix)
		{
			_typeName = typeName;
			_Initialize(null, isQualified, _typeName + "_", prefix);
		}
		/// <summary>
		/// An explicit qualifier bypasses _typeName entirely and is used exactly as given, with no
		/// underscore added.
		/// </summary>
		public DowntimeColRef(bool isQualified, string qualifier, string prefix)
		{
			_Initialize(null, isQualified, qualifier, prefix);
		}
		public DowntimeColRef(DataTable table, bool isQualified, string prefix)
		{
			_Initialize(table, isQualified, _typeName + "_", prefix);
		}
		public DowntimeColRef(DataTable table, bool isQualified, string qualifier, string prefix)
		{
			_Initialize(table, isQualified, qualifier, prefix);
		}
		/// <summary>
		/// Reruns _PreConstruct and replaces every field with a new object; the qualifier must
		/// already contain any type text.
		/// </summary>
		public override void Initialize(DataTable table, bool isQualified, string qualifier, string prefix, string typeName)
		{
			_Initialize(table, isQualified, qualifier, prefix);
		}
		private void _Initialize(DataTable dt, bool isQualified, string qualifier, string prefix)
		{
			_PreConstruct();
			// When qualified, the name start is the prefix followed by the qualifier, with nulls
			// counted as empty. When unqualified, only the prefix is used, so the type text drops
			// out of every name.
			if (isQualified)
			{
				_prefix = (prefix    ?? string.Empty) + (qualifier    ?? string.Empty);
			}
			else
			{
				_prefix =  prefix    ?? string.Empty;
			}
			// Each name is _prefix plus fixed column text, and each ref is built with -1 as its
			// second argument.
			affect_gas = new DbColRef(_prefix + "AFFECT_GAS", -1);
			affect_oil = new DbColRef(_prefix + "AFFECT_OIL", -1);
			affect_water = new DbColRef(_prefix + "AFFECT_WATER", -1);
			comment = new DbColRef(_prefix + "COMMENT", -1);
			comment_1 = new DbColRef(_prefix + "COMMENT_1", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			downtime_type = new DbColRef(_prefix + "DOWNTIME_TYPE", -1);
			duration = new DbColRef(_prefix + "DURATION", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			equip_ref = new DbColRef(_prefix + "EQUIP_REF", -1);
			event_group_id = new DbColRef(_prefix + "EVENT_GROUP_ID", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			link_direction = new DbColRef(_prefix + "LINK_DIRECTION", -1);
			open_ended = new DbColRef(_prefix + "OPEN_ENDED", -1);
			p_comment = new DbColRef(_prefix + "P_COMMENT", -1);
			p_downtime_type = new DbColRef(_prefix + "P_DOWNTIME_TYPE", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			// Each field constructed above must be registered here; registration follows creation
			// so that the current objects are the ones added.
			_AddColumnToHash(affect_gas);
			_AddColumnToHash(affect_oil);
			_AddColumnToHash(affect_water);
			_AddColumnToHash(comment);
			_AddColumnToHash(comment_1);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(downtime_type);
			_AddColumnToHash(duration);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(equip_ref);
			_AddColumnToHash(event_group_id);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(link_direction);
			_AddColumnToHash(open_ended);
			_AddColumnToHash(p_comment);
			_AddColumnToHash(p_downtime_type);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}
		/// <summary>
		/// Public handles assigned only in _Initialize; on the parameterless path they stay null
		/// until Initialize runs.
		/// </summary>
		public DbColRef affect_gas;
		public DbColRef affect_oil;
		public DbColRef affect_water;
		public DbColRef comment;
		public DbColRef comment_1;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef downtime_type;
		public DbColRef duration;
		public DbColRef end_datetime;
		public DbColRef equip_ref;
		public DbColRef event_group_id;
		public DbColRef event_type;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef link_direction;
		public DbColRef open_ended;
		public DbColRef p_comment;
		public DbColRef p_downtime_type;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef update_source;
		public DbColRef version;

		private string _prefix;
	}
}
