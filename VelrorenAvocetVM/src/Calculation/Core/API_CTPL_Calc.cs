/*
 * Computes temperature and pressure volume correction factors (CTL, CPL, their product CTPL and
 * the compressibility factor Fp) for crude oil, generalized products and lubricating oils, and
 * derives a density at other conditions. Calculate converts every input into the unit system's
 * default units and routes it to the standard-density or the observed-density path; the public
 * overloads supply a default product type or a null expansion factor and call a private worker.
 * Each worker normalizes to degF, psig and kg/m3, records missing inputs in a CalcResultInfo, and
 * proceeds only while that result stays valid. _CTPLToAltDensity reduces an observed density to a
 * 60 F base density with the iterative solver in _CTPLObsTo60F, then divides factors at the "from"
 * conditions by factors at the "to" conditions, each computed by _CTPLTo60FUsingStdDensity. An
 * expansion factor passed by ref is written back once computed, so later calls in the same chain
 * reuse it.
 */
namespace Velroren.AvocetVM.Calculation.Core
{
    using System;
    using Velroren.AvocetVM.ItemCore;
    using Velroren.AvocetVM.Utilities;
    using Velroren.AvocetVM.Resources;

    /// <summary>
    /// Declares no fields; every method works only on its arguments and locals plus the static
    /// UnitConverterCache and ResMgr.
    /// </summary>
    public class API_CTPL_Calc
    {
        public API_CTPL_Calc()
        {
        }

        public void Calculate(DateTime asOf, APIVolumeCorrectionCalcInput input, APIVolumeCorrectionCalcOutput output)
        {
        }

        /// <param name="unitSystem">Specifies the unit system to be used during the calculation.</param>
        public void Calculate(DateTime asOf, APIVolumeCorrectionCalcInput input, APIVolumeCorrectionCalcOutput output, UnitSystem unitSystem)
        {
            // These are the target units for every conversion below, so the workers receive
            // temperature in degF, pressure in psig and density in dAPI unless the metric system
            // is chosen.
            var defaultAvocetTemperatureUnit = "degF";
            var defaultAvocetPressureUnit = "psig";
            var defaultAvocetDensityUnit = "dAPI";

            // Both unit sets are ones the later normalizers accept: PressureToPsig handles "psig"
            // and "kPa(g)", and DensityToKgM3 handles "dAPI" and "kg/m3". The metric set also
            // matters for the 15/20 degC and 0 kPa(g) test in the workers, which can only match
            // when the target temperature arrives as "degC" and the pressure as "kPa(g)".
            if (unitSystem == UnitSystem.Metric)
            {
                defaultAvocetTemperatureUnit = "degC";
                defaultAvocetPressureUnit = "kPa(g)";
                defaultAvocetDensityUnit = "kg/m3";
            }

            // Filled by whichever path runs; the workers set them to null first and leave them
            // null when they stop on a missing input or an error, which is why they are copied out
            // only when res is valid.
            Decimal? CTPL;
            Decimal? CTL;
            Decimal? CPL;
            Decimal? Fp;

            CalcResultInfo res = null;

            // Starts as the input's original density in its original unit. The observed path
            // replaces it with the computed density expressed in that same unit; the standard path
            // leaves it unchanged, so output.Density then echoes the input density.
            var outDensity = new Velroren.AvocetVM.ItemCore.UnitValue(input.DensityOrig, input.DensityUom);

            // With a density present, its original value is taken as the standard (base) density
            // and only the alternate and target conditions are needed; otherwise the observed
            // density, temperature and pressure must first be reduced to a base density. Each
            // value is converted from its own unit into the defaults chosen above before the call.
            if (input.Density != null)
            {
                res = this.ConvertUsingStdDensity(
                    asOf: asOf,
                    prodType: input.ProductType,
                    stdDens: new UnitValue(UnitConverterCache.Convert(input.DensityUom, defaultAvocetDensityUnit, input.DensityOrig), defaultAvocetDensityUnit),
                    fromTemp: new UnitValue(UnitConverterCache.Convert(input.AltTempUom, defaultAvocetTemperatureUnit, input.AltTempOrig), defaultAvocetTemperatureUnit),
                    fromPress: new UnitValue(UnitConverterCache.Convert(input.AltPressUom, defaultAvocetPressureUnit, input.AltPressOrig), defaultAvocetPressureUnit),
                    toTemp: new UnitValue(UnitConverterCache.Convert(input.TempUom, defaultAvocetTemperatureUnit, input.TempOrig), defaultAvocetTemperatureUnit),
                    toPress: new UnitValue(UnitConverterCache.Convert(input.PressureUom, defaultAvocetPressureUnit, input.PressureOrig), defaultAvocetPressureUnit),
                    ctpl: out CTPL,
                    ctl: out CTL,
                    cpl: out CPL,
                    Fp: out Fp);
            }
            else
            {
                res = this.ConvertUsingObsDensity(
                    asOf: asOf,
                    prodType: input.ProductType,
                    obsTemp: new UnitValue(UnitConverterCache.Convert(input.ObsTempUom, defaultAvocetTemperatureUnit, input.ObsTempOrig), defaultAvocetTemperatureUnit),
                    obsPress: new UnitValue(UnitConverterCache.Convert(input.ObsPressUom, defaultAvocetPressureUnit, input.ObsPressOrig), defaultAvocetPressureUnit),
                    obsDens: new UnitValue(UnitConverterCache.Convert(input.ObsDensityUom, defaultAvocetDensityUnit, input.ObsDensityOrig), defaultAvocetDensityUnit),
                    fromTemp: new UnitValue(UnitConverterCache.Convert(input.AltTempUom, defaultAvocetTemperatureUnit, input.AltTempOrig), defaultAvocetTemperatureUnit),
                    fromPress: new UnitValue(UnitConverterCache.Convert(input.AltPressUom, defaultAvocetPressureUnit, input.AltPressOrig), defaultAvocetPressureUnit),
                    toTemp: new UnitValue(UnitConverterCache.Convert(input.TempUom, defaultAvocetTemperatureUnit, input.TempOrig), defaultAvocetTemperatureUnit),
                    toPress: new UnitValue(UnitConverterCache.Convert(input.PressureUom, defaultAvocetPressureUnit, input.PressureOrig), defaultAvocetPressureUnit),
                    toDensity: ref outDensity,
                    ctpl: out CTPL,
                    ctl: out CTL,
                    cpl: out CPL,
                    Fp: out Fp);
            }

            // On an invalid result the output factors and density keep whatever they held before,
            // but the messages are still appended below so the caller can see why.
            if (res.IsValid)
            {
                output.CTPL = CTPL;
                output.CTL = CTL;
                output.CPL = CPL;
                output.Fp = Fp;
                output.Density = outDensity.Value;

                //rounding
                output.DensityRounded = MathUtils.Round(output.Density.Value, 1, MathUtils.MidpointRounding.AwayFromZero);
                // Factors keep five decimals and density one, with halves rounded away from zero:
                // 0.123455 becomes 0.12346 and 845.25 becomes 845.3. The unrounded values stay in
                // the plain properties.
                output.CTPLRounded = MathUtils.Round(output.CTPL.Value, 5, MathUtils.MidpointRounding.AwayFromZero);
                output.CTLRounded = MathUtils.Round(output.CTL.Value, 5, MathUtils.MidpointRounding.AwayFromZero);
                output.CPLRounded = MathUtils.Round(output.CPL.Value, 5, MathUtils.MidpointRounding.AwayFromZero);
            }

            // Appended whether or not the calculation succeeded, so warnings and errors from every
            // nested call reach the output.
            output.Info.Append(res);
        }

