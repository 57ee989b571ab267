/*
 * Describes the columns of a calculation-result row set as named DbColRef fields, so callers can
 * refer to a DataTable's columns through fields rather than literal names. The constructor chooses
 * a name prefix, creates one DbColRef per column from it, registers each with the base container
 * through _AddColumnToHash, and passes the table to _SetColumnReferences only when one is
 * supplied. The two-argument constructor chains here with a null table, so that path never calls
 * _SetColumnReferences.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class CalcGenRsltColRef : DbColRefContainer
	{
		public CalcGenRsltColRef(bool isQualified, string prefix) : this(null, isQualified, prefix)
		{
		}

		public CalcGenRsltColRef(DataTable dt, bool isQualified, string prefix)
		{
			// Runs before the prefix is chosen and before any column is created, so any new set-up
			// step belongs after this call.
			_PreConstruct();

			// A null prefix counts as empty on both branches. Qualified with prefix "g." gives
			// "g.CALC_GEN_RSLT_SSE", unqualified gives "g.SSE", and unqualified with null gives
			// plain "SSE".
			if (isQualified)
			{
				_prefix = (prefix != null ? prefix : string.Empty) + "CALC_GEN_RSLT_";
			}
			else
			{
				_prefix = prefix != null ? prefix : string.Empty;
			}

			// Every column gets -1 as its second argument, and its name is always _prefix plus the
			// upper-case column name.
			calc_id = new DbColRef(_prefix + "CALC_ID", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			probf = new DbColRef(_prefix + "PROBF", -1);
			r2 = new DbColRef(_prefix + "R2", -1);
			r2a = new DbColRef(_prefix + "R2A", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			sse = new DbColRef(_prefix + "SSE", -1);
			ssenorm = new DbColRef(_prefix + "SSENORM", -1);
			ssr = new DbColRef(_prefix + "SSR", -1);
			sst = new DbColRef(_prefix + "SST", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			std_err = new DbColRef(_prefix + "STD_ERR", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);

			// Registers all 22 columns created above, in the same order. A new column field needs
			// both a creation line and a registration line.
			_AddColumnToHash(calc_id);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(probf);
			_AddColumnToHash(r2);
			_AddColumnToHash(r2a);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(sse);
			_AddColumnToHash(ssenorm);
			_AddColumnToHash(ssr);
			_AddColumnToHash(sst);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(std_err);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			// With a null table the registered references stay exactly as constructed above.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}

		public DbColRef calc_id;

		public DbColRef create_source;

		public DbColRef db_id;

		public DbColRef end_datetime;

		public DbColRef event_type;

		public DbColRef item_id;

		public DbColRef last_updt_date;

		public DbColRef last_updt_user;

		public DbColRef period;

		public DbColRef probf;

		public DbColRef r2;

		public DbColRef r2a;

		public DbColRef row_id;

		public DbColRef row_status;

		public DbColRef sse;

		public DbColRef ssenorm;

		public DbColRef ssr;

		public DbColRef sst;

		public DbColRef start_datetime;

		public DbColRef std_err;

		public DbColRef update_source;

		public DbColRef version;

		/// <summary>
		/// Set once in the constructor and not changed afterwards in this class.
		/// </summary>
		private string _prefix;
	}
}
