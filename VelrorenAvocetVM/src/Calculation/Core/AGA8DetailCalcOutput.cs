using System;
using System.Data;
using System.Text;

using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.Calculation.Core
{
	/// <summary>
	/// Holds the detail calculation results. The engine assigns values in its own units, and each
	/// setter converts them into the unit the caller asked for, so the getters return caller units.
	/// </summary>
	public class AGA8DetailCalcOutput : CalcOutputBase
	{
		private AGA8DetailCalc _calc = null;

		private decimal? _flowingCompressibilityCore = null;
		private string _flowingCompressibilityUom =  null;
		private decimal? _flowingDensityCore = null;
		private string _flowingDensityUom = null;
		private decimal? _standardCompressibilityCore = null;
		private string _standardCompressibilityUom = null;
		private decimal? _standardDensityCore = null;
		private string _standardDensityUom = null;
		private decimal? _baseCompressibilityCore = null;
		private string _baseCompressibilityUom = null;
		private decimal? _baseDensityCore = null;
		private string _baseDensityUom = null;

		public AGA8DetailCalcOutput(
			AGA8DetailCalc calc,
			string baseCompressibilityUom, 
			string baseDensityUom, 
			string flowingCompressibilityUom, 
			string flowingDensityUom, 
			string standardCompressibilityUom, 
			string standardDensityUom)
		{
			this._Initialize(
				calc,
				baseCompressibilityUom,
				baseDensityUom,
				flowingCompressibilityUom,
				flowingDensityUom,
				standardCompressibilityUom,
				standardDensityUom);
		}

		private void _Initialize(
			AGA8DetailCalc calc,
			string baseCompressibilityUom, 
			string baseDensityUom, 
			string flowingCompressibilityUom, 
			string flowingDensityUom, 
			string standardCompressibilityUom, 
			string standardDensityUom)
		{
			this._calc = calc;
			this._baseCompressibilityUom = baseCompressibilityUom;
			this._baseDensityUom = baseDensityUom;
			this._flowingCompressibilityUom = flowingCompressibilityUom;
			this._flowingDensityUom = flowingDensityUom;
			this._standardCompressibilityUom = standardCompressibilityUom;
			this._standardDensityUom = standardDensityUom;
		}

		#region implementation of CalcOutputBase abstracts

		protected override void ClearValuesInternal()
		{
			this._baseCompressibility = null;
			this._baseDensity = null;
			this._flowingCompressibility = null;
			this._flowingDensity = null;
			this._standardCompressibility = null;
			this._standardDensity = null;
		}

		#endregion

		private decimal? _flowingCompressibility
		{
			// core value does not change as AsOfDate changes
			get { return _flowingCompressibilityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					"Euc", this._flowingCompressibilityUom,
					this.AsOfDateInternal, value);

				_flowingCompressibilityCore = newValue;
			}
		}

		public decimal? FlowingCompressibility
		{
			get { return _flowingCompressibility; }
			set { _flowingCompressibility = value; }
		}


		private decimal? _flowingDensity
		{
			// core value does not change as AsOfDate changes
			get { return _flowingDensityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					this._calc.DensityUom, this._flowingDensityUom,
					this.AsOfDateInternal, value);

				_flowingDensityCore = newValue;
			}
		}

		public decimal? FlowingDensity
		{
			get { return _flowingDensity; }
			set { _flowingDensity = value; }
		}

		private decimal? _standardCompressibility
		{
			// core value does not change as AsOfDate changes
			get { return _standardCompressibilityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					"Euc", this._standardCompressibilityUom,
					this.AsOfDateInternal, value);

				_standardCompressibilityCore = newValue;
			}
		}

		public decimal? StandardCompressibility
		{
			get { return _standardCompressibility; }
			set { _standardCompressibility = value; }
		}

		private decimal? _standardDensity
		{
			// core value does not change as AsOfDate changes
			get { return _standardDensityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					this._calc.DensityUom, this._standardDensityUom,
					this.AsOfDateInternal, value);

				_standardDensityCore = newValue;
			}
		}

		public decimal? StandardDensity
		{
			get { return _standardDensity; }
			set { _standardDensity = value; }
		}

		private decimal? _baseCompressibility
		{
			// core value does not change as AsOfDate changes
			get { return _baseCompressibilityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					"Euc", this._baseCompressibilityUom,
					this.AsOfDateInternal, value);

				_baseCompressibilityCore = newValue;
			}
		}

		public decimal? BaseCompressibility
		{
			get { return _baseCompressibility; }
			set { _baseCompressibility = value; }
		}

		private decimal? _baseDensity
		{
			// core value does not change as AsOfDate changes
			get { return _baseDensityCore; }
			// convert to calc uom, which does change as AsOfDate changes
			set
			{
				// generate a new converted value
				decimal? newValue = UnitConverterCache.Convert(
					this._calc.DensityUom, this._baseDensityUom, 
					this.AsOfDateInternal, value);

				_baseDensityCore = newValue;
			}
		}

		public decimal? BaseDensity
		{
			get { return _baseDensity; }
			set { _baseDensity = value; }
		}
	}
}