        /// <summary>
        /// Given an observed density, convert it to an alternate density (i.e. density at a different temperature/pressure)
        /// </summary>
        /// <param name="asOf"></param>
        /// <param name="obsTemp"></param>
        /// <param name="obsPress"></param>
        /// <param name="obsDens"></param>
        /// <param name="fromTemp"></param>
        /// <param name="fromPress"></param>
        /// <param name="toTemp"></param>
        /// <param name="toPress"></param>
        /// <param name="toDensity"></param>
        /// <param name="ctpl"></param>
        /// <param name="ctl"></param>
        /// <param name="cpl"></param>
        /// <param name="Fp"></param>
        public CalcResultInfo ConvertUsingObsDensity(
            DateTime asOf,
            ProductTypes prodType,
            UnitValue obsTemp,
            UnitValue obsPress, UnitValue obsDens,
            UnitValue fromTemp,
            UnitValue fromPress,
            UnitValue toTemp,
            UnitValue toPress,
            ref UnitValue toDensity,
            out decimal? ctpl,
            out decimal? ctl,
            out decimal? cpl,
            out decimal? Fp)
        {
            // A null expansion factor makes _CTPLTo60FUsingStdDensity derive alpha from the
            // density and the product-type coefficients instead of range-checking a supplied
            // value.
            UnitValue expFactor = null;
            return this._ConvertUsingObsDensity(asOf, prodType, expFactor, obsTemp, obsPress, obsDens, fromTemp, fromPress, toTemp, toPress, ref toDensity, out ctpl, out ctl, out cpl, out Fp);
        }

        /// <summary>
        /// Given an observed density, convert it to an alternate density (i.e. density at a different temperature/pressure)
        /// </summary>
        /// <param name="asOf"></param>
        /// <param name="expFactor"></param>
        /// <param name="obsTemp"></param>
        /// <param name="obsPress"></param>
        /// <param name="obsDens"></param>
        /// <param name="fromTemp"></param>
        /// <param name="fromPress"></param>
        /// <param name="toTemp"></param>
        /// <param name="toPress"></param>
        /// <param name="toDensity"></param>
        /// <param name="ctpl"></param>
        /// <param name="ctl"></param>
        /// <param name="cpl"></param>
        /// <param name="Fp"></param>
        public CalcResultInfo ConvertUsingObsDensity(
            DateTime asOf,
            UnitValue expFactor,
            UnitValue obsTemp,
            UnitValue obsPress, UnitValue obsDens,
            UnitValue fromTemp,
            UnitValue fromPress,
            UnitValue toTemp,
            UnitValue toPress,
            ref UnitValue toDensity,
            out decimal? ctpl,
            out decimal? ctl,
            out decimal? cpl,
            out decimal? Fp)
        {
            // This overload fixes the product type to crude oil; it is the one that lets a caller
            // pass an expansion factor, since the product-type overload always passes none.
            return this._ConvertUsingObsDensity(
                asOf,
                ProductTypes.CRUDE_OIL,
                expFactor,
                obsTemp,
                obsPress,
                obsDens,
                fromTemp,
                fromPress,
                toTemp,
                toPress,
                ref toDensity,
                out ctpl,
                out ctl,
                out cpl,
                out Fp);
        }

        /// <summary>
        /// Given a standard density, convert it to an alternate density (i.e. density at a different temperature/pressure)
        /// </summary>
        /// <param name="asOf"></param>
        /// <param name="stdDens"></param>
        /// <param name="fromTemp"></param>
        /// <param name="fromPress"></param>
        /// <param name="toTemp"></param>
        /// <param name="toPress"></param>
        /// <param name="ctpl"></param>
        /// <param name="ctl"></param>
        /// <param name="cpl"></param>
        /// <param name="Fp"></param>
        public CalcResultInfo ConvertUsingStdDensity(
            DateTime asOf,
            ProductTypes prodType,
            UnitValue stdDens,
            UnitValue fromTemp,
            UnitValue fromPress,
            UnitValue toTemp,
            UnitValue toPress,
            out decimal? ctpl,
            out decimal? ctl,
            out decimal? cpl,
            out decimal? Fp)
        {
            // As in the observed-density overload, the null factor means alpha is computed from
            // the density.
            UnitValue expFactor = null;
            return this._ConvertUsingStdDensity(asOf, prodType, expFactor, stdDens, fromTemp, fromPress, toTemp, toPress, out ctpl, out ctl, out cpl, out Fp);
        }

        /// <summary>
        /// Given a standard density, convert it to an alternate density (i.e. density at a different temperature/pressure)
        /// </summary>
        /// <param name="asOf"></param>
        /// <param name="expFactor"></param>
        /// <param name="stdDens"></param>
        /// <param name="fromTemp"></param>
        /// <param name="fromPress"></param>
        /// <param name="toTemp"></param>
        /// <param name="toPress"></param>
        /// <param name="ctpl"></param>
        /// <param name="ctl"></param>
        /// <param name="cpl"></param>
        /// <param name="Fp"></param>
        public CalcResultInfo ConvertUsingStdDensity(
            DateTime asOf,
            UnitValue expFactor,
            UnitValue stdDens,
            UnitValue fromTemp,
            UnitValue fromPress,
            UnitValue toTemp,
            UnitValue toPress,
            out decimal? ctpl,
            out decimal? ctl,
            out decimal? cpl,
            out decimal? Fp)
        {
            // Product type is fixed to crude oil here, so the crude-oil density limits and
            // coefficients apply to the supplied expansion factor's calculation.
            return this._ConvertUsingStdDensity(asOf, ProductTypes.CRUDE_OIL, expFactor, stdDens, fromTemp, fromPress, toTemp, toPress, out ctpl, out ctl, out cpl, out Fp);
        }

