/*
 * Holds the inputs for a GasConditionCalc and converts each unit-bearing value, as it is assigned,
 * from the unit of measure fixed at construction into the unit the calc reports for that quantity.
 * The constructor records the calc and the source units. SetValues then stamps the as-of date and
 * stores pressures, temperatures, volume, energy and heat value through converting private
 * setters, so their getters return values already in calc units, while the z factors are stored as
 * given. Validate reports missing inputs as warnings and zero divisors as errors into a
 * CalcResultInfo, and ClearValuesInternal resets every value to null.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
	public class GasConditionCalcInput : CalcInputBase
	{
		/// <summary>
		/// Supplies the target units (VolumeUom, EnergyUom, HeatValueUom, PressUom, TempUom) that
		/// every converting setter dereferences, so it is set in the constructor before any value
		/// can be assigned.
		/// </summary>
		private GasConditionCalc _calc;

		/// <summary>
		/// Fields ending in Core hold values already converted to calc units; each matching Uom
		/// string names the unit callers supply and does not change after construction.
		/// </summary>
		private decimal? _volumeCore;
		private String _volumeUom;
		private decimal? _energyCore;
		private String _energyUom;
		private decimal? _heatValueCore;
		private String _heatValueUom;

		private decimal? _pressFromCore;
		private String _pressFromUom;
		private decimal? _tempFromCore;
		private String _tempFromUom;
		private decimal? _pressToCore;
		private String _pressToUom;
		private decimal? _tempToCore;
		private String _tempToUom;
		/// <summary>
		/// Z factors have no unit field and are stored exactly as passed.
		/// </summary>
		private decimal? _zfactorFrom;
		private decimal? _zfactorTo;


		public GasConditionCalcInput(GasConditionCalc calc,
									 String pressFromUom,
									 String pressToUom,
									 String tempFromUom,
									 String tempToUom,
									 String volumeUom,
									 String energyUom,
									 String heatValueUom)
		{
			_Initialize(calc, pressFromUom, pressToUom, tempFromUom, tempToUom, volumeUom, energyUom, heatValueUom);
		}


		private void _Initialize(GasConditionCalc calc,
								 String pressFromUom,
								 String pressToUom,
								 String tempFromUom,
								 String tempToUom,
								 String volumeUom,
								 String energyUom,
								 String heatValueUom)
		{
			_calc = calc;
			_pressFromUom = pressFromUom;
			_pressToUom = pressToUom;
			_tempFromUom = tempFromUom;
			_tempToUom = tempToUom;
			_volumeUom = volumeUom;
			_energyUom = energyUom;
			_heatValueUom = heatValueUom;
		}


		/// <summary>
		/// Overload for the case without compressibility: both z factors are passed as 1, so
		/// Validate's compressibility checks see a value and raise no missing-input warning.
		/// </summary>
		public void SetValues(DateTime asOfDate,
								decimal? pressFrom,
								decimal? pressTo, 
								decimal? tempFrom, 
								decimal? tempTo, 							
								decimal? volume,
								decimal? energy, 
								decimal? heatValue)
		{
            int zfrom = 1;// zfrom and zto default to 1 when z factors not set or shouldn't be used.
            int zto = 1;
			SetValues(asOfDate, pressFrom, pressTo, tempFrom, tempTo, zfrom, zto, volume, energy, heatValue);
		}


		/// <summary>
		/// The date is assigned before any value so it is in place when the converting setters run,
		/// each of which passes AsOfDateInternal to the converter; every unit-bearing value goes
		/// through its private setter and is stored in calc units.
		/// </summary>
		public void SetValues(DateTime asOfDate,
								decimal? pressFrom,
								decimal? pressTo, 
								decimal? tempFrom, 
								decimal? tempTo, 
								decimal? zfactorFrom,
								decimal? zfactorTo,
								decimal? volume, 
								decimal? energy, 
								decimal? heatValue)
		{
			AsOfDate = asOfDate;
			_pressFrom = pressFrom;
			_pressTo = pressTo;
			_tempFrom = tempFrom;
			_tempTo = tempTo;
			_zfactorFrom = zfactorFrom;
			_zfactorTo = zfactorTo;
			_volume = volume;
			_energy = energy;
			_heatValue = heatValue;
		}

		/// <summary>
		/// Clearing assigns null through the same converting setters, so it also relies on _calc
		/// having been set.
		/// </summary>
		protected override void ClearValuesInternal()
		{
			_pressFrom = null;
			_pressTo = null;
			_tempFrom = null;
			_tempTo = null;
			_zfactorFrom = null;
			_zfactorTo = null;
			_volume = null;
			_energy = null;
			_heatValue = null;
		}

		/// <summary>
		/// Missing values only add warnings, while a zero to-pressure or from-temperature adds an
		/// error; a lifted comparison of null with 0 is false, so a missing value produces the
		/// warning alone. Checks read the stored values in calc units rather than the raw inputs,
		/// and energy and heat value are never checked.
		/// </summary>
		public override void Validate(CalcResultInfo info)
		{
			if ( !PressFrom.HasValue )
				info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FromPressure", "from pressure")));
			if ( !PressTo.HasValue )
				info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.ToPressure", "to pressure")));
			if (PressTo == 0)
				info.AddError(new CalcError(ResMgr.GetString("Calc.Generic.ToPressureZero", "To pressure cannot be 0")));
			if ( !TempFrom.HasValue )
				info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FromTemperature", "from temperature")));
			if (TempFrom == 0)
				info.AddError(new CalcError(ResMgr.GetString("Calc.Generic.FromTemperatureZero", "From temperature cannot be 0")));
			if ( !TempTo.HasValue )
				info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.ToTemperature", "to temperature")));
			if ( !Volume.HasValue )
				info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.GasVolume", "gas volume")));

			if (!ZfactorFrom.HasValue)
			    info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FromCompressibility", "from compressibility")));
			if (!ZfactorTo.HasValue)
			    info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.ToCompressibility", "to compressibility")));
		}

		/// <summary>
		/// The setter converts from the caller's _volumeUom to the calc's VolumeUom at the current
		/// as-of date; the public Volume delegates here, so an outside assignment is converted in
		/// the same way as one made by SetValues.
		/// </summary>
		private decimal? _volume
		{
			get { return _volumeCore; }
			set { _volumeCore = UnitConverterCache.Convert(_volumeUom, _calc.VolumeUom, AsOfDateInternal, value); }
		}
		public decimal? Volume
		{
			get { return _volume; }
			set { _volume = value; }
		}

		/// <summary>
		/// Energy and heat value follow the same pattern, targeting EnergyUom and HeatValueUom on
		/// the calc.
		/// </summary>
		private decimal? _energy
		{
			get { return _energyCore; }
			set { _energyCore = UnitConverterCache.Convert(_energyUom, _calc.EnergyUom, AsOfDateInternal, value); }
		}
		public decimal? Energy
		{
			get { return _energy; }
			set { _energy = value; }
		}

		private decimal? _heatValue
		{
			get { return _heatValueCore; }
			set { _heatValueCore = UnitConverterCache.Convert(_heatValueUom, _calc.HeatValueUom, AsOfDateInternal, value); }
		}
		public decimal? HeatValue
		{
			get { return _heatValue; }
			set { _heatValue = value; }
		}

		/// <summary>
		/// Both pressures convert to the single PressUom of the calc and both temperatures to its
		/// TempUom, so from and to values share a unit after conversion even when their source
		/// units differ.
		/// </summary>
		private decimal? _pressFrom
		{
			get { return _pressFromCore; }
			set { _pressFromCore = UnitConverterCache.Convert(_pressFromUom, _calc.PressUom, AsOfDateInternal, value); }
		}
		public decimal? PressFrom
		{
			get { return _pressFrom; }
			set { _pressFrom = value; }
		}

		private decimal? _tempFrom
		{
			get { return _tempFromCore; }
			set { _tempFromCore = UnitConverterCache.Convert(_tempFromUom, _calc.TempUom, AsOfDateInternal, value); }
		}
		public decimal? TempFrom 
		{
			get { return _tempFrom;	}
			set { _tempFrom = value; }
		}

		private decimal? _pressTo
		{
			get { return _pressToCore; }
			set { _pressToCore = UnitConverterCache.Convert(_pressToUom, _calc.PressUom, AsOfDateInternal, value); }
		}
		public decimal? PressTo
		{
			get { return _pressTo; }
			set { _pressTo = value; }
		}
		
		private decimal? _tempTo
		{
			get { return _tempToCore; }
			set { _tempToCore = UnitConverterCache.Convert(_tempToUom, _calc.TempUom, AsOfDateInternal, value); }
		}
		public decimal? TempTo
		{
			get { return _tempTo; }
			set { _tempTo = value; }
		}
		/// <summary>
		/// Z factors bypass unit conversion; null is accepted here and is reported by Validate as a
		/// missing compressibility.
		/// </summary>
		public decimal? ZfactorFrom
		{
			get { return _zfactorFrom; }
			set { _zfactorFrom = value; }
		}
		public decimal? ZfactorTo
		{
			get { return _zfactorTo; }
			set { _zfactorTo = value; }
		}
	}

}
