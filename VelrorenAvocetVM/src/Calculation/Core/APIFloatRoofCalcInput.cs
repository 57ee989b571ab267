/*
 * Collects the inputs of a floating-roof correction and stores each numeric value twice: once as
 * given, and once converted into the unit the owning calculation expects. The calculation object
 * passed to the constructor is kept, and its unit properties are read on every assignment, so
 * conversion happens at set time through UnitConverterCache, dated by AsOfDateInternal. The
 * SetValues overloads choose the correction method and fill every field in one pass. Validate then
 * reports each missing value that method requires. Because converted values are stored, a later
 * change to the calculation's units does not reconvert them.
 */
using System;

using Velroren.AvocetVM.Calculation;

namespace Velroren.AvocetVM.Calculation.Core
{

/// <summary>
/// Holds the calculation's inputs. Each numeric setter keeps the raw value in ...Orig and converts
/// it from this input's unit into the calculation's unit in ...Core, which is what the public
/// getters return.
/// </summary>
public class  APIFloatRoofCalcInput : CalcInputBase
{
    /// <summary>
    /// Every converting setter reads this for its target unit, even when null is assigned. It must
    /// be non-null before any value is set or cleared, or each set throws a NullReferenceException.
    /// </summary>
    private APIFloatRoofCalc    _calc;
    /// <summary>
    /// Each line keeps one value in three parts: the converted value returned by the public getter,
    /// the raw value exposed through ...Orig, and the source unit fixed at construction.
    /// </summary>
    private decimal?            _liqLevelCore;  private decimal?    _liqLevelOrig;  private string         _liqLevelUom;
    private decimal?            _minRoofLevelCore;  private decimal?    _minRoofLevelOrig;  private string         _minRoofLevelUom;
    private decimal?            _liqTempCore;   private decimal?    _liqTempOrig;   private string         _liqTempUom;
    private decimal?            _stdDensCore;   private decimal?    _stdDensOrig;   private string         _stdDensUom;
    private decimal?            _flwDensCore;   private decimal?    _flwDensOrig;   private string         _flwDensUom;
    private decimal?            _roofDensCore;  private decimal?    _roofDensOrig;  private string         _roofDensUom;
    private decimal?            _roofWeightCore;  private decimal?    _roofWeightOrig;  private string         _roofWeightUom;
    private decimal?            _changeRateBelowCore;   private decimal?    _changeRateBelowOrig;   private string         _changeRateBelowUom;
    private decimal?            _changeRateAboveCore;   private decimal?    _changeRateAboveOrig;   private string         _changeRateAboveUom;
    /// <summary>
    /// Validate compares this by exact, case-sensitive equality with "ROOF_WEIGHT" and "DENS_DIFF".
    /// Any other string, including null, gets no method-specific checks.
    /// </summary>
    private string              _corrMethod;
    
    /// <summary>
    /// The calculation must be passed in, because every setter reads its target units.
    /// </summary>
    public APIFloatRoofCalcInput (APIFloatRoofCalc calc, string levelUom, string tempUom, string densityUom, string roofDensityUom, string roofWeightUom, string changeRateUom)
    {
        _Initialize(calc, levelUom, tempUom, densityUom, roofDensityUom, roofWeightUom, changeRateUom);
    }

    /// <summary>
    /// Only units are stored here. Every value field stays null until SetValues or a property
    /// setter runs, so early reads give null, except MinRoofLevel, which gives 0.
    /// </summary>
    private void _Initialize (APIFloatRoofCalc calc, string levelUom, string tempUom, string densityUom, string roofDensityUom, string roofWeightUom, string changeRateUom)
    {
        _calc                    = calc;
        _liqLevelUom             = levelUom;
        // Liquid level and minimum roof level share one level unit, and both densities share one
        // density unit.
        _minRoofLevelUom         = levelUom;
        _flwDensUom              = densityUom;
        _stdDensUom              = densityUom;
        // Roof density takes its own unit rather than densityUom, and it converts to a separate
        // target, RoofDensityUom.
        _roofDensUom             = roofDensityUom;
        _roofWeightUom           = roofWeightUom;
        _liqTempUom              = tempUom;
        // The above and below change rates share a single unit.
        _changeRateAboveUom      = changeRateUom;
        _changeRateBelowUom      = changeRateUom;
    }
    