        /// <summary>
        /// Given a observed density, convert it to an alternate density (i.e. density at a different temperature/pressure)
        /// </summary>
        /// <param name="asOf"></param>
        /// <param name="expFactor"></param>
        /// <param name="obsTemp"></param>
        /// <param name="obsPress"></param>
        /// <param name="obsDens"></param>
        /// <param name="fromTemp"></param>
        /// <param name="fromPress"></param>
        /// <param name="toTemp"></param>
        /// <param name="toPress"></param>
        /// <param name="toDensity"></param>
        /// <param name="ctpl"></param>
        /// <param name="ctl"></param>
        /// <param name="cpl"></param>
        /// <param name="Fp"></param>
        /// <returns></returns>
        private CalcResultInfo _ConvertUsingObsDensity(
            DateTime asOf,
            ProductTypes prodType,
            UnitValue expFactor,
            UnitValue obsTemp,
            UnitValue obsPress, UnitValue obsDens,
            UnitValue fromTemp,
            UnitValue fromPress,
            UnitValue toTemp,
            UnitValue toPress,
            ref UnitValue toDensity,
            out decimal? ctpl,
            out decimal? ctl,
            out decimal? cpl,
            out decimal? Fp)
        {
            //Default API nominal temperature and real temperatures
            int defaultNominalTemperatureCelcius = 15;
            int defaultRealTemperatureCelcius = 20;

            // Collects warnings and errors from this method and from each nested call appended to
            // it; its IsValid gates every further step.
            CalcResultInfo resultInfo = new CalcResultInfo();
            // True only for a target of exactly 15 or 20 degC at exactly 0 kPa(g), tested in the
            // units the caller passed, before any conversion. A target of 59 degF, or 15 degC at 0
            // psig, does not qualify.
            bool useSimplifiedFormula = (false
                || (toTemp.Uom == "degC" && (toTemp.Value == defaultNominalTemperatureCelcius || toTemp.Value == defaultRealTemperatureCelcius) && toPress.Uom == "kPa(g)" && (toPress.Value == 0))
                );

            // Each normalized value stays null when its input is missing, in which case a warning
            // is recorded instead of converting.
            decimal? obsDens_kgM3 = null;
            decimal? obsTemp_F = null;
            decimal? obsPress_psig = null;
            decimal? fromTemp_F = null;
            decimal? fromPress_psig = null;
            decimal? toTemp_F = null;
            decimal? toPress_psig = null;
            decimal? expFactor_perF = null;

            decimal? dens60F_kgM3 = null;
            decimal? toDens_kgM3 = null;
            ctpl = null;
            ctl = null;
            cpl = null;
            Fp = null;

            //Normalize the inputs
            if (obsDens != null && obsDens.Value != null) { obsDens_kgM3 = DensityToKgM3(obsDens); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingObsDensity", "Observed density not defined"))); }
            // Temperatures go through UnitConverterCache with asOf, while pressure and density use
            // the local converters, which accept only a fixed set of units and throw on any other.
            if (obsTemp != null && obsTemp.Value != null) { obsTemp_F = UnitConverterCache.Convert(obsTemp, "degF", asOf); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingObsTemperature", "Observed temperature not defined"))); }
            if (obsPress != null && obsPress.Value != null) { obsPress_psig = PressureToPsig(obsPress); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingObsPressure", "Observed pressure not defined"))); }

            if (fromTemp != null && fromTemp.Value != null) { fromTemp_F = UnitConverterCache.Convert(fromTemp, "degF", asOf); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingFromTemperature", "From temperature not defined"))); }
            if (fromPress != null && fromPress.Value != null) { fromPress_psig = PressureToPsig(fromPress); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingFromPressure", "From pressure not defined"))); }

            if (toTemp != null && toTemp.Value != null) { toTemp_F = UnitConverterCache.Convert(toTemp, "degF", asOf); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingToTemperature", "To temperature not defined"))); }
            if (toPress != null && toPress.Value != null) { toPress_psig = PressureToPsig(toPress); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingToPressure", "To pressure not defined"))); }

            // The expansion factor is optional and adds no warning when absent; it is converted to
            // per-degree-F so it can be checked against the 0.00023 to 0.00093 range in
            // _CTPLTo60FUsingStdDensity.
            if (expFactor != null && expFactor.Value != null) { expFactor_perF = UnitConverterCache.Convert(expFactor, "perF", asOf); }

            // isMetricBase passes the simplified-formula flag on, so _CTPLToAltDensity divides the
            // unrounded factors instead of rounding each to five decimals first.
            if (resultInfo.IsValid)
            {
                //Setup and process the calculations
                resultInfo.Append(this._CTPLToAltDensity(
                    prodType: prodType,
                    expFactor_perF: expFactor_perF,
                    obsTemp_F: obsTemp_F, obsPress_psig: obsPress_psig, obsDens_kgm3: obsDens_kgM3,
                    fromTemp_F: fromTemp_F, fromPress_psig: fromPress_psig,
                    toTemp_F: toTemp_F, toPress_psig: toPress_psig,
                    toDens_kgm3: out toDens_kgM3,
                    dens60F_kgm3: out dens60F_kgM3,
                    ctpl: out ctpl,
                    ctl: out ctl,
                    cpl: out cpl,
                    Fp: out Fp,
                    isMetricBase: useSimplifiedFormula));

                // Only a valid result has a density to return; otherwise toDensity keeps the value
                // the caller passed in.
                if (resultInfo.IsValid)
                {
                    decimal? convToDensity = null;
                    // The caller's unit selects the output unit. Calculate passes the input
                    // density unit, so the result comes back in that unit; with no unit the kg/m3
                    // value is returned as is.
                    if (!string.IsNullOrEmpty(toDensity.Uom))
                    {
                        //Convert the density before returning it
                        convToDensity = UnitConverterCache.Convert("kg/m3", toDensity.Uom, toDens_kgM3);
                        toDensity = new UnitValue(convToDensity, toDensity.Uom);
                    }
                    else
                    {
                        toDensity = new UnitValue(toDens_kgM3, "kg/m3");
                    }
                }
            }

            return resultInfo;
        }

        /// <summary>
        /// No solving is needed here: the standard density is already the base density, so it is
        /// passed on as an observation at 60 F and 0 psig, which makes _CTPLToAltDensity skip the
        /// iterative reduction.
        /// </summary>
        private CalcResultInfo _ConvertUsingStdDensity(
            DateTime asOf,
            ProductTypes prodType,
            UnitValue expFactor,
            UnitValue stdDens,
            UnitValue fromTemp,
            UnitValue fromPress,
            UnitValue toTemp,
            UnitValue toPress,
            out decimal? ctpl,
            out decimal? ctl,
            out decimal? cpl,
            out decimal? Fp)
        {
            int defaultNominalTemperatureCelcius = 15;
            int defaultRealTemperatureCelcius = 20;
            // Serves both as the target test below and as the observation temperature, paired with
            // 0 psig, in the general branch.
            int sixtyF_asINT32 = 60;

            CalcResultInfo resultInfo = new CalcResultInfo();
            // Same rule as the observed path: exactly 15 or 20 degC at exactly 0 kPa(g), in the
            // caller's units.
            bool useSimplifiedFormula = (false
                || (toTemp.Uom == "degC" && (toTemp.Value == defaultNominalTemperatureCelcius || toTemp.Value == defaultRealTemperatureCelcius) && toPress.Uom == "kPa(g)" && (toPress.Value == 0))
                );

            decimal? baseDens_kgM3 = null;
            decimal? fromTemp_F = null;
            decimal? fromPress_psig = null;
            decimal? toTemp_F = null;
            decimal? toPress_psig = null;
            decimal? expFactor_perF = null;
            decimal? toDens_kgM3 = null;
            decimal? dens60F_kgM3 = null;
            ctpl = null;
            ctl = null;
            cpl = null;
            Fp = null;

            //Normalize the inputs
            if (stdDens != null && stdDens.Value != null) { baseDens_kgM3 = DensityToKgM3(stdDens); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingDensity", "Standard density not defined"))); }
            if (fromTemp != null && fromTemp.Value != null) { fromTemp_F = UnitConverterCache.Convert(fromTemp, "degF", asOf); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingFromTemperature", "From temperature not defined"))); }
            if (fromPress != null && fromPress.Value != null) { fromPress_psig = PressureToPsig(fromPress); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingFromPressure", "From pressure not defined"))); }
            if (toTemp != null && toTemp.Value != null) { toTemp_F = UnitConverterCache.Convert(toTemp, "degF", asOf); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingToTemperature", "To temperature not defined"))); }
            if (toPress != null && toPress.Value != null) { toPress_psig = PressureToPsig(toPress); } else { resultInfo.AddWarning(new CalcWarning(ResMgr.GetStringFormat("Calc.API.MissingToPressure", "To pressure not defined"))); }
            // Missing values above add warnings, while a missing expansion factor adds none and
            // simply lets alpha be computed.
            if (expFactor != null && expFactor.Value != null) { expFactor_perF = UnitConverterCache.Convert(expFactor, "perF", asOf); }

            if (resultInfo.IsValid)
            {
                // Matches only a target of exactly 60 F and 0 psig. There the to-factors would all
                // be 1, so the factors are computed once at the from conditions directly from the
                // base density. A metric target of 15 degC converts to 59 F and therefore takes
                // the general branch.
                if (toTemp_F == (decimal)sixtyF_asINT32 && toPress_psig == (decimal)0)
                {
                    //Special invokation - CTPL calculation to Alt Density where Alt Density represents 60F and no pressure/AKA STDTPL
                    resultInfo.Append(this._CTPLTo60FUsingStdDensity(prodType, ref expFactor_perF, baseDens_kgM3, fromTemp_F, fromPress_psig, out ctpl, out ctl, out cpl, out Fp));
                }
                else
                {
                    //Setup and process the calculations
                    resultInfo.Append(this._CTPLToAltDensity(
                        prodType: prodType,
                        expFactor_perF: expFactor_perF,
                        obsTemp_F: sixtyF_asINT32, obsPress_psig: 0, obsDens_kgm3: baseDens_kgM3,
                        fromTemp_F: fromTemp_F, fromPress_psig: fromPress_psig,
                        toTemp_F: toTemp_F, toPress_psig: toPress_psig,
                        toDens_kgm3: out toDens_kgM3,
                        dens60F_kgm3: out dens60F_kgM3,
                        ctpl: out ctpl,
                        ctl: out ctl,
                        cpl: out cpl,
                        Fp: out Fp,
                        isMetricBase: useSimplifiedFormula));

                }
            }

            return resultInfo;
        }

        /// <summary>
        /// Given a observed density, convert it to an alternate density (i.e. density at a different temperature/pressure)
        /// </summary>
        /// <param name="obsTemp_F">The observed temperature in Fahrenheit</param>
        /// <param name="obsPress_psig">The observed pressure in psig</param>
        /// <param name="obsDens_kgm3">The observed density in kg/m3</param>
        /// <param name="fromTemp_F">The current temperature in Fahrenheit</param>
        /// <param name="fromPress_psig">The current pressure in psig</param>
        /// <param name="toTemp_F">The new temperature in Fahrenheit</param>
        /// <param name="toPress_psig">The new pressure in psig</param>
        /// <param name="toDens_kgm3">The converted density in kg/m3</param>
        /// <param name="ctpl">CTPL value</param>
        /// <param name="ctl">CTL value</param>
        /// <param name="cpl">CPL value</param>
        /// <param name="Fp">Fp value</param>
        /// <returns></returns>
        private CalcResultInfo _CTPLToAltDensity(ProductTypes prodType, decimal? expFactor_perF, decimal? obsTemp_F, decimal? obsPress_psig, decimal? obsDens_kgm3, decimal? fromTemp_F, decimal? fromPress_psig,
            decimal? toTemp_F, decimal? toPress_psig, out decimal? toDens_kgm3, out decimal? dens60F_kgm3, out decimal? ctpl, out decimal? ctl, out decimal? cpl, out decimal? Fp, bool isMetricBase)
        {
            int oneAsInt32 = 1;
            int sixtyAsINT32 = 60;

            ctpl = null;
            ctl = null;
            cpl = null;
            Fp = null;
            toDens_kgm3 = null;

            CalcResultInfo resultInfo = new CalcResultInfo();

            // Receives the factors produced while reducing the observation; only the base density
            // from that call is used afterwards.
            var allCTPLvalues_uncaptured = new decimal? (oneAsInt32);
            // Starting at 1 means that, when the from conditions are already 60 F and 0 psig and
            // no call is made, the from side is neutral in each division below.
            var ctpl_From = new decimal? (oneAsInt32);
            var ctl_From = new decimal? (oneAsInt32);
            var cpl_From = new decimal? (oneAsInt32);
            var Fp_From = new decimal? (oneAsInt32);
            decimal? vctpl_To;
            decimal? vctl_To;
            decimal? vcpl_To;
            decimal? vFp_To;

            // An observation already at 60 F and 0 psig is its own base density; any other needs
            // the iterative reduction. Calls from _ConvertUsingStdDensity always take the else
            // branch, because they pass exactly those conditions.
            if (!(obsTemp_F == (decimal)sixtyAsINT32 && obsPress_psig == 0))
            {
                resultInfo.Append(this._CTPLObsTo60F(prodType: prodType, expFactor_perF: ref expFactor_perF, obsTemp_F: obsTemp_F, obsPress_psig: obsPress_psig, obsDens_kgm3: obsDens_kgm3,
                    dens60F_kgm3: out dens60F_kgm3,
                    ctpl: out allCTPLvalues_uncaptured,
                    ctl: out allCTPLvalues_uncaptured,
                    cpl: out allCTPLvalues_uncaptured,
                    Fp: out allCTPLvalues_uncaptured));
            }
            else
            {
                dens60F_kgm3 = obsDens_kgm3;
            }

            if (resultInfo.IsValid)
            {
                // Factors at the from conditions, relative to the 60 F base density; they become
                // the numerators below.
                if (!(fromTemp_F == (decimal)sixtyAsINT32 && fromPress_psig == 0))
                {
                    resultInfo.Append(this._CTPLTo60FUsingStdDensity(prodType: prodType, expFactor_perF: ref expFactor_perF, baseDens_kgm3: dens60F_kgm3, temp_F: fromTemp_F, press_psig: fromPress_psig,
                        ctpl: out ctpl_From,
                        ctl: out ctl_From,
                        cpl: out cpl_From,
                        Fp: out Fp_From));
                }

                if (resultInfo.IsValid)
                {
                    // Factors at the target conditions become the denominators; a target of
                    // exactly 60 F and 0 psig uses 1 for all four.
                    if (!(toTemp_F == (decimal)sixtyAsINT32 && toPress_psig == 0))
                    {
                        resultInfo.Append(this._CTPLTo60FUsingStdDensity(prodType: prodType, expFactor_perF: ref expFactor_perF, baseDens_kgm3: dens60F_kgm3, temp_F: toTemp_F, press_psig: toPress_psig,
                            ctpl: out vctpl_To,
                            ctl: out vctl_To,
                            cpl: out vcpl_To,
                            Fp: out vFp_To));
                    }
                    else
                    {
                        vctpl_To = vctl_To = vcpl_To = vFp_To = new decimal? (oneAsInt32);
                    }

                    // The simplified formula divides the raw factors and rounds only the quotient.
                    // The other formula rounds each side to five decimals before dividing, as
                    // described in the comment below.
                    if (isMetricBase)
                    {
                        // Example: ctpl_From 0.99 and vctpl_To 1.1 give 0.9. Value throws if a
                        // factor is null, which cannot happen once both calls above have succeeded
                        // or been skipped.
                        ctpl = Math.Round((ctpl_From.Value / vctpl_To.Value), 5);
                        ctl = Math.Round((ctl_From.Value / vctl_To.Value), 5);
                        cpl = Math.Round((cpl_From.Value / vcpl_To.Value), 5);
                        Fp = Math.Round((Fp_From.Value / vFp_To.Value), 5);
                    }
                    else
                    {
                        //Sum CorrFactors (to ensure the rounding behavior at the input and output points as seen in VAX)
                        //i.e. ESPs available VAX Input AND Output in which they are sent to 5 decimal places.
                        ctpl = Math.Round((Math.Round(ctpl_From.Value, 5) / Math.Round(vctpl_To.Value, 5)), 5);
                        // Same rounding as ctpl: from 0.987654 and to 1.000004 become 0.98765 and
                        // 1.00000 before dividing, giving 0.98765.
                        ctl = Math.Round((Math.Round(ctl_From.Value, 5) / Math.Round(vctl_To.Value, 5)), 5);
                        cpl = Math.Round((Math.Round(cpl_From.Value, 5) / Math.Round(vcpl_To.Value, 5)), 5);
                        Fp = Math.Round((Math.Round(Fp_From.Value, 5) / Math.Round(vFp_To.Value, 5)), 5);
                    }

                    // Uses the unrounded to-factor: a base density of 860 kg/m3 with vctpl_To 0.98
                    // gives 842.8 kg/m3. For a 60 F, 0 psig target the factor is 1 and the base
                    // density is returned.
                    toDens_kgm3 = dens60F_kgm3 * vctpl_To;
                }
            }

            return resultInfo;
        }

        /// <summary>
        /// Finds the 60 F base density whose CTPL at the observed temperature and pressure
        /// reproduces the observed density. It starts from the clamped observed value and refines
        /// it with repeated calls to _CTPLTo60FUsingStdDensity. The final call leaves its computed
        /// alpha in expFactor_perF.
        /// </summary>
        private CalcResultInfo _CTPLObsTo60F(ProductTypes prodType, ref decimal? expFactor_perF, decimal? obsTemp_F, decimal? obsPress_psig, decimal? obsDens_kgm3, out decimal? dens60F_kgm3, out decimal? ctpl, out decimal? ctl, out decimal? cpl, out decimal? Fp)
        {
            int sixtyAsINT32 = 60;
            int twoAsInt32 = 2;
            int oneAsInt32 = 1;

            CalcResultInfo resultInfo = new CalcResultInfo();
            ctpl = null;
            ctl = null;
            cpl = null;
            Fp = null;
            dens60F_kgm3 = null;

            // A missing temperature or pressure only adds a warning here; out-of-range values add
            // errors, and either kind ends the method at the validity check below only if it makes
            // the result invalid.
            if (!obsTemp_F.HasValue) { resultInfo.AddWarning(new CalcWarning(Resources.ResMgr.GetStringFormat("Calc.API.MissingObsTemperature", "Observed temperature not defined"))); } else
            {
                //Out of range check
                if (obsTemp_F < -58.0m || obsTemp_F > 302.0m) resultInfo.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.TemperatureOutOfRange", "Reference temperature out of range {0} - {1} F", -58m, 302m)));
            }

            if (!obsPress_psig.HasValue) { resultInfo.AddWarning(new CalcWarning(Resources.ResMgr.GetStringFormat("Calc.API.MissingObsPressure", "Observed pressure not defined"))); } else
            {
                // Negative gauge pressure is clamped to zero before the range check, so -5 psig is
                // treated as 0 psig rather than rejected.
                if (obsPress_psig < 0) obsPress_psig = 0;

                //Out of range check
                if (obsPress_psig < 0 || obsPress_psig > 1500.0m) resultInfo.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.PressureOutOfRange", "Reference pressure out of range {0} - {1} psig", 0m, 1500m)));
            }

            // Bounds that the iterated base density is clamped to. They equal the standard-density
            // limits checked in _CTPLTo60FUsingStdDensity for each product type (lubricating oil
            // raises the lower bound to 800.9), so each guess passes that check.
            decimal densityAtZero = 610.6m;
            decimal densityAt60 = 1163.5m;

            //ProductType-specific range checks
            double obsDens_kgm3_asDouble = (double)obsDens_kgm3.Value;
            // Observed-density limits differ from the base-density limits used later: a crude oil
            // observed at 500 kg/m3 passes here even though the search below starts at 610.6. An
            // unlisted product type gets no density check and keeps the default bounds.
            switch (prodType)
            {
                case ProductTypes.CRUDE_OIL:
                    if (obsDens_kgm3_asDouble < 470.5 || obsDens_kgm3_asDouble > 1201.8)
                        resultInfo.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.RefDensityOutOfRange", "Reference density out of range {0} - {1} kg/m3", 470.5, 1201.8)));
                    break;
                case ProductTypes.GENERALIZED_PRODUCT:
                    if (obsDens_kgm3_asDouble < 470.4 || obsDens_kgm3_asDouble > 1209.5)
                        resultInfo.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.RefDensityOutOfRange", "Reference density out of range {0} - {1} kg/m3", 470.4, 1209.5)));
                    break;
                case ProductTypes.LUBRICATING_OIL:
                    if (obsDens_kgm3_asDouble < 714.3 || obsDens_kgm3_asDouble > 1208.3)
                        resultInfo.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.RefDensityOutOfRange", "Reference density out of range {0} - {1} kg/m3", 714.3, 1208.3)));
                    densityAtZero = 800.9m;
                    break;
            }

            // Stops before any iteration when a range check has failed; dens60F_kgm3 stays null.
            if (!resultInfo.IsValid) { return resultInfo; }

            //Choose the reference density for iterative calculations
            decimal currDensity = obsDens_kgm3.Value;
            // The starting guess is the observed density pulled into the base range: 500 becomes
            // 610.6, and 1180 becomes 1163.5.
            if (currDensity < densityAtZero) currDensity = densityAtZero;
            if (currDensity > densityAt60) currDensity = densityAt60;

            //Setup a target residual for convergence, calculations and variables we need
            decimal targetResidual = 0.000001m;
            // Counts solver passes; at most 15 are made.
            decimal iters = 0.0m;
            // Records whether the caller supplied alpha before the first call below can write a
            // computed value into expFactor_perF.
            bool isCorrFactorSpecified = expFactor_perF != null;

            //Make the initial guess
            resultInfo.Append(this._CTPLTo60FUsingStdDensity(prodType, ref expFactor_perF, currDensity, obsTemp_F, obsPress_psig, out ctpl, out ctl, out cpl, out Fp));
            if (!resultInfo.IsValid) { return resultInfo; }

            // The residual is the observed density minus guess × CTPL. The loop stops once that is
            // within 0.000001 kg/m3 or after 15 passes.
            while (Math.Abs(obsDens_kgm3.Value - (currDensity * ctpl.Value)) > targetResidual && iters < 15m)
            {
                //Newton iterative solver
                decimal? F = obsDens_kgm3.Value / (ctl * cpl);
                // F is the observed density divided by CTL·CPL at the current guess, that is, the
                // base density those factors imply; Df is how far the guess lies from it.
                decimal? Df = F - currDensity;

                // The step divides Df by (1 + m + l). m is the temperature term built from the
                // density-dependent n, the current alpha and the distance from 60 F; l is the
                // pressure term built from CPL, pressure, Fp and the temperature-dependent u over
                // the squared density. At 60 F and 0 psig, a and l are zero, so the step is just
                // Df.
                decimal n = GetAlphaByDensity(prodType, currDensity);
                decimal? a = (n * expFactor_perF) * (obsTemp_F - sixtyAsINT32);
                decimal? k = oneAsInt32 + ((1.6m * expFactor_perF) * (obsTemp_F - sixtyAsINT32));
                decimal? m = a * k;

                decimal u = 7.9392m + 0.02326m * obsTemp_F.Value;
                decimal? l = -((twoAsInt32 * cpl) * obsPress_psig * Fp * u) / (currDensity * currDensity);

                decimal? currEstimate = currDensity + (Df / ((oneAsInt32 + m) + l));
                currDensity = currEstimate.Value;

                // Clamped again so the next evaluation stays within the base-density range
                // accepted by _CTPLTo60FUsingStdDensity.
                if (currDensity < densityAtZero) currDensity = densityAtZero;
                if (currDensity > densityAt60) currDensity = densityAt60;

                // Clearing a computed alpha forces the next call to recompute it from the new
                // density, while a supplied alpha is kept. The reset comes after the step above
                // has used the alpha from the previous guess.
                if (!isCorrFactorSpecified) expFactor_perF = null;

                // Refreshes ctpl, ctl, cpl, Fp and, when computed, alpha for the next residual
                // test.
                this._CTPLTo60FUsingStdDensity(prodType, ref expFactor_perF, currDensity, obsTemp_F, obsPress_psig, out ctpl, out ctl, out cpl, out Fp);

                iters++;
            }

            //Check for convergence or near convergence
            if (iters >= 15)
            {
                // After 15 passes, a residual still above tolerance is an error and leaves
                // dens60F_kgm3 null; one that reached tolerance on the last pass gives a result
                // with a warning.
                if (Math.Abs(obsDens_kgm3.Value - (currDensity * ctpl.Value)) > targetResidual)
                {
                    resultInfo.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.DidNotConvergeError", "API calculation did not converge")));
                }
                else
                {
                    dens60F_kgm3 = currDensity;
                    resultInfo.AddWarning(new CalcWarning(Resources.ResMgr.GetStringFormat("Calc.API.DidNotConvergeWarning", "API calculation did not converge, but result is within limits")));
                }
            }
            else
            {
                // Converged within 15 passes: the clamped final guess is the base density.
                dens60F_kgm3 = currDensity;
            }

            return resultInfo;
        }

        /// <summary>
        /// Computes CTL, Fp, CPL and CTPL at the given temperature and pressure for a base density
        /// at 60 F. A computed alpha is written back through expFactor_perF, and the out factors
        /// stay null whenever the method returns early.
        /// </summary>
        private CalcResultInfo _CTPLTo60FUsingStdDensity(ProductTypes prodType, ref decimal? expFactor_perF, decimal? baseDens_kgm3, decimal? temp_F, decimal? press_psig, out decimal? ctpl, out decimal? ctl, out decimal? cpl, out decimal? Fp)
        {
            int oneAsInt32 = 1;
            // Set when a required input is missing; together with any error, it stops the method
            // before the formulas run.
            bool hasAnyInputs = false;
            ctpl = null;
            ctl = null;
            cpl = null;
            Fp = null;

            var retResult = new CalcResultInfo();

            //Range check variables
            double baseDens_kgM3_asDouble = 0;
            double K0 = 0;
            double K1 = 0;
            double K2 = 0;

            //Check inputs and ranges
            if (!temp_F.HasValue) { retResult.AddWarning(new CalcWarning(Resources.ResMgr.GetStringFormat("Calc.API.MissingFlwTemperature", "Flowing temperature not defined"))); hasAnyInputs = true; } else
            {
                //Inclusive negative 58F  to inclusive 302F
                if (temp_F < -58.0m || temp_F > 302.0m) retResult.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.TemperatureOutOfRange", "Flowing temperature out of range {0} - {1} F", -58m, 302m)));
            }

            if (!press_psig.HasValue) { retResult.AddWarning(new CalcWarning(Resources.ResMgr.GetStringFormat("Calc.API.MissingFlwPressure", "Flowing pressure not defined"))); hasAnyInputs = true; } else
            {
                // Negative gauge pressure is clamped to zero before the range check, as in
                // _CTPLObsTo60F.
                if (press_psig < 0) press_psig = 0;
                
                //Inclusive 0 psig to inclusive 1500 psig
                if (press_psig < 0 || press_psig > 1500.0m) retResult.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.PressureOutOfRange", "Flowing pressure out of range {0} - {1} psig", 0m, 1500m)));
            }           
            
            // Only a value already present is checked, whether the caller supplied it or an
            // earlier call in the chain wrote it back.
            if (expFactor_perF.HasValue)
            {
                //Inclusive 0.00023 to inclusive 0.00093
                if (expFactor_perF.Value < 0.000230m || expFactor_perF > 0.000930m) retResult.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.ExpansionFactorOutOfRange", "Thermal expansion factor out of range {0} - {1} 1/F", 0.000230m, 0.000930m)));
            }

            if (!baseDens_kgm3.HasValue) 
            { 
                retResult.AddWarning(new CalcWarning(Resources.ResMgr.GetStringFormat("Calc.API.MissingDensity", "Standard density not defined"))); hasAnyInputs = true; 
            }
            else
            {
                baseDens_kgM3_asDouble = (double)baseDens_kgm3.Value;

                //Check for correct product type specified - and set K0, K1, K2 coefficients            
                switch (prodType)
                {
                    // Crude oil uses a single constant coefficient for every density in range.
                    case ProductTypes.CRUDE_OIL:
                        if (baseDens_kgM3_asDouble < 610.6 || baseDens_kgM3_asDouble > 1163.5)
                            retResult.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.DensityOutOfRange", "Standard density out of range {0} - {1} kg/m3", 610.6, 1163.5)));
                        
                        K0 = 341.0957;
                        K1 = 0.0;
                        K2 = 0.0;
                        break;
                    case ProductTypes.GENERALIZED_PRODUCT:
                        if (baseDens_kgM3_asDouble < 610.6 || baseDens_kgM3_asDouble > 1163.5)
                            retResult.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.DensityOutOfRange", "Standard density out of range {0} - {1} kg/m3", 610.6, 1163.5)));
                        
                        // Generalized products use four density bands, each with its own
                        // coefficients; for example, 800 kg/m3 falls in the third band (K0 =
                        // 330.301). The band edges match those in GetAlphaByDensity, so the two
                        // must change together.
                        if ((baseDens_kgM3_asDouble < (770.352 + 0.0))) { K0 = 192.4571; K1 = 0.2438; K2 = 0.0; }
                        if ((baseDens_kgM3_asDouble >= (770.352 - 0.0) && baseDens_kgM3_asDouble < (787.5195 - 0.0))) { K0 = 1489.067; K1 = 0.0; K2 = -0.0018684; }
                        if ((baseDens_kgM3_asDouble >= (787.5195 - 0.0) && baseDens_kgM3_asDouble < (838.3127 - 0.0))) { K0 = 330.301; K1 = 0.0; K2 = 0.0; }
                        if ((baseDens_kgM3_asDouble >= (838.3127 - 0.0))) { K0 = 103.872; K1 = 0.2701; K2 = 0.0; }
                        break;
                    case ProductTypes.LUBRICATING_OIL:
                        // Lubricating oil has a higher lower limit of 800.9 kg/m3, the same value
                        // _CTPLObsTo60F uses as its lower clamp for this product.
                        if (baseDens_kgM3_asDouble < 800.9 || baseDens_kgM3_asDouble > 1163.5)
                            retResult.AddError(new CalcError(Resources.ResMgr.GetStringFormat("Calc.API.DensityOutOfRange", "Standard density out of range {0} - {1} kg/m3", 800.9, 1163.5)));
                        
                        K0 = 0.0;
                        K1 = 0.34878;
                        K2 = 0.0;
                        break;
                }
            }

            // Returns with null factors when an input is missing or any range check failed.
            if (hasAnyInputs || !retResult.IsValid) return retResult;            

            //Use ITS-90 as input       
            double tempC = ITS90_F_ToITS68_F(temp_F.Value);           
            double delta60 = 0.01374979547;
            double alpha60 = 0.0;
            double dens60_kgm3 = 0.0;
            
            // With alpha known, dens60 comes straight from the base density and alpha. Otherwise
            // the lambda terms give dens60, and alpha follows from dens60 and the K coefficients.
            if (expFactor_perF.HasValue)
            {
                //Known expansion factor - skip usual calculation steps to calculate alpha60 (as it is already provided)
                alpha60 = (double)expFactor_perF.Value;
                dens60_kgm3 = baseDens_kgM3_asDouble * Math.Exp(0.5 * alpha60 * delta60 * (1 + 0.4 * alpha60 * delta60));
            }
            else
            {
                //
                //Compute LAMBDA-0;LAMBDA-1; and LAMBDA-2
                //
                double lambdaZERO = (delta60 / 2.0) * (((K0 / baseDens_kgM3_asDouble) + K1) * 1.0 / baseDens_kgM3_asDouble + K2);
                double lambdaONE = (2.0 * K0 + K1 * baseDens_kgM3_asDouble) / (K0 + ((K1 + (K2 * baseDens_kgM3_asDouble)) * baseDens_kgM3_asDouble));

                //
                //Compute density at standard temperature
                //
                dens60_kgm3 = baseDens_kgM3_asDouble * (1.0 + (Math.Exp(lambdaZERO * (1.0 + 0.8 * lambdaZERO)) - 1.0) / (1.0 + lambdaZERO * (1.0 + 1.6 * lambdaZERO) * lambdaONE));

                //
                //Compute CorrFactor
                //
                alpha60 = (K0 / dens60_kgm3 + K1) / dens60_kgm3 + K2;
               // Written back through ref, so the next call handed this variable takes the
               // known-alpha branch and range-checks it. This happens between the reduction, from
               // and to calls in _CTPLToAltDensity.
               expFactor_perF = (decimal)alpha60;
            }

            //Compute CTL, Fp, CPL and CTPL
            double decIn = (tempC - 60.0068749);
            // decIn is the corrected temperature minus a fixed offset. At 60 F the corrected value
            // is about 60.0069, so decIn is close to zero and ctl close to 1. With a positive
            // alpha, higher temperatures give ctl below 1.
            ctl =  (decimal)Math.Exp(-(alpha60) * decIn * (1 + 0.8 * alpha60 * (decIn + delta60)));
            // Fp depends only on the corrected temperature and dens60, not on pressure; pressure
            // enters through cpl below.
            Fp = (decimal)Math.Exp(-1.9947 + 0.00013427 * (tempC) + (793920 + 2326 * (tempC)) / (dens60_kgm3 * dens60_kgm3));

            decimal one = (decimal)oneAsInt32;
            decimal psiFactor = 0.00001m;

            // Example: Fp 0.5 at 100 psig gives 1 / (1 - 0.0005), about 1.0005003; at 0 psig cpl
            // is exactly 1.
            cpl = one / (one - ((psiFactor * Fp) * press_psig));
            // CTPL is the plain product of the two factors, with no rounding at this stage.
            ctpl = ctl.Value * cpl.Value;

            return retResult;
        }

        /// <summary>
        /// Account for the difference between the ITS-90 and ITS-68 temperature scales.
        /// This is important for a very precise calculation, which a few of the API modules require.
        /// </summary>        
        /// <param name="tempITS90_F">The temperature in Fahrenheit on the ITS-90 scale.</param>
        /// <returns></returns>
        private double ITS90_F_ToITS68_F(decimal tempITS90_F)
        {
            // Converts Fahrenheit to Celsius, scales it by 630, evaluates a correction polynomial
            // and converts the corrected Celsius value back to Fahrenheit.
            double[] a = { -0.148759, -0.267408, 1.08076, 1.269056, -4.089591, -1.871251, 7.438081, -3.536296 };

            double tempC = (((double)tempITS90_F) - 32) / 1.80;
            double x = tempC / 630;
            // Horner form of an eighth-degree polynomial with no constant term, so the correction
            // is zero at 0 C and grows with distance from it.
            double deltaC = (a[0] + (a[1] + (a[2] + (a[3] + (a[4] + (a[5] + (a[6] + a[7] * x) * x) * x) * x) * x) * x) * x) * x;

            // Example: 60 F is 15.5556 C, the correction is about -0.0038 C, and the result is
            // about 60.0069 F.
            double tempITS90_F_Corrected = 1.8 * (tempC - deltaC) + 32;

            return tempITS90_F_Corrected;
        }

        /// <summary>
        /// Convert the UnitValue to PSIG
        /// </summary>
        /// <param name="pressure">The pressure</param>
        /// <returns></returns>
        private decimal PressureToPsig(UnitValue pressure)
        {
            decimal retPsigVal = 0;

            // Throws instead of warning; the workers only call this after checking that Value is
            // set.
            if (!pressure.Value.HasValue) throw new Exception("Undefined pressure to API CTPL pressure conversion");

            // String matching is exact and case-sensitive, so "PSIG" or "kPa" fall to the default
            // case and throw.
            switch (pressure.Uom)
            {
                case "psig":
                    retPsigVal = pressure.Value.Value;
                    break;
                case "kPa(g)":
                    // Divides by kPa per psi: 100 kPa(g) gives about 14.5038 psig.
                    retPsigVal = pressure.Value.Value / 6.894757m;
                    break;
                case "bar":
                    // Divides by bar per psi, treating bar as gauge: 1 bar gives about 14.5038
                    // psig.
                    retPsigVal = pressure.Value.Value / 0.06894757m;
                    break;
                default:
                    throw new Exception(string.Format("Usupported pressure unit {0} for API CTPL calculation", pressure.Uom));
            }

            return retPsigVal;
        }

        /// <summary>
        /// Convert the UnitValue to kg/m3
        /// </summary>
        /// <param name="density">The density</param>
        /// <returns></returns>
        private decimal DensityToKgM3(UnitValue density)
        {
            decimal retKgM3 = 0;

            if (!density.Value.HasValue) throw new Exception("Undefined density to API CTPL density conversion");

            // Exact, case-sensitive match as in PressureToPsig; any other unit throws.
            switch (density.Uom)
            {
                case "kg/m3":
                    retKgM3 = density.Value.Value;
                    break;
                case "dAPI":
                    // API gravity gives relative density as 141.5 / (API + 131.5), which is then
                    // scaled by 999.016. For example, 10 dAPI gives 1.0 and thus 999.016 kg/m3,
                    // and 30 dAPI gives about 875.30 kg/m3.
                    retKgM3 = ((141.5m / (density.Value.Value + 131.5m)) * 999.016m);
                    break;
                case "SpGrvL":
                    // Relative density is scaled by the same factor used for dAPI, so 0.876161
                    // gives about 875.30 kg/m3.
                    retKgM3 = density.Value.Value * 999.016m;
                    break;
                default:
                    throw new Exception(string.Format("Usupported density unit {0} for API CTPL calculation", density.Uom));
            }

            return retKgM3;
        }

        /// <summary>
        /// Get the proper alpha (n) constant for the Gravity dependency in the iterative algorithim dependent upon the density
        /// </summary>
        /// <param name="prodType">The product type</param>
        /// <param name="currDensity">The current density</param>
        /// <returns></returns>
        private decimal GetAlphaByDensity(ProductTypes prodType, decimal currDensity)
        {
            // An unlisted product type leaves n at 0, which removes the temperature term from the
            // solver step in _CTPLObsTo60F.
            decimal n = 0;

            switch (prodType)
            {
                case ProductTypes.CRUDE_OIL:
                    n = 2.0m;
                    break;
                case ProductTypes.GENERALIZED_PRODUCT:
                    // The same four density bands as the generalized-product coefficients in
                    // _CTPLTo60FUsingStdDensity; for example, 780 kg/m3 gives n = 8.5.
                    if (currDensity < 770.352m) { n = 1.5m; }
                    if (currDensity >= 770.352m && currDensity < 787.5195m) { n = 8.5m; }
                    if (currDensity >= 787.5195m && currDensity < 838.3127m) { n = 2.0m; }
                    if (currDensity >= 838.3127m) { n = 1.3m; }
                    break;
                case ProductTypes.LUBRICATING_OIL:
                    n = 1.0m;
                    break;
            }

            return n;
        }    
    }
}
