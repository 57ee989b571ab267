/*
 * Appends one strokes-per-minute entry after the multi input form base entries, written by
 * CreateReturn and read back by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Screens.ReturnInterpreter;

namespace Velroren.AvocetVM.OGStandard.Screens.Well
{
    public class WellTestExtendedReturnInterpreter : MultiInputFormReturnInterpreter
    {
        private const int _spmOffset = 0;

        public override int Length
        {
            get { return base.Length + 1; }
        }

        public decimal? GetStrokesPerMinute(List<NameValuePair> entries)
        {
            decimal? data = null;

            int offset = (base.Length) + _spmOffset;

            if (offset < entries.Count)
            {
                // The as cast yields null for anything other than a boxed decimal, such as a boxed
                // int, so CreateReturn must receive a decimal for the value to read back.
                data = entries[offset].Value as decimal?;
            }

            return data;
        }

        public List<NameValuePair> CreateReturn(List<NameValuePair> baseReturn, object strokesPerMinute)
        {
            var bl = new List<NameValuePair>(baseReturn);
            bl.ExtendTo(Length);
            bl[(base.Length) + _spmOffset] = new NameValuePair("StrokesPerMinute", strokesPerMinute);
            return bl;
        }

    }
}
