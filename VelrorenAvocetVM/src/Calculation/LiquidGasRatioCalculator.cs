/*
 * Computes a liquid-to-gas ratio for one data row from its liquid and gas volume columns. The
 * constructor stores the column names, the source and target units and the scale definition, and
 * Calculate then reads, converts and writes using them. When both volumes are present, each is
 * converted to m3, the liquid is divided by the gas, and the result is converted from m3/m3 to the
 * target unit. When either volume is null, the ratio column is set to null instead.
 */
using System;
using System.Text;

using System.Data;

using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation {
	public class LiquidGasRatioCalculator {		
		string _liqVolColumn;
		string _gasVolColumn;
		string _lgrColumn;
		string _liquidFromUom;
		string _gasFromUom;
		string _ratioToUom;
		ItemPropertyDef _cgrScale;


		private LiquidGasRatioCalculator() {}

		public LiquidGasRatioCalculator(
			string liquidVolColumn,
			string gasVolColumn,
			string lgrColumn,
			string liquidFromUom,
			string gasFromUom,
			string ratioToUom,
			ItemPropertyDef cgrScale) {

			_Initialize(liquidVolColumn, gasVolColumn, lgrColumn, liquidFromUom, gasFromUom, ratioToUom, cgrScale);
		}
		
		private void _Initialize(
			string liquidVolColumn, string gasVolColumn, string lgrColumn,
			string liquidFromUom, string gasFromUom, string ratioToUom,
			ItemPropertyDef cgrScale) {
			
			_liqVolColumn = liquidVolColumn;
			_gasVolColumn = gasVolColumn;
			_lgrColumn = lgrColumn;
			_liquidFromUom = liquidFromUom;
			_gasFromUom = gasFromUom;
			_ratioToUom = ratioToUom;
			_cgrScale = cgrScale;
		}
				
		public bool Calculate(System.Data.DataRow row) {
			bool valuesChanged = false;

			// Only the liquid column, ratio column and scale are passed in; the gas column is read
			// from its field inside _CalculateCore.
			valuesChanged |= _CalculateCore(row, _liqVolColumn, _lgrColumn, _cgrScale);
			
			return valuesChanged;
		}

		private bool _CalculateCore(DataRow row, string liquidVolColumn, string ratioColumn, ItemPropertyDef ratioScale) {
			bool valuesChanged = false;
			decimal? liquidVol = TypeConvertUtils.ToNullableDecimal(row[liquidVolColumn]);
			decimal? gasVol = TypeConvertUtils.ToNullableDecimal(row[_gasVolColumn]);

			// Starts at zero, so a zero gas volume writes a converted zero rather than null. For
			// example, 5 m3 liquid and 1000 m3 gas give 0.005 m3/m3 before conversion.
			decimal? lgr = 0.0m;
			if ((gasVol != null) && (liquidVol != null)) {
				liquidVol = UnitConverterCache.Convert(_liquidFromUom, "m3", liquidVol, null);
				gasVol = UnitConverterCache.Convert(_gasFromUom, "m3", gasVol, null);

				if (gasVol != 0) {
					lgr = liquidVol / gasVol;
				}
				// The result of the set call is returned as the row's changed flag.
				valuesChanged = CalcUtils.TrySetValue(row, ratioColumn, ratioScale, UnitConverterCache.Convert("m3/m3", _ratioToUom, lgr, null));
			} else {
				valuesChanged = CalcUtils.TrySetNull(row, ratioColumn);
			}

			return valuesChanged;
		}
	}
}
