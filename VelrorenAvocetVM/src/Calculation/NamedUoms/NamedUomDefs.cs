/*
 * Holds unit-of-measure symbols as string constants, one class per physical quantity, so callers
 * can name a unit instead of repeating its literal text; every class here holds only constants and
 * has no behavior.
 */
namespace Velroren.AvocetVM.Calculation.NamedUoms
{
	public class LiquidVolumeRateUom
	{
		public const string BarrelPerDay = "bbl/d";
		public const string CubicMeterPerDay = "m3/d";
	}

	public class MassHeatContentUom
	{
		public const string BritishThermalUnitPerPound = "Btu/lbm";
		public const string JoulePerKilogram = "J/kg";
	}

	public class PerVolumeUom
	{
		public const string PerCubicFoot = "1/ft3";
		public const string PerCubicMeter = "1/m3";
	}

	/// <summary>
	/// This "m3/m3" is the same string as in LiquidGasRatioUom, so the symbol alone cannot tell a
	/// gas-liquid ratio from a liquid-gas ratio.
	/// </summary>
	public class GasLiquidRatioUom
	{
		public const string CubicMeterOverCubicMeter = "m3/m3";
		public const string MegaCubicFeetOverBarrels = "1000ft3/bbl";
	}

	public class LiquidGasRatioUom
	{
		public const string CubicMeterOverCubicMeter = "m3/m3";
		public const string BarrelsOverThousandCubicFeet = "bbl/k(ft3)";
	}

	/// <summary>
	/// Psi, Psia and Psig are three distinct strings, so a string comparison treats them as
	/// different units; the two inches-of-water entries differ only by the reference temperature in
	/// parentheses.
	/// </summary>
	public class PressureUom
	{
		public const string Bar = "bar";
		public const string Pascal = "Pa";
		public const string Kilopascal = "kPa";
		public const string Mbar = "mbar";
		public const string Megapascal = "MPa";
		public const string Psf = "psf";
		public const string Psi = "psi";
		public const string Psia = "psia";
		public const string Psig = "psig";
		public const string InchesOfWaterAt39 = "inH2O(39.2F)";
		public const string InchesOfWaterAt60 = "inH2O(60F)";
	}

	/// <summary>
	/// Celsius, Fahrenheit and Rankine carry a "deg" prefix while Kelvin is a bare "K".
	/// </summary>
	public class TemperatureUom
	{
		public const string Celsius = "degC";
		public const string Fahrenheit = "degF";
		public const string Kelvin = "K";
		public const string Rankine = "degR";
	}

	public class TimeUom
	{
		public const string Hour = "h";
		public const string Minute = "min";
		public const string Second = "s";
		public const string Day = "d";
	}

	public class UnitlessUom
	{
		public const string Euclid = "Euc";
	}

	public class ViscosityUom
	{
		public const string Centipoise = "cP";
		public const string PascalSecond = "Pa.s";
	}

	/// <summary>
	/// Each symbol is the reciprocal of a TemperatureUom symbol, e.g. "1/degC" pairs with Celsius
	/// "degC".
	/// </summary>
	public class ThermalExpansion
	{
		public const string PerKelvin = "1/K";
		public const string PerCelsius = "1/degC";
		public const string PerFahrenheit = "1/degF";
		public const string PerRankine = "1/degR";
	}

	public class VolumeHeatContentUom
	{
		public const string KilojoulePerCubicDecimeter = "kJ/dm3";
		public const string BritishThermalUnitPerCubicFoot = "Btu/ft3";
		public const string JoulePerCubicMeter = "J/m3";
	}

	internal class NamespaceDoc
	{
	}
}
