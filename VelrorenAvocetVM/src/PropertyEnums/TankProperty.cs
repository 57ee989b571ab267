/*
 * Two tank property keys; TYPE is also the key used by the completion and liquid meter property
 * classes.
 */
namespace Velroren.AvocetVM.PropertyEnums
{
	public class TankProperty
	{
		public const string Type = "TYPE";
		public const string StrapType = "STRAP_TYPE";
	}
}
