/*
 * Two string constants naming a version type and key, both set to the same text.
 */
namespace Velroren.AvocetVM.Calculation
{
  public class SystemConstantConstants
  {
    public const string VersionType = "SYSTEMCONSTANTS";
    public const string VersionKey = "SYSTEMCONSTANTS";    
  }
}
