/*
 * Appends five slots to the base transaction return list: gas analysis, gas composition, oil
 * analysis, oil composition, and a date-keyed dictionary of linked completion items. Every slot is
 * read and written by position at base.Length plus a fixed offset. The four object getters return
 * null when the list is too short. GetLinkedCompletionItems returns an empty dictionary when its
 * slot is missing or holds another type. Of the two CreateReturn overloads, only the longer one
 * fills the linked completion slot.
 */
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.OGStandard.Screens.Gas {
   public class GasMeterReadReturnInterpreter : TransInputFormReturnInterpreter {
      public override int Length {
         get { return base.Length + 5; }
      }

      public object GetGasAnalysisData(List<NameValuePair> entries) {
         object ret = null;
         int offset = base.Length + _gasAnalysisOffset;
         if( offset < entries.Count ){
            ret = entries[offset].Value;
         }
         return ret;
      }

      public object GetGasCompData(List<NameValuePair> entries) {
         object ret = null;
         int offset = base.Length + _gasCompOffset;
         if( offset < entries.Count ){
            ret = entries[offset].Value;
         }
         return ret;
      }
      
      public object GetOilAnalysisData(List<NameValuePair> entries) {
         object ret = null;
         // The oil analysis getter reads the liquid analysis offset, the slot CreateReturn labels
         // "OilAnalysis".
         int offset = base.Length + _liqAnalysisOffset;
         if( offset < entries.Count ){
            ret = entries[offset].Value;
         }
         return ret;
      }

      public object GetOilCompData(List<NameValuePair> entries) {
         object ret = null;
         int offset = base.Length + _liqCompOffset;
         if( offset < entries.Count ){
            ret = entries[offset].Value;
         }
         return ret;
      }

      public SerializableDictionary<System.DateTime, Item> GetLinkedCompletionItems(List<NameValuePair> entries) {
         // Starts from a fresh empty dictionary, so this method never returns null.
         SerializableDictionary<System.DateTime, Item> ret = new SerializableDictionary<System.DateTime, Item>();
         int offset = base.Length + _linkedToCompletionOffset ;
         if( offset < entries.Count ){
            object o = entries[offset].Value;
            // The type test rejects both a null value and a value of another type; on a match the
            // stored dictionary itself is returned, so changes to it are seen through the entries
            // list.
            if (o is SerializableDictionary<System.DateTime, Item>) {
               ret = (SerializableDictionary<System.DateTime, Item>)o;
            }
         }
         return ret;
      }
      
      /// <summary>
      /// This overload leaves the slot at offset 4 as the copy or ExtendTo left it, so
      /// GetLinkedCompletionItems on the result returns an empty dictionary unless that slot
      /// already held such a dictionary.
      /// </summary>
      public List<NameValuePair> CreateReturn( List<NameValuePair> baseReturn, 
      object gasAnalysisData, object gasCompData, object liqAnalysisData, object liqCompData ){
         List<NameValuePair> ret = new List<NameValuePair>(baseReturn);
         ret.ExtendTo(Length);
         ret[base.Length + _gasAnalysisOffset] = new NameValuePair("GasAnalysis", gasAnalysisData);
         ret[base.Length + _gasCompOffset] = new NameValuePair("GasComp", gasCompData);
         ret[base.Length + _liqAnalysisOffset] = new NameValuePair("OilAnalysis", liqAnalysisData);
         ret[base.Length + _liqCompOffset] = new NameValuePair("OilComp", liqCompData);
         return ret;
      }

      public List<NameValuePair> CreateReturn( List<NameValuePair> baseReturn, 
      object gasAnalysisData, object gasCompData, object liqAnalysisData, object liqCompData, 
      SerializableDictionary<System.DateTime, Item> linkedCompletionItems ){
         List<NameValuePair> ret = new List<NameValuePair>(baseReturn);
         ret.ExtendTo(Length);
         ret[base.Length + _gasAnalysisOffset] = new NameValuePair("GasAnalysis", gasAnalysisData);
         ret[base.Length + _gasCompOffset] = new NameValuePair("GasComp", gasCompData);
         ret[base.Length + _liqAnalysisOffset] = new NameValuePair("OilAnalysis", liqAnalysisData);
         ret[base.Length + _liqCompOffset] = new NameValuePair("OilComp", liqCompData);
         ret[base.Length + _linkedToCompletionOffset] = new NameValuePair("LinkedCompletionItems", linkedCompletionItems);
         return ret;
      }
      /// <summary>
      /// With a base length of 10 these offsets map to indexes 10 through 14, and Length adds 5 to
      /// cover all of them.
      /// </summary>
      private const int _gasAnalysisOffset = 0;
      private const int _gasCompOffset = 1;
      private const int _liqAnalysisOffset = 2;
      private const int _liqCompOffset = 3;
      private const int _linkedToCompletionOffset = 4;
   }
}
