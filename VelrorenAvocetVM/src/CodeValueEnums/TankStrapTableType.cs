/*
 * Two strap table codes, model or single, as string constants.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TankStrapTableType
	{
		public const string Model = "MODEL";
		public const string Single = "SINGLE";
	}
}
