/*
 * Recalculates one ticket row of a purchaser statement, either in full or after one column is
 * edited. The edited column decides which steps run; then the meter's volume correction is
 * applied, gross liquid is split into oil and water, and the ticket volume is set. The constructor
 * binds the column references and the row's date/time ordinal, which every call reads as the as-of
 * time for item property lookups. Every step writes into the same DataRow and adds its changed
 * flag to one CalcResultInfo, so order matters: diffs give flowing volume, correction turns it
 * into gross, and the gross split feeds the ticket volume.
 */
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using System;
using System.Data;

namespace Velroren.AvocetVM.OGStandard.Calculation
{
	public class PurchaserStatementCalc
	{
		/// <summary>
		/// Ordinal of the row's date/time column; its value is the as-of time for every property
		/// lookup, and it must not be null because _Calculate reads it with .Value.
		/// </summary>
		int _dateTimeOrdinal;
		TicketColRef _ticketColRef;
		/// <summary>
		/// Supplies the names of the meter properties that select the ticket correction method, the
		/// meter correction method and the BSW method.
		/// </summary>
		LiquidMeterDef _meterDef = new LiquidMeterDef();
		/// <summary>
		/// Supplies the ticket value definitions handed along whenever liquid, oil or correction
		/// factor values are written.
		/// </summary>
		TicketDef _ticketDef = new TicketDef();
		GrossNetDiffCalculator _gndCalc;
		/// <summary>
		/// Hidden so that an instance always has column references and a date ordinal.
		/// </summary>
		private PurchaserStatementCalc()
		{
		}

		public PurchaserStatementCalc(TicketColRef ticketColRef, int dateTimeOrdinal)
		{
			_ticketColRef = ticketColRef;
			_dateTimeOrdinal = dateTimeOrdinal;

			// Reconciles gross, net (oil), diff (water) and the BSW fraction; it is built once per
			// instance with all four calc sources enabled, and each call to its Calculate names
			// the source to start from.
			_gndCalc = new GrossNetDiffCalculator(_ticketColRef.liq_vol.ColumnName, _ticketColRef.oil_vol.ColumnName, _ticketColRef.water_vol.ColumnName,
				_ticketColRef.bsw_vol_frac.ColumnName, _ticketDef.LiqVol, _ticketDef.BswVolFrac, new GrossNetDiffCalculator.CalcSource[] {
				GrossNetDiffCalculator.CalcSource.Gross,
				GrossNetDiffCalculator.CalcSource.Fraction,
				GrossNetDiffCalculator.CalcSource.Net,
				GrossNetDiffCalculator.CalcSource.Diff });
		}

		/// <summary>
		/// Passes -1 as the source ordinal and turns every step on, for a recalculation not tied to
		/// one edited column.
		/// </summary>
		public CalcResultInfo Recalculate(Item item, DataRow row)
		{
			return _Calculate(item, -1, string.Empty, row, true, true, true, true, GrossNetDiffCalculator.CalcSource.Gross);
		}

		/// <summary>
		/// Recalculates the ticket item based on the column that was changed:
		/// 
		/// open_f_liq_vol, close_f_liq_vol, reset_liq_vol: recalc diffs/cumulative
		/// 
		/// flw_density: clears density
		/// 
		/// The volume correction follows the meter's ticket volume correction method,
		/// then the meter's volume correction method; without one the flowing volume is copied to gross
		/// and the pressure / temperature correction factors are set to 1.
		/// 
		/// Gross/net/diff and the ticket volume are always recalculated afterwards.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="sourceColumn"></param>
		/// <param name="row"></param>
		/// <returns></returns>
		public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row)
		{
			// Resolves the edited column name to its reference so _Calculate can compare it with
			// the ticket columns; every step flag starts false and only that comparison switches
			// one on.
			DbColRef source = _ticketColRef.GetColumnReference(sourceColumn);
			return _Calculate(item, source, sourceColumn, row, false, false, false, false, null);
		}

