/*
 * Extends the base transaction return list by one trailing slot for default gatherer data, read
 * and written by position right after the base entries.
 */
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.OGStandard.Screens.Disposition {
   public class GasTicketReturnInterpreter: TransInputFormReturnInterpreter{
      public override int Length {
         get { return base.Length + 1; }
      }

      public object GetDefGathererData(List<NameValuePair> entries) {
         object ret = null;
         // Positional read: with a base length of 10 the value sits at index 10, and a shorter
         // list yields null instead of throwing.
         int offset = base.Length + _defGathererOffset;
         if( offset < entries.Count ){
            ret = entries[offset].Value;
         }
         return ret;
      }
      
      public List<NameValuePair> CreateReturn( List<NameValuePair> baseReturn, object defGathererData ){
         // Copies baseReturn so the caller's list is not changed, then extends it to Length before
         // the indexed assignment, since the List indexer cannot assign at or past Count.
         List<NameValuePair> ret = new List<NameValuePair>(baseReturn);
         ret.ExtendTo(Length);
         ret[base.Length + _defGathererOffset] = new NameValuePair("Default Gatherer", defGathererData);
         return ret;
      }

      private const int _defGathererOffset = 0;
   }
}
