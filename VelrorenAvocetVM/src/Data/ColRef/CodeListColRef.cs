/*
 * Maps the columns of a code-list row set to named DbColRef fields. The columns include list type,
 * culture, code and text, ten VAL, five DATE and five CHAR columns. The main constructor chooses a
 * prefix, creates one DbColRef per column, registers each with _AddColumnToHash, and passes the
 * table to _SetColumnReferences only when it is non-null. The other two constructors chain to it:
 * one with no table, the other with a table, no qualification and an empty prefix.
 */
using System;
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class CodeListColRef : DbColRefContainer
	{
		/// <summary>
		/// Chains with a null table, so the columns are created and registered but never bound
		/// here.
		/// </summary>
		public CodeListColRef(bool isQualified, string prefix) : this(null, isQualified, prefix)
		{
		}
		
		/// <summary>
		/// Binds immediately with isQualified false and an empty prefix, so the table is expected
		/// to carry bare names such as "LIST_TYPE" and "CODE_TEXT".
		/// </summary>
		public CodeListColRef(DataTable table) : this(table, false, String.Empty)
		{
		}

		public CodeListColRef(DataTable dt, bool isQualified, string prefix)
		{
			// Runs before the prefix is chosen or any column is created.
			_PreConstruct();
			
			// A null prefix counts as empty. Qualified with prefix "cl." gives
			// "cl.CODE_LIST_CODE", and unqualified gives "cl.CODE".
			if (isQualified)
			{
				_prefix = (prefix != null ? prefix : string.Empty) + "CODE_LIST_";
			}
			else
			{
				_prefix = prefix != null ? prefix : string.Empty;
			}

			// Creates 37 columns, each with -1 as the second argument, differing only in name.
			list_type = new DbColRef(_prefix + "LIST_TYPE", -1);
			culture = new DbColRef(_prefix + "CULTURE", -1);
			code = new DbColRef(_prefix + "CODE", -1);
			code_text = new DbColRef(_prefix + "CODE_TEXT", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			parent = new DbColRef(_prefix + "PARENT", -1);
			legacy_code = new DbColRef(_prefix + "LEGACY_CODE", -1);
			layer_name = new DbColRef(_prefix + "LAYER_NAME", -1);
			hidden = new DbColRef(_prefix + "HIDDEN", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			status = new DbColRef(_prefix + "STATUS", -1);
			rev_grp_id = new DbColRef(_prefix + "REV_GRP_ID", -1);
			val1 = new DbColRef(_prefix + "VAL1", -1);
			val2 = new DbColRef(_prefix + "VAL2", -1);
			val3 = new DbColRef(_prefix + "VAL3", -1);
			val4 = new DbColRef(_prefix + "VAL4", -1);
			val5 = new DbColRef(_prefix + "VAL5", -1);
			val6 = new DbColRef(_prefix + "VAL6", -1);
			val7 = new DbColRef(_prefix + "VAL7", -1);
			val8 = new DbColRef(_prefix + "VAL8", -1);
			val9 = new DbColRef(_prefix + "VAL9", -1);
			val10 = new DbColRef(_prefix + "VAL10", -1);
			date1 = new DbColRef(_prefix + "DATE1", -1);
			date2 = new DbColRef(_prefix + "DATE2", -1);
			date3 = new DbColRef(_prefix + "DATE3", -1);
			date4 = new DbColRef(_prefix + "DATE4", -1);
			date5 = new DbColRef(_prefix + "DATE5", -1);
			char1 = new DbColRef(_prefix + "CHAR1", -1);
			char2 = new DbColRef(_prefix + "CHAR2", -1);
			char3 = new DbColRef(_prefix + "CHAR3", -1);
			char4 = new DbColRef(_prefix + "CHAR4", -1);
			char5 = new DbColRef(_prefix + "CHAR5", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);

			// Registers all 37 columns in creation order. A new column needs both a creation and a
			// registration line.
			_AddColumnToHash(list_type);
			_AddColumnToHash(culture);
			_AddColumnToHash(code);
			_AddColumnToHash(code_text);
			_AddColumnToHash(create_source);
			_AddColumnToHash(parent);
			_AddColumnToHash(legacy_code);
			_AddColumnToHash(layer_name);
			_AddColumnToHash(hidden);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(version);
			_AddColumnToHash(db_id);
			_AddColumnToHash(row_id);
			_AddColumnToHash(status);
			_AddColumnToHash(rev_grp_id);
			_AddColumnToHash(val1);
			_AddColumnToHash(val2);
			_AddColumnToHash(val3);
			_AddColumnToHash(val4);
			_AddColumnToHash(val5);
			_AddColumnToHash(val6);
			_AddColumnToHash(val7);
			_AddColumnToHash(val8);
			_AddColumnToHash(val9);
			_AddColumnToHash(val10);
			_AddColumnToHash(date1);
			_AddColumnToHash(date2);
			_AddColumnToHash(date3);
			_AddColumnToHash(date4);
			_AddColumnToHash(date5);
			_AddColumnToHash(char1);
			_AddColumnToHash(char2);
			_AddColumnToHash(char3);
			_AddColumnToHash(char4);
			_AddColumnToHash(char5);
			_AddColumnToHash(update_source);

			// Binding happens after registration and is skipped for a null table.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}

		/// <summary>
		/// All public fields are assigned once, in the three-argument constructor.
		/// </summary>
		public DbColRef list_type;
		public DbColRef culture;
		public DbColRef code;
		public DbColRef code_text;
		public DbColRef create_source;
		public DbColRef parent;
		public DbColRef legacy_code;
		public DbColRef layer_name;
		public DbColRef hidden;
		public DbColRef last_updt_user;
		public DbColRef last_updt_date;
		public DbColRef version;
		public DbColRef db_id;
		public DbColRef row_id;
		public DbColRef status;
		public DbColRef rev_grp_id;
		public DbColRef val1;
		public DbColRef val2;
		public DbColRef val3;
		public DbColRef val4;
		public DbColRef val5;
		public DbColRef val6;
		public DbColRef val7;
		public DbColRef val8;
		public DbColRef val9;
		public DbColRef val10;
		public DbColRef date1;
		public DbColRef date2;
		public DbColRef date3;
		public DbColRef date4;
		public DbColRef date5;
		public DbColRef char1;
		public DbColRef char2;
		public DbColRef char3;
		public DbColRef char4;
		public DbColRef char5;
		public DbColRef update_source;

		/// <summary>
		/// Set once in the constructor and not changed afterwards in this class.
		/// </summary>
		private string _prefix;
	}
}
