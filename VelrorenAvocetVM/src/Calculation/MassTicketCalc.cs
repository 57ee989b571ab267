/*
 * Derives the volume figures of a mass-measured ticket row in a chain of stages: mass,
 * density/correction, liquid volume, gross/net/diff split, and ticket volume. When a stage changes
 * a value, it sets the flag of the next stage, so one edit ripples forward through the later
 * stages. Recalculate turns every stage on, while Calculate starts only at the stage that matches
 * the edited column. No stage runs while the row's date column is null. The API wrapper field is
 * replaced on each API density pass.
 */
using System;
using System.Linq;
using System.Text;

using System.Data;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Calculation.Core;

namespace Velroren.AvocetVM.Calculation {
	public class MassTicketCalc {
		int _dateTimeOrdinal;
		TicketColRef _colRef;
        GrossNetDiffCalculator _gndCalc;
        TicketAPIVolumeCorrectionCalcWrapper _apiWrapper;

		/// <summary>
		/// These supply the property definitions (unit and scale) used when writing values, and the
		/// name of the tank's correction-method property.
		/// </summary>
		TicketDef _ticketDef = new TicketDef();
		TankDef   _tankDef = new TankDef();

		private MassTicketCalc() {}

		// not thread safe
		public MassTicketCalc(TicketColRef colRef, int dateTimeOrdinal) {
			_colRef = colRef;
			_dateTimeOrdinal = dateTimeOrdinal;
			_gndCalc = new GrossNetDiffCalculator(
				_colRef.liq_vol.ColumnName, _colRef.oil_vol.ColumnName, _colRef.water_vol.ColumnName, _colRef.bsw_vol_frac.ColumnName,
				_ticketDef.LiqVol,         _ticketDef.BswVolFrac,       
				new GrossNetDiffCalculator.CalcSource[] {
					GrossNetDiffCalculator.CalcSource.Gross, 
					GrossNetDiffCalculator.CalcSource.Fraction, 
					GrossNetDiffCalculator.CalcSource.Net, 
					GrossNetDiffCalculator.CalcSource.Diff
				}
			);
		}

		public CalcResultInfo Recalculate(Item item, DataRow row) {
			// The ordinal -1 matches no column, so all five flags passed as true run every stage.
			return _Calculate(item, -1, string.Empty, row, true, true, true, true, true );
		}

		public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row) {
			DbColRef colRef = _colRef.GetColumnReference(sourceColumn);
			// All flags start false, so a column outside the four groups below runs no stage at
			// all.
			return _Calculate(item, (int)colRef, sourceColumn, row, false, false, false, false, false );
		}

