/*
 * Writes into a row the difference between its quantity and the quantity of the previous row,
 * using column references and a property definition fixed at construction. Calculate reports
 * through CalcResultInfo whether the diff column changed.
 */
using System.Data;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    public class DiffMultiRowCalculator
    {
        private int _datetimeOrdinal = default(int);
        private ItemPropertyDef _quantityDef = default(ItemPropertyDef);
        private ItemPropertyDef _diffDef = default(ItemPropertyDef);
        private DbColRef _quantityColRef = default(DbColRef);
        private DbColRef _diffColRef = default(DbColRef);

        public DbColRef QuantityColRef
        {
            get { return _quantityColRef; }
        }
        public DbColRef DiffColRef
        {
            get { return _diffColRef; }
        }

        private DiffMultiRowCalculator()
        {
        }

        public DiffMultiRowCalculator(int datetimeOrdinal, DbColRef quantityColRef, ItemPropertyDef quantityDef, DbColRef diffColRef, ItemPropertyDef diffDef)
        {
            _Initialize(datetimeOrdinal, quantityColRef, quantityDef, diffColRef, diffDef);
        }

        private void _Initialize(int datetimeOrdinal, DbColRef quantityColRef, ItemPropertyDef quantityDef, DbColRef diffColRef, ItemPropertyDef diffDef)
        {
            _datetimeOrdinal = datetimeOrdinal;
            _quantityColRef = quantityColRef;
            _quantityDef = quantityDef;
            _diffColRef = diffColRef;
            _diffDef = diffDef;
        }

        public CalcResultInfo Calculate(DataRow row, DataRow previousRow)
        {
            CalcResultInfo resultInfo = new CalcResultInfo();

            if (row != null)
            {
                decimal? previousQty = null;

                decimal? qty = row[_quantityColRef].ToNullableDecimal();

                if (previousRow != null)
                {
                    previousQty = previousRow[_quantityColRef].ToNullableDecimal();
                }

                // For example, a current quantity of 120 and a previous one of 100 write a diff of
                // 20. With no previous row, or with either quantity null, nothing is written and
                // the diff column keeps its old value.
                if (qty.HasValue && previousQty.HasValue)
                {
                    decimal? diff = qty.Value - previousQty.Value;

                    resultInfo.ValuesChanged |= CalcUtils.TrySetValue(row, _diffColRef, _diffDef, diff);
                }
            }

            return resultInfo;
        }

    }

}
