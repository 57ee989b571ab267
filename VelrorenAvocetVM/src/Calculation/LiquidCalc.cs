/*
 * Calculates the derived values of a liquid meter reading row in place: flowing and corrected
 * volume, oil and water volume and mass, gas volume, shrinkage, overrides and daily rates, all
 * driven by the meter item's dated properties. Each public entry point stores the item and passes
 * to _Calculate. _Calculate reads the row's start time, looks up the gross method for that date,
 * and then either hands the row to a plug-in ILiquidCalculator named in the code list or runs one
 * of the built-in method pipelines. Each pipeline runs a fixed sequence of steps over the same
 * DataRow, and each step reads columns an earlier step wrote. The steps gather messages and a
 * ValuesChanged flag in the shared _info, which later steps test to decide whether to recompute.
 * The sub-calculators are created lazily and kept for the life of the instance, so one instance
 * carries state from call to call.
 */
using System;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using System.Data;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation
{
	/// <summary>
	/// Performs calculations for the LiquidMeter
	/// </summary>
	public class LiquidCalc
	{
		#region Private Fields
		/// <summary>
		/// The meter item whose dated properties drive every step; set by Recalculate and the
		/// item-taking Calculate, and reused as is by the Calculate overload that takes no item.
		/// </summary>
		private Item _item = null;
		private MtrReadDef _readDef;
		private ItemDef _transactionDef;
		/// <summary>
		/// One result object per instance: _Calculate clears it and returns this same instance, so
		/// a caller holding an earlier result sees it emptied by the next call.
		/// </summary>
		private CalcResultInfo _info = new CalcResultInfo();
		private LiquidMeterDef _meterDef = new LiquidMeterDef();
		private OilAnalysisDef _oilAnalysisDef = new OilAnalysisDef();
		/// <summary>
		/// Read once at construction and checked by the constructor; the mass, volume and gas
		/// conversions below read the setting from ConfigCache again on each call instead of using
		/// this field.
		/// </summary>
		private UnitSystem _unitSystem = ConfigCache.GetUnitSystem(DataConfig.AppId);
		/// <summary>
		/// Column holding the reading's start time, which selects the as-of date for property
		/// lookups and is given to the cumulative and rate calculators; the overloads without it
		/// use readColRef.start_datetime.
		/// </summary>
		private DbColRef _startDatetimeColRef;
		private MtrReadColRef _readColRef;
		/// <summary>
		/// May be null, in which case _SetDensity never falls back to the analysis density.
		/// </summary>
		private OilAnalysisColRef _oilAnalysisColRef;
		/// <summary>
		/// Split calculator shared by both cumulative methods and built lazily with the columns of
		/// whichever method first needs it, volume or mass; later calls reuse that instance
		/// unchanged.
		/// </summary>
		private GrossNetDiffCalculator _cumGndCalc;
		/// <summary>
		/// Also shared by both cumulative methods: created with the first caller's columns, and
		/// afterwards only its CumItem is refreshed to the current item.
		/// </summary>
		private CumulativeCalculator _cumCalc;
		/// <summary>
		/// Daily-rate calculators for liquid, oil and water volume, created on the first rate pass
		/// with the transaction type's change interval and then reused.
		/// </summary>
		private DailyRateMultiRowCalculator _liqVolRateCalc;
		private DailyRateMultiRowCalculator _oilVolRateCalc;
		private DailyRateMultiRowCalculator _watVolRateCalc;
		/// <summary>
		/// Split calculators for the indicated volume method (_netGndCalc) and the indicated mass
		/// method (_massGndCalc), each built once with IsNetDiffClipped set.
		/// </summary>
		private GrossNetDiffCalculator _netGndCalc;
		private GrossNetDiffCalculator _massGndCalc;
		#endregion

		#region Constructor
		/// <summary>
		/// Blocks construction without a transaction type and column references.
		/// </summary>
		private LiquidCalc() { }
		/// <summary>
		/// Common constructor behind the public overloads: it resolves the reading and transaction
		/// definitions for the type and throws CalculationException for any unit system other than
		/// Imperial or Metric, so a built instance always holds one of those two.
		/// </summary>
		private LiquidCalc(string transactionType, DbColRef startDatetimeColRef, MtrReadColRef readColRef, OilAnalysisColRef oilAnalysisColRef,
			bool isPrivate)
		{
			_startDatetimeColRef = startDatetimeColRef;
			_readDef = new MtrReadDef(transactionType);
			_readColRef = readColRef;
			_oilAnalysisColRef = oilAnalysisColRef;
			// Its ChangeInterval later decides whether rates span to the next reading or use the
			// row's flow time.
			_transactionDef = ItemTypeDefCache.GetItemDef(transactionType);

			switch (_unitSystem)
			{
				case UnitSystem.Imperial:
				case UnitSystem.Metric:
					break;
				default:
					throw new CalculationException(ResMgr.GetStringFormat("Calc.InvalidUnitSystem", "Invalid UnitSystem specified: {0}.", _unitSystem.ToString()));
			}
		}
		/// <summary>
		/// Takes the start time from the reading's own start_datetime column.
		/// </summary>
		public LiquidCalc(string transactionType, MtrReadColRef readColRef, OilAnalysisColRef oilAnalysisColRef)
			: this(transactionType, readColRef.start_datetime, readColRef, oilAnalysisColRef, false)
		{ }
		/// <summary>
		/// Uses a caller-given start-time column instead of readColRef.start_datetime.
		/// </summary>
		public LiquidCalc(string transactionType, DbColRef startDatetimeColRef, MtrReadColRef readColRef, OilAnalysisColRef oilAnalysisColRef)
			: this(transactionType, startDatetimeColRef, readColRef, oilAnalysisColRef, false)
		{ }
		/// <summary>
		/// Without an oil analysis column reference, so liq_dens is never filled from an analysis
		/// row.
		/// </summary>
		public LiquidCalc(string transactionType, MtrReadColRef readColRef)
			: this(transactionType, readColRef.start_datetime, readColRef, null, false)
		{ }
		public LiquidCalc(string transactionType, DbColRef startDatetimeColRef, MtrReadColRef readColRef)
			: this(transactionType, startDatetimeColRef, readColRef, null, false)
		{ }
		#endregion

		#region Public Methods

		#region Recalculate
		/// <summary>
		/// Forces all necessary calculations on a MtrRead transaction, including all cumulative depedent rows.
		/// No source column is specified, so the calculator will recalculate all necessary columns.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="readRow"></param>
		/// <param name="previousReadRow">The read row before readRow</param>
		/// <param name="nextReadRow">The read row after readRow</param>
		/// <param name="analysisRow"></param>
		/// <returns></returns>
		public CalcResultInfo Recalculate(Item item, DataRow readRow, DataRow previousReadRow, DataRow nextReadRow, DataRow analysisRow)
		{
			// An empty source column matches none of the per-column triggers, so doRecalc=true is
			// what forces the gated steps to run; the volume correction, which does not test
			// doRecalc, still runs only when an earlier step reported a change.
			_item = item;
			return _Calculate(String.Empty, readRow, previousReadRow, nextReadRow, analysisRow, null, true);
		}
		#endregion

		#region Calculate
		/// <summary>
		/// Calculates based on a single updated column and the associated item.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="sourceColumn"></param>
		/// <param name="readRow"></param>
		/// <param name="previousReadRow">The read row before readRow</param>
		/// <param name="nextReadRow">The read row after readRow</param>
		/// <param name="analysisRow"></param>
		/// <returns></returns>
		public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow readRow, DataRow previousReadRow, DataRow nextReadRow, DataRow analysisRow)
		{
			// Stores the item for this and later item-less calls; the source column names the
			// single edited column and picks which steps and which split direction run.
			_item = item;
			return _Calculate(sourceColumn, readRow, previousReadRow, nextReadRow, analysisRow, null, false);
		}
		/// <summary>
		/// Calculates based on a single updated column, using the item set by a previous call.
		/// </summary>
		/// <param name="sourceColumn"></param>
		/// <param name="readRow"></param>
		/// <param name="previousReadRow">The read row before readRow</param>
		/// <param name="nextReadRow">The read row after readRow</param>
		/// <param name="analysisRow"></param>
		/// <returns></returns>
		public CalcResultInfo Calculate(string sourceColumn, DataRow readRow, DataRow previousReadRow, DataRow nextReadRow, DataRow analysisRow)
		{
			// Precondition: an earlier call must have set _item; this overload does not check it.
			return _Calculate(sourceColumn, readRow, previousReadRow, nextReadRow, analysisRow, null, false);
		}
		#endregion

		#endregion

		#region Private Methods

		/// <summary>
		/// compRow is always null from the entry points here and is only forwarded to a plug-in;
		/// doRecalc forces the gated steps regardless of sourceColumn.
		/// </summary>
		private CalcResultInfo _Calculate(string sourceColumn, DataRow readRow, DataRow previousReadRow, DataRow nextReadRow,
			DataRow analysisRow, DataRow compRow, bool doRecalc)
		{
			// Clearing first means the returned result holds only this call's messages and change
			// flag.
			_info.Clear();

			// The start time (its Default version: the proposed value while the row is being
			// edited, else the current one, as the screens write values without BeginEdit)
			// selects which dated item properties apply. Without it nothing is calculated and an
			// empty result is returned.
			DateTime? asOfDate = readRow.GetNullableDateTime(_startDatetimeColRef, DataRowVersion.Default);
			if (asOfDate != null)
			{
				// The gross method is a dated code-list property of the item; an empty value stops
				// the calculation with an error before any column is touched.
				string grossMethodItem = _item.GetPropertyCodeListValue(_meterDef.GrsM.Name, asOfDate.Value);
				if (String.IsNullOrEmpty(grossMethodItem))
				{
					_info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.NoGrossMethod", "Gross method property not set for this meter")));
					return _info;
				}

				// Density is filled before dispatch so both plug-ins and built-in methods see
				// liq_dens, and water_dens for water or steam meters; these writes are not
				// reflected in ValuesChanged.
				this._SetDensity(readRow, analysisRow, asOfDate.Value);
				// The code-list row for the gross method may name a plug-in, with CHAR1 holding
				// the assembly and CHAR2 the class; only when both are non-empty is the plug-in
				// path taken, otherwise the code value selects a built-in method.
				DataRow codeRow = CodeListCache.GetCodeRow(_meterDef.GrsM.CodeList, grossMethodItem);
				string calcAsmbly = codeRow["CHAR1"].ToString();
				string calcClass = codeRow["CHAR2"].ToString();

				if (!String.IsNullOrEmpty(calcAsmbly) && !String.IsNullOrEmpty(calcClass))
				{
					try
					{
						// Any exception from loading, constructing or running the plug-in is
						// caught below, turned into one generic error, and the result is returned
						// at once.
						object calculator =
							AssemblyUtils.CreateInstance(calcAsmbly, GetAssemblyLocationEnum.Both, calcClass);
						if (calculator == null)
						{
							_info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidPlugInAssembly",
								"Invalid plug-in calculator {0} {1}, cannot create instance",
								calcAsmbly, calcClass)));
						}
						else
						{
							// A created object that does not implement ILiquidCalculator yields an
							// error and nothing is calculated.
							ILiquidCalculator calcObj = calculator as ILiquidCalculator;
							if (calcObj != null)
							{
								// The plug-in gets the same rows and source column and does all
								// the work; its result is merged into _info.
								_info.Append(calcObj.CalculateRow(this._item, sourceColumn, readRow, previousReadRow, nextReadRow, analysisRow, compRow));
							}
							else
							{
								_info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidPlugInClass",
									"Invalid plug-in calculator {0} {1}, does not implement calculator interface",
									calcAsmbly, calcClass)));
							}
						}
					}
					catch (Exception)
					{ _info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidPlugIn", "Invalid plug-in calculator", calcAsmbly, calcClass))); return _info; }
				}
				else
				{
					// The cumulative methods also need previousReadRow, while the indicated
					// methods use only the current and next rows. AGA7 is accepted but calculates
					// nothing here, and any other code value is reported as an invalid gross
					// method.
					switch (grossMethodItem)
					{
						case CodeValueEnums.LiquidMeterGrossMethod.AGA7:
							break;
						case CodeValueEnums.LiquidMeterGrossMethod.Cumulative:
							this._CalculateCumulativeVolumeMethod(sourceColumn, readRow, previousReadRow, nextReadRow, asOfDate.Value, doRecalc); break;
						case CodeValueEnums.LiquidMeterGrossMethod.CumulativeMass:
							this._CalculateCumulativeMassMethod(sourceColumn, readRow, previousReadRow, nextReadRow, asOfDate.Value, doRecalc); break;
						case CodeValueEnums.LiquidMeterGrossMethod.IndicatedVolume:
							this._CalculateIndicatedVolumeMethod(sourceColumn, readRow, nextReadRow, asOfDate.Value, doRecalc); break;
						case CodeValueEnums.LiquidMeterGrossMethod.IndicatedMass:
							this._CalculateIndicatedMassMethod(sourceColumn, readRow, nextReadRow, asOfDate.Value, doRecalc); break;
						default:
							_info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidGrossMethod", "Invalid gross method specified: {0}.", grossMethodItem)));
							break;
					}
				}

			}

			return _info;
		}

		/// <summary>
		/// Pipeline for meters read as a running total of volume. It runs the cumulative step,
		/// applies the meter factor and then the volume correction. It splits into oil and water,
		/// then shrinks, records calculated volumes and applies overrides, and last derives gas,
		/// mass and rates. Each step reads what the previous one wrote, so the order matters.
		/// </summary>
		private void _CalculateCumulativeVolumeMethod(string sourceColumn, DataRow readRow, DataRow previousReadRow, DataRow nextReadRow,
			DateTime asOfDate, bool doRecalc)
		{
			#region cumulative volume
			// Without a previous reading only an informational message is added, and the remaining
			// steps still run on whatever the row holds.
			if (previousReadRow == null)
			{
				_info.AddInfo(new CalcInfo(ResMgr.GetString("CalcInfo.CumPreviousRowRequired",
					"A previous row is required to calculate a cumulative volume.")));
			}
			else
			{
				if (_cumCalc == null)
				{
					// Given ind_liq_vol, cum_liq_vol and reset_liq_vol plus the item's rollover
					// and rollover-unit property names; it works on readRow against
					// previousReadRow.
					_cumCalc = new CumulativeCalculator(_readColRef.ind_liq_vol.ColumnName, _readColRef.cum_liq_vol.ColumnName,
					_readColRef.reset_liq_vol.ColumnName, _startDatetimeColRef.ColumnName,
					_item, _meterDef.Rollover.Name, _meterDef.RolloverUom.Name, _readDef.IndLiqVol);
				}
				else
				{
					// Only the item is swapped, so the columns stay those of the method that
					// created the instance.
					_cumCalc.CumItem = _item;
				}
				_info.Append(_cumCalc.Calculate(readRow, previousReadRow, sourceColumn));
			}
			#endregion

			#region meter factor
			// A dated meter factor on the item overwrites the row's meter_factor, and a change
			// sets ValuesChanged, which then forces the flowing volume to be recomputed.
			decimal? mtrFactor = _item.GetPropertyDecimal(_meterDef.MtrFactor.Name, asOfDate);
			if (mtrFactor != null)
			{
				_info.ValuesChanged |=
					CalcUtils.TrySetValue(readRow, _readColRef.meter_factor, _readDef.MeterFactor, mtrFactor);
			}

			// Flowing volume is recomputed on a full recalculation, after any earlier change, or
			// when the indicated volume or meter factor itself was edited.
			if (doRecalc || _info.ValuesChanged ||
				sourceColumn == _readColRef.ind_liq_vol.ColumnName ||
				sourceColumn == _readColRef.meter_factor.ColumnName)
			{
				decimal? readMtrFactor = readRow[_readColRef.meter_factor].ToNullableDecimal();
				// Unlike the other methods, this one prefers the row's meter_factor and falls back
				// to the item property, then to 1, only when the row value is null or zero.
				// Example: ind_liq_vol 120 with meter_factor 0.98 gives flw_liq_vol 117.6; with
				// meter_factor 0 and no item factor it gives 120.
				decimal meter_factor = (readMtrFactor != null ? readMtrFactor.GetValueOrDefault() : 0.0M);
				if (meter_factor == Decimal.Zero)
				{
					meter_factor = mtrFactor != null ? mtrFactor.GetValueOrDefault() : Decimal.One;
				}
				decimal? indVol = readRow[_readColRef.ind_liq_vol].ToNullableDecimal();
				// A null indicated volume yields a null flowing volume rather than zero.
				decimal? flwLiqVol = indVol != null ? indVol * meter_factor : null;
				_info.ValuesChanged |=
					CalcUtils.TrySetValue(readRow, _readColRef.flw_liq_vol, _readDef.FlwLiqVol, flwLiqVol);

			}
			#endregion

			#region volume correction factor
			// An empty or unrecognised correction method falls to the default branch and is
			// treated like None.
			string volCorrMethod = _item.GetPropertyCodeListValue(_meterDef.VolCorrM.Name, asOfDate);
			switch (volCorrMethod)
			{
				case CodeValueEnums.LiquidVolumeCorrectionMethod.API:
				case CodeValueEnums.LiquidVolumeCorrectionMethod.API_81:
				case CodeValueEnums.LiquidVolumeCorrectionMethod.API_2007:
					// The wrapper takes its unit system from the item for the date, not from the
					// application setting.
					MtrReadAPIVolumeCorrectionCalcWrapper volCorr =
						new MtrReadAPIVolumeCorrectionCalcWrapper(_readDef.Def.Type, _readColRef,
							CalcUtils.GetUnitSystem(_item, asOfDate));
					// doRecalc is not tested here, so on a full recalculation the correction runs
					// only if an earlier step reported a change.
					if (_info.ValuesChanged ||
						sourceColumn == _readColRef.flw_liq_dens.ColumnName ||
						sourceColumn == _readColRef.flw_liq_vol.ColumnName ||
						sourceColumn == _readColRef.temp.ColumnName ||
						sourceColumn == _readColRef.liq_dens.ColumnName ||
						sourceColumn == _readColRef.obs_temp.ColumnName ||
						sourceColumn == _readColRef.press.ColumnName)
					{
						CalcResultInfo info = volCorr.Calculate(this._item, asOfDate, readRow);
						// When the correction result is invalid, oil and water volume fall back to
						// their override values or null and their rates are nulled before the
						// result is merged.
						if (!info.IsValid)
						{
							this._ClearVolume(readRow);
						}
						_info.Append(info);
					}
					break;
				case CodeValueEnums.LiquidVolumeCorrectionMethod.None:
				default:
					// No correction: flowing density and volume are carried into liq_dens and
					// liq_vol unchanged, and temp_corr_fact is set to 1.
					_info.ValuesChanged |= CalcUtils.TryCopyValue(readRow, _readColRef.flw_liq_dens, _readColRef.liq_dens,
						_readDef.LiqDens);
					_info.ValuesChanged |= CalcUtils.TryCopyValue(readRow, _readColRef.flw_liq_vol, _readColRef.liq_vol,
						_readDef.LiqVol);
					_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.temp_corr_fact,
						_readDef.TempCorrFact, 1M);
					break;
			}
			#endregion

			#region gross cumulative values to net cumulative values
			// Splits liq_vol into oil_vol, water_vol and bsw_vol_frac. The edited column decides
			// which side is taken as given. An edited oil volume drives a Net pass and an edited
			// water volume a Diff pass. The fraction or an oil or water override drives a Fraction
			// pass. Anything else that warrants it drives a Gross pass from liq_vol.
			if (_cumGndCalc == null)
			{
				_cumGndCalc = new GrossNetDiffCalculator(_readColRef.liq_vol.ColumnName, _readColRef.oil_vol.ColumnName,
					_readColRef.water_vol.ColumnName, _readColRef.bsw_vol_frac.ColumnName,
					_readDef.OilVol, _readDef.BswVolFrac,
					new GrossNetDiffCalculator.CalcSource[]{GrossNetDiffCalculator.CalcSource.Gross,
				GrossNetDiffCalculator.CalcSource.Fraction,GrossNetDiffCalculator.CalcSource.Net,GrossNetDiffCalculator.CalcSource.Diff});
				_cumGndCalc.IsNetDiffClipped = true;
			}
			if (sourceColumn == _readColRef.oil_vol.ColumnName)
			{
				_info.ValuesChanged |= _cumGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Net);
			}
			else if (sourceColumn == _readColRef.water_vol.ColumnName)
			{
				_info.ValuesChanged |= _cumGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Diff);
			}
			else if (sourceColumn == _readColRef.bsw_vol_frac.ColumnName ||
				sourceColumn == _readColRef.ovrd_oil_vol.ColumnName ||
				sourceColumn == _readColRef.ovrd_water_vol.ColumnName)
			{
				_info.ValuesChanged |= _cumGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Fraction);
			}
			else if (doRecalc || _info.ValuesChanged ||
				sourceColumn == _readColRef.liq_vol.ColumnName ||
				sourceColumn == _readColRef.ovrd_liq_vol.ColumnName)
			{
				// With no BSW method, a steam or water meter is forced to all water before the
				// Gross pass: liq_vol 50 writes oil_vol 0, water_vol 50 and bsw_vol_frac 1. Other
				// products keep whatever fraction the row holds.
				decimal? liq_vol = readRow[_readColRef.liq_vol].ToNullableDecimal();
				string bsw_method = _item.GetPropertyCodeListValue(_meterDef.BswM.Name, asOfDate);
				if (bsw_method == CodeValueEnums.LiquidMeterBswMethod.None)
				{
					string product = _item.GetPropertyCodeListValue(_meterDef.Product.Name, asOfDate);
					switch (product)
					{
						// even if BSW method is NONE
						// we should still set it to 100% BSW
						case CodeValueEnums.Product.Steam:
						case CodeValueEnums.Product.Water:
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.oil_vol, _readDef.OilVol, 0M);
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.water_vol, _readDef.WaterVol, liq_vol);
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.bsw_vol_frac, _readDef.BswVolFrac, 1M);
							break;
						default:
							break;
					}
				}
				_info.ValuesChanged |= _cumGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Gross);
			}
			#endregion

			// Shrinkage runs after the split and before the calculated-volume and override steps,
			// so calc_oil_vol records the shrunk value while an override oil volume is written as
			// entered, unshrunk.
			_ApplyShrinkFactorOil(readRow, asOfDate);

			// Taken before overrides are applied, so calc_oil_vol and calc_water_vol keep the
			// calculated figures even when oil_vol or water_vol are replaced next.
			_SetCalculatedOilAndWaterVolume(readRow, sourceColumn);

			_UseOverrideOilVolIfPresent(readRow);

			_UseOverrideWaterVolIfPresent(readRow);

			// Gas volume and mass are derived after overrides, so they follow the override volumes
			// when those are in use.
			_CalculateOtherVolumes(readRow, asOfDate);

			_CalculateMassFromVolumeAndDensity(readRow);

			// Rates come last because they are based on the final liq_vol, oil_vol and water_vol.
			_CalculateRatesUsingNext(readRow, nextReadRow, asOfDate);
		}

		/// <summary>
		/// Mass counterpart of the cumulative volume pipeline. It runs the cumulative step on mass
		/// and applies the meter factor into liq_mass. It splits into oil and water mass, converts
		/// those to volumes through density, then runs the same shrink, override, gas and rate
		/// steps. No volume correction runs in this method.
		/// </summary>
		private void _CalculateCumulativeMassMethod(string sourceColumn, DataRow readRow, DataRow previousReadRow, DataRow nextReadRow,
			DateTime asOfDate, bool doRecalc)
		{
			#region cumulative mass
			// As in the volume method, a missing previous row only adds an informational message.
			if (previousReadRow == null)
			{
				_info.AddInfo(new CalcInfo(ResMgr.GetString("CalcInfo.CumulativePreviousRowRequired",
					"A previous row is required to calculate a cumulative volume.")));
			}
			else
			{
				// As in the volume method, an existing _cumCalc has its CumItem refreshed here.
				if (_cumCalc == null)
				{
					_cumCalc = new CumulativeCalculator(_readColRef.ind_liq_mass.ColumnName, _readColRef.cum_mass.ColumnName,
						_readColRef.liq_mass.ColumnName, _startDatetimeColRef.ColumnName,
						_item, _meterDef.Rollover.Name, _meterDef.RolloverUom.Name, _readDef.IndLiqMass);
				}
				else
				{
					_cumCalc.CumItem = _item;
				}
				_info.Append(_cumCalc.Calculate(readRow, previousReadRow, sourceColumn));
			}
			#endregion

			#region meter factor
			decimal? mtrFactor = _item.GetPropertyDecimal(_meterDef.MtrFactor.Name, asOfDate);
			if (mtrFactor != null)
			{
				_info.ValuesChanged |=
					CalcUtils.TrySetValue(readRow, _readColRef.meter_factor, _readDef.MeterFactor, mtrFactor);
			}

			if (doRecalc || _info.ValuesChanged ||
				sourceColumn == _readColRef.ind_liq_mass.ColumnName ||
				sourceColumn == _readColRef.meter_factor.ColumnName)
			{
				// Here the meter factor comes only from the item property, or 1 when it has none;
				// a value typed into the row's meter_factor is not used. Example: ind_liq_mass
				// 2000 with factor 1.01 gives liq_mass 2020.
				decimal meter_factor = (mtrFactor != null ? mtrFactor.GetValueOrDefault() : 1);
				decimal? indMass = readRow[_readColRef.ind_liq_mass].ToNullableDecimal();
				decimal? flwLiqVol = indMass != null ? indMass * meter_factor : null;
				_info.ValuesChanged |=
					CalcUtils.TrySetValue(readRow, _readColRef.liq_mass, _readDef.LiqMass, flwLiqVol);

			}
			#endregion

			#region gross cumulative values to net cumulative values
			// Shares _cumGndCalc with the cumulative volume method, and whichever runs first fixes
			// its columns.
			if (_cumGndCalc == null)
			{
				_cumGndCalc = new GrossNetDiffCalculator(_readColRef.liq_mass.ColumnName, _readColRef.oil_mass.ColumnName,
					_readColRef.water_mass.ColumnName, _readColRef.bsw_mass_frac.ColumnName,
					_readDef.OilMass, _readDef.BswMassFrac,
					new GrossNetDiffCalculator.CalcSource[]{GrossNetDiffCalculator.CalcSource.Gross,
				GrossNetDiffCalculator.CalcSource.Fraction,GrossNetDiffCalculator.CalcSource.Net,GrossNetDiffCalculator.CalcSource.Diff});
				_cumGndCalc.IsNetDiffClipped = true;
			}
			// In this method an edited oil override drives a Net pass and an edited water override
			// a Diff pass, both on the mass columns.
			if (sourceColumn == _readColRef.oil_mass.ColumnName || sourceColumn == _readColRef.ovrd_oil_vol.ColumnName)
			{
				_info.ValuesChanged |= _cumGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Net);
			}
			else if (sourceColumn == _readColRef.water_mass.ColumnName || sourceColumn == _readColRef.ovrd_water_vol.ColumnName)
			{
				_info.ValuesChanged |= _cumGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Diff);
			}
			else if (sourceColumn == _readColRef.bsw_mass_frac.ColumnName)
			{
				_info.ValuesChanged |= _cumGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Fraction);
			}
			else if (doRecalc || _info.ValuesChanged ||
				sourceColumn == _readColRef.liq_mass.ColumnName ||
				sourceColumn == _readColRef.ovrd_liq_vol.ColumnName)
			{
				decimal? liq_mass = readRow[_readColRef.liq_mass].ToNullableDecimal();
				string bsw_method = _item.GetPropertyCodeListValue(_meterDef.BswM.Name, asOfDate);
				// With no BSW method the product sets the split directly before the Gross pass. An
				// oil meter gets all of liq_mass as oil_mass with fraction 0, and a steam or water
				// meter gets all of it as water_mass with fraction 1. Example: liq_mass 3000 on an
				// oil meter writes oil_mass 3000 and water_mass 0.
				if (bsw_method == CodeValueEnums.LiquidMeterBswMethod.None)
				{
					string product = _item.GetPropertyCodeListValue(_meterDef.Product.Name, asOfDate);
					switch (product)
					{
						case CodeValueEnums.Product.Oil:
						_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.oil_mass, _readDef.OilMass, liq_mass);
						_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.water_mass, _readDef.WaterMass, 0M);
						_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.bsw_mass_frac, _readDef.BswMassFrac, 0M);
						break;
						// even if BSW method is NONE
						// we should still set it to 100% BSW
						case CodeValueEnums.Product.Steam:
						case CodeValueEnums.Product.Water:
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.oil_mass, _readDef.OilMass, 0M);
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.water_mass, _readDef.WaterMass, liq_mass);
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.bsw_mass_frac, _readDef.BswMassFrac, 1M);
							break;
						default:
							break;
					}
				}
				_info.ValuesChanged |= _cumGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Gross);
			}
			#endregion

			// Volume is derived from mass first, so shrinkage, overrides and the other volumes
			// act on the derived oil_vol and water_vol.
			_CalculateVolumeFromMassAndDensity(readRow);

			_ApplyShrinkFactorOil(readRow, asOfDate);

			_SetCalculatedOilAndWaterVolume(readRow, sourceColumn);

			_UseOverrideOilVolIfPresent(readRow);

			_UseOverrideWaterVolIfPresent(readRow);

			_CalculateOtherVolumes(readRow, asOfDate);

			// No mass-from-volume step runs here, since the masses are the inputs.
			_CalculateRatesUsingNext(readRow, nextReadRow, asOfDate);
		}

		/// <summary>
		/// Prepares the densities that later steps read: liq_dens from the analysis when the row
		/// has none, and for water or steam meters water_dens copied from liq_dens. An existing
		/// liq_dens is never overwritten.
		/// </summary>
		private void _SetDensity(DataRow readRow, DataRow analysisRow, DateTime asOfDate)
		{
			// set the LIQ DENS (density at temperature) to the density value (not at temperature) if density is empty
			if (readRow[_readColRef.liq_dens] == DBNull.Value && analysisRow != null && _oilAnalysisColRef != null
				&& analysisRow[_oilAnalysisColRef.density] != DBNull.Value)
				readRow[_readColRef.liq_dens] = analysisRow[_oilAnalysisColRef.density];

			// The as-cast yields null unless the column holds a boxed decimal, including when it
			// is DBNull; in that case water_dens is given null.
			decimal? liqDens = readRow[_readColRef.liq_dens] as decimal?;
			string product = _item.GetPropertyCodeListValue(_meterDef.Product.Name, asOfDate);
			// Only water and steam meters take water_dens from liq_dens; other products leave it
			// alone.
			switch (product)
			{
				case CodeValueEnums.Product.Water:
				case CodeValueEnums.Product.Steam:
					CalcUtils.TrySetValue(readRow, _readColRef.water_dens, _readDef.WaterDens, liqDens);
					break;
			}
		}

		/// <summary>
		/// Converts oil and water mass into volume in base units: Imperial uses bbl, lbm/bbl and
		/// lbm, otherwise m3, kg/m3 and kg. Oil uses liq_dens as its density. Example (metric):
		/// oil_mass 8500 kg at liq_dens 850 kg/m3 gives oil_vol 10 m3, which is then converted to
		/// the OilVol unit. Writes here do not update ValuesChanged.
		/// </summary>
		private void _CalculateVolumeFromMassAndDensity(DataRow row)
		{
			string volUom;
			string densUom;
			string massUom;

			if (ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
			{
				volUom = "bbl";
				densUom = "lbm/bbl";
				massUom = "lbm";
			}
			else
			{
				volUom = "m3";
				densUom = "kg/m3";
				massUom = "kg";
			}
			// The date in error messages comes from readColRef.start_datetime, not from the
			// configurable start-time column.
			DateTime? startDatetime = row.GetNullableDateTime(_readColRef.start_datetime, DataRowVersion.Default);
			decimal? oilMass = row.GetNullableDecimal(_readColRef.oil_mass, DataRowVersion.Default);
			oilMass = UnitConverterCache.Convert(_readDef.OilMass.Uom, massUom, oilMass);
			decimal? liqDens = row.GetNullableDecimal(_readColRef.liq_dens, DataRowVersion.Default);
			liqDens = UnitConverterCache.Convert(_readDef.LiqDens.Uom, densUom, liqDens);
			// A missing oil mass or density clears oil_vol; a zero density adds an error and
			// leaves oil_vol as it was, with no division.
			if (oilMass != null && liqDens != null)
			{
				if (liqDens == 0)
				{
					_info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidAnalysisWithOilDensity",
						"Invalid analysis with Oil Density is {0} for date {1}", liqDens, startDatetime)));
				}
				else
				{
					decimal? oil_vol = UnitConverterCache.Convert(volUom, _readDef.OilVol.Uom, ((oilMass != null && liqDens != null) ? (oilMass / liqDens) : (decimal?)null));
					CalcUtils.TrySetValue(row, _readColRef.oil_vol, _readDef.OilVol, oil_vol);
				}
			}
			else
			{
				CalcUtils.TrySetValue(row, _readColRef.oil_vol, _readDef.OilVol, (decimal? )null);
			}
			decimal? waterMass = row.GetNullableDecimal(_readColRef.water_mass, DataRowVersion.Default);
			waterMass = UnitConverterCache.Convert(_readDef.WaterMass.Uom, massUom, waterMass);
			decimal? waterDens = row.GetNullableDecimal(_readColRef.water_dens, DataRowVersion.Default);
			// When the row has no water density, the standard water density in the chosen unit is
			// used, and the last two lines store it back into water_dens.
			waterDens = (waterDens != null ? UnitConverterCache.Convert(_readDef.WaterDens.Uom, densUom, waterDens) : CalcUtils.GetStandardWaterDensity(densUom));
			// Unlike oil, a missing water mass leaves water_vol untouched instead of clearing it.
			if (waterMass != null)
			{
				if (waterDens == 0)
				{
					_info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidAnalysisWithWaterDensity",
						"Invalid analysis with Water Density is {0} for date {1}", waterDens, startDatetime)));
				}
				else
				{
					decimal? water_vol = UnitConverterCache.Convert(volUom, _readDef.WaterVol.Uom, ((waterMass != null && waterDens != null) ? (waterMass / waterDens) : (decimal?)null));
					CalcUtils.TrySetValue(row, _readColRef.water_vol, _readDef.WaterVol, water_vol);
				}
			}
			// Converted back from base units to the WaterDens unit before writing.
			waterDens = UnitConverterCache.Convert(densUom, _readDef.WaterDens.Uom, waterDens);
			CalcUtils.TrySetValue(row, _readColRef.water_dens, _readDef.WaterDens, waterDens);
		}

		/// <summary>
		/// Inverse of the mass-to-volume step: oil_mass is oil_vol times liq_dens and water_mass is
		/// water_vol times water density, in the same base units, each converted back to its
		/// column's unit. Example (Imperial): 100 bbl at 300 lbm/bbl gives 30000 lbm.
		/// </summary>
		private void _CalculateMassFromVolumeAndDensity(DataRow row)
		{
			string volUom;
			string densUom;
			string massUom;

			if (ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
			{
				volUom = "bbl";
				densUom = "lbm/bbl";
				massUom = "lbm";
			}
			else
			{
				volUom = "m3";
				densUom = "kg/m3";
				massUom = "kg";
			}
			DateTime? startDatetime = row.GetNullableDateTime(_readColRef.start_datetime, DataRowVersion.Default);
			decimal? oilVol = row.GetNullableDecimal(_readColRef.oil_vol, DataRowVersion.Default);
			oilVol = UnitConverterCache.Convert(_readDef.OilVol.Uom, volUom, oilVol);
			decimal? liqDens = row.GetNullableDecimal(_readColRef.liq_dens, DataRowVersion.Default);
			liqDens = UnitConverterCache.Convert(_readDef.LiqDens.Uom, densUom, liqDens);
			if (oilVol != null && liqDens != null)
			{
				// A zero oil density is reported as an error instead of producing a zero mass, and
				// oil_mass keeps its prior value.
				if (liqDens == 0)
				{
					_info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidAnalysisWithOilDensity",
						"Invalid analysis with Oil Density is {0} for date {1}", liqDens, startDatetime)));
				}
				else
				{
					decimal? oil_mass = UnitConverterCache.Convert(massUom, _readDef.OilMass.Uom, ((oilVol != null && liqDens != null) ? (oilVol * liqDens) : (decimal?)null));
					CalcUtils.TrySetValue(row, _readColRef.oil_mass, _readDef.OilMass, oil_mass);
				}

			}
			else
			{
				// A missing oil volume or density clears oil_mass.
				CalcUtils.TrySetValue(row, _readColRef.oil_mass, _readDef.OilMass, (decimal? )null);
			}
			decimal? waterVol = row.GetNullableDecimal(_readColRef.water_vol, DataRowVersion.Default);
			waterVol = UnitConverterCache.Convert(_readDef.WaterVol.Uom, volUom, waterVol);
			decimal? waterDens = row.GetNullableDecimal(_readColRef.water_dens, DataRowVersion.Default);
			// Same standard-water-density fallback as the mass-to-volume step, written back to
			// water_dens at the end.
			waterDens = (waterDens != null ? UnitConverterCache.Convert(_readDef.WaterDens.Uom, densUom, waterDens) : CalcUtils.GetStandardWaterDensity(densUom));
			// With no water volume, water_mass is left as it is.
			if (waterVol != null && waterDens != null)
			{
				if (waterDens == 0)
				{
					_info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidAnalysisWithWaterDensity",
						"Invalid analysis with Water Density is {0} for date {1}", waterDens, startDatetime)));
				}
				else
				{
					decimal? water_mass = UnitConverterCache.Convert(massUom, _readDef.WaterMass.Uom, ((waterVol != null && waterDens != null) ? (waterVol * waterDens) : (decimal?)null));
					CalcUtils.TrySetValue(row, _readColRef.water_mass, _readDef.WaterMass, water_mass);
				}
			}
			waterDens = UnitConverterCache.Convert(densUom, _readDef.WaterDens.Uom, waterDens);
			CalcUtils.TrySetValue(row, _readColRef.water_dens, _readDef.WaterDens, waterDens);
		}

		/// <summary>
		/// Replaces oil_vol with ovrd_oil_vol when an override is entered. The use_override flag
		/// can only veto: if the column reference is missing or invalid, or the row value is null,
		/// the override applies, and only an explicit false keeps the calculated value.
		/// </summary>
		private void _UseOverrideOilVolIfPresent(DataRow readRow)
		{
			decimal? ovrdOilVol = readRow[_readColRef.ovrd_oil_vol].ToNullableDecimal();
			bool? useOverride =
				(_readColRef == null || _readColRef.use_override == null || !_readColRef.use_override.IsValid)
					? (bool? )(new bool?())
					: readRow[_readColRef.use_override].ToNullableBool();
			if (ovrdOilVol != null)
			{
				if (!useOverride.HasValue || useOverride.Value)
				{
					_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.oil_vol, _readDef.OilVol, ovrdOilVol);
				}
			}
		}

		/// <summary>
		/// Water counterpart of the oil override step, with the same use_override rule.
		/// </summary>
		private void _UseOverrideWaterVolIfPresent(DataRow readRow)
		{
			decimal? ovrdWatVol = readRow[_readColRef.ovrd_water_vol].ToNullableDecimal();
			bool? useOverride =
				(_readColRef == null || _readColRef.use_override == null || !_readColRef.use_override.IsValid)
					? (bool? )(new bool?())
					: readRow[_readColRef.use_override].ToNullableBool();
			if (ovrdWatVol != null)
			{
				if (!useOverride.HasValue || useOverride.Value)
				{
					_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.water_vol, _readDef.WaterVol, ovrdWatVol);
				}
			}
		}


		/// <summary>
		/// Multiplies whatever oil_vol the row holds at this point by the item's dated shrink
		/// fraction, so 100 at 0.97 becomes 97. With no shrink property nothing changes, and a null
		/// oil_vol stays null.
		/// </summary>
		private void _ApplyShrinkFactorOil(DataRow readRow, DateTime asOfDate)
		{
			decimal? oilVol = readRow[_readColRef.oil_vol].ToNullableDecimal();
			decimal? shrinkFrac = _item.GetPropertyDecimal(_meterDef.ShrinkFrac.Name, asOfDate);
			if (shrinkFrac != null)
			{
				shrinkFrac = (shrinkFrac != null ? shrinkFrac.GetValueOrDefault() : 1);
				oilVol = (oilVol != null && shrinkFrac != null) ? oilVol * shrinkFrac : (decimal?)null;
				_info.ValuesChanged |=
					CalcUtils.TrySetValue(readRow, _readColRef.oil_vol, _readDef.OilVol, oilVol);
			}
		}

		/// <summary>
		/// Derives gas_vol from the liquid volumes and the row's gas ratios, in base units: bbl
		/// with thousand-cubic-foot ratios for Imperial, m3 with m3/m3 otherwise. Condensate
		/// divides oil volume by cgr, oil and liquid multiply oil volume by gor, and water and
		/// steam divide water volume by wgr. Example (metric): oil_vol 10 m3 with gor 50 m3/m3
		/// gives 500 m3.
		/// </summary>
		private void _CalculateOtherVolumes(DataRow readRow, DateTime asOfDate)
		{
			decimal? gas_vol = null;

			decimal? oil_vol = readRow.GetNullableDecimal(_readColRef.oil_vol, DataRowVersion.Default);
			decimal? water_vol = readRow.GetNullableDecimal(_readColRef.water_vol, DataRowVersion.Default);
			decimal? gor = readRow.GetNullableDecimal(_readColRef.gor, DataRowVersion.Default);
			decimal? wgr = readRow.GetNullableDecimal(_readColRef.wgr, DataRowVersion.Default);
			decimal? cgr = readRow.GetNullableDecimal(_readColRef.cgr, DataRowVersion.Default);

			if (ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
			{
				oil_vol = UnitConverterCache.Convert(_readDef.OilVol.Uom, "bbl", oil_vol);
				water_vol = UnitConverterCache.Convert(_readDef.WaterVol.Uom, "bbl", water_vol);
				gor = UnitConverterCache.Convert(_readDef.Gor.Uom, "1000ft3/bbl", gor);
				cgr = UnitConverterCache.Convert(_readDef.Cgr.Uom, "bbl/k(ft3)", cgr);
				wgr = UnitConverterCache.Convert(_readDef.Wgr.Uom, "bbl/k(ft3)", wgr);
			}
			else
			{
				oil_vol = UnitConverterCache.Convert(_readDef.OilVol.Uom, "m3", oil_vol);
				water_vol = UnitConverterCache.Convert(_readDef.WaterVol.Uom, "m3", water_vol);
				gor = UnitConverterCache.Convert(_readDef.Gor.Uom, "m3/m3", gor);
				cgr = UnitConverterCache.Convert(_readDef.Cgr.Uom, "m3/m3", cgr);
				wgr = UnitConverterCache.Convert(_readDef.Wgr.Uom, "m3/m3", wgr);
			}

			string product = _item.GetPropertyCodeListValue(_meterDef.Product.Name, asOfDate);
			switch (product)
			{
				// A null ratio, or a zero cgr or wgr divisor, gives 0; otherwise a null liquid
				// volume gives null.
				case CodeValueEnums.Product.Condensate:
					gas_vol = (cgr == null || cgr == 0) ? 0 : oil_vol / cgr;
					break;
				case CodeValueEnums.Product.Liquid:
				case CodeValueEnums.Product.Oil:
					gas_vol = (gor == null) ? 0 : oil_vol * gor;
					break;
				case CodeValueEnums.Product.Water:
				case CodeValueEnums.Product.Steam:
					gas_vol = (wgr == null || wgr == 0) ? 0 : water_vol / wgr;
					break;
			}

			// Products not listed in the switch leave gas_vol null. The result is in Mcf for
			// Imperial or m3 otherwise and is converted to the GasVol unit.
			if (ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
			{ gas_vol = UnitConverterCache.Convert("Mcf", _readDef.GasVol.Uom, gas_vol); }
			else
			{ gas_vol = UnitConverterCache.Convert("m3", _readDef.GasVol.Uom, gas_vol); }

			_info.ValuesChanged |= readRow.TrySetValue(_readColRef.gas_vol, _readDef.GasVol, gas_vol);
		}

		/// <summary>
		/// Computes liquid, oil and water daily rates. The three calculators are created on first
		/// use with the start-time column and the transaction's change interval, and then reused.
		/// </summary>
		private void _CalculateRatesUsingNext(DataRow readRow, DataRow nextReadRow, DateTime asOfDate)
		{
			if (_liqVolRateCalc == null)
			{
				_liqVolRateCalc = new DailyRateMultiRowCalculator(_startDatetimeColRef,
					_readColRef.liq_vol, _readDef.LiqVol,
					_readColRef.liq_vol_rate, _readDef.LiqVolRate, _transactionDef.ChangeInterval);
			}


			if (_oilVolRateCalc == null)
			{
				_oilVolRateCalc = new DailyRateMultiRowCalculator(_startDatetimeColRef,
					_readColRef.oil_vol, _readDef.OilVol,
					_readColRef.oil_vol_rate, _readDef.OilVolRate, _transactionDef.ChangeInterval);
			}

			if (_watVolRateCalc == null)
			{
				_watVolRateCalc = new DailyRateMultiRowCalculator(_startDatetimeColRef,
					_readColRef.water_vol, _readDef.WaterVol,
					_readColRef.water_vol_rate, _readDef.WaterVolRate, _transactionDef.ChangeInterval);
			}

			CalcResultInfo nextResultInfo = new CalcResultInfo();

			// Rates span to the next reading when there is one. The same path is taken for change
			// intervals other than Event and Fixed even when there is no next row. Event and Fixed
			// readings without a next row use the row's flow_time instead.
			if (nextReadRow != null || (_transactionDef.ChangeInterval != ChangeIntervals.Event && _transactionDef.ChangeInterval != ChangeIntervals.Fixed))
			{
				_info.Append(_liqVolRateCalc.Calculate(readRow, nextReadRow));
				_info.Append(_oilVolRateCalc.Calculate(readRow, nextReadRow));
				_info.Append(_watVolRateCalc.Calculate(readRow, nextReadRow));
			}
			else
			{
				// Messages from this branch go into the local nextResultInfo, which is not added
				// to _info, so they do not reach the caller.
				nextResultInfo.Append(_liqVolRateCalc.Calculate(readRow, readRow.GetNullableDecimal(_readColRef.flow_time, DataRowVersion.Default)));
				nextResultInfo.Append(_oilVolRateCalc.Calculate(readRow, readRow.GetNullableDecimal(_readColRef.flow_time, DataRowVersion.Default)));
				nextResultInfo.Append(_watVolRateCalc.Calculate(readRow, readRow.GetNullableDecimal(_readColRef.flow_time, DataRowVersion.Default)));
			}

		}

		/// <summary>
		/// Pipeline for meters read as an interval volume. It applies the meter factor to
		/// ind_liq_vol, then the volume correction, then splits liq_vol into oil and water. It then
		/// shrinks, records calculated volumes and applies overrides, and last derives mass, gas
		/// and rates. There is no cumulative step, so no previous row is needed.
		/// </summary>
		private void _CalculateIndicatedVolumeMethod(string sourceColumn, DataRow readRow, DataRow nextReadRow, DateTime asOfDate,
			bool doRecalc)
		{
			#region meter factor

			decimal? mtrFactor = _item.GetPropertyDecimal(_meterDef.MtrFactor.Name, asOfDate);
			if (mtrFactor != null)
			{
				_info.ValuesChanged |=
					CalcUtils.TrySetValue(readRow, _readColRef.meter_factor, _readDef.MeterFactor, mtrFactor);
			}

			if (doRecalc || _info.ValuesChanged ||
				sourceColumn == _readColRef.ind_liq_vol.ColumnName ||
				sourceColumn == _readColRef.meter_factor.ColumnName)
			{
				decimal? indVol = readRow[_readColRef.ind_liq_vol].ToNullableDecimal();

				// The meter factor comes from the item property or defaults to 1, and the row's
				// own meter_factor is not read. Example: ind_liq_vol 200 with factor 1.02 gives
				// flw_liq_vol 204.
				decimal meter_factor = (mtrFactor != null ? mtrFactor.GetValueOrDefault() : 1);
				decimal? flwLiqVol = indVol != null ? indVol * meter_factor : null;
				_info.ValuesChanged |=
					CalcUtils.TrySetValue(readRow, _readColRef.flw_liq_vol, _readDef.FlwLiqVol, flwLiqVol);

			}
			#endregion

			#region volume correction factor
			string volCorrMethod = _item.GetPropertyCodeListValue(_meterDef.VolCorrM.Name, asOfDate);
			switch (volCorrMethod)
			{
				case CodeValueEnums.LiquidVolumeCorrectionMethod.API:
				case CodeValueEnums.LiquidVolumeCorrectionMethod.API_81:
				case CodeValueEnums.LiquidVolumeCorrectionMethod.API_2007:
					MtrReadAPIVolumeCorrectionCalcWrapper volCorr =
						new MtrReadAPIVolumeCorrectionCalcWrapper(_readDef.Def.Type, _readColRef,
							CalcUtils.GetUnitSystem(_item, asOfDate));
					// As in the cumulative method, the correction depends on ValuesChanged or an
					// edited input column, not on doRecalc.
					if (_info.ValuesChanged ||
						sourceColumn == _readColRef.flw_liq_dens.ColumnName ||
						sourceColumn == _readColRef.flw_liq_vol.ColumnName ||
						sourceColumn == _readColRef.temp.ColumnName ||
						sourceColumn == _readColRef.liq_dens.ColumnName ||
						sourceColumn == _readColRef.obs_temp.ColumnName ||
						sourceColumn == _readColRef.press.ColumnName)
					{
						CalcResultInfo info = volCorr.Calculate(this._item, asOfDate, readRow);
						if (!info.IsValid)
						{
							this._ClearVolume(readRow);
						}
						_info.Append(info);
					}
					break;
				case CodeValueEnums.LiquidVolumeCorrectionMethod.None:
				default:
					_info.ValuesChanged |= CalcUtils.TryCopyValue(readRow, _readColRef.flw_liq_dens, _readColRef.liq_dens,
						_readDef.LiqDens);
					_info.ValuesChanged |= CalcUtils.TryCopyValue(readRow, _readColRef.flw_liq_vol, _readColRef.liq_vol,
						_readDef.LiqVol);
					_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.temp_corr_fact,
						_readDef.TempCorrFact, 1M);
					break;
			}
			#endregion

			#region gross cumulative values to net cumulative values
			if (_netGndCalc == null)
			{
				_netGndCalc = new GrossNetDiffCalculator(_readColRef.liq_vol.ColumnName, _readColRef.oil_vol.ColumnName,
					_readColRef.water_vol.ColumnName, _readColRef.bsw_vol_frac.ColumnName,
					_readDef.OilVol, _readDef.BswVolFrac,
					new GrossNetDiffCalculator.CalcSource[]{GrossNetDiffCalculator.CalcSource.Gross,
				GrossNetDiffCalculator.CalcSource.Fraction,GrossNetDiffCalculator.CalcSource.Net,GrossNetDiffCalculator.CalcSource.Diff});
				_netGndCalc.IsNetDiffClipped = true;
			}
			// An override edit triggers a new Gross pass only when the override has just been
			// cleared to DBNull, so the calculated split is restored; a newly entered override
			// leaves the split alone and is applied later.
			if (sourceColumn == _readColRef.oil_vol.ColumnName)
			{
				_info.ValuesChanged |= _netGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Net);
			}
			else if (sourceColumn == _readColRef.water_vol.ColumnName)
			{
				_info.ValuesChanged |= _netGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Diff);
			}
			else if (sourceColumn == _readColRef.bsw_vol_frac.ColumnName)
			{
				_info.ValuesChanged |= _netGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Fraction);
			}
			else if (doRecalc || _info.ValuesChanged ||
				sourceColumn == _readColRef.liq_vol.ColumnName ||
				(sourceColumn == _readColRef.ovrd_liq_vol.ColumnName && readRow[_readColRef.ovrd_liq_vol] == DBNull.Value) ||
				(sourceColumn == _readColRef.ovrd_oil_vol.ColumnName && readRow[_readColRef.ovrd_oil_vol] == DBNull.Value) ||
				(sourceColumn == _readColRef.ovrd_water_vol.ColumnName && readRow[_readColRef.ovrd_water_vol] == DBNull.Value))
			{
				decimal? liq_vol = readRow[_readColRef.liq_vol].ToNullableDecimal();
				string bsw_method = _item.GetPropertyCodeListValue(_meterDef.BswM.Name, asOfDate);
				// With no BSW method the product fixes the fraction before the Gross pass: 0 for
				// oil and condensate, 1 for steam and water.
				if (bsw_method == CodeValueEnums.LiquidMeterBswMethod.None)
				{
					string product = _item.GetPropertyCodeListValue(_meterDef.Product.Name, asOfDate);
					switch (product)
					{
						// need to set the BSW to 0 even when NONE is included
						case CodeValueEnums.Product.Oil:
						case CodeValueEnums.Product.Condensate:
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.bsw_vol_frac, _readDef.BswVolFrac, 0M);
							break;
						// even if BSW method is NONE
						// we should still set it to 100% BSW
						case CodeValueEnums.Product.Steam:
						case CodeValueEnums.Product.Water:
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.bsw_vol_frac, _readDef.BswVolFrac, 1M);
							break;
						default:
							break;
					}
				}
				_info.ValuesChanged |= _netGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Gross);
			}
			#endregion

			_ApplyShrinkFactorOil(readRow, asOfDate);

			_SetCalculatedOilAndWaterVolume(readRow, sourceColumn);

			_UseOverrideOilVolIfPresent(readRow);

			_UseOverrideWaterVolIfPresent(readRow);

			// Here mass is derived before gas volume; both use the volumes after shrinkage and
			// overrides.
			_CalculateMassFromVolumeAndDensity(readRow);

			_CalculateOtherVolumes(readRow, asOfDate);

			_CalculateRatesUsingNext(readRow, nextReadRow, asOfDate);
		}

		/// <summary>
		/// Copies oil_vol and water_vol into calc_oil_vol and calc_water_vol. The outer test also
		/// admits edits to non-override columns, but the inner test means the copy happens only
		/// when ValuesChanged is set. Writes here do not feed ValuesChanged.
		/// </summary>
		private void _SetCalculatedOilAndWaterVolume(DataRow readRow, string sourceColumn)
		{
			if (_info.ValuesChanged || (sourceColumn != _readColRef.ovrd_liq_vol.ColumnName &&
										   sourceColumn != _readColRef.ovrd_oil_vol.ColumnName &&
										   sourceColumn != _readColRef.ovrd_water_vol.ColumnName))
			{
				if (_info.ValuesChanged)
				{
					CalcUtils.TrySetValue(readRow, _readColRef.calc_oil_vol, _readDef.CalcOilVol,
					   readRow[_readColRef.oil_vol].ToNullableDecimal());
					CalcUtils.TrySetValue(readRow, _readColRef.calc_water_vol, _readDef.CalcWaterVol,
					   readRow[_readColRef.water_vol].ToNullableDecimal());
				}
			}
		}

		/// <summary>
		/// Mass counterpart of the indicated volume pipeline. ind_liq_mass times the item meter
		/// factor, or 1, gives liq_mass. That is split into oil and water mass and converted to
		/// volumes before the shared shrink, override, gas and rate steps.
		/// </summary>
		private void _CalculateIndicatedMassMethod(string sourceColumn, DataRow readRow, DataRow nextReadRow, DateTime asOfDate,
			bool doRecalc)
		{
			#region meter factor
			decimal? mtrFactor = _item.GetPropertyDecimal(_meterDef.MtrFactor.Name, asOfDate);
			if (mtrFactor != null)
			{
				_info.ValuesChanged |=
					CalcUtils.TrySetValue(readRow, _readColRef.meter_factor, _readDef.MeterFactor, mtrFactor);
			}

			if (doRecalc || _info.ValuesChanged ||
				sourceColumn == _readColRef.ind_liq_mass.ColumnName ||
				sourceColumn == _readColRef.meter_factor.ColumnName)
			{
				decimal meter_factor = (mtrFactor != null ? mtrFactor.GetValueOrDefault() : 1);
				decimal? indMass = readRow[_readColRef.ind_liq_mass].ToNullableDecimal();
				decimal? flwLiqVol = indMass != null ? indMass * meter_factor : null;
				_info.ValuesChanged |=
					CalcUtils.TrySetValue(readRow, _readColRef.liq_mass, _readDef.LiqMass, flwLiqVol);

			}
			#endregion

			#region gross cumulative values to net cumulative values
			if (_massGndCalc == null)
			{
				_massGndCalc = new GrossNetDiffCalculator(_readColRef.liq_mass.ColumnName, _readColRef.oil_mass.ColumnName,
					_readColRef.water_mass.ColumnName, _readColRef.bsw_mass_frac.ColumnName,
					_readDef.OilMass, _readDef.BswMassFrac,
					new GrossNetDiffCalculator.CalcSource[]{GrossNetDiffCalculator.CalcSource.Gross,
				GrossNetDiffCalculator.CalcSource.Fraction,GrossNetDiffCalculator.CalcSource.Net,GrossNetDiffCalculator.CalcSource.Diff});
				_massGndCalc.IsNetDiffClipped = true;
			}
			if (sourceColumn == _readColRef.oil_mass.ColumnName || sourceColumn == _readColRef.ovrd_oil_vol.ColumnName)
			{
				_info.ValuesChanged |= _massGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Net);
			}
			else if (sourceColumn == _readColRef.water_mass.ColumnName || sourceColumn == _readColRef.ovrd_water_vol.ColumnName)
			{
				_info.ValuesChanged |= _massGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Diff);
			}
			else if (sourceColumn == _readColRef.bsw_mass_frac.ColumnName)
			{
				_info.ValuesChanged |= _massGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Fraction);
			}
			else if (doRecalc || _info.ValuesChanged ||
				sourceColumn == _readColRef.liq_mass.ColumnName ||
				sourceColumn == _readColRef.ovrd_liq_vol.ColumnName)
			{
				decimal? liq_mass = readRow[_readColRef.liq_mass].ToNullableDecimal();
				string bsw_method = _item.GetPropertyCodeListValue(_meterDef.BswM.Name, asOfDate);
				// Only steam and water meters are forced here, to all water with fraction 1;
				// unlike the cumulative mass method, an oil meter keeps its existing fraction.
				if (bsw_method == CodeValueEnums.LiquidMeterBswMethod.None)
				{
					string product = _item.GetPropertyCodeListValue(_meterDef.Product.Name, asOfDate);
					switch (product)
					{
						// even if BSW method is NONE
						// we should still set it to 100% BSW
						case CodeValueEnums.Product.Steam:
						case CodeValueEnums.Product.Water:
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.oil_mass, _readDef.OilMass, 0M);
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.water_mass, _readDef.WaterMass, liq_mass);
							_info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _readColRef.bsw_mass_frac, _readDef.BswMassFrac, 1M);
							break;
						default:
							break;
					}
				}
				_info.ValuesChanged |= _massGndCalc.Calculate(readRow, GrossNetDiffCalculator.CalcSource.Gross);
			}

			#endregion

			// Volume is derived from mass before shrinkage, as in the cumulative mass method, so
			// here shrinkage acts on the derived oil volume.
			_CalculateVolumeFromMassAndDensity(readRow);

			_ApplyShrinkFactorOil(readRow, asOfDate);

			_SetCalculatedOilAndWaterVolume(readRow, sourceColumn);

			_UseOverrideOilVolIfPresent(readRow);

			_UseOverrideWaterVolIfPresent(readRow);

			_CalculateOtherVolumes(readRow, asOfDate);

			_CalculateRatesUsingNext(readRow, nextReadRow, asOfDate);
		}

		/// <summary>
		/// Resets volume, mass and oil density results together.
		/// </summary>
		private void _ClearResults(DataRow readRow)
		{
			_ClearVolume(readRow);
			_ClearMass(readRow);
			_ClearDensity(readRow);
		}

		/// <summary>
		/// Falls back to the override volumes rather than plain null: oil_vol and water_vol get
		/// ovrd_oil_vol and ovrd_water_vol when those hold decimals, else null, and the oil and
		/// water rates are nulled. liq_vol and the liquid rate are not touched.
		/// </summary>
		private void _ClearVolume(DataRow readRow)
		{
			CalcUtils.TrySetValue(readRow, _readColRef.oil_vol, _readDef.OilVol, readRow[_readColRef.ovrd_oil_vol] as decimal? );
			CalcUtils.TrySetValue(readRow, _readColRef.water_vol, _readDef.WaterVol, readRow[_readColRef.ovrd_water_vol] as decimal? );
			CalcUtils.TrySetNull(readRow, _readColRef.oil_vol_rate);
			CalcUtils.TrySetNull(readRow, _readColRef.water_vol_rate);
		}

		private void _ClearMass(DataRow readRow)
		{
			CalcUtils.TrySetNull(readRow, _readColRef.oil_mass);
			CalcUtils.TrySetNull(readRow, _readColRef.water_mass);
		}

		private void _ClearDensity(DataRow readRow)
		{
			CalcUtils.TrySetNull(readRow, _readColRef.oil_dens);
		}
		#endregion
	}
}
