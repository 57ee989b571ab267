/*
 * Computes the derived volumes of a liquid meter ticket held in a DataRow: the flowing volume from
 * opening and closing readings, the corrected gross liquid volume, the oil, water and sand split,
 * and the final ticket volume. Recalculate runs every stage, while Calculate maps the edited
 * column to the stages and split source that edit implies. The stages run in a fixed order, and
 * each reads columns that earlier stages wrote into the same row: cumulative diff, then correction
 * factors (temperature before pressure), then the split, then ticket volume. Item code-list
 * properties, looked up at the row's date, choose the correction and BSW methods. Changes and
 * validity gather in one CalcResultInfo, which is returned.
 */
using System.Data;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using System;
using System.Linq;
using System.Text;

namespace Velroren.AvocetVM.Calculation
{
	/// <summary>
	/// Only the column mapping, the date ordinal and the shared split calculator are kept, and none
	/// of them change after construction, so one instance can process many rows.
	/// </summary>
	public class MeterTicketCalc
	{

		#region Members

		/// <summary>
		/// Column index in the row that holds the ticket date; every item property lookup in
		/// _Calculate is made as of that date.
		/// </summary>
		private int _dateTimeOrdinal;
		private TicketColRef _ticketColRef;
		private GrossNetDiffCalculator _gndCalc;
		private LiquidMeterDef _meterDef = new LiquidMeterDef();
		private TicketDef _ticketDef = new TicketDef();
		
		#endregion

		#region Construction
		private MeterTicketCalc() { }
		public MeterTicketCalc(TicketColRef ticketColRef, int dateTimeOrdinal)
		{
			_ticketColRef = ticketColRef;
			_dateTimeOrdinal = dateTimeOrdinal;


            // Built once and reused for every row; it ties liq_vol, oil_vol, water_vol and
            // bsw_vol_frac together, and _Calculate tells it which of them to treat as the source
            // each time.
            _gndCalc = new GrossNetDiffCalculator(_ticketColRef.liq_vol.ColumnName, _ticketColRef.oil_vol.ColumnName, _ticketColRef.water_vol.ColumnName, _ticketColRef.bsw_vol_frac.ColumnName, _ticketDef.LiqVol, _ticketDef.BswVolFrac, GrossNetDiffCalculator.CalcSource.Gross, GrossNetDiffCalculator.CalcSource.Fraction, GrossNetDiffCalculator.CalcSource.Net, GrossNetDiffCalculator.CalcSource.Diff);
        }
		#endregion

		#region Methods

		public CalcResultInfo Recalculate(Item item, DataRow row)
		{
			// A source ordinal of -1 matches no column branch in _Calculate, so the flags passed
			// here decide the stages: the diff always runs and the split starts from liq_vol as
			// Gross.
			return _Calculate(item, -1, string.Empty, row, true, true, true, true, GrossNetDiffCalculator.CalcSource.Gross);
		}

