/*
 * Extends the multi input form return list with four trailing entries for gas analysis, gas
 * composition, liquid analysis and liquid composition, stored after the base interpreter's
 * entries. CreateReturn writes each one at base.Length plus its offset, and the four getters read
 * those same indexes back, so changing an offset here changes both sides at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Screens.ReturnInterpreter;

namespace Velroren.AvocetVM.OGStandard.Screens.Well
{
    public class WellReadCombinedReturnInterpreter : MultiInputFormReturnInterpreter
    {
        /// <summary>
        /// Gas pair first, then liquid pair; the Oil getters and labels use the two liq offsets.
        /// </summary>
        private const int _gasAnalysisOffset = 0;
        private const int _gasCompOffset = 1;
        private const int _liqAnalysisOffset = 2;
        private const int _liqCompOffset = 3;

        public override int Length
        {
            // With a base length of 5 this is 9, placing gas analysis at 5, gas composition at 6,
            // liquid analysis at 7 and liquid composition at 8.
            get { return base.Length + 4; }
        }

        public object GetGasAnalysisData(List<NameValuePair> entries)
        {
            object data = null;

            int offset = (base.Length) + _gasAnalysisOffset;

            // An entries list shorter than the offset gives null instead of an index error, and
            // the same guard repeats in the other three getters.
            if (offset < entries.Count)
            {
                data = entries[offset].Value;
            }

            return data;
        }

        public object GetGasCompData(List<NameValuePair> entries)
        {
            object data = null;

            int offset = (base.Length) + _gasCompOffset;

            if (offset < entries.Count)
            {
                data = entries[offset].Value;
            }

            return data;
        }

        public object GetOilAnalysisData(List<NameValuePair> entries)
        {
            object data = null;

            int offset = (base.Length) + _liqAnalysisOffset;

            if (offset < entries.Count)
            {
                data = entries[offset].Value;
            }

            return data;
        }

        public object GetOilCompData(List<NameValuePair> entries)
        {
            object data = null;

            int offset = (base.Length) + _liqCompOffset;

            if (offset < entries.Count)
            {
                data = entries[offset].Value;
            }

            return data;
        }

        /// <summary>
        /// The names are labels only, because the getters read by position.
        /// </summary>
        public List<NameValuePair> CreateReturn(List<NameValuePair> baseReturn,
            object gasAnalysisData, object gasCompData,
            object liqAnalysisData, object liqCompData)
        {
            var bl = CollectionUtils.CreateList(Length, baseReturn);
            bl[(base.Length) + _gasAnalysisOffset] = new NameValuePair("GasAnalysis", gasAnalysisData);
            bl[(base.Length) + _gasCompOffset] = new NameValuePair("GasComp", gasCompData);
            bl[(base.Length) + _liqAnalysisOffset] = new NameValuePair("OilAnalysis", liqAnalysisData);
            bl[(base.Length) + _liqCompOffset] = new NameValuePair("OilComp", liqCompData);
            return bl;
        }

    }
}
