/*
 * Holds the floating-roof correction volume in the unit the caller asked for, tied to the
 * APIFloatRoofCalc whose CorrVolUom is taken as the unit of every value assigned.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{

public class APIFloatRoofCalcOutput : CalcOutputBase
{
    private APIFloatRoofCalc    _calc;
    private decimal?            _corrVolCore;  
    private string              _corrVolUom;

    private APIFloatRoofCalcOutput () { }

    public APIFloatRoofCalcOutput (APIFloatRoofCalc calc, string corrVolUom)
    {
        _Initialize(calc, corrVolUom);
    }

    private void  _Initialize (APIFloatRoofCalc calc, string corrVolUom)
    {
        _calc = calc;
        _corrVolUom = corrVolUom;
    }

    protected override void    ClearValuesInternal()
    {
        _corrVol = null;
    }

    /// <summary>
    /// Each assignment, clearing included, is converted from the calculator's CorrVolUom to the
    /// requested unit at AsOfDateInternal, so _calc must already be set, as the public constructor
    /// ensures.
    /// </summary>
    private decimal?    _corrVol      { get { return _corrVolCore; }  set { decimal? newValue = UnitConverterCache.Convert(_calc.CorrVolUom, _corrVolUom, this.AsOfDateInternal, value); _corrVolCore = newValue; } }
    public  decimal?    CorrectionVolume      { get { return _corrVol; }      set { _corrVol      = value; } }
    public  string      CorrectionVolumeUom   { get { return _corrVolUom; }                                }

}
}
