/*
 * Builds named column references for two column sets, one qualified with PROC_GRP_LOG_ and one
 * with PROC_LOG_HDR_. Each class's three-argument constructor holds all the logic, and the shorter
 * constructors forward to it. It first works out a name prefix, then creates one DbColRef per
 * column from that prefix plus the upper-case column name. Next it registers every reference with
 * the DbColRefContainer base through _AddColumnToHash. Only when a DataTable is given does it pass
 * that table to _SetColumnReferences.
 */
using Velroren.AvocetVM.Data.ColRef;
using System;
using System.Data;

namespace Velroren.AvocetVM.ProcessCore
{
    /// <summary>
    /// Holds the 23 column references of the PROC_GRP_LOG_ set; each public field is assigned once
    /// in the three-argument constructor and is named after its column in lower case.
    /// </summary>
    public class ProcGrpLogColRef : DbColRefContainer
    {
        public DbColRef blob_id;
        public DbColRef db_id;
        public DbColRef debug;
        public DbColRef description;
        public DbColRef duration;
        public DbColRef end_datetime;
        public DbColRef event_group_id;
        public DbColRef event_type;
        public DbColRef item_id;
        public DbColRef last_updt_date;
        public DbColRef last_updt_user;
        public DbColRef log_text;
        public DbColRef nav_item_id;
        public DbColRef period;
        public DbColRef proc_grp_end;
        public DbColRef proc_grp_name;
        public DbColRef proc_grp_run_id;
        public DbColRef proc_grp_start;
        public DbColRef row_id;
        public DbColRef row_status;
        public DbColRef start_datetime;
        public DbColRef status;
        public DbColRef version;

        /// <summary>
        /// Computed once in the constructor and placed in front of every column name; it is never
        /// null, because a null caller prefix is replaced by an empty string.
        /// </summary>
        private string _prefix;

        /// <summary>
        /// Builds the references without a table, so the column-reference step is skipped; with
        /// isQualified true and a null prefix, names come out as PROC_GRP_LOG_BLOB_ID and so on.
        /// </summary>
        public ProcGrpLogColRef(bool isQualified, string prefix)
            : this(null, isQualified, prefix)
        {
        }

        /// <summary>
        /// Passes an empty caller prefix, so a qualified instance gets names such as
        /// PROC_GRP_LOG_STATUS and an unqualified one plain STATUS.
        /// </summary>
        public ProcGrpLogColRef(DataTable dt, bool isQualified)
            : this(dt, isQualified, String.Empty)
        {
        }

