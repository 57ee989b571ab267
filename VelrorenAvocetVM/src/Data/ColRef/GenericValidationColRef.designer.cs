namespace Velroren.AvocetVM.Data.ColRef
{
	public class GenericValidationColRef : DbColRefContainer
	{
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef level;
		public DbColRef period;
		public DbColRef property_name;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef type_name;
		public DbColRef unique_id;
		public DbColRef update_source;
		public DbColRef version;

		private string _prefix;

		public GenericValidationColRef(bool isQualified, string typeName, string prefix) : this(null, isQualified, typeName, prefix) { }
		public GenericValidationColRef(System.Data.DataTable dt, bool isQualified, string typeName, string prefix)
		{
			_PreConstruct();

			if (isQualified)
			{
				if (string.IsNullOrEmpty(typeName))
				{
					throw new System.ArgumentOutOfRangeException("typeName", "typeName must be specified if the ColRef is created as qualified.");
				}
				_prefix = (prefix ?? string.Empty) + typeName + "_";
			}
			else
			{
				_prefix = prefix ?? string.Empty;
			}

			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			level = new DbColRef(_prefix + "LEVEL", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			property_name = new DbColRef(_prefix + "PROPERTY_NAME", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			type_name = new DbColRef(_prefix + "TYPE_NAME", -1);
			unique_id = new DbColRef(_prefix + "UNIQUE_ID", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);

			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(level);
			_AddColumnToHash(period);
			_AddColumnToHash(property_name);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(type_name);
			_AddColumnToHash(unique_id);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);

			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}
	}
}
