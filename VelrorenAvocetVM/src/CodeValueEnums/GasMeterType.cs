/*
 * String codes for seven gas meter types.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class GasMeterType
	{
		/// <summary>
		/// DE is also the code of LiquidMeterType.DirectEntry, so the value alone doesn't tell the
		/// meter kind.
		/// </summary>
		public const string DirectEntry = "DE";
		public const string Orifice = "ORIFICE";
		public const string PositiveDisplacement = "PD";
		public const string Turbine = "TURBINE";
		public const string VConePrecisionTube = "VCONE_PTUBE";
		public const string VConeTopPlate = "VCONE_TPLATE";
		public const string WaferCone = "WAFER_CONE";
	}
}
