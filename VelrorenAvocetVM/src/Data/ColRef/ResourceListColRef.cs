using System.Data;

//============================================================================
// This file was generated with Database Interface Generator
//
// Velroren.AvocetVM.Data.ColRef.ResourceListColRef provides common 
// references to database table columns which represent data fields used in LINQ 
// and SQL queries.
//============================================================================

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// Container class of DbColRef types for columns in ResourceList.
	/// </summary>
	public  class ResourceListColRef : DbColRefContainer
	{
		public DbColRef culture;
		public DbColRef id;
		public DbColRef short_label;
		public DbColRef mobile_label;
		public DbColRef last_updt_user;
		public DbColRef last_updt_date;
		public DbColRef version;
		public DbColRef db_id;
		public DbColRef row_id;
		public DbColRef status;
		public DbColRef rev_grp_id;
		public DbColRef layer_name;
		public DbColRef hidden;

	/// <summary>
	/// Initializes a new instance of the ResourceListColRef class.
	/// </summary>
	public ResourceListColRef(bool isQualified) : this(null, isQualified) {}

		/// <summary>
		/// Columns are plain DbColRef built from text alone, with no separate table name and no
		/// caller prefix.
		/// </summary>
		public ResourceListColRef(DataTable dt, bool isQualified) 
		{
			_PreConstruct(); // From DbColRefContainer

			string qualifier = string.Empty;
			// With isQualified true, "ID" becomes "RESOURCE_LIST_ID"; otherwise it stays "ID".
			if (isQualified) qualifier = "RESOURCE_LIST_";
			
			
			culture = new DbColRef(qualifier + "CULTURE", -1);
			id = new DbColRef(qualifier + "ID", -1);
			short_label = new DbColRef(qualifier + "SHORT_LABEL", -1);
			mobile_label = new DbColRef(qualifier + "MOBILE_LABEL", -1);
			last_updt_user = new DbColRef(qualifier + "LAST_UPDT_USER", -1);
			last_updt_date = new DbColRef(qualifier + "LAST_UPDT_DATE", -1);
			version = new DbColRef(qualifier + "VERSION", -1);
			db_id = new DbColRef(qualifier + "DB_ID", -1);
			row_id = new DbColRef(qualifier + "ROW_ID", -1);
			status = new DbColRef(qualifier + "STATUS", -1);
			rev_grp_id = new DbColRef(qualifier + "REV_GRP_ID", -1);
			layer_name = new DbColRef(qualifier + "LAYER_NAME", -1);
			hidden = new DbColRef(qualifier + "HIDDEN", -1);
			

			// A column must be added to the hash here as well as built above, or the container
			// will not list it.
			_AddColumnToHash(culture);
			_AddColumnToHash(id);
			_AddColumnToHash(short_label);
			_AddColumnToHash(mobile_label);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(version);
			_AddColumnToHash(db_id);
			_AddColumnToHash(row_id);
			_AddColumnToHash(status);
			_AddColumnToHash(rev_grp_id);
			_AddColumnToHash(layer_name);
			_AddColumnToHash(hidden);
			


			
			
			// Passing a null table only skips column binding; the names and hash above are set
			// either way.
			if (dt != null) {
				_SetColumnReferences(dt);
			}
		} // end of ctor

	} // end of ResourceListColRef
} // end of Velroren.AvocetVM.Data.ColRef
