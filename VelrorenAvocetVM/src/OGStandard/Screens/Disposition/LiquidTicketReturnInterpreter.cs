/*
 * Defines four named return slots for a liquid ticket and an interpreter that appends them after
 * the base transaction entries. LiquidTicketBLReturnNames supplies the names the getters pass to
 * NamedTransactionReturnInterpreter.GetNamedEntry. CreateReturn writes the same names as string
 * literals at fixed offsets. Reads therefore go by name and writes go by position, so each literal
 * in CreateReturn must equal the Name its getter looks up.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.OGStandard.Screens.Disposition {
   public class LiquidTicketBLReturnNames {
      /// <summary>
      /// The constructor is private, so the four static fields below are the only instances.
      /// </summary>
      private LiquidTicketBLReturnNames(string name) {
         Name = name;
      }

      public string Name { 
         get;
         private set;
      }

      public override string ToString() {
         return Name;
      }

      public static readonly LiquidTicketBLReturnNames STRAPTABLE = new LiquidTicketBLReturnNames("Strap Table");
      public static readonly LiquidTicketBLReturnNames INVENTORYTABLE = new LiquidTicketBLReturnNames("Inventory Table");
      public static readonly LiquidTicketBLReturnNames DEFAULTGATHERER = new LiquidTicketBLReturnNames("Default Gatherer");
      public static readonly LiquidTicketBLReturnNames DEFAULTTRANSPORTER = new LiquidTicketBLReturnNames("Default Transporter");
   }
   
   public class LiquidTicketReturnInterpreter: TransInputFormReturnInterpreter{
      /// <summary>
      /// Adds four slots: strap, inventory, default gatherer and default transporter.
      /// </summary>
      public override int Length {
         get { return base.Length + 4; }
      }

      /// <summary>
      /// Passes the Name, not an offset, to GetNamedEntry; the three getters below do the same.
      /// </summary>
      public object GetStrapData(List<NameValuePair> entries) {
         return NamedTransactionReturnInterpreter.GetNamedEntry( entries, LiquidTicketBLReturnNames.STRAPTABLE.Name );
      }

      public object GetInventoryData(List<NameValuePair> entries) {
         return NamedTransactionReturnInterpreter.GetNamedEntry( entries, LiquidTicketBLReturnNames.INVENTORYTABLE.Name );
      }

      public object GetDefGathererData(List<NameValuePair> entries) {
         return NamedTransactionReturnInterpreter.GetNamedEntry( entries, LiquidTicketBLReturnNames.DEFAULTGATHERER.Name );
      }

      public object GetDefTransporterData(List<NameValuePair> entries) {
         return NamedTransactionReturnInterpreter.GetNamedEntry( entries, LiquidTicketBLReturnNames.DEFAULTTRANSPORTER.Name );
      }
      
      public List<NameValuePair> CreateReturn( List<NameValuePair> baseReturn, object strapData, object inventoryData, object defGatherer, object defTransporter ){
         // A copy of baseReturn extended to Length; with a base length of 10 the four values land
         // at indexes 10, 11, 12 and 13.
         List<NameValuePair> ret = new List<NameValuePair>(baseReturn);
         ret.ExtendTo(Length);
         ret[base.Length + _strapOffset] = new NameValuePair("Strap Table", strapData);
         ret[base.Length + _inventoryOffset] = new NameValuePair("Inventory Table", inventoryData);
         ret[base.Length + _defGathererOffset] = new NameValuePair("Default Gatherer", defGatherer);
         ret[base.Length + _defTransporterOffset] = new NameValuePair("Default Transporter", defTransporter);
         return ret;
      }
      
      private const int _strapOffset = 0;
      private const int _inventoryOffset = 1;
      private const int _defGathererOffset = 2;
      private const int _defTransporterOffset = 3;
   }
}
