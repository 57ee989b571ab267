/*
 * Computes oil volume correction factors for an item by choosing a correction method from the
 * item's properties and then running the matching temperature, pressure or combined calculation.
 * ResolveCorrectionMethod reads a code-list property, picked by item type, into _calcMethod, and
 * CalcMethod can also set that value directly. Calculate must run after one of them, because it
 * dispatches on the stored string. Input and output objects keep a reference to this calc and
 * convert their values to and from the unit strings it exposes, so the unit system chosen in the
 * constructor fixes the units every step works in.
 */
using System;

using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Calculation.Core;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class APIVolumeCorrectionCalc : ICalc<APIVolumeCorrectionCalcInput,APIVolumeCorrectionCalcOutput>
    {
        
        /// <summary>
        /// The initializer runs first and reads the configured unit system, but the constructor
        /// body always replaces the value with its uSys argument.
        /// </summary>
        UnitSystem _unitSystem = ConfigCache.GetUnitSystem(Data.DataConfig.AppId);
        /// <summary>
        /// Stays null until ResolveCorrectionMethod picks a property or CalcMethod is set. A null
        /// or unrecognised value makes Calculate add an unsupported-method error.
        /// </summary>
        string _calcMethod = null;
        /// <summary>
        /// Only TANK items assign this flag, so other item types keep the value left by an earlier
        /// resolve. The temperature step passes it to the observed-density correction.
        /// </summary>
        bool _useHydrometerCorr = false;

        /// <summary>
        /// These definitions are used only for their property names, when choosing which code-list
        /// property holds the method.
        /// </summary>
        ItemCore.DomainDefs.TankDef _tankDef = new Velroren.AvocetVM.ItemCore.DomainDefs.TankDef();
        ItemCore.DomainDefs.LiquidMeterDef _meterDef = new Velroren.AvocetVM.ItemCore.DomainDefs.LiquidMeterDef();
        ItemCore.DomainDefs.PipelineDef _pipeDef = new Velroren.AvocetVM.ItemCore.DomainDefs.PipelineDef();
        /// <summary>
        /// These readonly unit strings default to the imperial set and are reassigned in the
        /// constructor. Input and output objects convert into and out of these units.
        /// </summary>
        public readonly string DensityUom = "dAPI";
        public readonly string TempUom = "degF";
        public readonly string PressureUom = "psi";
        public readonly string ExpFactorUom = "1/degF";
        public readonly string TempLineUom = "degF";
        public readonly string VolumeUom = "bbl";

        APIVolumeCorrectionFactorCalc _internalCalc = new APIVolumeCorrectionFactorCalc();
        API_CTPL_Calc _cptlCalc = new API_CTPL_Calc();
        public APIVolumeCorrectionCalc(UnitSystem uSys)
        {
            _unitSystem = uSys;

            // Only Metric selects the SI unit strings; every other UnitSystem value gets the
            // imperial ones.
            if (_unitSystem == UnitSystem.Metric)
            {
                DensityUom = "kg/m3";
                TempUom = "degC";
                PressureUom = "kPa";
                TempLineUom = "degC";
                ExpFactorUom = "1/degC";
                VolumeUom = "m3";
            }
            else
            {
                DensityUom = "dAPI";
                TempUom = "degF";
                PressureUom = "psi";
                TempLineUom = "degF";
                ExpFactorUom = "1/degF";
                VolumeUom = "bbl";
            }

            
        }

        /// <summary>
        /// Chooses which property stores the correction method from the item type, then reads its
        /// code-list value as of asOfDate into _calcMethod. When the property has no value the
        /// default is "None", which Calculate rejects as unsupported.
        /// </summary>
        public void ResolveCorrectionMethod(Item item, DateTime asOfDate, bool isTicket)
        {
            string volMethProp = null;
            
            switch (item.ItemType)
            {
                case "TANK":
                    volMethProp = _tankDef.VolumeM.Name;

                    // For tickets, the ticket-specific property replaces the general one only if
                    // the item type defines it and it is not hidden; otherwise the general volume
                    // method is kept.
                    if (isTicket)
                    {
                        ItemPropertyDef or;
                        if (ItemTypeDefCache.TryGetPropertyDef(item.ItemType, _tankDef.TicketVolCorrM.Name, out or))
                        {
                            if (!or.Hidden)
                                volMethProp = _tankDef.TicketVolCorrM.Name;
                        }
                    }
                    
                    // Read with false as the default.
                    _useHydrometerCorr = item.GetPropertyBool(_tankDef.HydrometerCorrection, asOfDate, false);
                    break;
                case "LIQUID_METER":
                    volMethProp = _meterDef.VolCorrM.Name;
                    if (isTicket)
                    {
                        ItemPropertyDef or;
                        if (ItemTypeDefCache.TryGetPropertyDef(item.ItemType, _meterDef.TicketVolCorrM.Name, out or))
                        {
                            if (!or.Hidden)
                                volMethProp = _meterDef.TicketVolCorrM.Name;
                        }
                    }
                    break;
                case "PIPELINE":
                    volMethProp = _pipeDef.LiqVolCorrM.Name;
                    break;
                // Batteries have no general method property here. Only the ticket property is
                // tried, whatever isTicket is, and if it is missing or hidden volMethProp stays
                // null.
                case "BATTERY":
                    ItemPropertyDef op;
                    if (ItemTypeDefCache.TryGetPropertyDef(item.ItemType, "TCKT_VOL_CORR_M", out op))
                    {
                        if (!op.Hidden)
                            volMethProp = "TCKT_VOL_CORR_M";
                    }
                    break;
                default:
                    break;
            }

            // When no property was chosen (an unknown type, or a battery without the ticket
            // property), _calcMethod keeps the value it had before.
            if (volMethProp != null)
            {
                _calcMethod = item.GetPropertyCodeListValue(volMethProp,asOfDate,"None");
            }
        }

        public string CalcMethod
        {
            get { return _calcMethod; }
            set { _calcMethod = value; }
        }

        public UnitSystem UnitSystem 
        {
            get 
            {
                return _unitSystem;
            }
        }

        /// <summary>
        /// Clears the output, stamps its date and validates the input before dispatching.
        /// Validate's findings go into output.Info, and no calculation runs unless that info is
        /// valid.
        /// </summary>
        public void Calculate(APIVolumeCorrectionCalcInput input, APIVolumeCorrectionCalcOutput output)
        {
            output.ClearValues();
            output.AsOfDate = input.AsOfDate;
            input.Validate(output.Info);

            if (output.Info.IsValid)
            {
                switch (_calcMethod)
                {                     
                    case "API":
                        _CalcTempCorrFactor(input, output);
                        break;
                    // Pressure must follow temperature, because _CalcPressCorrFactor reads
                    // output.DensityRounded, which the temperature step fills in.
                    case "API_81":
                        _CalcTempCorrFactor(input, output);
                        _CalcPressCorrFactor(input, output);
                        break;
                    // API_2007 skips both separate steps and leaves the combined factor to
                    // API_CTPL_Calc.
                    case "API_2007":
                        _CalcVolCorrFactor(input, output);
                        break;
                    default:
                        output.Info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.API.InvalidMethod", "Unsupported volume correction method: {0}", this._calcMethod)));
                        break;
                }
            }
        }


        /// <summary>
        /// compute the Temperature correction factor
        /// </summary>
        private void _CalcTempCorrFactor(APIVolumeCorrectionCalcInput input, APIVolumeCorrectionCalcOutput output)
        {
            // Both out targets start at 1 and are overwritten by the calls below.
            // decimalProcessingVariable carries the reference density, in the calc's units, from
            // the density stage to the CTL stage.
            decimal decPrecisionDensityAt15C = 1m;
            decimal decPrecisionCTL = 1m;
            decimal decimalProcessingVariable = new decimal();

            // The flowing temperature falls back to the observed temperature when no alternate
            // temperature was set.
            var flwTemp = input.AltTemp ?? input.ObsTemp;

            // A supplied standard density is used directly. Otherwise the observed density is
            // corrected to reference conditions by the imperial or metric routine.
            if (input.Density != null)
            {
                output.DensityRounded = input.Density;
                decimalProcessingVariable = Convert.ToDecimal(input.Density);

            }
            else if (input.ObsDensity != null)
            {
                // Without an observed temperature nothing is corrected. DensityRounded then stays
                // null from ClearValues, so the CTL stage below is skipped.
                if (input.ObsTemp != null)
                {
                    try
                    {
                        
                        if (_unitSystem == UnitSystem.Imperial)
                        {
                            output.Extrapolate = _internalCalc.APIGravityCorrectedto60F(ProductTypes.CRUDE_OIL, Convert.ToDecimal(input.ObsDensity), Convert.ToDecimal(input.ObsTemp), _useHydrometerCorr, out decimalProcessingVariable);
                        }
                        else
                        {
                                output.Extrapolate = _internalCalc.DensityAt15C(ProductTypes.CRUDE_OIL, Convert.ToDecimal(input.ObsDensity), Convert.ToDecimal(input.ObsTemp), _useHydrometerCorr, out decimalProcessingVariable);
                        }

                        output.DensityRounded =  decimalProcessingVariable;
                    }
                    catch (Exception ex)
                    {
                        output.Info.AddError(new CalcError(ex.Message));
                    }
                }
            }

            // Runs only when a reference density exists and either AltTemp or ObsTemp was given.
            // Extrapolate is assigned again here, so a second extrapolation adds another info
            // message.
            if (output.DensityRounded != null && flwTemp != null)
            {
                try
                {
                    if (_unitSystem == UnitSystem.Imperial)
                    {
                        output.Extrapolate = _internalCalc.VolumeCorrectionFactorUsingAPIGravity(ProductTypes.CRUDE_OIL, decimalProcessingVariable, Convert.ToDecimal(flwTemp), out decPrecisionDensityAt15C, out decPrecisionCTL);
                        output.CTL = decPrecisionCTL;
                        output.CTLRounded =  decPrecisionDensityAt15C;
                    }
                    else
                    {
                        output.Extrapolate = _internalCalc.VolumeCorrectionFactorUsingDensityAt15C(ProductTypes.CRUDE_OIL, decimalProcessingVariable, Convert.ToDecimal(flwTemp), out decPrecisionDensityAt15C, out decPrecisionCTL);
                        output.CTL = decPrecisionCTL;
                        output.CTLRounded =  decPrecisionDensityAt15C;
                    }
                }
                catch (Exception ex)
                {
                    output.Info.AddError(new CalcError(ex.Message));
                }
            }
        }

        /// <summary>
        /// compute the Pressure correction factor
        /// </summary>
        private void _CalcPressCorrFactor(APIVolumeCorrectionCalcInput input, APIVolumeCorrectionCalcOutput output)
        {
            // Builds an ISO 9770 compressibility calc in US units for Imperial and SI otherwise.
            // It is fed the flowing conditions and the density from the temperature step, and its
            // factor is copied to CPL only when its result is valid.
            ISO9770PressureCompressibilityFactorCalc cpl = null;

            if (_unitSystem == UnitSystem.Imperial)
            {
                cpl = new ISO9770PressureCompressibilityFactorCalc(UnitS.US);
            }
            else
            {
                cpl = new ISO9770PressureCompressibilityFactorCalc(UnitS.SI);
            }

            PressureCorrectionCalcInput pcInput = new PressureCorrectionCalcInput(cpl, TempUom, PressureUom, PressureUom, input.DensityUom);

            PressureCorrectionCalcOutput pcOutput = new PressureCorrectionCalcOutput(cpl);

            // The density argument is output.DensityRounded, so a null density from the
            // temperature step reaches this calc as null.
            pcInput.SetValues(input.AsOfDate, input.Temp, input.AltTemp, input.AltPress, 0m, output.DensityRounded);

            cpl.Calculate(pcInput, pcOutput);

            if (pcOutput.Info.IsValid)
            {
                output.CPL = (decimal)pcOutput.VolumeCorrectionFactor;
                // CPL keeps the full value, while CPLRounded is rounded to four decimals with
                // midpoints away from zero.
                output.CPLRounded = MathUtils.Round(pcOutput.VolumeCorrectionFactor, 4, MathUtils.MidpointRounding.AwayFromZero);
            }
            // Appended whether or not the result was valid, so pressure warnings and errors reach
            // the caller.
            output.Info.Append(pcOutput.Info);
        }

        /// <summary>
        /// compute VCF (CTPL)
        /// </summary>
        private void _CalcVolCorrFactor(APIVolumeCorrectionCalcInput input, APIVolumeCorrectionCalcOutput output)
        {
            // The combined calc receives the current time as its date, the whole input, the output
            // to fill, and the unit system.
            _cptlCalc.Calculate(DateTime.Now, input, output, _unitSystem);
        }
    }
}
