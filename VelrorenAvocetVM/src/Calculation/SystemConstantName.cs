/*
 * Holds name strings to pass to the SystemConstantCache getters, currently one for air density.
 */
namespace Velroren.AvocetVM.Calculation
{
  public class SystemConstantName
  {
    public const string AirDensity = "AIR_DENSITY";
  }
}
