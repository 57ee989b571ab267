/*
 * Computes three derived pump values for a well reading row: volume efficiency, torque and rod
 * weight. The inputs come from the row and from completion properties read as of the row's start
 * time. Calculate picks which values to run from the name of the edited column. Each helper
 * converts its inputs to fixed units with UnitConverterCache and computes on nullable decimals, so
 * a missing input yields null, then writes its result back with TrySetValue. The ValuesChanged
 * flags of the helpers are merged into one CalcResultInfo. Every helper reads start_datetime with
 * .Value, so the row must have a start time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.OGStandard.Data.ColRef;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.OGStandard.Calculation
{
	public class PumpCalc
	{
		private WellReadColRef _wellReadColRef;

		public PumpCalc(WellReadColRef wellReadColRef)
        {
            _wellReadColRef = wellReadColRef;
        }
		public CalcResultInfo Calculate(Item completion, DataRow row, string columnName)
		{
			CalcResultInfo result = new CalcResultInfo();

			// Don't calculate on data errors        
			if (completion == null || row == null || row.RowState == DataRowState.Detached)
				return result;

			// A null or empty column name runs every calculation; otherwise efficiency is
			// recomputed only when the estimated liquid rate, RPM, SPM or stroke column changes.
			if (String.IsNullOrEmpty(columnName) || columnName.Equals(_wellReadColRef.est_liq_vol_rt.ColumnName) ||
				columnName.Equals(_wellReadColRef.pump_rpm.ColumnName) ||
				columnName.Equals(_wellReadColRef.pump_spm.ColumnName) ||
				columnName.Equals(_wellReadColRef.pump_stroke.ColumnName))
				result.Append(CalculatePumpVolumeEfficiency(completion, row, columnName));

			// A change to hydraulic pressure recomputes both torque and rod weight, with torque
			// first.
			if (String.IsNullOrEmpty(columnName) || columnName.Equals(_wellReadColRef.pump_hyd_press.ColumnName))
			{
				result.Append(CalculatePumpTorque(completion, row, columnName));
				result.Append(CalculatePumpRodWeight(completion, row, columnName));
			}

			return result;
		}

		private CalcResultInfo CalculatePumpVolumeEfficiency(Item completion, DataRow row, string columnName)
		{
			/*
             * 1. Convert all the parameters into base units for calculation flow rate of pumping volume.
             * There are two different units of measure in country (USA) and out country (others) during 
             * this period. Flow volume rate has different input and output unit between metric and Imperial unit time.
             * 2. There are different lift type between ROD and PCP. The number of parameters are different between ROD and PCP
             * 3. Convert flow volume rate to the same unit like estimate liquid flow volume rate and divide estimate liquid flow volume rate.
             * 4. Calculate pump volume efficiency "FE" = estimate liquid / pump volume,
             * The output unit of "Pump volume efficiency")is "1" for both Metric and Imperial unit.
             * Attention: when pump volume is zero, pump volume effciency is null.
             */
	        int bpsd = 2;
			CalcResultInfo result = new CalcResultInfo();

											   // Validate valid columns wellreading and completion qualification
			if (completion == null || row == null || row.RowState == DataRowState.Detached)
				return result;

			// GetNullableDateTime(...).Value throws when start_datetime is null; this time also
			// selects which completion property values apply.
			DateTime dateTime = row.GetNullableDateTime(_wellReadColRef.start_datetime).Value;
			decimal? pumpVolume = null;
			string liftType = completion.GetPropertyString("LIFT_TYPE", dateTime);

			decimal? flowTime = row.GetNullableDecimal(_wellReadColRef.flow_time);
			decimal? liqVol = row.GetNullableDecimal(_wellReadColRef.est_liq_vol_rt);

			// Flow time is brought to minutes and the liquid rate to per-day units, so rate ×
			// minutes / 1440 below gives liquid volume over the flow time; for example, 50 m3/d
			// over 720 min becomes 25 m3.
			flowTime = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("WELL_READ", "FLOW_TIME").Uom, "min", flowTime);
			if (ConfigCache.GetUnitSystem(Velroren.AvocetVM.Data.DataConfig.AppId) == UnitSystem.Imperial)
				liqVol = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("WELL_READ", "EST_LIQ_VOL_RT").Uom, "bbl/d", liqVol);
			else
				liqVol = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("WELL_READ", "EST_LIQ_VOL_RT").Uom, "m3/d", liqVol);

			liqVol = ((liqVol.HasValue && flowTime.HasValue) ? (liqVol.GetValueOrDefault() * flowTime.GetValueOrDefault()) / 1440 : (decimal?)null);

			// Lift types other than ROD or PCP leave pumpVolume null, so efficiency is written as
			// null.
			if (liftType == "ROD")
			{
				decimal? rodDiameter = completion.GetPropertyDecimal("PUMP_DIAMETER", dateTime);
				decimal? pumpStroke = row.GetNullableDecimal(_wellReadColRef.pump_stroke);
				decimal? pumpSPM = row.GetNullableDecimal(_wellReadColRef.pump_spm);
				if (ConfigCache.GetUnitSystem(Velroren.AvocetVM.Data.DataConfig.AppId) == UnitSystem.Imperial)
				{
					rodDiameter = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("COMPLETION", "PUMP_DIAMETER").Uom, "ft", rodDiameter);
					pumpStroke = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_STROKE").Uom, "ft", pumpStroke);
				}
				else
				{
					rodDiameter = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("COMPLETION", "PUMP_DIAMETER").Uom, "m", rodDiameter);
					pumpStroke = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_STROKE").Uom, "m", pumpStroke);
				}
				// bpsd halves the diameter into a radius, and radius squared times pi gives the
				// cross-section; for example, 0.05 m gives 0.025 m and about 0.0019635 m².
				decimal? area = rodDiameter.HasValue && bpsd != 0 ? rodDiameter.GetValueOrDefault() / bpsd : (decimal?)null;
				decimal? volumetric = area.HasValue ? area.GetValueOrDefault() * area.GetValueOrDefault() * 3.14159265358979m : (decimal?)null;
				decimal? tempVol = volumetric.HasValue && pumpStroke.HasValue ? volumetric.GetValueOrDefault() * pumpStroke.GetValueOrDefault() : (decimal?)null;
				tempVol = tempVol.HasValue && pumpSPM.HasValue ? tempVol.GetValueOrDefault() * pumpSPM.GetValueOrDefault() : (decimal?)null;
				// Section × stroke × SPM is a volume per minute, so multiplying by flow time in
				// minutes gives volume with no /1440. With stroke 2 m, SPM 10 and 1440 min, the
				// section above yields about 56.55 m3, and 50 m3/d of liquid then gives an
				// efficiency of about 0.884.
				pumpVolume = tempVol.HasValue && flowTime.HasValue ? tempVol.GetValueOrDefault() * flowTime.GetValueOrDefault() : (decimal?)null;
				// Imperial lengths were converted to feet, so the volume is in ft3 and is
				// converted to bbl to match the liquid volume's unit.
				if (ConfigCache.GetUnitSystem(Velroren.AvocetVM.Data.DataConfig.AppId) == UnitSystem.Imperial)
					pumpVolume = UnitConverterCache.Convert("ft3", "bbl", pumpVolume);
			}
			else if (liftType == "PCP")
			{
				decimal? pumpWaterPerCoil = completion.GetPropertyDecimal("PUMP_FACTOR", dateTime);
				decimal? pumpRPM = row.GetNullableDecimal(_wellReadColRef.pump_rpm);
				if (ConfigCache.GetUnitSystem(Velroren.AvocetVM.Data.DataConfig.AppId) == UnitSystem.Imperial)
					pumpWaterPerCoil = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("COMPLETION", "PUMP_FACTOR").Uom, "bbl", pumpWaterPerCoil);
				else
					pumpWaterPerCoil = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("COMPLETION", "PUMP_FACTOR").Uom, "m3", pumpWaterPerCoil);
				// PCP volume is pump factor × RPM × flow time / 1440; for example, a factor of 0.1
				// m3 at 200 RPM over 720 min gives 10 m3.
				pumpVolume = (pumpWaterPerCoil.HasValue && pumpRPM.HasValue) ? pumpWaterPerCoil.GetValueOrDefault() * pumpRPM.GetValueOrDefault() : (decimal?)null;
				pumpVolume = (pumpVolume.HasValue && flowTime.HasValue) ? (pumpVolume.GetValueOrDefault() * flowTime.GetValueOrDefault()) / 1440 : (decimal?)null;
			}

			decimal? pumpEfficiency = null;
			// A zero or null pump volume leaves efficiency null rather than dividing; otherwise
			// the ratio is dimensionless in both unit systems.
			if (pumpVolume.HasValue)
				if (pumpVolume.GetValueOrDefault() != 0)
					pumpEfficiency = liqVol.HasValue ? liqVol.GetValueOrDefault() / pumpVolume.GetValueOrDefault() : (decimal?)null;

			// The result is passed on even when it is null, as for every value in this class.
			result.ValuesChanged |= row.TrySetValue(_wellReadColRef.pump_efficiency, ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_EFFICIENCY"), pumpEfficiency);

			return result;
		}

		private CalcResultInfo CalculatePumpRodWeight(Item completion, DataRow row, string columnName)
		{
			// fc is the divisor applied to pressure × diameter below.
			int fc = 2;
			CalcResultInfo result = new CalcResultInfo();

			// Don't calculate on data errors        
			if (completion == null || row == null || row.RowState == DataRowState.Detached)
				return result;

			DateTime dateTime = row.GetNullableDateTime(_wellReadColRef.start_datetime).Value;
			decimal? rodWeight = null;

			decimal? hydraulicPump = row.GetNullableDecimal(_wellReadColRef.pump_hyd_press);
			decimal? pumpRodDiameter = completion.GetPropertyDecimal("PUMP_DIAMETER", dateTime);
			// Diameter is taken in inches and pressure in psi before they are multiplied, in
			// either unit system.
			pumpRodDiameter = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("COMPLETION", "PUMP_DIAMETER").Uom, "in", pumpRodDiameter);
			hydraulicPump = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_HYD_PRESS").Uom, "psi", hydraulicPump);

			if (hydraulicPump.HasValue && pumpRodDiameter.HasValue)
			{
				// For example, 1000 psi and 2 in give 2000, and dividing by fc gives 1000. That
				// value is treated as lbm and converted to the PUMP_ROD_WT unit; with either input
				// null, the weight stays null.
				decimal? temp = hydraulicPump.HasValue && pumpRodDiameter.HasValue ? (hydraulicPump.GetValueOrDefault() * pumpRodDiameter.GetValueOrDefault()) : (decimal?)null;
				temp = temp.HasValue && fc != 0 ? (temp.GetValueOrDefault() / fc) : (decimal?)null;
				rodWeight = temp;
				rodWeight = UnitConverterCache.Convert("lbm", ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_ROD_WT").Uom, rodWeight);
			}

			result.ValuesChanged |= row.TrySetValue(_wellReadColRef.pump_rod_wt, ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_ROD_WT"), rodWeight);

			return result;
		}

		private CalcResultInfo CalculatePumpTorque(Item completion, DataRow row, string columnName)
		{
			CalcResultInfo result = new CalcResultInfo();

			// Don't calculate on data errors        
			if (completion == null || row == null || row.RowState == DataRowState.Detached)
				return result;

			DateTime dateTime = row.GetNullableDateTime(_wellReadColRef.start_datetime).Value;
			decimal? pumpTorque = null;
			decimal? hydraulicPump = null;
			// The drive ratio is read for every lift type, but only the PCP path below can use it.
			decimal? ratioDriver = completion.GetPropertyDecimal("PUMP_DRV_RATIO", dateTime);

			string liftType = completion.GetPropertyString("LIFT_TYPE", dateTime);
			// Only PCP completions read the pressure and the row's current torque; for other lift
			// types pumpTorque stays null and the column is set to null.
			if (liftType == "PCP")
			{
				hydraulicPump = row.GetNullableDecimal(_wellReadColRef.pump_hyd_press);
				pumpTorque = row.GetNullableDecimal(_wellReadColRef.pump_torque);
				hydraulicPump = UnitConverterCache.Convert(ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_HYD_PRESS").Uom, "psi", hydraulicPump);
			}

			// With pressure present, a null ratio still enters the block, because a lifted null !=
			// 0 is true, and sets torque to null. A ratio of exactly zero, or a null pressure
			// under PCP, skips the block, so the row's current torque is written back unchanged.
			if (hydraulicPump.HasValue)
				if (ratioDriver != 0)
				{
					// For example, ratio 3 and 1000 psi give 3 × 0.145038 × 1000 = 435.114, which
					// is taken as lbf.ft and converted to the PUMP_TORQUE unit.
					decimal? factor = ratioDriver.HasValue ? ratioDriver.GetValueOrDefault() * 0.145038m : (decimal?)null;
					pumpTorque = factor.HasValue && hydraulicPump.HasValue ? factor.GetValueOrDefault() * hydraulicPump.GetValueOrDefault() : (decimal?)null;
					pumpTorque = UnitConverterCache.Convert("lbf.ft", ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_TORQUE").Uom, pumpTorque);
				}

			result.ValuesChanged |= row.TrySetValue(_wellReadColRef.pump_torque, ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_TORQUE"), pumpTorque);

			return result;
		}
	}
}
