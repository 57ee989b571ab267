using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using System;
using System.Data;
using System.Collections.Generic;
namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// Keeps strap detail rows consistent for tanks strapped by volume or by increment. It splits
    /// or rebuilds end heights and chains each row's volume from the row below it.
    /// </summary>
    public class TankStrapCalc
    {

        private Item _item;
        private TankStrapColRef _strapColRef;
        private TankStrapDetColRef _detailColRef;
        private readonly TankStrapDef _strapDef = new TankStrapDef();
        private readonly TankStrapDetDef _detailDef = new TankStrapDetDef();
        private readonly TankDef _tankDef = new TankDef();

        public class EndHeightComparer : IComparer<DataRow>
        {
            private int _endHeightOrdinal;
            private EndHeightComparer() { }

            public EndHeightComparer(int endHeightOrdinal)
            {
                _endHeightOrdinal = endHeightOrdinal;
            }

            /// <summary>
            /// This is a function that compares two rows and returns a number that lets you know which is 
            /// smaller than the other.
            /// </summary>
            /// <param name="x">the first row to be compared</param>
            /// <param name="y">the second row to be compared</param>
            /// <returns>a number less than zero if x goes before y, 0 if there's no difference, 
            /// and more than zero if x goes aftery.
            /// see https://msdn.microsoft.com/en-us/library/system.icomparable.compareto.aspx for more information</returns>
            public int Compare(DataRow x, DataRow y)
            {
                int returnValue = 0;
                decimal? xEndHeight = x[_endHeightOrdinal] as decimal?;
                decimal? yEndHeight = y[_endHeightOrdinal] as decimal?;
                // Two null heights count as equal here.
                if (xEndHeight == null && yEndHeight == null)
                {
                    returnValue = 0; // == needs to return true when both are null, so we can't use their CompareTo
                }
                else if (xEndHeight == null)
                {
                    // A null end height sorts before every non-null one, so rows without a height
                    // come first in the chain and end first in FindLastRow.
                    returnValue = -1;
                }
                else if (yEndHeight == null)
                {
                    returnValue = 1;
                }
                else
                {
                    returnValue = xEndHeight.Value.CompareTo(yEndHeight.Value);
                }
                return returnValue;
            }
        }

        public TankStrapCalc(TankStrapColRef strapColRef, TankStrapDetColRef detailColRef)
        {
            _strapColRef = strapColRef;
            _detailColRef = detailColRef;
        }

        /// <summary>
        /// This function recalculates the end height of every detail row and then iterates over the detail rows
        /// in end height order and calculates the volume based on the end height.
        /// Only Tank Straps by volume or incremental are recalculated.
        /// This function is safe to call repeatedly.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="sourceColumn"></param>
        /// <param name="strapRow">the row in the Tank Strap DataTable</param>
        /// <param name="detailRowsRaw">the Tank Strap Detail rows</param>
        public bool RecalculateStrapDetail(Item item, string sourceColumn, DataRow strapRow, DataRow[] detailRowsRaw)
        {
            bool rowModified = false;
            _item = item;
            DateTime? strapStartTime = strapRow[(int)_strapColRef.start_datetime] as DateTime?;
            if (strapStartTime != null)
            {
                // Any strap type other than by volume or by increment leaves every row untouched,
                // and the method then returns false.
                string strapType = _item.GetPropertyCodeListValue("STRAP_TYPE", strapStartTime.Value, "NONE"); ;
                if (strapType == "STRAP_VOL" || strapType == "STRAP_INCR")
                {
                    decimal? currentVol = (strapRow[(int)_strapColRef.below_plate_vol] as decimal?) ?? 0;
                    decimal? prevHt = 0m;
                    List<DataRow> detailRows = new List<DataRow>(detailRowsRaw);
                    EndHeightComparer endHeightComparer = new EndHeightComparer((int)_detailColRef.end_ht);
                    foreach (DataRow detailRow in detailRows)
                    {
                        // Every row's level is settled first, because the sort and the volume
                        // chain below both read end_ht.
                        rowModified |= this._CalcLevelCore(strapRow, detailRow, strapType, sourceColumn);
                    }
                    // The sort has to come after the level pass, because that pass may rewrite
                    // end_ht from the ft, in and fraction columns, and the rows must be ordered by
                    // the new heights.
                    detailRows.Sort(endHeightComparer);
                    foreach (DataRow detailRow in detailRows)
                    {
                        // Copy the Strapping End to the Strapping Height
                        rowModified |= CalcUtils.TrySetValue(detailRow, (int)_detailColRef.st_ht, _detailDef.StHt, prevHt);
                        // Copy the Total Volume to the Strapping Volume
                        rowModified |= CalcUtils.TrySetValue(detailRow, (int)_detailColRef.st_volume, _detailDef.StVolume, currentVol);

                        rowModified |= this._CalcVolumeAndIncrementCore(strapRow, detailRow, strapType);
                        // Each row starts where the previous row ended: its end height and volume
                        // become the next row's strapping height and strapping volume. The first
                        // row starts at height 0 with the strap's below-plate volume, or 0 when
                        // that is null.
                        currentVol = detailRow[(int)_detailColRef.volume] as decimal?;
                        prevHt = detailRow[(int)_detailColRef.end_ht] as decimal?;
                    }
                }
            }

            return rowModified;
        }

        public bool FindLastRow(DataRow strapRow, DataRow[] detailRowsRaw, out DataRow detailRow)
        {
            detailRow = null;
            bool rowFound = false;
            List<DataRow> detailRows = new List<DataRow>(detailRowsRaw);
            EndHeightComparer endHeightComparer = new EndHeightComparer((int)_detailColRef.end_ht);
            detailRows.Sort(endHeightComparer);

            // An empty detail array gives no row: detailRow stays null and the method returns
            // false.
            if (detailRows.Count > 0)
            {
                detailRow = detailRows[detailRows.Count - 1];
                rowFound = true;
            }

            return rowFound;
        }

        /// <summary>
        /// This function calculates inc volume or volume based on the end height of the detail table
        ///
        /// When the strap type is by volume then 
        /// If the end height is in inches, the fraction is not 0.0 and End Height differs from St Height
        /// Increment Volume = ((Volume subtracted by St Volume) divided by (End Height subtracted by St Height)) and divided by Fraction
        /// Else if the end height is not in inches and End Height differs from St Height
        /// Increment Volume = (Volume subtracted by St Volume) divided by (End Height subtracted by St Height)
        /// Otherwise the Increment Volume is kept
        /// 
        /// When the strap type is by increment then 
        /// If the end height is in inches
        /// Volume = St Volume added with (((End Height subtracted by St Height) multiplied by Fraction) and multiplied by Incremental Volume)
        /// Else
        /// Volume = St Volume added with ((End Height subtracted by St Height) multiplied by Incremental Volume)
        /// </summary>
        /// <param name="strapRow">the row in the Strap DataTable</param>
        /// <param name="detailRow">the row in the Strap Detail DataTable</param>
        /// <param name="strapType">the strap type code, by volume or incremental</param>
        public bool _CalcVolumeAndIncrementCore(DataRow strapRow, DataRow detailRow, string strapType)
        {
            bool rowModified = false;
            decimal? currentStVolume = (detailRow[(int)_detailColRef.st_volume] as decimal?) ?? 0;
            decimal? currentVolume = (detailRow[(int)_detailColRef.volume] as decimal?) ?? 0;
            decimal? currentStHeight = (detailRow[(int)_detailColRef.st_ht] as decimal?) ?? 0;
            decimal? currentEndHeight = (detailRow[(int)_detailColRef.end_ht] as decimal?) ?? 0;
            decimal? currentIncVol = (detailRow[(int)_detailColRef.inc_vol] as decimal?) ?? 0;
            switch (strapType)
            {
                case "STRAP_VOL": //Volume
                    // The branch is chosen by the unit of the EndHt definition, not by anything in
                    // the row, so every row of a call takes the same path.
                    if (_detailDef.EndHt.Uom == "in")
                    {
                        decimal? fraction = (strapRow[(int)_strapColRef.fraction] as decimal?) ?? 0;

                        if (fraction != 0.0m && currentEndHeight != currentStHeight)
                        {
                            // Worked example: volume 200, strapping volume 100, end height 20,
                            // strapping height 10 and fraction 4 give (100 / 10) / 4 = 2.5 per
                            // fraction part. A zero fraction or a zero height step skips the
                            // division, and the stored increment is left as it was.
                            currentIncVol = (((currentVolume - currentStVolume) / (currentEndHeight - currentStHeight)) / fraction);
                        }
                    }
                    else if (currentEndHeight != currentStHeight)
                    {
                        currentIncVol = ((currentVolume - currentStVolume) / (currentEndHeight - currentStHeight));
                    }
                    rowModified |= CalcUtils.TrySetValue(detailRow, (int)_detailColRef.inc_vol, _detailDef.IncVol, currentIncVol);
                    break;
                case "STRAP_INCR":
                    if (_detailDef.EndHt.Uom == "in")
                    {
                        // Unlike the by-volume branch, a null fraction is not replaced by 0 here,
                        // so the lifted decimal arithmetic makes the volume null.
                        decimal? fraction = strapRow[(int)_strapColRef.fraction] as decimal?;
                        decimal? height = (decimal?)(currentEndHeight - currentStHeight);
                        decimal? result = (height * fraction);
                        currentVolume = (currentStVolume + (result * currentIncVol));
                    }
                    else
                    {
                        decimal? result = (currentEndHeight - currentStHeight);
                        currentVolume = (currentStVolume + (result * currentIncVol));
                    }

                    rowModified |= CalcUtils.TrySetValue(detailRow, (int)_detailColRef.volume, _detailDef.Volume, currentVolume);
                    break;
            }
            return rowModified;
        }        

        public bool CalcLevel(Item item, string sourceColumn, DataRow strapRow, DataRow detailRow)
        {
            _item = item;
            bool rowModified = false;
            DateTime? strapStartTime = strapRow[(int)_strapColRef.start_datetime] as DateTime?;
            if (strapStartTime != null)
            {
                string strapType = _item.GetPropertyCodeListValue("STRAP_TYPE", strapStartTime.Value, "NONE"); ;
                rowModified |= this._CalcLevelCore(strapRow, detailRow, strapType, sourceColumn);
            }
            return rowModified;
        }

        /// <summary>
        /// This function calculates the end height based on the ft and  in scenario of the detail table
        ///
        /// first check the tank strap is by volume or incremental and the end height is in inches
        /// If the source column is the end height
        /// Split the end height into feet(ft), inches(in) and fraction units of an inch
        /// Set the ft, in and fraction values
        /// Else (Ft, In or fraction column fields are changed)
        /// Convert the fraction units to inches by dividing them by the strap fraction
        /// Sum the converted ft, in and fraction values to get the end height
        /// </summary>
        /// <param name="strapRow">the row in the Strap DataTable</param>
        /// <param name="detailRow">the row in the Strap Detail DataTable</param>
        /// <param name="strapType">the strap type code, by volume or incremental</param>
        /// <param name="sourceColumn">source column that fires this event</param>
        private bool _CalcLevelCore(DataRow strapRow, DataRow detailRow, string strapType, string sourceColumn)
        {
            bool rowModified = false;
            if (strapType == "STRAP_VOL" || strapType == "STRAP_INCR") //Volume
            {
                if (_detailDef.EndHt.Uom == "in")
                {
                    // When end_ht itself changed, it is split into ft, in and fraction parts. A
                    // change to any other column rebuilds end_ht from those parts, so each
                    // direction only writes columns the other one reads.
                    if (sourceColumn == _detailColRef.end_ht.ColumnName)
                    {
                        decimal? overall = TypeConvertUtils.ToNullableDecimal(detailRow[(int)_detailColRef.end_ht]) ?? 0;
                        decimal? fraction = TypeConvertUtils.ToNullableDecimal(strapRow[(int)_strapColRef.fraction]) ?? 0;

                        // Worked example with fraction 16: an end height of 40.5 in gives ft =
                        // floor(40.5 / 12) = 3, inches = floor(40.5 - 36) = 4, and fraction parts
                        // = floor(0.5 * 16) = 8. Flooring drops any remainder finer than one
                        // fraction part, so splitting and then recombining can give a lower end
                        // height.
                        decimal ft = Convert.ToDecimal(Math.Floor(Convert.ToDouble(overall.Value / 12)));
                        decimal inc = Convert.ToDecimal(Math.Floor(Convert.ToDouble(overall.Value - (ft * 12))));
                        decimal fraction1 = Convert.ToDecimal(Math.Floor(Convert.ToDouble(((overall.Value - (ft * 12)) - inc) * fraction.Value)));

                        rowModified |= CalcUtils.TrySetValue(detailRow, (int)_detailColRef.end_ft, _detailDef.EndFt, ft);
                        rowModified |= CalcUtils.TrySetValue(detailRow, (int)_detailColRef.end_in, _detailDef.EndIn, inc);
                        rowModified |= CalcUtils.TrySetValue(detailRow, (int)_detailColRef.end_frac, _detailDef.EndFrac, fraction1);
                    }
                    else
                    {
                        decimal? fraction = strapRow[(int)_strapColRef.fraction] as decimal?;
                        decimal? fraction1 = TypeConvertUtils.ToNullableDecimal(detailRow[(int)_detailColRef.end_frac]);
                        decimal? convertedFraction = null;
                        // A null strap fraction compares as not equal to 0.0m, so this branch
                        // runs, and the lifted division gives null, which the next line turns into
                        // 0. Either way the fraction parts then add nothing to the end height.
                        if (fraction != 0.0m)
                        {
                            convertedFraction = fraction1 / fraction;
                        }
                        convertedFraction = convertedFraction ?? 0;
                        decimal? endFt = TypeConvertUtils.ToNullableDecimal(detailRow[(int)_detailColRef.end_ft]) ?? 0;
                        decimal? endIn = TypeConvertUtils.ToNullableDecimal(detailRow[(int)_detailColRef.end_in]) ?? 0;

                        // Feet and inches are converted to the end height's unit before they are
                        // added, so a foot adds 12 to the sum rather than 1.
                        decimal? ft = UnitConverterCache.Convert(_detailDef.EndFt.Uom, _detailDef.EndHt.Uom, endFt, null);
                        decimal? inc = UnitConverterCache.Convert(_detailDef.EndIn.Uom, _detailDef.EndHt.Uom, endIn, null);
                        decimal? sum = ft + inc;
                        // The source and target units are the same here, because the fraction
                        // parts have already been converted to inches by the division above.
                        decimal? fraction2 = UnitConverterCache.Convert(_detailDef.EndHt.Uom, _detailDef.EndHt.Uom, convertedFraction, null);
                        decimal? endHt = sum + fraction2;

                        rowModified |= CalcUtils.TrySetValue(detailRow, (int)_detailColRef.end_ht, _detailDef.EndHt, endHt);
                    }
                }
            }
            return rowModified;
        }
    }
}
