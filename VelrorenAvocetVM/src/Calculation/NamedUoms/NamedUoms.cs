/*
 * Gathers unit-of-measure id strings as public constants, with one class per kind of quantity, so
 * callers can name a unit without repeating its literal. The classes hold no state and no methods,
 * and the same string can sit under more than one class, as "kg", "lbm" and "m3" do. Because these
 * are const fields, each value is copied into calling code when it is compiled, so changing one
 * means rebuilding those callers.
 */
namespace Velroren.AvocetVM.Calculation.NamedUoms
{
    #region SI uoms
    /// <summary>
    /// The unit of density is defined by physical units, therefore
    /// there is no match implemented in PropertyClassUomMapping.
    /// </summary>
    public class DensityUom
    {
        public const string GramsPerCubicCentimetre = "g/cm3";
        public const string API = "dAPI";
        public const string KilogramPerCubicMeter = "kg/m3";
        public const string PoundPerCubicFoot = "lbm/ft3";
        public const string PoundPerBarrel = "lbm/bbl";
        public const string PoundPerGallon = "lbm/galUS";
        public const string SpecificGravityGas = "SpGrvG";
        public const string SpecificGravityLiquid = "SpGrvL";
    }

    /// <summary>
    /// Holds a single id, "Pa"; it is the only pressure-related class here.
    /// </summary>
    public class DifferentialPressureUom
    {
        public const string Pascal = "Pa";
    }

    public class EnergyUom
    {
        public const string BritishThermalUnit = "Btu";
        public const string Joules = "J";
        public const string Megajoules = "MJ";
        public const string MillionBritishThermalUnit = "MMBtu";
        /// <summary>
        /// The dot in "kW.h" joins the two symbols, and the string must match exactly wherever it
        /// is compared as a uom id.
        /// </summary>
        public const string KilowattHour = "kW.h";
    }

    /// <summary>
    /// The ids "g", "kg" and "lbm" overlap with LiquidMassUom, so a gas mass and a liquid mass in
    /// kilograms or pounds carry the same id string and cannot be told apart by id alone.
    /// </summary>
    public class GasMassUom
    {
        public const string Gram = "g";
        public const string Kilogram = "kg";
        public const string Pound = "lbm";
    }

    public class GasMassRateUom
    {
        public const string KilogramPerSecond = "kg/s";
        public const string PoundPerHour = "lbm/h";
        public const string PoundPerMinute = "lbm/min";
        public const string PoundPerSecond = "lbm/s";
    }

    public class GasVolumeRateUom
    {
        public const string CubicFeetPerDay = "ft3/d";
        public const string CubicFeetPerHour = "ft3/h";
        public const string CubicFeetPerSecond = "ft3/s";
        public const string CubicMeterPerSecond = "m3/s";
        public const string CubicMeterPerHour = "m3/h";
        public const string CubicMeterPerDay = "m3/d";
    }

    public class GasVolumeUom
    {
        public const string CubicFeet = "ft3";
        public const string CubicMeter = "m3";
        public const string ThousandCubicFeet = "Mcf";
        /// <summary>
        /// The thousand-cubic-metre id "1000m3" starts with digits, while the matching feet unit
        /// uses the letters "Mcf".
        /// </summary>
        public const string ThousandCubicMeter = "1000m3";
    }

    public class LengthUom
    {
        public const string Foot = "ft";
        public const string Inch = "in";
        /// <summary>
        /// The number in each InchN name is the divisor in its string: Inch16 is "in/16" and Inch64
        /// is "in/64".
        /// </summary>
        public const string Inch16 = "in/16";
        public const string Inch2 = "in/2";
        public const string Inch32 = "in/32";
        public const string Inch4 = "in/4";
        public const string Inch64 = "in/64";
        public const string Inch8 = "in/8";
        public const string Meter = "m";
        public const string MilliMeter = "mm";
    }

    public class LiquidMassUom
    {
        public const string Pound = "lbm";
        public const string Kilogram = "kg";
    }

    public class LiquidMassRateUom
    {
        public const string PoundPerDay = "lbm/d";
        public const string KilogramPerDay = "kg/d";
    }

    public class LiquidVolumeUom
    {
        public const string Barrel = "bbl";
        /// <summary>
        /// This is the same "m3" string as GasVolumeUom.CubicMeter.
        /// </summary>
        public const string CubicMeter = "m3";
        public const string Gallon = "galUS";
    }
    #endregion
}