        public ProcGrpLogColRef(DataTable dt, bool isQualified, string prefix)
        {
            // Runs before the prefix is set and before any column is created or registered.
            _PreConstruct();

            // Qualified names put the caller prefix in front of the table prefix, so prefix T_
            // gives T_PROC_GRP_LOG_DB_ID; unqualified names use the caller prefix alone, giving
            // T_DB_ID.
            if (isQualified)
            {
                _prefix = (prefix ?? String.Empty) + "PROC_GRP_LOG_";
            }
            else
            {
                _prefix = prefix ?? String.Empty;
            }

            // Every reference starts from its prefixed upper-case column name and -1 as the second
            // argument; the fields are created in alphabetical order of column name.
            blob_id = new DbColRef(_prefix +  "BLOB_ID", -1);
            db_id = new DbColRef(_prefix +  "DB_ID", -1);
            debug = new DbColRef(_prefix +  "DEBUG", -1);
            description = new DbColRef(_prefix +  "DESCRIPTION", -1);
            duration = new DbColRef(_prefix +  "DURATION", -1);
            end_datetime = new DbColRef(_prefix +  "END_DATETIME", -1);
            event_group_id = new DbColRef(_prefix +  "EVENT_GROUP_ID", -1);
            event_type = new DbColRef(_prefix +  "EVENT_TYPE", -1);
            item_id = new DbColRef(_prefix +  "ITEM_ID", -1);
            last_updt_date = new DbColRef(_prefix +  "LAST_UPDT_DATE", -1);
            last_updt_user = new DbColRef(_prefix +  "LAST_UPDT_USER", -1);
            log_text = new DbColRef(_prefix +  "LOG_TEXT", -1);
            nav_item_id = new DbColRef(_prefix +  "NAV_ITEM_ID", -1);
            period = new DbColRef(_prefix +  "PERIOD", -1);
            proc_grp_end = new DbColRef(_prefix +  "PROC_GRP_END", -1);
            proc_grp_name = new DbColRef(_prefix +  "PROC_GRP_NAME", -1);
            proc_grp_run_id = new DbColRef(_prefix +  "PROC_GRP_RUN_ID", -1);
            proc_grp_start = new DbColRef(_prefix +  "PROC_GRP_START", -1);
            row_id = new DbColRef(_prefix +  "ROW_ID", -1);
            row_status = new DbColRef(_prefix +  "ROW_STATUS", -1);
            start_datetime = new DbColRef(_prefix +  "START_DATETIME", -1);
            status = new DbColRef(_prefix +  "STATUS", -1);
            version = new DbColRef(_prefix +  "VERSION", -1);

            // Registers all 23 references with the base container in the same order they were
            // created; a new column field must be both created above and registered here.
            _AddColumnToHash(blob_id);
            _AddColumnToHash(db_id);
            _AddColumnToHash(debug);
            _AddColumnToHash(description);
            _AddColumnToHash(duration);
            _AddColumnToHash(end_datetime);
            _AddColumnToHash(event_group_id);
            _AddColumnToHash(event_type);
            _AddColumnToHash(item_id);
            _AddColumnToHash(last_updt_date);
            _AddColumnToHash(last_updt_user);
            _AddColumnToHash(log_text);
            _AddColumnToHash(nav_item_id);
            _AddColumnToHash(period);
            _AddColumnToHash(proc_grp_end);
            _AddColumnToHash(proc_grp_name);
            _AddColumnToHash(proc_grp_run_id);
            _AddColumnToHash(proc_grp_start);
            _AddColumnToHash(row_id);
            _AddColumnToHash(row_status);
            _AddColumnToHash(start_datetime);
            _AddColumnToHash(status);
            _AddColumnToHash(version);

            // The table is handed to _SetColumnReferences only after every column has been
            // registered; the constructor taking only isQualified and prefix always reaches this
            // point with a null table.
            if (dt != null)
            {
                _SetColumnReferences(dt);
            }
        }

    }

    /// <summary>
    /// Holds the 23 column references of the PROC_LOG_HDR_ set. It shares most columns with
    /// ProcGrpLogColRef, but has proc_run_id, process_end, process_name, process_start and result
    /// in place of description, log_text, proc_grp_end, proc_grp_name and proc_grp_start.
    /// </summary>
    public class ProcLogHdrColRef : DbColRefContainer
    {
        public DbColRef blob_id;
        public DbColRef db_id;
        public DbColRef debug;
        public DbColRef duration;
        public DbColRef end_datetime;
        public DbColRef event_group_id;
        public DbColRef event_type;
        public DbColRef item_id;
        public DbColRef last_updt_date;
        public DbColRef last_updt_user;
        public DbColRef nav_item_id;
        public DbColRef period;
        public DbColRef proc_grp_run_id;
        public DbColRef proc_run_id;
        public DbColRef process_end;
        public DbColRef process_name;
        public DbColRef process_start;
        public DbColRef result;
        public DbColRef row_id;
        public DbColRef row_status;
        public DbColRef start_datetime;
        public DbColRef status;
        public DbColRef version;

        /// <summary>
        /// Computed once in the constructor and never null, because a null caller prefix is
        /// replaced by an empty string.
        /// </summary>
        private string _prefix;

        /// <summary>
        /// No table is given, so the column-reference step at the end of construction is skipped.
        /// </summary>
        public ProcLogHdrColRef(bool isQualified, string prefix)
            : this(null, isQualified, prefix)
        {
        }

