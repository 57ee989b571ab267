/*
 * Two string codes choosing between a manual and a curve-fit workflow.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class CalculationWorkflow
	{
		public const string Manual = "MANUAL";
		public const string CurveFit = "CURVE_FIT";
	}
}
