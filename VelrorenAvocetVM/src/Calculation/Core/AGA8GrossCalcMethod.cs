/*
 * Lists input combinations for the AGA8 gross method, plus Unspecified.
 */
namespace Velroren.AvocetVM.Calculation.Core
{
    public enum AGA8GrossCalcMethod
    {
        Unspecified,
        HeatingValueAndCO2FracAndRelativeDensity,
        N2FracAndCO2FracAndRelativeDensity,
    };
}
