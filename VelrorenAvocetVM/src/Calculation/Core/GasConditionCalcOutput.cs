/*
 * Holds the results of a GasConditionCalc and converts each one, as it is assigned, from the
 * calc's own units into the unit of measure fixed at construction, the reverse direction of
 * GasConditionCalcInput. The calc assigns Volume, Energy and HeatValue in its units, and readers
 * get them back in the caller's units.
 */
using System;
using System.Text;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.Calculation.Core
{
	public class GasConditionCalcOutput : CalcOutputBase
	{
		private GasConditionCalc _calc;

		private decimal? _volumeCore;
		private String _volumeUom;
		private decimal? _energyCore;
		private String _energyUom;
		private decimal? _heatValueCore;
		private String _heatValueUom;

		
		public GasConditionCalcOutput(GasConditionCalc calc, 
									  String volumeUom,
									  String energyUom,
									  String heatValueUom)
		{
			_Initialize(calc, volumeUom, energyUom, heatValueUom);
		}


		private void _Initialize(GasConditionCalc calc,
								 String volumeUom,
								 String energyUom,
								 String heatValueUom)
		{
			_calc = calc;
			_volumeUom = volumeUom;
			_energyUom = energyUom;
			_heatValueUom = heatValueUom;
		}


		protected override void ClearValuesInternal()
		{
			_volume = null;
			_energy = null;
			_heatValue = null;
		}
		
		/// <summary>
		/// Converts from _calc.VolumeUom to _volumeUom at AsOfDateInternal, so the result uses
		/// whatever as-of date is in place when the value is assigned.
		/// </summary>
		private decimal? _volume
		{
			get { return _volumeCore; }
			set
			{
				_volumeCore = UnitConverterCache.Convert(_calc.VolumeUom, _volumeUom, AsOfDateInternal, value); 
			}
		}
		public decimal? Volume
		{
			get { return _volume; }
			set { _volume = value; }
		}

		private decimal? _energy
		{
			get { return _energyCore; }
			set
			{ 
			    _energyCore = UnitConverterCache.Convert(_calc.EnergyUom, _energyUom, AsOfDateInternal, value); 
			}
		}
		public decimal? Energy
		{
			get { return _energy; }
			set { _energy = value; }
		}

		private decimal? _heatValue
		{
			get { return _heatValueCore; }
			set { _heatValueCore = UnitConverterCache.Convert(_calc.HeatValueUom, _heatValueUom, AsOfDateInternal, value); }
		}
		public decimal? HeatValue
		{
			get { return _heatValue; }
			set { _heatValue = value; }
		}
	}

}
