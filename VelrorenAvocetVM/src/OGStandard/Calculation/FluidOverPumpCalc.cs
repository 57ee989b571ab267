/*
 * Derives the fluid-over-pump value of a well reading row as pump depth minus fluid level, and
 * writes it into the row's fluid_lvl_op column through CalcUtils.TrySetValue. The constructor
 * checks the configured unit system, and one result object is cleared and reused by every
 * Calculate call.
 */
#pragma warning disable

using System.Collections.Generic;
using System.Data.Common;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.OGStandard.Data.ColRef;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.ItemCore;
using System.Data;

namespace Velroren.AvocetVM.OGStandard.Calculation
{
#region FLUID OVER PUMP

	public class FluidOverPumpCalc
	{
		private DbColRef _startDatetimeColRef;
		private WellReadColRef _readColRef;

		/// <summary>
		/// Calculate clears and returns this same instance, so a result a caller is still holding
		/// is reset by the next call on this calculator.
		/// </summary>
		private CalcResultInfo _info = new CalcResultInfo();
		private UnitSystem _unitSystem = Velroren.AvocetVM.Config.ConfigCache.GetUnitSystem(Velroren.AvocetVM.Data.DataConfig.AppId);

		private FluidOverPumpCalc(DbColRef startDatetimeColRef, WellReadColRef readColRef, bool isPrivate)
		{
			_startDatetimeColRef = startDatetimeColRef;
			_readColRef = readColRef;

			// Only Metric and Imperial are accepted; any other configured unit system makes
			// construction fail with a CalculationException.
			if (_unitSystem != UnitSystem.Metric && _unitSystem != UnitSystem.Imperial)
				throw new CalculationException(ResMgr.GetStringFormat("Screen.Generic.InvalidUnitSystem", "Invalid UnitSystem specified: {0}.", _unitSystem.ToString()));
		}
		private FluidOverPumpCalc() { /* hide construction */ }

		public FluidOverPumpCalc(WellReadColRef readColRef)
			: this(readColRef.start_datetime, readColRef, false)
		{ }

		public FluidOverPumpCalc(DbColRef startDatetimeColRef, WellReadColRef readColRef)
			: this(startDatetimeColRef, readColRef, false)
		{ }

		public CalcResultInfo Calculate(string sourceColumn, DataRow readRow, WellReadColRef wellReadColRef)
		{
			_info.Clear();

			decimal? pDepth = readRow[wellReadColRef.pump_depth] as decimal?;
			decimal? fLevel = readRow[wellReadColRef.fluid_level] as decimal?;
			// The as-cast yields null for a DBNull or non-decimal cell, and a null on either side
			// leaves the result null; for example, depth 1500 and level 1200 give 300.
			decimal? fluidOverPump = (pDepth.HasValue && fLevel.HasValue) ? (pDepth.GetValueOrDefault() - fLevel.GetValueOrDefault()) : (decimal?)null;

			ItemPropertyDef temp1 = ItemTypeDefCache.GetPropertyDef("WELL_READ", "FLUID_LVL_OP");
			_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, wellReadColRef.fluid_lvl_op, temp1, fluidOverPump);

			return _info;
		}
	}
#endregion
}