		private CalcResultInfo _Calculate(Item item, int sourceOrdinal, string sourceColumn, DataRow row, bool calcDiff, bool calcGnd,
			bool calcFactors, bool calcTicket, GrossNetDiffCalculator.CalcSource? calcSource)
		{
			// Kept as an int: 1 minus a decimal? fraction yields a decimal?, so a null fraction
			// gives a null oil volume below.
			var one = 1;
			CalcResultInfo results = new CalcResultInfo();
			// As-of time for all property lookups; the row must hold a value here or .Value
			// throws.
			var asOf = row.GetNullableDateTime(_dateTimeOrdinal).Value;

			// Picks the steps from the edited column: product or ticket override only need the
			// ticket volume, meter readings need the flowing difference, and each volume or
			// fraction column selects a gross/net calc source.
			if(sourceOrdinal.IsOneOf(_ticketColRef.product, _ticketColRef.ovrd_ticket_vol))
				calcTicket = true;
			else if (sourceOrdinal.IsOneOf(_ticketColRef.close_f_liq_vol, _ticketColRef.open_f_liq_vol, _ticketColRef.reset_liq_vol))
				calcDiff = true;
			else if(sourceOrdinal.IsOneOf(_ticketColRef.bsw_vol_frac))
			{
				calcGnd = true;
				calcSource = GrossNetDiffCalculator.CalcSource.Fraction;
			}
			else if (sourceOrdinal.IsOneOf(_ticketColRef.water_vol))
			{
				calcGnd = true;
				calcSource = GrossNetDiffCalculator.CalcSource.Diff;
			}
			else if (sourceOrdinal.IsOneOf(_ticketColRef.oil_vol))
			{
				calcGnd = true;
				calcSource = GrossNetDiffCalculator.CalcSource.Net;
			}
			else if (sourceOrdinal.IsOneOf(_ticketColRef.liq_vol))
			{
				calcGnd = true;
				calcSource = GrossNetDiffCalculator.CalcSource.Gross;
			}
			else if (sourceOrdinal.IsOneOf(_ticketColRef.mtr_factor, _ticketColRef.press, _ticketColRef.temp, _ticketColRef.temp_line))
				calcFactors = true;
			else if(sourceOrdinal.IsOneOf(_ticketColRef.flw_density))
			{
				// Editing the flowing density clears the stored density; nothing here recomputes
				// it.
				CalcUtils.TrySetNull(row, _ticketColRef.density);
			}

			if (calcDiff)
			{
				// Runs before the correction because it writes flw_liq_vol, which the
				// no-correction branch copies into gross.
				_CalcDiffs(results, item, row, asOf);
			}

			// Now the logic to figure out how the correction type and gross values are ultimately calculated
			string volCorrMethod = item.GetPropertyCodeListValue(_meterDef.TicketVolCorrM.Name, asOf, "NONE");
			// A ticket correction method other than NONE takes precedence over the meter's own
			// method.
			if (volCorrMethod != "NONE")
			{
				// The meter factor is driving calculations - most stuff based on ticket properties - product/medium, meter factor, pressure, temp, factors, press, temp
				ICalcWrapper calc = new MeterTicketAPIVolumeCorrectionCalcWrapper(_ticketColRef, CalcUtils.GetUnitSystem(item, asOf));
				results.Append(calc.Calculate(item, asOf, row));
			}
			else
			{
				// Falls back to the meter's correction method; a missing value (NotDefined) and
				// NONE both mean no correction.
				volCorrMethod = item.GetPropertyCodeListValue(_meterDef.VolCorrM.Name, asOf, "NotDefined");
				if (volCorrMethod != "NotDefined" && volCorrMethod != "NONE")
				{
					ICalcWrapper calc = new MeterTicketAPIVolumeCorrectionCalcWrapper(_ticketColRef, CalcUtils.GetUnitSystem(item, asOf));
					results.Append(calc.Calculate(item, asOf, row));
				}
				else
				{
					// meter correction is NONE
					results.ValuesChanged = CalcUtils.TryCopyValue(row, _ticketColRef.flw_liq_vol, _ticketColRef.liq_vol, _ticketDef.LiqVol);
					results.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.press_corr_fact, _ticketDef.PressCorrFact, 1M);
					results.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.temp_corr_fact, _ticketDef.TempCorrFact, 1M);
				}
			}
			// always do this because oil/water volumes are needed even when not wanted
			calcGnd = true;
			// The split then always starts from gross, whatever source the edited column chose
			// above.
			calcSource = GrossNetDiffCalculator.CalcSource.Gross;

			// A failed correction leaves gross null, so the split below clears or nulls the oil
			// volume.
			if (!results.IsValid)
			{
				CalcUtils.TrySetNull(row, _ticketColRef.liq_vol);
			}

			if(calcGnd && calcSource != null)
			{
				// TicketBswM defaults to WATER; WATER uses the gross/net/diff calculator, while
				// any other method computes oil from the fraction and leaves water null.
				if (item.GetPropertyCodeListValue(_meterDef.TicketBswM.Name, asOf, "WATER") == "WATER")
				{
					// The gross-driven split needs both gross and the BSW fraction; if either is
					// missing, oil and water are cleared and the calculator is not called.
					if(calcSource == GrossNetDiffCalculator.CalcSource.Gross && (row[_ticketColRef.liq_vol] == DBNull.Value || row[_ticketColRef.bsw_vol_frac] == DBNull.Value))
					{
						// no-op because we don't have sufficient data
						CalcUtils.TrySetNull(row, _ticketColRef.oil_vol);
						CalcUtils.TrySetNull(row, _ticketColRef.water_vol);
					}
					else
						results.ValuesChanged |= _gndCalc.Calculate(row, calcSource.Value);
				}
				else
				{
					// Example: gross 100 and fraction 0.02 give oil 100 × (1 − 0.02) = 98; a null
					// on either side makes oil null.
					decimal? grossValue = row[_ticketColRef.liq_vol] as decimal?;
					decimal? bswVol = row[_ticketColRef.bsw_vol_frac] as decimal?;
					results.ValuesChanged = results.ValuesChanged | CalcUtils.TrySetValue(row, _ticketColRef.oil_vol,
						_ticketDef.OilVol, grossValue * (one - bswVol));
					results.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.water_vol);
				}
			}
			// Always last, because it reads the oil, water or gross volume written above.
			results.ValuesChanged |= _CalcTicketVol(row);
			return results;
		}

		/// <summary>
		/// Clears flw_liq_vol when the opening or closing reading is missing. It then passes the
		/// flowing, opening, closing, reset and start-time columns, with the item's ROLLOVER and
		/// ROLLOVER_UOM properties, to the cumulative calculator and appends that result to the
		/// caller's.
		/// </summary>
		private bool _CalcDiffs(CalcResultInfo calcInfo, Item item, DataRow row, DateTime asOf)
		{
			bool rc = false;
			if (row[_ticketColRef.open_f_liq_vol] == DBNull.Value || row[_ticketColRef.close_f_liq_vol] == DBNull.Value)
				rc = CalcUtils.TrySetNull (row, _ticketColRef.flw_liq_vol);

			CumulativeCalculator cumulativeCalc = new CumulativeCalculator(_ticketColRef.flw_liq_vol.ColumnName, _ticketColRef.open_f_liq_vol.ColumnName,
				_ticketColRef.close_f_liq_vol.ColumnName, _ticketColRef.reset_liq_vol.ColumnName, _ticketColRef.start_datetime.ColumnName, item, "ROLLOVER",
				"ROLLOVER_UOM", ItemTypeDefCache.GetPropertyDef("TICKET", "FLW_LIQ_VOL"));

			CalcResultInfo cumulativeRc = cumulativeCalc.Calculate(row);
			calcInfo.Append(cumulativeRc);
			return cumulativeRc.ValuesChanged | rc;
		}


		/// <summary>
		/// Uses the override when present; otherwise the product decides: WATER takes water_vol,
		/// OIL or CONDENSATE take oil_vol, and anything else, including a null product, takes
		/// gross. Example: no override, product OIL, oil_vol 98 gives ticket_vol 98. Returns
		/// whether ticket_vol changed.
		/// </summary>
		private bool _CalcTicketVol(DataRow row)
		{
			bool rc = false;

			decimal? ticketVol = row[_ticketColRef.ovrd_ticket_vol] as decimal?;
			if(ticketVol == null)
			{
				int? source = null;
				switch(row[_ticketColRef.product] as string)
				{
					case "WATER":
						source = _ticketColRef.water_vol;
						break;
					case "OIL":
					case "CONDENSATE":
						source = _ticketColRef.oil_vol;
						break;
					default:
						source = _ticketColRef.liq_vol;
						break;
				}
				if(source != null)
				{
					decimal? setVal = row[(int)source] as decimal?;
					rc |= CalcUtils.TrySetValue(row, _ticketColRef.ticket_vol, setVal);
				}
			}
			else
				rc |= CalcUtils.TrySetValue(row, _ticketColRef.ticket_vol, ticketVol);

			return rc;
		}


		private CalcResultInfo _CalcMeterFactor(DataRow row, ref decimal meterFactor)
		{
			CalcResultInfo calcInfo = new CalcResultInfo();
			meterFactor = row.GetNullableDecimal(_ticketColRef.mtr_factor) ?? 1;
			return calcInfo;
		}
	}
}
