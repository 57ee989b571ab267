/*
 * String codes for ten reservoir phases.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class ReservoirPhase
	{
		public const string ArtificialLift = "ARTIFICIAL_LIFT";
		public const string BlowDown = "BLOWDOWN";
		public const string DeWatering = "DEWATERING";
		/// <summary>
		/// Negative and positive decline are stored in short form as NEG_DECLINE and POS_DECLINE,
		/// and TemperatureBuildUp as TEMP_BUILD_UP.
		/// </summary>
		public const string NegativeDecline = "NEG_DECLINE";
		public const string PositiveDecline = "POS_DECLINE";
		public const string Primary = "PRIMARY";
		public const string Secondary = "SECONDARY";
		public const string Soak = "SOAK";
		public const string TemperatureBuildUp = "TEMP_BUILD_UP";
		public const string Tertiary = "TERTIARY";
	}
}