    /// <summary>
    /// Density-difference overload. It fixes the method to DENS_DIFF and leaves roof weight null.
    /// </summary>
    public void SetValues ( DateTime asOfDate,
                            decimal? stdDensity, decimal? liqDensity, decimal? liqTemp,
                            decimal? liqLevel, decimal? minRoofLevel, decimal? roofDensity, decimal? changeVolBelowRefDens, decimal? changeVolAboveRefDens)
    {
        // In both overloads the below rate comes before the above rate in the parameter list, and
        // they are passed on in that order. Swapping the arguments here would swap the two change
        // rates without any error.
        this.SetValues(asOfDate,  stdDensity,  liqDensity,  liqTemp,  liqLevel,  minRoofLevel,  null,  roofDensity,  changeVolBelowRefDens,  changeVolAboveRefDens,  "DENS_DIFF");
    }

    /// <summary>
    /// Roof-weight overload. It fixes the method to ROOF_WEIGHT and leaves the roof density and
    /// both rates null.
    /// </summary>
    public void SetValues ( DateTime asOfDate,
                            decimal? stdDensity, decimal? liqDensity, decimal? liqTemp,
                            decimal? liqLevel, decimal? minRoofLevel, decimal? roofWeight)
    {
        // roofWeight goes in the seventh slot, ahead of roofDensity. The three nulls clear the
        // roof density and both change rates.
        this.SetValues(asOfDate,  stdDensity,  liqDensity,  liqTemp,  liqLevel,  minRoofLevel,  roofWeight,  null,  null,  null,  "ROOF_WEIGHT");
    }

    /// <summary>
    /// The method is set first because Validate decides which fields are required from it.
    /// </summary>
    public void SetValues ( DateTime asOfDate,
                            decimal? stdDensity, decimal? liqDensity, decimal? liqTemp,
                            decimal? liqLevel, decimal? minRoofLevel, decimal? roofWeight, decimal? roofDensity, decimal? changeVolBelowRefDens, decimal? changeVolAboveRefDens, string method)
    {
        _corrMethod            = method;
        // Each assignment goes through a converting setter, so AsOfDateInternal is set before
        // them.
        this.AsOfDateInternal  = asOfDate;
        this.StdDensity        = stdDensity;
        this.FlowingDensity    = liqDensity;
        this.LiqTemp           = liqTemp;
        // The public property is assigned, and it forwards to the same converting private setter
        // that ClearValuesInternal uses.
        this.LiquidLevel       = liqLevel;
        this.MinRoofLevel      = minRoofLevel;
        // Unused fields are assigned null rather than skipped, so calling the other overload
        // erases values left from the previous call. For example, a ROOF_WEIGHT call after a
        // DENS_DIFF call leaves RoofDensity and both change rates null.
        this.RoofWeight        = roofWeight;
        this.RoofDensity       = roofDensity;
        // Above is assigned before Below, the reverse of the parameter order. Each setter is
        // independent, so this order does not change the stored values.
        this.ChangeRateAbove   = changeVolAboveRefDens;
        this.ChangeRateBelow   = changeVolBelowRefDens;
    }

    /// <summary>
    /// Each setter receives null, so both the Orig and Core values become null.
    /// </summary>
    protected override void  ClearValuesInternal()
    {
        // Going through the private converting properties means each clear still calls
        // UnitConverterCache.Convert and reads the calculation's units. The unit fields and
        // AsOfDateInternal are not touched here, so the object can be refilled without rebuilding
        // it.
        _corrMethod        = null;
        _stdDens           =  null;
        _flwDens           =  null;
        _liqTemp           =  null;
        _liqLevel          =  null;
        _minRoofLevel      =  null;
        _roofWeight        =  null;
        _roofDens          =  null;
        _changeRateAbove   =  null;
        _changeRateBelow   =  null;
    }