        /// <summary>
        /// Passes an empty caller prefix, so a qualified name is PROC_LOG_HDR_RESULT and an
        /// unqualified one is RESULT.
        /// </summary>
        public ProcLogHdrColRef(DataTable dt, bool isQualified)
            : this(dt, isQualified, String.Empty)
        {
        }

        public ProcLogHdrColRef(DataTable dt, bool isQualified, string prefix)
        {
            // Runs before the prefix is set and before any column is created or registered.
            _PreConstruct();

            // Follows the same prefix rule as ProcGrpLogColRef: prefix A_ gives
            // A_PROC_LOG_HDR_PROC_RUN_ID when isQualified is true and A_PROC_RUN_ID when it is
            // false.
            if (isQualified)
            {
                _prefix = (prefix ?? String.Empty) + "PROC_LOG_HDR_";
            }
            else
            {
                _prefix = prefix ?? String.Empty;
            }

            // Each column gets its prefixed upper-case name and -1 as the second argument, in
            // alphabetical order of column name.
            blob_id = new DbColRef(_prefix +  "BLOB_ID", -1);
            db_id = new DbColRef(_prefix +  "DB_ID", -1);
            debug = new DbColRef(_prefix +  "DEBUG", -1);
            duration = new DbColRef(_prefix +  "DURATION", -1);
            end_datetime = new DbColRef(_prefix +  "END_DATETIME", -1);
            event_group_id = new DbColRef(_prefix +  "EVENT_GROUP_ID", -1);
            event_type = new DbColRef(_prefix +  "EVENT_TYPE", -1);
            item_id = new DbColRef(_prefix +  "ITEM_ID", -1);
            last_updt_date = new DbColRef(_prefix +  "LAST_UPDT_DATE", -1);
            last_updt_user = new DbColRef(_prefix +  "LAST_UPDT_USER", -1);
            nav_item_id = new DbColRef(_prefix +  "NAV_ITEM_ID", -1);
            period = new DbColRef(_prefix +  "PERIOD", -1);
            proc_grp_run_id = new DbColRef(_prefix +  "PROC_GRP_RUN_ID", -1);
            proc_run_id = new DbColRef(_prefix +  "PROC_RUN_ID", -1);
            process_end = new DbColRef(_prefix +  "PROCESS_END", -1);
            process_name = new DbColRef(_prefix +  "PROCESS_NAME", -1);
            process_start = new DbColRef(_prefix +  "PROCESS_START", -1);
            result = new DbColRef(_prefix +  "RESULT", -1);
            row_id = new DbColRef(_prefix +  "ROW_ID", -1);
            row_status = new DbColRef(_prefix +  "ROW_STATUS", -1);
            start_datetime = new DbColRef(_prefix +  "START_DATETIME", -1);
            status = new DbColRef(_prefix +  "STATUS", -1);
            version = new DbColRef(_prefix +  "VERSION", -1);

            // Registers all 23 references in creation order; a column field that is created but
            // never registered here is left out of the base container.
            _AddColumnToHash(blob_id);
            _AddColumnToHash(db_id);
            _AddColumnToHash(debug);
            _AddColumnToHash(duration);
            _AddColumnToHash(end_datetime);
            _AddColumnToHash(event_group_id);
            _AddColumnToHash(event_type);
            _AddColumnToHash(item_id);
            _AddColumnToHash(last_updt_date);
            _AddColumnToHash(last_updt_user);
            _AddColumnToHash(nav_item_id);
            _AddColumnToHash(period);
            _AddColumnToHash(proc_grp_run_id);
            _AddColumnToHash(proc_run_id);
            _AddColumnToHash(process_end);
            _AddColumnToHash(process_name);
            _AddColumnToHash(process_start);
            _AddColumnToHash(result);
            _AddColumnToHash(row_id);
            _AddColumnToHash(row_status);
            _AddColumnToHash(start_datetime);
            _AddColumnToHash(status);
            _AddColumnToHash(version);

            // Column references are set from the table only when one is supplied, and only after
            // every column has been registered.
            if (dt != null)
            {
                _SetColumnReferences(dt);
            }
        }

    }

}
