/*
 * Creates one DbColRef for each column of the Seal table and names each by joining a prefix,
 * computed once, to the column name. All of them are registered with the base DbColRefContainer.
 * The three-argument constructor does the work in order: _PreConstruct, then _prefix, then the
 * fields, then _AddColumnToHash for each field, then _SetColumnReferences only when a DataTable is
 * given.
 */
using System.Data;

//============================================================================
// This file was generated with Database Interface Generator
//
// Velroren.AvocetVM.Data.ColRef.SealColRef provides common 
// references to database table columns which represent data fields used in LINQ 
// and SQL queries.
//============================================================================

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// Container class of DbColRef types for columns in Seal.
	/// </summary>
	public  class SealColRef : DbColRefContainer
	{
		/// <summary>
		/// Public references, one per column. Each field is null until the constructor assigns it.
		/// </summary>
		public DbColRef comments;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef seal_off;
		public DbColRef seal_on;
		public DbColRef seal_point;
		public DbColRef start_datetime;
		public DbColRef ticket_no;
		public DbColRef ticket_row_id;
		public DbColRef update_source;
		public DbColRef version;

		/// <summary>
		/// Computed prefix that the constructor joins to every column name.
		/// </summary>
		string _prefix;

		/// <summary>
		/// Initializes a new instance of the SealColRef class.
		/// </summary>
		public SealColRef(bool isQualified, string prefix = "") : this(null, isQualified, prefix) {}

		/// <summary>
		/// A null dt is allowed and skips the final binding step. The short constructor always
		/// passes null here.
		/// </summary>
		public SealColRef(DataTable dt, bool isQualified, string prefix) 
		{
			_PreConstruct(); // From DbColRefContainer

			// Qualified names add a fixed "SEAL_" after the caller prefix. Prefix "A_" gives
			// "A_SEAL_", so the first column is named "A_SEAL_COMMENTS", and a null prefix gives
			// just "SEAL_".
			if (isQualified)
			{
				_prefix = (prefix   ?? string.Empty) + "SEAL_";
			}
			else
			{
				// Unqualified names use the prefix alone, or an empty string for null, so with no
				// prefix the columns keep bare names such as "COMMENTS".
				_prefix = prefix ?? string.Empty;
			}
			
			comments = new DbColRef(_prefix + "COMMENTS", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			seal_off = new DbColRef(_prefix + "SEAL_OFF", -1);
			seal_on = new DbColRef(_prefix + "SEAL_ON", -1);
			seal_point = new DbColRef(_prefix + "SEAL_POINT", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			ticket_no = new DbColRef(_prefix + "TICKET_NO", -1);
			ticket_row_id = new DbColRef(_prefix + "TICKET_ROW_ID", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			

			// Registration comes after creation, so each call receives an assigned field. A new
			// column needs a line in both lists.
			_AddColumnToHash(comments);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(seal_off);
			_AddColumnToHash(seal_on);
			_AddColumnToHash(seal_point);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(ticket_no);
			_AddColumnToHash(ticket_row_id);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);


			
			
			// Binding runs only after every column is registered, and only when a table was
			// supplied.
			if (dt != null) {
				_SetColumnReferences(dt);
			}
		} // end of ctor

	} // end of SealColRef
} // end of Velroren.AvocetVM.Data.ColRef
