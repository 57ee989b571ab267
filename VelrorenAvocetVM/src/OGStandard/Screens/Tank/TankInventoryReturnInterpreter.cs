/*
 * Extends the transaction input form return list with two trailing entries, analysis data and
 * analysis point data, placed after the base interpreter's entries. CreateReturn fills them at
 * base.Length plus their offsets, and the getters fetch them back through GetNamedEntry using the
 * labels in TankInventoryBLReturnNames.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Screens.ReturnInterpreter;

namespace Velroren.AvocetVM.OGStandard.Screens.Tank
{
    public class TankInventoryBLReturnNames
    {
        public string Name { get; private set; }
        private TankInventoryBLReturnNames(string name) {
            this.Name = name;
        }
        public static readonly TankInventoryBLReturnNames ANALYSIS = new TankInventoryBLReturnNames("Analysis");
        public static readonly TankInventoryBLReturnNames ANALYSIS_POINT = new TankInventoryBLReturnNames("AnalysisPoint");

        public override string ToString()
        {
            return Name;
        }
    }

    public class TankInventoryReturnInterpreter : TransInputFormReturnInterpreter
    {
        /// <summary>
        /// Offsets are relative to base.Length; with a base length of 6, analysis sits at index 6
        /// and analysis point at 7, and Length is 8.
        /// </summary>
        private const int _analysisOffset = 0;
        private const int _analysisPointOffset = 1;

        public override int Length
        {
            get { return base.Length + 2; }
        }

        public object GetAnalysisData(List<NameValuePair> entries)
        {
            return NamedTransactionReturnInterpreter.GetNamedEntry(entries, TankInventoryBLReturnNames.ANALYSIS.Name);
        }

        public object GetAnalysisPointData(List<NameValuePair> entries)
        {
            return NamedTransactionReturnInterpreter.GetNamedEntry(entries, TankInventoryBLReturnNames.ANALYSIS_POINT.Name);
        }

        /// <summary>
        /// Both trailing slots are written on every call, replacing whatever the built list held at
        /// those two indexes.
        /// </summary>
        public List<NameValuePair> CreateReturn(List<NameValuePair> baseReturn, object analysisData, object analysisPointData)
        {
            var bl = CollectionUtils.CreateList(Length, baseReturn);
            bl.ExtendTo(Length);
            bl[(base.Length) + _analysisOffset] = new NameValuePair(TankInventoryBLReturnNames.ANALYSIS.Name, analysisData);
            bl[(base.Length) + _analysisPointOffset] = new NameValuePair(TankInventoryBLReturnNames.ANALYSIS_POINT.Name, analysisPointData);
            return bl;
        }
    }
}