		private CalcResultInfo _Calculate(Item item, int sourceOrdinal, string sourceColumn, DataRow row, bool calcMass, bool calcDensity, bool calcVol, bool calcGnd, bool calcTicket) {
			CalcResultInfo cr = new CalcResultInfo();
			DateTime? dateTime = row[_dateTimeOrdinal] as DateTime?;

			// mass
			if ( sourceOrdinal.IsOneOf(
						(int)_colRef.open_liq_mass, 
						(int)_colRef.close_liq_mass) ) {
				calcMass = true;
			}
			// density
			else if ( sourceOrdinal.IsOneOf(
						(int)_colRef.flw_density,
						(int)_colRef.temp ) ) {
				calcDensity = true;
			}
			// liquid
			else if ( sourceOrdinal.IsOneOf(
						(int)_colRef.liq_vol,
						(int)_colRef.oil_vol,
						(int)_colRef.water_vol,
						(int)_colRef.bsw_vol_frac ) ) {
				calcGnd = true;
			}
			// purchaser / override volume
			else if ( sourceOrdinal.IsOneOf(
						(int)_colRef.ovrd_ticket_vol,
						(int)_colRef.purchaser_vol,
						(int)_colRef.use_purch_vol ) ) {
				calcTicket = true;
			}

			// do nothing if date isn't set
			if ( dateTime != null ) {
				if ( calcMass ) {
					decimal? close = TypeConvertUtils.ToNullableDecimal(row[(int)_colRef.close_liq_mass]);
					decimal? open = TypeConvertUtils.ToNullableDecimal(row[(int)_colRef.open_liq_mass]); 
					// Null if either reading is null; for example, a close of 1200 and an open of
					// 200 give 1000.
					decimal? mass = (close - open);
					bool isChanged = CalcUtils.TrySetValue(row, (int)_colRef.liq_mass, _ticketDef.LiqMass, mass);
					cr.ValuesChanged = cr.ValuesChanged || isChanged;
					calcVol = calcVol || isChanged;
				}

				if ( calcDensity ) {
					UnitSystem unitSystem = UnitSystem.Imperial;

					// The string "API" goes in as the third argument. Any value other than "API",
					// including "NONE", takes the copy path.
					string method = item.GetPropertyCodeListValue(_tankDef.TicketVolCorrM.Name, dateTime.Value, "API");

					switch ( method ) {
						case "API":
							// The unit system here is always Imperial.
							_apiWrapper = new TicketAPIVolumeCorrectionCalcWrapper(_colRef, unitSystem);
							CalcResultInfo apiResult = _apiWrapper.Calculate(item, dateTime.Value, row);
							cr.Append(apiResult);
							calcVol |= apiResult.ValuesChanged;
							break;

						case "NONE":
						default:
							// The copy path passes observed density and volume through unchanged,
							// so the temperature correction factor is set to 1.
							calcVol |= CalcUtils.TryCopyValue(row, (int)_colRef.flw_density, (int)_colRef.density, _ticketDef.Density);
                            calcVol |= CalcUtils.TryCopyValue(row, (int)_colRef.flw_liq_vol, (int)_colRef.liq_vol, _ticketDef.LiqVol);

							calcVol |= CalcUtils.TrySetValue(row, (int)_colRef.temp_corr_fact, _ticketDef.TempCorrFact, 1.0m);
							break;
					}
				}

				if ( calcVol ) {
					decimal? massKg = TypeConvertUtils.ToNullableDecimal(row[(int)_colRef.liq_mass]);
					decimal? denLbPerBbl = TypeConvertUtils.ToNullableDecimal(row[(int)_colRef.density]);
					// Density is converted to lbm/bbl and mass to lbm, so dividing them gives
					// barrels. For example, 3500 lbm at 350 lbm/bbl gives 10 bbl, which is then
					// converted to the liquid volume unit.
					denLbPerBbl = UnitConverterCache.Convert(_ticketDef.Density.Uom, "lbm/bbl", dateTime.Value, denLbPerBbl);
					massKg = UnitConverterCache.Convert(_ticketDef.LiqMass.Uom, "lbm", dateTime.Value, massKg);

					decimal? bbl = null;
					// A null density also passes this test, and the division then gives null; a
					// zero density leaves bbl null.
					if ( denLbPerBbl != 0 ) {
						bbl = (massKg / denLbPerBbl);
					}
					bbl = UnitConverterCache.Convert("bbl", _ticketDef.LiqVol.Uom, dateTime.Value, bbl);

					bool isChanged = CalcUtils.TrySetValue(row, (int)_colRef.liq_vol, _ticketDef.LiqVol, bbl);
					cr.ValuesChanged = cr.ValuesChanged || isChanged;
					calcGnd = calcGnd || isChanged;
				}


				if ( calcGnd ) {
					// sourceColumn is empty when this is reached from Recalculate.
					bool isChanged = _gndCalc.Calculate(row, sourceColumn);
					cr.ValuesChanged = cr.ValuesChanged || isChanged;
					calcTicket = calcTicket || isChanged;
				}

				if ( calcTicket ) {
					cr.ValuesChanged |= _CalcTicketVol(row);
				}
			}

			return cr;
		}

		/// <summary>
		/// Ticket volume precedence runs purchaser volume, then override, then product. The
		/// purchaser volume is used only when the flag is true and a value is present. If the flag
		/// is true but the purchaser volume is null, the override is used instead.
		/// </summary>
		private bool _CalcTicketVol(DataRow row) {
			bool valuesChanged = false;

			decimal? overrideTicketVol = row.GetNullableDecimal((int)_colRef.ovrd_ticket_vol, DataRowVersion.Default);
			decimal? purchaserVol = row.GetNullableDecimal((int)_colRef.purchaser_vol, DataRowVersion.Default);
			bool? usePurchVol = row.GetNullableBool((int)_colRef.use_purch_vol, DataRowVersion.Default);

			// If (use purchaser vol.) set from purchaser
			if ( (usePurchVol != null) && (usePurchVol == true) && (purchaserVol != null) ) {
				valuesChanged |= row.TrySetValue((int)_colRef.ticket_vol, _ticketDef.TicketVol, purchaserVol);
			}
			// else If overriden, use that
			else if ( overrideTicketVol != null ) {
				valuesChanged |= row.TrySetValue((int)_colRef.ticket_vol, _ticketDef.TicketVol, overrideTicketVol);
			}
			// else set from product 
			else {
				int? source = null;

				// WATER takes the water volume, OIL and CONDENSATE take the oil volume, and any
				// other product takes the total liquid volume.
				switch ( row.GetString((int)_colRef.product, DataRowVersion.Default) ) {
					case "WATER":
						source = (int)_colRef.water_vol;
						break;

					case "OIL":
					case "CONDENSATE":
						source = (int)_colRef.oil_vol;
						break;

					default:
						source = (int)_colRef.liq_vol;
						break;
				}

				if ( source != null ) {
					// The `as` cast yields null for a value that is not a decimal, such as DBNull.
					decimal? value = row[(int)source] as decimal?;
					valuesChanged |= row.TrySetValue((int)_colRef.ticket_vol, _ticketDef.TicketVol, value);
				}
			}

			return valuesChanged;
		}
	}
}
