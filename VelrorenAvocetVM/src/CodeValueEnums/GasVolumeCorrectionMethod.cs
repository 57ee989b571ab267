/*
 * Two string codes: correct gas volume by pressure and temperature, or none.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class GasVolumeCorrectionMethod
	{
		public const string PressAndTemp = "PRESS_TEMP";
		public const string None = "NONE";
	}
}
