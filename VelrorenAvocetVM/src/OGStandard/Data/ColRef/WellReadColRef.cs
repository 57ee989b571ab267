/*
 * Describes the columns of a well reading row with one reference per column, each named by a
 * shared prefix plus a fixed suffix. The references are registered with the base container and,
 * when a table is supplied, bound to that table's columns. Every constructor except the
 * parameterless one, and the Initialize override, go through _Initialize, which computes the
 * prefix, creates the references, registers them and then binds them. Overloads without a
 * qualifier argument use "WELL_READ_" as the qualifier. The parameterless constructor leaves every
 * reference null, so Initialize must be called before any field is used.
 */
using System.Data;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.OGStandard.Data.ColRef {
   public class WellReadColRef : DbColRefContainer {
      public DbColRef bh_press;
      public DbColRef bh_temp;
      public DbColRef casing_press1;
      public DbColRef casing_press2;
      public DbColRef casing_press3;
      public DbColRef casing_press4;
      public DbColRef casing_temp;
      public DbColRef choke_1;
      public DbColRef choke_2;
      public DbColRef comment;
      public DbColRef create_source;
      public DbColRef db_id;
      public DbColRef dn_current;
      public DbColRef end_datetime;
      public DbColRef est_gas_vol_rt;
      public DbColRef est_liq_vol_rt;
      public DbColRef est_oil_vol_rt;
      public DbColRef est_wat_vol_rt;
      public DbColRef event_type;
      public DbColRef flow_time;
      public DbColRef fluid_level;
      public DbColRef fluid_lvl_op;
      public DbColRef item_id;
      public DbColRef last_updt_date;
      public DbColRef last_updt_user;
      public DbColRef period;
      public DbColRef plung_arrivals;
      public DbColRef plung_cl_time;
      public DbColRef plung_cycles;
      public DbColRef plung_open_time;
      public DbColRef plung_trips;
      public DbColRef prod_status;
      public DbColRef pump_cum_starts;
      public DbColRef pump_depth;
      public DbColRef pump_efficiency;
      public DbColRef pump_frequency;
      public DbColRef pump_hyd_press;
      public DbColRef pump_oil_level;
      public DbColRef pump_rod_wt;
      public DbColRef pump_rpm;
      public DbColRef pump_spm;
      public DbColRef pump_starts;
      public DbColRef pump_status;
      public DbColRef pump_stroke;
      public DbColRef pump_time;
      public DbColRef pump_torque;
      public DbColRef pump_volts;
      public DbColRef row_id;
      public DbColRef row_status;
      public DbColRef start_datetime;
      public DbColRef tubing_press;
      public DbColRef tubing_temp;
      public DbColRef up_current;
      public DbColRef update_source;
      public DbColRef version;
      public DbColRef pump_intk_press;
      /// <summary>
      /// The prefix computed by _Initialize and put in front of every column suffix; it is read
      /// only inside _Initialize while the names are built.
      /// </summary>
      private string _prefix;

      /// <summary>
      /// Does no setup: every column field stays null and nothing is registered until Initialize
      /// runs.
      /// </summary>
      public WellReadColRef() {
      }

      /// <summary>
      /// Supplies "WELL_READ_" as the qualifier, so with isQualified true and prefix "T." the names
      /// become "T.WELL_READ_BH_PRESS" and so on; with isQualified false the qualifier is dropped
      /// and the names are just "T.BH_PRESS".
      /// </summary>
      public WellReadColRef( bool isQualified, string prefix ) {
         _Initialize(null, isQualified, "WELL_READ_", prefix);
      }

      /// <summary>
      /// Takes an explicit qualifier but no table, so the references are named and registered
      /// without being bound.
      /// </summary>
      public WellReadColRef( bool isQualified, string qualifier, string prefix ) {
         _Initialize(null, isQualified, qualifier, prefix);
      }

      /// <summary>
      /// Uses the same default qualifier as the two-argument constructor, and binds to the table's
      /// columns when table is not null.
      /// </summary>
      public WellReadColRef( DataTable table, bool isQualified, string prefix ) {
         _Initialize(table, isQualified, "WELL_READ_", prefix);
      }

      /// <summary>
      /// The most general constructor: every setting is passed straight to _Initialize.
      /// </summary>
      public WellReadColRef( DataTable table, bool isQualified, string qualifier, string prefix ) {
         _Initialize(table, isQualified, qualifier, prefix);
      }

      /// <summary>
      /// Lets a caller set up an instance after parameterless construction; typeName is not passed
      /// on, and the prefix comes only from the other arguments.
      /// </summary>
      public override void Initialize( DataTable table, bool isQualified, string qualifier, string prefix, string typeName ) {
         _Initialize(table, isQualified, qualifier, prefix);
      }

      /// <summary>
      /// Order matters: _PreConstruct runs first, then the prefix is fixed, the references are
      /// created and each is registered, and only then is the table bound, so binding happens after
      /// all references exist and are registered.
      /// </summary>
      private void _Initialize( DataTable dt, bool isQualified, string qualifier, string prefix) {
         _PreConstruct();

         // Nulls collapse to empty strings: isQualified true with prefix null and qualifier
         // "WELL_READ_" gives "WELL_READ_", while isQualified false with prefix null gives "" and
         // bare names such as "BH_PRESS".
         if(isQualified){
            _prefix = (prefix??string.Empty) + (qualifier??string.Empty);
         }else{
            _prefix = prefix??string.Empty;
         }
         // Each suffix is appended as written and matches its field name in upper case, so
         // changing a suffix changes which column that field refers to.
         bh_press = new DbColRef(_prefix + "BH_PRESS");
         bh_temp = new DbColRef(_prefix + "BH_TEMP");
         casing_press1 = new DbColRef(_prefix + "CASING_PRESS1");
         casing_press2 = new DbColRef(_prefix + "CASING_PRESS2");
         casing_press3 = new DbColRef(_prefix + "CASING_PRESS3");
         casing_press4 = new DbColRef(_prefix + "CASING_PRESS4");
         casing_temp = new DbColRef(_prefix + "CASING_TEMP");
         choke_1 = new DbColRef(_prefix + "CHOKE_1");
         choke_2 = new DbColRef(_prefix + "CHOKE_2");
         comment = new DbColRef(_prefix + "COMMENT");
         create_source = new DbColRef(_prefix + "CREATE_SOURCE");
         db_id = new DbColRef(_prefix + "DB_ID");
         dn_current = new DbColRef(_prefix + "DN_CURRENT");
         end_datetime = new DbColRef(_prefix + "END_DATETIME");
         est_gas_vol_rt = new DbColRef(_prefix + "EST_GAS_VOL_RT");
         est_liq_vol_rt = new DbColRef(_prefix + "EST_LIQ_VOL_RT");
         est_oil_vol_rt = new DbColRef(_prefix + "EST_OIL_VOL_RT");
         est_wat_vol_rt = new DbColRef(_prefix + "EST_WAT_VOL_RT");
         event_type = new DbColRef(_prefix + "EVENT_TYPE");
         flow_time = new DbColRef(_prefix + "FLOW_TIME");
         fluid_level = new DbColRef(_prefix + "FLUID_LEVEL");
         fluid_lvl_op = new DbColRef(_prefix + "FLUID_LVL_OP");
         item_id = new DbColRef(_prefix + "ITEM_ID");
         last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE");
         last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER");
         period = new DbColRef(_prefix + "PERIOD");
         plung_arrivals = new DbColRef(_prefix + "PLUNG_ARRIVALS");
         plung_cl_time = new DbColRef(_prefix + "PLUNG_CL_TIME");
         plung_cycles = new DbColRef(_prefix + "PLUNG_CYCLES");
         plung_open_time = new DbColRef(_prefix + "PLUNG_OPEN_TIME");
         plung_trips = new DbColRef(_prefix + "PLUNG_TRIPS");
         prod_status = new DbColRef(_prefix + "PROD_STATUS");
         pump_cum_starts = new DbColRef(_prefix + "PUMP_CUM_STARTS");
         pump_depth = new DbColRef(_prefix + "PUMP_DEPTH");
         pump_efficiency = new DbColRef(_prefix + "PUMP_EFFICIENCY");
         pump_frequency = new DbColRef(_prefix + "PUMP_FREQUENCY");
         pump_hyd_press = new DbColRef(_prefix + "PUMP_HYD_PRESS");
         pump_oil_level = new DbColRef(_prefix + "PUMP_OIL_LEVEL");
         pump_rod_wt = new DbColRef(_prefix + "PUMP_ROD_WT");
         pump_rpm = new DbColRef(_prefix + "PUMP_RPM");
         pump_spm = new DbColRef(_prefix + "PUMP_SPM");
         pump_starts = new DbColRef(_prefix + "PUMP_STARTS");
         pump_status = new DbColRef(_prefix + "PUMP_STATUS");
         pump_stroke = new DbColRef(_prefix + "PUMP_STROKE");
         pump_time = new DbColRef(_prefix + "PUMP_TIME");
         pump_torque = new DbColRef(_prefix + "PUMP_TORQUE");
         pump_volts = new DbColRef(_prefix + "PUMP_VOLTS");
         row_id = new DbColRef(_prefix + "ROW_ID");
         row_status = new DbColRef(_prefix + "ROW_STATUS");
         start_datetime = new DbColRef(_prefix + "START_DATETIME");
         tubing_press = new DbColRef(_prefix + "TUBING_PRESS");
         tubing_temp = new DbColRef(_prefix + "TUBING_TEMP");
         up_current = new DbColRef(_prefix + "UP_CURRENT");
         update_source = new DbColRef(_prefix + "UPDATE_SOURCE");
         version = new DbColRef(_prefix + "VERSION");
         // pump_intk_press is created and registered last, after version, rather than in
         // alphabetical position with the other pump columns.
         pump_intk_press = new DbColRef(_prefix + "PUMP_INTK_PRESS");

         // Every reference created above is registered here, so a new column needs both a creation
         // line above and a registration line in this block, or it is left out of the registration
         // calls.
         _AddColumnToHash( bh_press );
         _AddColumnToHash( bh_temp );
         _AddColumnToHash( casing_press1 );
         _AddColumnToHash( casing_press2 );
         _AddColumnToHash( casing_press3 );
         _AddColumnToHash( casing_press4 );
         _AddColumnToHash( casing_temp );
         _AddColumnToHash( choke_1 );
         _AddColumnToHash( choke_2 );
         _AddColumnToHash( comment );
         _AddColumnToHash( create_source );
         _AddColumnToHash( db_id );
         _AddColumnToHash( dn_current );
         _AddColumnToHash( end_datetime );
         _AddColumnToHash( est_gas_vol_rt );
         _AddColumnToHash( est_liq_vol_rt );
         _AddColumnToHash( est_oil_vol_rt );
         _AddColumnToHash( est_wat_vol_rt );
         _AddColumnToHash( event_type );
         _AddColumnToHash( flow_time );
         _AddColumnToHash( fluid_level );
         _AddColumnToHash( fluid_lvl_op );
         _AddColumnToHash( item_id );
         _AddColumnToHash( last_updt_date );
         _AddColumnToHash( last_updt_user );
         _AddColumnToHash( period );
         _AddColumnToHash( plung_arrivals );
         _AddColumnToHash( plung_cl_time );
         _AddColumnToHash( plung_cycles );
         _AddColumnToHash( plung_open_time );
         _AddColumnToHash( plung_trips );
         _AddColumnToHash( prod_status );
         _AddColumnToHash( pump_cum_starts );
         _AddColumnToHash( pump_depth );
         _AddColumnToHash( pump_efficiency );
         _AddColumnToHash( pump_frequency );
         _AddColumnToHash( pump_hyd_press );
         _AddColumnToHash( pump_oil_level );
         _AddColumnToHash( pump_rod_wt );
         _AddColumnToHash( pump_rpm );
         _AddColumnToHash( pump_spm );
         _AddColumnToHash( pump_starts );
         _AddColumnToHash( pump_status );
         _AddColumnToHash( pump_stroke );
         _AddColumnToHash( pump_time );
         _AddColumnToHash( pump_torque );
         _AddColumnToHash( pump_volts );
         _AddColumnToHash( row_id );
         _AddColumnToHash( row_status );
         _AddColumnToHash( start_datetime );
         _AddColumnToHash( tubing_press );
         _AddColumnToHash( tubing_temp );
         _AddColumnToHash( up_current );
         _AddColumnToHash( update_source );
         _AddColumnToHash( version );
         _AddColumnToHash( pump_intk_press );

         // Without a table the references carry names only; a later Initialize call with a table
         // rebuilds the references and binds them.
         if(dt != null){
            _SetColumnReferences(dt);
         }
      }
      private const string _typeName = "WELL_READ";
   }
}