    /// <summary>
    /// Errors accumulate instead of stopping at the first one, so the caller sees every missing
    /// field. MinRoofLevel is never checked.
    /// </summary>
    public override void Validate (CalcResultInfo info)
    {
        // Only one density is needed. A standard density takes precedence in Calculate.
        if (this.StdDensity == null)
        {
            // The flowing-density check sits inside the standard-density check, so at most one
            // density error is added, and only when both are null.
            if (this.FlowingDensity == null)
            {   info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.Inventory.RoofCorrection.MissingDensity","Standard or flowing density must be defined for roof correction")));  }
        }
        // This check and the level check below run for every method, so even an unknown method
        // still reports a missing temperature or level.
        if (this.LiqTemp == null)
        {   info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.Inventory.RoofCorrection.MissingTemperature","Liquid temperature must be defined for roof correction")));  }
        if (this.LiquidLevel == null)
        {   info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.Inventory.RoofCorrection.MissingLevel","Liquid level must be defined for roof correction")));  }

        // Any method other than these two skips the method-specific checks, and Calculate then
        // rejects it.
        if (_corrMethod == "ROOF_WEIGHT")
        {
            // Under ROOF_WEIGHT only the roof weight is added to the common checks. Roof density
            // and the change rates are not looked at.
            if (this.RoofWeight == null)
            {   info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.Inventory.RoofCorrection.MissingRoofWeight","Roof weight must be defined for roof correction")));  }
        }
        // This is a plain if rather than else-if. The method cannot equal both strings, so at most
        // one of the two blocks runs.
        if (_corrMethod == "DENS_DIFF")
        {
            if (this.RoofDensity == null)
            {   info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.Inventory.RoofCorrection.MissingRoofRefDensity","Reference density must be defined for roof correction")));  }
            // Above is checked before Below, so their errors appear in info in that order.
            if (this.ChangeRateAbove == null)
            {   info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.Inventory.RoofCorrection.MissingVolumeAboveDensity","Volume above ref density must be defined for roof correction")));  }
            // Under DENS_DIFF the roof weight is not checked, so a leftover or null weight has no
            // effect on validation.
            if (this.ChangeRateBelow == null)
            {   info.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.Inventory.RoofCorrection.MissingVolumeBelowDensity","Volume below ref density must be defined for roof correction")));  }
        }
    }

    /// <summary>
    /// The conversion is dated with AsOfDateInternal, which can make the result depend on the as-of
    /// date.
    /// </summary>
    private decimal?        _liqLevel              { get { return  _liqLevelCore;                      } set { _liqLevelOrig     = value;   decimal? newValue = UnitConverterCache.Convert(_liqLevelUom,    _calc.LevelUom,      this.AsOfDateInternal, value); _liqLevelCore      = newValue; } }
    /// <summary>
    /// Returns the converted value in _calc.LevelUom. The setter forwards to the converting
    /// property, so a value read back can differ from the one that was set.
    /// </summary>
    public  decimal?        LiquidLevel            { get { return  _liqLevel;                          } set { _liqLevel       = value;                                                                                    } }
    public  decimal?        LiquidLevelOrig        { get { return  _liqLevelOrig;                      }                                                                                                                     }
    /// <summary>
    /// This is the unit of LiquidLevelOrig, not of LiquidLevel, which is in the calculation's level
    /// unit.
    /// </summary>
    public  string          LiquidLevelUom         { get { return  _liqLevelUom;                       }                                                                                                                     }

    /// <summary>
    /// Converts to the same target unit as the liquid level, so the two stored levels are directly
    /// comparable.
    /// </summary>
    private decimal?        _minRoofLevel          { get { return  _minRoofLevelCore;                  } set { _minRoofLevelOrig     = value;   decimal? newValue = UnitConverterCache.Convert(_minRoofLevelUom,    _calc.LevelUom,      this.AsOfDateInternal, value); _minRoofLevelCore      = newValue; } }
    /// <summary>
    /// This getter never returns null. An unset level reads as 0.
    /// </summary>
    public  decimal?        MinRoofLevel           { get { return  _minRoofLevel.GetValueOrDefault();  } set { _minRoofLevel       = value;                                                                                   } }
    /// <summary>
    /// Stays null when nothing was set, so this is the only way to tell an unset minimum from a
    /// real 0.
    /// </summary>
    public  decimal?        MinRoofLevelOrig       { get { return  _minRoofLevelOrig;                  }                                                                                                                     }
    /// <summary>
    /// Always equals LiquidLevelUom, since both are copied from the same constructor argument and
    /// have no setter.
    /// </summary>
    public  string          MinRoofLevelUom        { get { return  _minRoofLevelUom;                   }                                                                                                                     }
    
    /// <summary>
    /// Converts to _calc.TempUom with the same dated call as the levels.
    /// </summary>
    private decimal?        _liqTemp               { get { return _liqTempCore;                        } set { _liqTempOrig    = value;   decimal? newValue = UnitConverterCache.Convert(_liqTempUom,     _calc.TempUom,       this.AsOfDateInternal, value); _liqTempCore       = newValue; } }
    public  decimal?        LiqTemp                { get { return  _liqTemp;                           } set { _liqTemp        = value;                                                                                    } }
    public  decimal?        LiqTempOrig            { get { return  _liqTempOrig;                       }                                                                                                                     }
    public  string          LiqTempUom             { get { return  _liqTempUom;                        }                                                                                                                     }
    
    /// <summary>
    /// Standard and flowing densities both convert from the shared input density unit to
    /// _calc.DensityUom.
    /// </summary>
    private decimal?        _stdDens               { get { return  _stdDensCore;                       } set { _stdDensOrig    = value;   decimal? newValue = UnitConverterCache.Convert(_stdDensUom,     _calc.DensityUom,    this.AsOfDateInternal, value); _stdDensCore       = newValue; } }
    public  decimal?        StdDensity             { get { return  _stdDens;                           } set { _stdDens        = value;                                                                                    } }
    public  decimal?        StdDensityOrig         { get { return  _stdDensOrig;                       }                                                                                                                     }
    public  string          StdDensUom             { get { return  _stdDensUom;                        }                                                                                                                     }

    private decimal?        _flwDens               { get { return  _flwDensCore;                       } set { _flwDensOrig    = value;   decimal? newValue = UnitConverterCache.Convert(_flwDensUom,     _calc.DensityUom,    this.AsOfDateInternal, value); _flwDensCore       = newValue; } }
    public  decimal?        FlowingDensity         { get { return  _flwDens;                           } set { _flwDens        = value;                                                                                    } }
    public  decimal?        FlowingDensityOrig     { get { return  _flwDensOrig;                       }                                                                                                                     }
    /// <summary>
    /// The same string as StdDensUom, because both come from densityUom.
    /// </summary>
    public  string          FlowingDensityUom      { get { return  _flwDensUom;                        }                                                                                                                     }

    /// <summary>
    /// Roof density targets _calc.RoofDensityUom, which is separate from DensityUom, so the two
    /// kinds of density may be stored in different units.
    /// </summary>
    private decimal?        _roofDens              { get { return  _roofDensCore;                      } set { _roofDensOrig   = value;   decimal? newValue = UnitConverterCache.Convert(_roofDensUom,    _calc.RoofDensityUom,this.AsOfDateInternal, value); _roofDensCore      = newValue; } }
    public  decimal?        RoofDensity            { get { return  _roofDens;                          } set { _roofDens       = value;                                                                                    } }
    public  decimal?        RoofDensityOrig        { get { return  _roofDensOrig;                      }                                                                                                                     }
    public  string          RoofDensityUom         { get { return  _roofDensUom;                       }                                                                                                                     }
    
    /// <summary>
    /// Roof weight converts to _calc.RoofWeightUom. The DENS_DIFF overload sets it to null.
    /// </summary>
    private decimal?        _roofWeight            { get { return  _roofWeightCore;                    } set { _roofWeightOrig = value;   decimal? newValue = UnitConverterCache.Convert(_roofWeightUom, _calc.RoofWeightUom, this.AsOfDateInternal, value); _roofWeightCore   = newValue; } }
    public  decimal?        RoofWeight             { get { return  _roofWeight;                        } set { _roofWeight     = value;                                                                                    } }
    public  decimal?        RoofWeightOrig         { get { return  _roofWeightOrig;                    }                                                                                                                     }
    public  string          RoofWeightUom          { get { return  _roofWeightUom;                     }                                                                                                                     }

    /// <summary>
    /// Both rates convert from one input unit to _calc.ChangeRateUom. Validate requires both only
    /// under DENS_DIFF.
    /// </summary>
    private decimal?        _changeRateBelow       { get { return  _changeRateBelowCore;               } set { _changeRateBelowOrig = value; decimal? newValue = UnitConverterCache.Convert(_changeRateBelowUom, _calc.ChangeRateUom, this.AsOfDateInternal, value); _changeRateBelowCore = newValue; } }
    public  decimal?        ChangeRateBelow        { get { return  _changeRateBelow;                   } set { _changeRateBelow = value;                                                                                   } }
    public  decimal?        ChangeRateBelowOrig    { get { return  _changeRateBelowOrig;               }                                                                                                                     }
    /// <summary>
    /// The same unit as ChangeRateAboveUom, because both come from changeRateUom.
    /// </summary>
    public  string          ChangeRateBelowUom     { get { return  _changeRateBelowUom;                }                                                                                                                     }

    private decimal?        _changeRateAbove       { get { return  _changeRateAboveCore;               } set { _changeRateAboveOrig = value; decimal? newValue = UnitConverterCache.Convert(_changeRateAboveUom, _calc.ChangeRateUom, this.AsOfDateInternal, value); _changeRateAboveCore = newValue; } }
    /// <summary>
    /// SetValues fills this from changeVolAboveRefDens.
    /// </summary>
    public  decimal?        ChangeRateAbove        { get { return  _changeRateAbove;                   } set { _changeRateAbove = value;                                                                                   } }
    public  decimal?        ChangeRateAboveOrig    { get { return  _changeRateAboveOrig;               }                                                                                                                     }
    public  string          ChangeRateAboveUom     { get { return  _changeRateAboveUom;                }                                                                                                                     }
    
    /// <summary>
    /// Setting this directly skips the method-specific defaults applied by SetValues.
    /// </summary>
    public string CorrectionMethod
    {
        // Returns the string as stored. It is null after ClearValuesInternal.
        get { return _corrMethod; }
        // Changing the method here neither resets nor converts any value. It only changes which
        // fields the next Validate checks.
        set { _corrMethod = value; }
    }
}
}
