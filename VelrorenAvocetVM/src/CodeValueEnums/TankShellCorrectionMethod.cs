/*
 * Three shell correction codes: insulated, non-insulated or none.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TankShellCorrectionMethod
	{
		public const string Insulated = "INSULATED";
		public const string NonInsulated = "NON_INSULATED";
		public const string None = "NONE";
	}
}
