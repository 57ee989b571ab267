/*
 * Works out the volume correction for a floating-roof tank, either from the roof's weight or from
 * the gap between the liquid density and a roof reference density. The constructor fixes the
 * public unit fields from the given unit system. Calculate then validates the input, uses
 * API_CTPL_Calc to get both the standard and the flowing density plus a temperature factor, and
 * writes the result to APIFloatRoofCalcOutput.CorrectionVolume. Problems are recorded in
 * output.Info as warnings or errors instead of being thrown.
 */
using System;

using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{

public class  APIFloatRoofCalc : ICalc<APIFloatRoofCalcInput,APIFloatRoofCalcOutput>
{
    /// <summary>
    /// These defaults match the Imperial branch of the constructor, and Calculate uses DensityUom,
    /// TempUom and RoofDensityUom to tag the values it builds.
    /// </summary>
    public readonly string  LevelUom           = "in";
    public readonly string  TempUom            = "degF";
    public readonly string  CorrVolUom         = "bbl";
    public readonly string  DensityUom         = "dAPI";
    public readonly string  RoofDensityUom     = "dAPI";
    public readonly string  RoofWeightUom      = "lbm";
    public readonly string  ChangeRateUom      = "bbl";
    
    /// <summary>
    /// The configured value set here is always replaced by the constructor, so UnitSystem reports
    /// the constructor's choice. Calculate picks its reference temperatures and formulas from
    /// ConfigCache, not from this field.
    /// </summary>
    private UnitSystem      _unitSystem        = ConfigCache.GetUnitSystem(DataConfig.AppId);
    private TankDef         _tankDef           = new TankDef();
    
    /// <summary>
    /// Readonly fields can only be assigned here, so each instance keeps one fixed set of units.
    /// Metric selects m, degC, m3, kg/m3 and kg, and any other value selects the Imperial set.
    /// </summary>
    public APIFloatRoofCalc (UnitSystem uSys)
    {
       _unitSystem     = uSys;
       if (_unitSystem == UnitSystem.Metric)
       {
            LevelUom           = "m";
            TempUom            = "degC";
            CorrVolUom         = "m3";
            DensityUom         = "kg/m3";
            RoofDensityUom     = "kg/m3";
            RoofWeightUom      = "kg";
            ChangeRateUom      = "m3";
       }
       else
       {
            LevelUom           = "in";
            TempUom            = "degF";
            CorrVolUom         = "bbl";
            DensityUom         = "dAPI";
            RoofDensityUom     = "dAPI";
            RoofWeightUom      = "lbm";
            ChangeRateUom      = "bbl";
      }
    }
    
    public UnitSystem       UnitSystem
    {
        get
        {
            return  _unitSystem;
        }
    }
    
    /// <summary>
    /// The output is cleared and given the input date before validation. Errors from input.Validate
    /// land in output.Info, and nothing below runs unless Info reports valid.
    /// </summary>
    public void Calculate (APIFloatRoofCalcInput input, APIFloatRoofCalcOutput output)
    {
        output.ClearValues();
        output.AsOfDate   = input.AsOfDate;
        input.Validate(output.Info);
        if  (output.Info.IsValid)
        {
            API_CTPL_Calc      calcObj           = new API_CTPL_Calc();
            UnitValue          stdDensv          = new UnitValue(null, DensityUom);
            UnitValue          flwDensv          = new UnitValue(null, DensityUom);
            UnitValue          obsTempv          = null;
            UnitValue          obsDensv          = null;
            UnitValue          obsPresv          = null;
            UnitValue          liqTempv          = null;
            UnitValue          refPresv          = null;
            UnitValue          liqPresv          = null;
            UnitValue          espTempv          = null;
            decimal?           x, tempFactor, y, z;

            // All three pressures are zero gauge, so no pressure difference enters either density
            // conversion below.
            obsPresv                    = new UnitValue(0, "psig");
            liqPresv                    = new UnitValue(0, "psig");
            refPresv                    = new UnitValue(0, "psig");

            // When a standard density is given, it is treated as observed at the reference
            // temperature (60 degF or 15 degC) and converted to LiqTemp, which fills flwDensv. The
            // else branch works the other way: a flowing density observed at LiqTemp is converted
            // to the reference temperature, which fills stdDensv.
            if (input.StdDensity != null)
            {
                stdDensv = new UnitValue(input.StdDensity, DensityUom);
                obsDensv = new UnitValue(input.StdDensity, DensityUom);
                espTempv = new UnitValue(input.LiqTemp, TempUom);
                if (ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
                {
                    liqTempv = new UnitValue(60,  "degF");
                    obsTempv = new UnitValue(60, "degF");
                }
                else
                {
                    liqTempv = new UnitValue(15,  "degC");
                    obsTempv = new UnitValue(15, "degC");
                }

                output.Info.Append(
                    calcObj.ConvertUsingObsDensity(
                        input.AsOfDate,
                        ProductTypes.CRUDE_OIL,
                        obsTempv,
                        obsPresv,
                        obsDensv,
                        liqTempv,
                        liqPresv,
                        espTempv,
                        refPresv,
                        ref flwDensv,
                        out x,
                        out tempFactor,
                        out y,
                        out z));
                // Only this branch inverts the returned factor and rounds it to five places before
                // ROOF_WEIGHT uses it; the other branch uses its factor as returned. For example,
                // 0.98765 becomes 1/0.98765 = 1.012504…, which rounds to 1.01250.
                if (tempFactor != null)
                {
                    tempFactor = MathUtils.Round(1 / tempFactor, 5);
                }
            }
            else
            { 
                flwDensv = new UnitValue(input.FlowingDensity, DensityUom);
                liqTempv = new UnitValue(input.LiqTemp,  TempUom);
                obsTempv = new UnitValue(input.LiqTemp, TempUom);
                obsDensv = new UnitValue(input.FlowingDensity, DensityUom);
                if (ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
                {
                    espTempv = new UnitValue(60,  "degF");
                }
                else
                {
                    espTempv = new UnitValue(15,  "degC");
                }

                output.Info.Append(
                    calcObj.ConvertUsingObsDensity(
                        input.AsOfDate,
                        ProductTypes.CRUDE_OIL,
                        obsTempv,
                        obsPresv,
                        obsDensv,
                        liqTempv,
                        liqPresv,
                        espTempv,
                        refPresv,
                        ref stdDensv,
                        out x,
                        out tempFactor,
                        out y,
                        out z));
            }

            // Both densities must exist after conversion. Otherwise a warning is added and the
            // method returns before any correction volume is assigned.
            if ((flwDensv.Value == null) || (stdDensv.Value == null))
            {
                output.Info.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.Inventory.RoofCorrection.TankDensityMissing","Density required for roof correction")));
                return;     // Missing input, could use flowing CTL if available
            }

            // The method is matched by its string form, so only ROOF_WEIGHT and DENS_DIFF produce
            // a volume.
            switch (input.CorrectionMethod.ToString())
            {
                case "ROOF_WEIGHT":
                    decimal? netDens, height, density, result, weight;
                    if (ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
                    {
                        // 1 lb/gal = 119.82 kg/m3
                        // value = weight in lb / density in lb/gal
                        density           = (decimal?)UnitConverterCache.Convert(stdDensv.Uom, "lbm/galUS", stdDensv.Value.Value, 3);
                        // The roof weight is negated, so a positive weight gives a negative
                        // volume: weight divided by density times the rounded factor held in
                        // height. For example, 100000 lbm over 7.000 lbm/galUS with a factor of
                        // 1.00000 gives -14285.714 galUS before conversion to CorrectionVolumeUom.
                        weight            = -input.RoofWeight.Value;
                        height            = MathUtils.Round(tempFactor.Value, 5);
                        if (density != null && height != null)
                        {
                            netDens           = (decimal?)(density * height);
                        }
                        else
                        {
                            netDens   = null;
                        }
                        // A null netDens makes result null through lifted decimal arithmetic, and
                        // a zero netDens raises DivideByZeroException.
                        result            = (decimal?)(weight / netDens);
                        result            = MathUtils.Round(result, 3);
                        output.CorrectionVolume    = (decimal?)(UnitConverterCache.Convert("galUS", output.CorrectionVolumeUom, result, 2));
                    }
                    else
                    {
                        // value = weight in Kg (mass) / (netDens in (Kg/m3))
                        density           = (decimal?)UnitConverterCache.Convert(stdDensv.Uom, "kg/m3", stdDensv.Value.Value, 1);
                        // Metric example: 50000 kg over 850.0 kg/m3 with a factor of 1.00000 gives
                        // -58.8235…, which rounds to -58.824 m3.
                        weight            = -input.RoofWeight.Value;
                        height            = MathUtils.Round(tempFactor.Value, 5);
                        if (density != null && height != null)
                        {
                            netDens           = (decimal?)(density * height);
                        }
                        else
                        {
                            netDens   = null;
                        }
                        result            = (decimal?)(weight / netDens);
                        result            = MathUtils.Round(result, 3);
                        output.CorrectionVolume    = (decimal?)(UnitConverterCache.Convert("m3",   output.CorrectionVolumeUom, result));
                    }
                    break;

                // A change rate is scaled by the absolute difference between the roof reference
                // density and the flowing density. Both densities are rounded to one decimal in
                // the branch's unit, degrees API or kg/m3.
                case "DENS_DIFF":
                    if (ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
                    {
                        decimal? roofRefDensity             = (decimal?)(UnitConverterCache.Convert(RoofDensityUom, "dAPI", MathUtils.Round(input.RoofDensity.Value, 1),1));
                        decimal? flwDensity                 = (decimal?)(UnitConverterCache.Convert(flwDensv.Uom, "dAPI", MathUtils.Round(flwDensv.Value.Value, 1),1));
                        decimal? changeVol                  = null;
                        if ( roofRefDensity.HasValue && flwDensity.HasValue)
                        {
                            changeVol                       = (decimal?)(roofRefDensity.Value - flwDensity.Value);
                            changeVol                       = MathUtils.Round(changeVol, 1);
                        }
                        else
                            changeVol = null;
                        
                        // Equal densities give a zero difference and so a zero volume.
                        decimal    vol = Math.Abs(changeVol.Value);
                        decimal? volume = (decimal?)(UnitConverterCache.Convert(input.ChangeRateBelowUom, "bbl", input.ChangeRateBelow.Value, 2) * vol);
                        volume = MathUtils.Round(volume, 2);

                        // A negative difference means the flowing value is numerically above the
                        // roof reference, and it switches to ChangeRateAbove. For example, a
                        // reference of 30.0 dAPI and a flowing value of 32.5 dAPI give -2.5, so a
                        // rate of 10 bbl yields 25.00 bbl. A flowing value of 28.0 gives +2.0,
                        // which keeps ChangeRateBelow.
                        if ( changeVol < decimal.Zero )
                        {
                            volume = (decimal?)(UnitConverterCache.Convert(input.ChangeRateAboveUom, "bbl", input.ChangeRateAbove.Value, 2) * vol);
                            volume = MathUtils.Round(volume, 2);
                        }
                        // The volume is worked out in bbl and only then converted to the output's
                        // unit.
                        output.CorrectionVolume    = (decimal?)(UnitConverterCache.Convert("bbl", output.CorrectionVolumeUom, volume));
                    }
                    else
                    {
                        decimal? roofRefDensity             = (decimal?)(UnitConverterCache.Convert(RoofDensityUom, "kg/m3", MathUtils.Round(input.RoofDensity.Value, 1),1));
                        decimal? flwDensity                 = (decimal?)(UnitConverterCache.Convert(flwDensv.Uom, "kg/m3", MathUtils.Round(flwDensv.Value.Value, 1),1));
                        decimal? changeMass                  = null;
                        if ( roofRefDensity.HasValue && flwDensity.HasValue)
                        {
                            changeMass                      = (decimal?)(roofRefDensity.Value - flwDensity.Value);
                            changeMass                      = MathUtils.Round(changeMass, 1);
                        }
                        else
                            changeMass = null;
                        
                        decimal    mass = Math.Abs(changeMass.Value);
                        decimal? volume = (decimal?)(UnitConverterCache.Convert(input.ChangeRateBelowUom, "m3", input.ChangeRateBelow.Value, 2) * mass);
                        // Metric volumes are rounded to three places, while Imperial ones are
                        // rounded to two.
                        volume = MathUtils.Round(volume, 3);

                        // Here a negative difference means the flowing density in kg/m3 exceeds
                        // the roof reference, and that selects ChangeRateAbove.
                        if ( changeMass < decimal.Zero )
                        {
                            volume = (decimal?)(UnitConverterCache.Convert(input.ChangeRateAboveUom, "m3", input.ChangeRateAbove.Value, 2) * mass);
                            volume = MathUtils.Round(volume, 3);
                        }
                        output.CorrectionVolume    = (decimal?)(UnitConverterCache.Convert("m3", output.CorrectionVolumeUom, volume));
                    }
                    break;

                default:
                    // Any other method adds an error naming it and leaves the correction volume
                    // unset.
                    output.Info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.API.InvalidRoofMethod","Unsupported roof correction method: {0}", input.CorrectionMethod)));
                    break;
            }
        }
    }
}
}
