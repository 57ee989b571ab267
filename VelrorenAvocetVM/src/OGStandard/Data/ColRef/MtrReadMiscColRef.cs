/*
 * Builds eight column references, each named by a computed prefix followed by a fixed suffix. Each
 * one is registered with the base container through _AddColumnToHash, and they are bound to a
 * table's columns only when a table is given. With isQualified the prefix is prefix then
 * qualifier, otherwise prefix alone, and a null for either is treated as empty.
 */
using System.Data;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.OGStandard.Data.ColRef {
   public class MtrReadMiscColRef: DbColRefContainer {
      public DbColRef power;
      public DbColRef cum_power;
      public DbColRef reset_power;
      public DbColRef power_rate;
      public DbColRef count;
      public DbColRef cum_count;
      public DbColRef reset_count;
      public DbColRef count_rate;
      private string _prefix;

      /// <summary>
      /// Passes a null table, so the names are built and registered but _SetColumnReferences is not
      /// called.
      /// </summary>
      public MtrReadMiscColRef( bool isQualified, string qualifier, string prefix )
      : this( null, isQualified, qualifier, prefix ){
      }
      
      public MtrReadMiscColRef( DataTable dt, bool isQualified, string qualifier, string prefix ) {
         _PreConstruct();
         if( isQualified ){
            // The prefix comes before the qualifier: prefix "A_" and qualifier "B_" give the
            // column name "A_B_POWER".
            _prefix = (prefix??string.Empty) + (qualifier??string.Empty);
         }else{
            _prefix = prefix??string.Empty;
         }
         power = new DbColRef(_prefix + "POWER");
         cum_power = new DbColRef(_prefix + "CUM_POWER");
         reset_power = new DbColRef(_prefix + "RESET_POWER");
         power_rate = new DbColRef(_prefix + "POWER_RATE");
         count = new DbColRef(_prefix + "COUNT");
         cum_count = new DbColRef(_prefix + "CUM_COUNT");
         reset_count = new DbColRef(_prefix + "RESET_COUNT");
         count_rate = new DbColRef(_prefix + "COUNT_RATE");

         _AddColumnToHash( power );
         _AddColumnToHash( cum_power );
         _AddColumnToHash( reset_power );
         _AddColumnToHash( power_rate );
         _AddColumnToHash( count );
         _AddColumnToHash( cum_count );
         _AddColumnToHash( reset_count );
         _AddColumnToHash( count_rate );

         if( dt != null ){
            _SetColumnReferences( dt );
         } 
      }
   }
}
