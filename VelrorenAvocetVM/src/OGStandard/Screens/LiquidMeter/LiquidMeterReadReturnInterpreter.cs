/*
 * Extends the transaction input form return list with two trailing entries, analysis data and
 * linked completion items, placed right after the base interpreter's entries. CreateReturn builds
 * the list from the base return and writes each extra entry at base.Length plus its offset, while
 * the getters hand the matching label from LiquidMeterReadBLReturnNames to GetNamedEntry to fetch
 * it back.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Screens.ReturnInterpreter;

namespace Velroren.AvocetVM.OGStandard.Screens.LiquidMeter
{
    /// <summary>
    /// Fixed set of labels; the private constructor means only the two static instances below are
    /// ever created.
    /// </summary>
    public class LiquidMeterReadBLReturnNames
    {
        public string Name { get; private set; }
        private LiquidMeterReadBLReturnNames(string name)
        {
            this.Name = name;
        }
        public static readonly LiquidMeterReadBLReturnNames ANALYSIS = new LiquidMeterReadBLReturnNames("Analysis");
        public static readonly LiquidMeterReadBLReturnNames LINKEDCOMPLETIONITEMS = new LiquidMeterReadBLReturnNames("Linked Completion Items");

        public override string ToString()
        {
            return Name;
        }
    }

    public class LiquidMeterReadReturnInterpreter : TransInputFormReturnInterpreter
    {
        private const int _analysisOffset = 0;
        private const int _linkedToCompletionOffset = 1;

        public override int Length
        {
            // Two extra slots; for example a base length of 10 gives 12, with analysis at index 10
            // and linked completion items at 11.
            get { return base.Length + 2; }
        }

        public object GetAnalysisData(List<NameValuePair> entries)
        {
            return NamedTransactionReturnInterpreter.GetNamedEntry(entries, LiquidMeterReadBLReturnNames.ANALYSIS.Name);
        }

        public SerializableDictionary<DateTime, Item> GetLinkedCompletionItems(List<NameValuePair> entries)
        {
            // The as cast gives null when the entry is absent or of another type, and the fallback
            // then returns an empty dictionary, so this never returns null.
            return (NamedTransactionReturnInterpreter.GetNamedEntry(entries, LiquidMeterReadBLReturnNames.LINKEDCOMPLETIONITEMS.Name) as SerializableDictionary<DateTime, Item>) 
                ?? new SerializableDictionary<DateTime, Item>(); 
        }

        /// <summary>
        /// Writes only the analysis slot; the linked-completion slot is left as the list helpers
        /// built it.
        /// </summary>
        public List<NameValuePair> CreateReturn(List<NameValuePair> baseReturn, object analysisData)
        {
            var bl = CollectionUtils.CreateList(Length, baseReturn);
            bl.ExtendTo(Length);
            bl[(base.Length) + _analysisOffset] = new NameValuePair(LiquidMeterReadBLReturnNames.ANALYSIS.Name, analysisData);
            return bl;
        }

        public List<NameValuePair> CreateReturn(List<NameValuePair> baseReturn, object analysisData, SerializableDictionary<DateTime, Item> linkedCompletionItems)
        {
            var bl = CollectionUtils.CreateList(Length, baseReturn);
            bl.ExtendTo(Length);
            bl[(base.Length) + _analysisOffset] = new NameValuePair(LiquidMeterReadBLReturnNames.ANALYSIS.Name, analysisData);
            bl[(base.Length) + _linkedToCompletionOffset] = new NameValuePair(LiquidMeterReadBLReturnNames.LINKEDCOMPLETIONITEMS.Name, linkedCompletionItems);
            return bl;
        }

    }
}
