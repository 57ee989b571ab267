/*
 * Collects unit-of-measure codes as string constants, each bound to the code of a named unit class
 * so the two cannot drift apart. Because these fields are const, the named-unit codes they point
 * to must be compile-time constants too. Their values are copied into calling code when that code
 * is compiled. UnitsAndMeasures adds the length and volume codes used by the pipeline calculation.
 */
using Velroren.AvocetVM.Calculation.NamedUoms;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// Unit-of-measure codes the gas calculations convert to and from; each is the code of the
    /// matching named unit.
    /// </summary>
    public static class UnitConstants
    {
        /// <summary>
        /// This is a liquid volume code, separate from the gas volume codes CUBIC_FEET and
        /// CUBIC_METER.
        /// </summary>
        public const string BARRELS = LiquidVolumeUom.Barrel;
        public const string BBLS_PER_K_CUBIC_FEET = LiquidGasRatioUom.BarrelsOverThousandCubicFeet;
        public const string BTU = EnergyUom.BritishThermalUnit;
        public const string BTU_PER_CUBIC_FEET = VolumeHeatContentUom.BritishThermalUnitPerCubicFoot;
        public const string BTU_PER_POUND = MassHeatContentUom.BritishThermalUnitPerPound;
        public const string CUBIC_FEET = GasVolumeUom.CubicFeet;
        public const string CUBIC_METER = GasVolumeUom.CubicMeter;
        /// <summary>
        /// This is the metric ratio from the same named unit as BBLS_PER_K_CUBIC_FEET.
        /// </summary>
        public const string CUBIC_METER_PER_CUBIC_METER = LiquidGasRatioUom.CubicMeterOverCubicMeter;
        public const string JOULE = EnergyUom.Joules;
        public const string JOULE_PER_CUBIC_METER = VolumeHeatContentUom.JoulePerCubicMeter;
        public const string JOULE_PER_KILOGRAM = MassHeatContentUom.JoulePerKilogram;
        public const string KILOGRAM = GasMassUom.Kilogram;
        public const string KILOGRAM_PER_CUBIC_METER = DensityUom.KilogramPerCubicMeter;
        public const string KILOGRAM_PER_SECOND = GasMassRateUom.KilogramPerSecond;
        /// <summary>
        /// Gauge pressure is measured against the surrounding atmosphere, while PSIA is absolute,
        /// so the two codes are not interchangeable.
        /// </summary>
        public const string POUNDS_FORCE_PER_SQUARE_INCH_GAUGE = PressureUom.Psig;
        public const string POUNDS_MASS_PER_CUBIC_FEET = DensityUom.PoundPerCubicFoot;
        public const string POUND_MASS = GasMassUom.Pound;
        public const string PSIA = PressureUom.Psia;
        public const string SECOND = TimeUom.Second;
    }

    /// <summary>
    /// Length and volume unit codes the pipeline calculation works in.
    /// </summary>
    public static class UnitsAndMeasures
    {
        public const string Ft = LengthUom.Foot;
        /// <summary>
        /// This is the same code as UnitConstants.CUBIC_FEET, because both are taken from
        /// GasVolumeUom.CubicFeet.
        /// </summary>
        public const string Ft3 = GasVolumeUom.CubicFeet;
    }
}
