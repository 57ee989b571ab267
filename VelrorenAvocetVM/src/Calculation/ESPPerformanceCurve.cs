/*
 * String constants naming four curve-data requests: single-stage, installed-stages, and
 * multi-frequency head and power curves.
 */
namespace Velroren.AvocetVM.Calculation
{
    public static class ESPPerformanceCurve
    {
        public const string GetSingleStageCurveData = "GetSingleStageCurveData";
        public const string GetInstalledStagesCurveData = "GetInstalledStagesCurveData";
        public const string GetMulFreqHeadCurveData = "GetMulFreqHeadCurveData";
        public const string GetMulFreqPowerCurveData = "GetMulFreqPowerCurveData";
    }
}