		public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row)
		{
			// The column name is turned into its ordinal so it can be compared with the ticket
			// column references; with every flag false, only the branch that matches adds stages.
			DbColRef columnOrdinal = _ticketColRef.GetColumnReference(sourceColumn);
			return _Calculate(item, (int)columnOrdinal, sourceColumn, row, false, false, false, false, null);
		}
		private CalcResultInfo _Calculate(Item item, int sourceOrdinal, string sourceColumn, DataRow row, bool calcDiff, bool calcGnd, bool calcFactors, bool calcTicket, GrossNetDiffCalculator.CalcSource? calcSource)
		{
			const int one = 1;
			CalcResultInfo calcInfo = new CalcResultInfo();
			
			// The row must carry a date, because every later lookup reads dt.Value, which throws
			// InvalidOperationException when the column is null.
			DateTime? dt = row.GetNullableDateTime(_dateTimeOrdinal);

			if (MiscUtils.IsOneOf(sourceOrdinal, (int)_ticketColRef.product, (int)_ticketColRef.ovrd_ticket_vol, (int)_ticketColRef.purchaser_vol, (int)_ticketColRef.use_purch_vol))
			{
				calcTicket = true;
			}
			else if (MiscUtils.IsOneOf(sourceOrdinal, (int)_ticketColRef.close_f_liq_vol, (int)_ticketColRef.open_f_liq_vol, (int)_ticketColRef.reset_liq_vol))
			{
				// Editing a meter reading or the reset volume changes flw_liq_vol, so the
				// cumulative diff must run before the correction uses that column.
				calcDiff = true;
			}
			else if (MiscUtils.IsOneOf(sourceOrdinal, (int)_ticketColRef.bsw_vol_frac))
			{
				calcGnd = true;
				calcSource = GrossNetDiffCalculator.CalcSource.Fraction;
			}
			else if (MiscUtils.IsOneOf(sourceOrdinal, (int)_ticketColRef.sand_vol_frac))
			{
				calcGnd = true;
				calcSource = GrossNetDiffCalculator.CalcSource.Fraction;
			}
			else if (MiscUtils.IsOneOf(sourceOrdinal, (int)_ticketColRef.water_vol))
			{
				calcGnd = true;
				calcSource = GrossNetDiffCalculator.CalcSource.Diff;
			}
			else if (MiscUtils.IsOneOf(sourceOrdinal, (int)_ticketColRef.oil_vol))
			{
				calcGnd = true;
				calcSource = GrossNetDiffCalculator.CalcSource.Net;
			}
			else if (MiscUtils.IsOneOf(sourceOrdinal, (int)_ticketColRef.liq_vol))
			{
				calcGnd = true;
				calcSource = GrossNetDiffCalculator.CalcSource.Gross;
			}
			else if (MiscUtils.IsOneOf(sourceOrdinal, (int)_ticketColRef.mtr_factor, (int)_ticketColRef.press, (int)_ticketColRef.temp, (int)_ticketColRef.temp_line, (int)_ticketColRef.flw_density))
			{
				calcFactors = true;
			}


			if (calcDiff)
			{
				calcFactors |= _CalcDiffs(calcInfo, item, row, dt.Value);
			}

			decimal meterFactor = 1m;
			decimal tempCorrFactor = 1m;
			decimal pressCorrFactor = 1m;

			// "API" and "NONE" take the factor path below; any other value, including the
			// "NotDefined" default, falls through to the VolCorrM lookup.
			string method = (item.GetPropertyCodeListValue(_meterDef.TicketVolCorrM.Name, dt.Value, "NotDefined"));
			if (method == "API" || method == "NONE")
			{
				// MeterFactor * TempCorrFactor * PressCorrFactor calulated here for backwards compatibility
				calcInfo.Append(_CalcMeterFactor(row, out meterFactor));
				// Temperature must run before pressure, because _CalcTempCorrFactor writes or
				// copies the density column that _CalcPressCorrFactor reads.
				calcInfo.Append(_CalcTempCorrFactor(item, row, dt.Value, out tempCorrFactor));
				calcInfo.Append(_CalcPressCorrFactor(item, row, dt.Value, out pressCorrFactor));
				meterFactor = MathUtils.Round(meterFactor, 4).Value;
				tempCorrFactor = MathUtils.Round(tempCorrFactor, 4).Value;
				pressCorrFactor = MathUtils.Round(pressCorrFactor, 4).Value;
				
				// Each factor is rounded to 4 places, and so is their product; for example 1.0012
				// * 0.9965 * 1.0003 = 0.99799... rounds to 0.9980, so a flowing volume of 1000
				// gives a liq_vol of 998.
				decimal? corrGrossVol = MathUtils.Round(meterFactor * tempCorrFactor * pressCorrFactor, 4);

                // A null flw_liq_vol makes the product null, so liq_vol is written as null.
                calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.liq_vol, _ticketDef.LiqVol, (row[(int)_ticketColRef.flw_liq_vol] as decimal?) * corrGrossVol);
				calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.press_corr_fact, _ticketDef.PressCorrFact, pressCorrFactor);
                calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.temp_corr_fact, _ticketDef.TempCorrFact, tempCorrFactor);
			}
			else
			{
				method = item.GetPropertyCodeListValue(_meterDef.VolCorrM.Name, dt.Value, "NotDefined");
				if (method != "NotDefined" && method != "NONE")
				{
					// The wrapper gets the column mapping and the item's unit system at the ticket
					// date, and its CalcResultInfo is merged here.
					ICalcWrapper calcWrapper = new MeterTicketAPIVolumeCorrectionCalcWrapper(_ticketColRef, CalcUtils.GetUnitSystem(item, dt.Value)); 
					calcInfo.Append(calcWrapper.Calculate(item, dt.Value, row));
				}
				else
				{
					// With no correction configured, liq_vol is a straight copy of flw_liq_vol,
					// and both factor columns get 1, which is still the value of the locals.
					calcInfo.ValuesChanged = CalcUtils.TryCopyValue(row, (int)_ticketColRef.flw_liq_vol, (int)_ticketColRef.liq_vol, _ticketDef.LiqVol);
					calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.press_corr_fact, _ticketDef.PressCorrFact, pressCorrFactor);
                    calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.temp_corr_fact, _ticketDef.TempCorrFact, tempCorrFactor);
				}
			}

		
			// Gross calc needed since liq_vol might have been null.
			calcGnd = true;
			// The split always runs; when neither the caller nor the edited column chose a source,
			// it starts from liq_vol as Gross.
			calcSource = calcSource ?? GrossNetDiffCalculator.CalcSource.Gross;

			// Any invalid stage so far, such as a failed temperature or pressure correction,
			// leaves liq_vol null, so the split below sees no gross volume.
			if(!calcInfo.IsValid)
			{
				CalcUtils.TrySetNull(row, (int)_ticketColRef.liq_vol);
			}

			if(calcGnd && calcSource != null)
			{
				// The BSW method is "WATER" when the property is unset; any other value uses the
				// direct fraction split in the else branch.
				if (item.GetPropertyCodeListValue(_meterDef.TicketBswM.Name, dt.Value, "WATER") == "WATER")
				{
					// A split from gross needs both liq_vol and the BSW fraction; if either is
					// null, oil, water and sand are all cleared instead of keeping values from
					// earlier inputs.
					if (calcSource == GrossNetDiffCalculator.CalcSource.Gross && (row[(int)_ticketColRef.liq_vol] == DBNull.Value || row[(int)_ticketColRef.bsw_vol_frac] == DBNull.Value))
					{
						calcInfo.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_ticketColRef.oil_vol);
						calcInfo.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_ticketColRef.water_vol);
						calcInfo.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_ticketColRef.sand);
					}
					else
					{
                        calcInfo.ValuesChanged |= _gndCalc.Calculate(row, calcSource.Value);

						// still need to handle bsw
						decimal? liqVol = row.GetNullableDecimal((int)_ticketColRef.liq_vol);
						decimal? fw = row.GetNullableDecimal((int)_ticketColRef.water_vol);
						decimal? sandFrac = row.GetNullableDecimal((int)_ticketColRef.sand_vol_frac);

						// Sand is taken out of the water volume after the split: liq_vol 100,
						// sand_vol_frac 0.002 and water_vol 5 give sand 0.2 (rounded to the sand
						// column's decimals) and water 4.8. With no sand fraction, sand is null
						// and water keeps its split value.
						decimal? sand = liqVol * sandFrac;
						if (sand != null)
						{
							sand = MathUtils.Round(sand.Value, _ticketDef.Sand.Decimals);
							fw -= sand;
						}

						calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.water_vol, _ticketDef.WaterVol, fw);
						calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.sand, _ticketDef.Sand, sand);
						calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.sand_vol_frac, _ticketDef.SandVolFrac, sandFrac);
					}

				}
				else
				{
					// Oil and water come straight from the fraction here; liq_vol 100 with bsw
					// 0.05 gives oil 95 and water 5, and any null input makes the products null.
					decimal? liqVol = row[(int)_ticketColRef.liq_vol] as decimal?;
					decimal? bswFrac = row[(int)_ticketColRef.bsw_vol_frac] as decimal?;
                    calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.oil_vol, _ticketDef.OilVol, liqVol * (one - bswFrac));

					// Water volume is kept only for meters of type "PRODUCTION", which is also the
					// default when the type is unset; other types clear it.
					if (item.GetPropertyCodeListValue(_meterDef.Type.Name, dt.Value, "PRODUCTION") == "PRODUCTION")
					{
                        calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.water_vol, _ticketDef.WaterVol, liqVol * bswFrac);
					}
					else
					{
                        calcInfo.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_ticketColRef.water_vol);
					}
				}
			}

			// Set ticket_vol
            calcInfo.ValuesChanged |= _CalcTicketVol(row);

			return calcInfo;
		}
		#endregion

		#region Ticket vol
		/// <summary>
		/// Picks the ticket volume by precedence: the purchaser volume when use_purch_vol is true
		/// and a purchaser volume exists, then the override, then the volume column that matches
		/// the product. Returns whether ticket_vol changed.
		/// </summary>
		private bool _CalcTicketVol(DataRow row)
		{
			bool changed = false;

			decimal? ovrdTicketVol = row[(int)_ticketColRef.ovrd_ticket_vol] as decimal?;
			decimal? purchaserVol = row.GetNullableDecimal((int)_ticketColRef.purchaser_vol);
			bool? usePurchaserVol = row.GetNullableBool((int)_ticketColRef.use_purch_vol);
			// A null or false flag, or a null purchaser volume, falls through to the override.
			if (usePurchaserVol != null && usePurchaserVol.Value && purchaserVol != null)
			{
				changed |= row.TrySetValue((int)_ticketColRef.ticket_vol, _ticketDef.TicketVol, purchaserVol);
			}
			else if (ovrdTicketVol != null)
			{
				changed |= row.TrySetValue((int)_ticketColRef.ticket_vol, _ticketDef.TicketVol, ovrdTicketVol);
			}
			else
			{
				int? volCol = null;
				string product = row.GetString((int)_ticketColRef.product);
				// Product codes must match exactly: "WATER" takes water_vol, "OIL" and
				// "CONDENSATE" take oil_vol, and any other value takes liq_vol.
				switch (product)
				{
					case "WATER":
						volCol = (int)_ticketColRef.water_vol;
						break;
					case "OIL":
					case "CONDENSATE":
						volCol = (int)_ticketColRef.oil_vol;
						break;
					default:
						volCol = (int)_ticketColRef.liq_vol; //Might as well use liq_vol if we don't know. Otherwise the ticket_vol will be null.
						break;
				}
				if (volCol != null)
				{
					decimal? calcTicketVol = row.GetNullableDecimal(volCol.Value);
					changed |= row.TrySetValue((int)_ticketColRef.ticket_vol, _ticketDef.TicketVol, calcTicketVol);
				}
			}
			return changed;
		}
		#endregion

		#region Diff calc methods

		/// <summary>
		/// Rebuilds flw_liq_vol from the opening and closing readings through CumulativeCalculator.
		/// The calculator also gets the reset volume, the start time, the "ROLLOVER" and
		/// "ROLLOVER_UOM" strings and the ticket's FLW_LIQ_VOL definition. Its result is merged
		/// into calcInfo, and the return reports a change from either step.
		/// </summary>
		private bool _CalcDiffs(CalcResultInfo calcInfo, Item item, DataRow row, DateTime asOf)
		{
			bool changed = false;
			// A missing reading clears flw_liq_vol first, so the row does not keep a flowing
			// volume from earlier readings.
			if (row[(int)_ticketColRef.open_f_liq_vol] == DBNull.Value || row[(int)_ticketColRef.close_f_liq_vol] == DBNull.Value)
			{
				changed = CalcUtils.TrySetNull(row, (int)_ticketColRef.flw_liq_vol);
			}

			CumulativeCalculator cumCalc = new CumulativeCalculator(_ticketColRef.flw_liq_vol.ColumnName, _ticketColRef.open_f_liq_vol.ColumnName, _ticketColRef.close_f_liq_vol.ColumnName, _ticketColRef.reset_liq_vol.ColumnName, _ticketColRef.start_datetime.ColumnName, item, "ROLLOVER","ROLLOVER_UOM", ItemTypeDefCache.GetPropertyDef("TICKET","FLW_LIQ_VOL"));
			CalcResultInfo rci = cumCalc.Calculate(row);
			calcInfo.Append(rci);
			return rci.ValuesChanged || changed;
		}

		#endregion

		#region Factor methods
		private CalcResultInfo _CalcMeterFactor(DataRow row, out decimal meterFactor)
		{
			CalcResultInfo info = new CalcResultInfo();
			// A null meter factor counts as 1, which leaves the volume unscaled; the returned info
			// never carries anything.
			meterFactor = row.GetNullableDecimal((int)_ticketColRef.mtr_factor) ?? 1m;
			return info;
		}

		// should be deprecated and replaced with CompressionFactorCalcWrapper
		[Obsolete]
		private CalcResultInfo _CalcTempCorrFactor(Item item, DataRow row, DateTime asOfDate, out decimal tempCorrFactor)
		{
			CalcResultInfo calcInfo = new CalcResultInfo();
			// TCKT_VOL_CORR_M defaults to "API" here, so items where it is unset get the API
			// temperature correction.
			string calcMethod = (item.GetPropertyCodeListValue("TCKT_VOL_CORR_M", asOfDate, "API"));
			tempCorrFactor = 1m;

			switch (calcMethod)
			{
				case "API":
					//TCF = API specific gravity temperature correction Table 53 or 54 for ASTM (1968) is used (Diga Formula)
					APIVolumeCorrectionCalc cf = new APIVolumeCorrectionCalc(CalcUtils.GetUnitSystem(item, asOfDate)) { CalcMethod = calcMethod };
					APIVolumeCorrectionCalcInput input = new APIVolumeCorrectionCalcInput(cf, _ticketDef.FlwDensity.Uom, _ticketDef.Temp.Uom, _ticketDef.Press.Uom, "1/degF", _ticketDef.FlwLiqVol.Uom);
					APIVolumeCorrectionCalcOutput output = new APIVolumeCorrectionCalcOutput(cf, _ticketDef.Density.Uom);
                    // Cells are read with as decimal?, so a DBNull or non-decimal cell reaches the
                    // calculation as null.
                    input.SetValues(asOfDate, row[(int)_ticketColRef.temp] as decimal?, 0m, row[(int)_ticketColRef.flw_density] as decimal?, row[(int)_ticketColRef.temp_line] as decimal?, row[(int)_ticketColRef.press] as decimal?);
					cf.Calculate(input, output);

					// On success the density is stored and the rounded CTL becomes the factor. On
					// failure density is cleared and the factor stays 1, but the invalid info
					// merged here makes _Calculate clear liq_vol.
					if (output.Info.IsValid)
					{
						output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.density, _ticketDef.Density, output.DensityRounded);
						tempCorrFactor = output.CTLRounded.Value;
					}
					else
					{
						output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_ticketColRef.density);
					}
					calcInfo.Append(output.Info);
					break;
				case "NONE":
				default:
					// Without the API correction, the flowing density is copied into density and
					// the stored factor is 1.
					calcInfo.ValuesChanged |= CalcUtils.TryCopyValue(row, (int)_ticketColRef.flw_density, (int)_ticketColRef.density, _ticketDef.Density);
					calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.temp_corr_fact, _ticketDef.TempCorrFact, 1m);
                    break;
			}

			return calcInfo;
		}

		// should be deprecated and replaced with CompressionFactorCalcWrapper
		[Obsolete]
		private CalcResultInfo _CalcPressCorrFactor(Item item, DataRow row, DateTime asOfDate, out decimal pressCorrFactor)
		{
			CalcResultInfo calcInfo = new CalcResultInfo();
			// Pressure correction is "NONE" when TCKT_PRS_CORR_M is unset.
			string calcMethod = (item.GetPropertyCodeListValue("TCKT_PRS_CORR_M", asOfDate, "NONE"));
			pressCorrFactor = 1m;
			
			switch (calcMethod)
			{	
				case "API":
				case "ISO9770":
					ISO9770PressureCompressibilityFactorCalc cf = null;

					// Both methods use the ISO 9770 compressibility calc; "API" selects US units
					// and "ISO9770" selects SI units.
					switch (calcMethod)
					{
						case "API":
							cf = new ISO9770PressureCompressibilityFactorCalc(UnitS.US);
							break;
						default:
							cf = new ISO9770PressureCompressibilityFactorCalc(UnitS.SI);
							break;
					}

					PressureCorrectionCalcInput input = new PressureCorrectionCalcInput(cf, _ticketDef.Temp.Uom, _ticketDef.Press.Uom, _ticketDef.Press.Uom, _ticketDef.Density.Uom);
					PressureCorrectionCalcOutput output = new PressureCorrectionCalcOutput(cf);
					// This reads the density that _CalcTempCorrFactor has just written or copied,
					// so this method must run after it.
					input.SetValues(asOfDate, row[(int)_ticketColRef.temp] as decimal?, row[(int)_ticketColRef.temp_line] as decimal?, row[(int)_ticketColRef.press] as decimal?, 0m, row[(int)_ticketColRef.density] as decimal?);
					cf.Calculate(input, output);

					// An invalid result leaves the factor at 1, while the merged invalid info
					// still marks the whole calculation invalid.
					if (output.Info.IsValid)
					{
						pressCorrFactor = output.VolumeCorrectionFactor.Value;
					}

					calcInfo.Append(output.Info);
					break;
				case "NONE":
				default:
					// Only this path writes press_corr_fact itself; on the other paths _Calculate
					// writes the rounded factor returned here.
					calcInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.press_corr_fact, _ticketDef.PressCorrFact, 1m);
					break;
			}

			return calcInfo;
		}

		#endregion
	}
}
