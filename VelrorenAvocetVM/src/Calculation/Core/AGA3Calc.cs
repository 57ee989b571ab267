/*
 * Computes a mass flow rate through an orifice plate from validated input, and also reports the
 * discharge coefficient and whether it is accurate. Calculate clears the output and validates the
 * input into output.Info. Only when the input is valid does it correct the plate and pipe
 * diameters for temperature, optionally round them, and form beta. From beta it derives the
 * velocity-of-approach factor, the upstream pressure, the expansion factor, the iteration flow
 * factor and five discharge constants. It then solves iteratively for the discharge coefficient
 * and combines everything into the flow. The unit system and rounding flag are fixed by the
 * constructor, which takes per-unit constants from static tables that the static constructor
 * fills.
 */
namespace Velroren.AvocetVM.Calculation.Core {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Wintellect.PowerCollections;
	using Velroren.AvocetVM.Utilities;

	/// <summary>
	/// Calc.APIMeasurement.AGA3 contains the implementation for the Differential-Pressure Flow Measurement through Orifice Meters.
	/// </summary>
	public class AGA3Calc : ICalc<AGA3CalcInput, AGA3CalcOutput> {

		/// <summary>
		/// Calculation.
		/// </summary>
		/// <param name="input"><see cref="AGA3CalcInput"/> instance containing input values.</param>
		/// <param name="output"><see cref="AGA3CalcOutput"/> instance that will get filled with output values.</param>
		public void Calculate(AGA3CalcInput input, AGA3CalcOutput output)
		{
			// Clearing first means an invalid input leaves no stale results from an earlier call
			// that used the same output object.
			output.ClearValues();

			// Since this calc does not need the AsOfDate as an input, we set it as an output to make life easier for application code.
			output.AsOfDate = input.AsOfDate;

			// Validate and populate output.
			input.Validate(output.Info);
			// The .Value reads below throw InvalidOperationException on a null nullable, so these
			// steps depend on validation having marked such input invalid.
			if (output.Info.IsValid) {
				// calculate adjusted plate diameter
				decimal adjustedPlateDiameter = _GetFlowingDiameter(
					                                input.PlateMaterial,
					                                UnitSystem,
					                                input.PlateDiameter.Value,
					                                input.PlateMeasurementTemp.Value,
					                                input.FlowingTemp.Value);

				// Rounding, when enabled at construction, acts on the thermally corrected diameter
				// rather than the measured one, and happens before beta is formed.
				if (_doRounding) {
					// apply required rounding on adjusted plate diameter
					adjustedPlateDiameter = GetRoundedPlateDiameter(adjustedPlateDiameter).Value;
				}

				// calculate adjusted pipe diameter
				decimal adjustedPipeDiameter = _GetFlowingDiameter(
					                               input.PipeMaterial,
					                               UnitSystem,
					                               input.PipeDiameter.Value,
					                               input.PipeMeasurementTemp.Value,
					                               input.FlowingTemp.Value);

				if (_doRounding) {
					// apply required rounding on adjusted pipe diameter
					adjustedPipeDiameter = GetRoundedPipeDiameter(adjustedPipeDiameter).Value;
				}

				// calculate adjusted beta ratio
				decimal adjustedBetaRatio = adjustedPlateDiameter / adjustedPipeDiameter;

				// calculate velocity of approach factor
				decimal velocityOfApproachFactor = 1.0m / (decimal)Math.Sqrt(1.0 - Math.Pow((double) adjustedBetaRatio, 4.0));

				// calculate upstream pressure value
				decimal upstreamPressure = _GetUpstreamPressure(input);

				// calculate fluid expansion factor
				decimal expansionFactor = _GetFluidExpansionFactor(input, upstreamPressure, adjustedBetaRatio);

				// calculate iteration flow factor
				decimal iterationFlowFactor = _GetIterationFlowFactor(input, velocityOfApproachFactor, expansionFactor, adjustedPlateDiameter, adjustedPipeDiameter);

				// calculate coefficients of constant value used in discharge coefficient
				decimal[] dischargeConstants = _GetCoefficientsOfDischargeConstants(input, adjustedPipeDiameter, adjustedBetaRatio);

				// calculate coefficient of discharge
				bool isCoefficientOfDischargeAccurate;
				// The discharge coefficient comes from an iteration seeded with the first
				// discharge constant; the out flag is set from the last Reynolds approximation
				// that the loop used.
				decimal coefficientOfDischarge = _GetCoefficientOfDischarge(input, dischargeConstants, iterationFlowFactor, out isCoefficientOfDischargeAccurate);

				// massFlowRate = flow-rate in US = (LBM / HR) and SI = (kg/s)

				decimal numer = 0.7853975m * _orificeFlowFactorConstant * velocityOfApproachFactor * adjustedPlateDiameter * adjustedPlateDiameter * coefficientOfDischarge * expansionFactor;
				// The flow is numer × sqrt(2 × density × differential pressure); for example, a
				// density of 50 and a differential pressure of 100 give 10000 under the root,
				// which contributes a factor of 100.
				decimal denom = 2.0m * input.FlowingDensity.Value * input.DifferentialPressure.Value;

				// The square root is taken in double, so precision is limited. A negative product
				// gives NaN, and casting NaN to decimal throws OverflowException.
				decimal massFlowRate = numer * (decimal) Math.Sqrt((double) denom);

				// Fill output.
				output.MassFlowRate               = massFlowRate;
				// Outputs are written only on the valid path, so an invalid input leaves them as
				// ClearValues set them.
				output.IsCoefficientOfDischargeAccurate = isCoefficientOfDischargeAccurate;
				output.CoefficientOfDischarge     = coefficientOfDischarge;
			}
		}

		/// <summary>
		/// to calculate adjusted pipe diameter
		/// </summary>
		/// <param name="pipeDiameter">Pipe Diameter</param>
		/// <returns>rounded pipe diameter</returns>
		public decimal? GetRoundedPipeDiameter(decimal? pipeDiameter)
		{
			// Starting from the argument means any unit system not listed in the switch returns
			// the value unchanged.
			decimal? roundedPipeDiameter = pipeDiameter;

			switch (UnitSystem) {

				case UnitSystem.Imperial:
				case UnitSystem.Metric:
					// Both unit systems pass the same 0.0025 argument to RelativeRound.
					roundedPipeDiameter = AGA3CalcRounding.RelativeRound(roundedPipeDiameter, 0.0025m);
					break;
			}

			return roundedPipeDiameter;
		}

		/// <summary>
		/// Chooses a rounding rule by size band. For Imperial, below 0.05 uses relative 0.0010,
		/// 0.05 through 0.1 inclusive uses absolute 0.00005, and above that uses relative 0.0005; a
		/// value of 0.08 falls in the middle band. Other unit systems pass through unchanged.
		/// </summary>
		public decimal? GetRoundedPlateDiameter(decimal? plateDiameter)
		{
			var roundedPlateDiameter = plateDiameter;

			switch (UnitSystem) {

				case UnitSystem.Imperial:
					if (roundedPlateDiameter < 0.05m)
						roundedPlateDiameter = AGA3CalcRounding.RelativeRound(roundedPlateDiameter, 0.0010m);
					else if (roundedPlateDiameter <= 0.1m)
						roundedPlateDiameter = AGA3CalcRounding.AbsoluteRound(roundedPlateDiameter, 0.00005m);
					else
						roundedPlateDiameter = AGA3CalcRounding.RelativeRound(roundedPlateDiameter, 0.0005m);

					break;

				case UnitSystem.Metric:
					// The Metric bands are below 0.010, then 0.010 through 0.025 inclusive, then
					// above. A null diameter fails both lifted comparisons and reaches the last
					// branch.
					if (roundedPlateDiameter < 0.010m)
						roundedPlateDiameter = AGA3CalcRounding.RelativeRound(roundedPlateDiameter, 0.0010m);
					else if (roundedPlateDiameter <= 0.025m)
						roundedPlateDiameter = AGA3CalcRounding.AbsoluteRound(roundedPlateDiameter, 0.00001m);
					else
						roundedPlateDiameter = AGA3CalcRounding.RelativeRound(roundedPlateDiameter, 0.0005m);

					break;
			}

			return roundedPlateDiameter;
		}

		/// <summary>
		/// This is a Newton-style iteration. Each pass forms reth as the iteration flow factor
		/// divided by the current Cd, evaluates the correlation and a derivative term, and
		/// subtracts a correction. It stops once the correction's magnitude is below 0.000005.
		/// prevIncrement starts at 1, so at least one pass always runs.
		/// </summary>
		private decimal _GetCoefficientOfDischarge(AGA3CalcInput input, decimal[] dischargeConstants, decimal iterationFlowFactor, out bool isCoefficientOfDischargeAccurate)
		{
			var coefficientOfDischarge = dischargeConstants[0];
			decimal prevIncrement = 1m;
			decimal lowFlowLimit = 1.142139337256165m;
			decimal highFlowTermA = 4.343524261523267m;
			decimal highFlowTermB = 3.764387693320165m;

			// Reynolds number computed from approximate Cd
			var reth = 1m;

			while (Math.Abs(prevIncrement) >= 0.000005m) {
				// reth is recomputed from the current Cd on every pass; a Cd of zero here would
				// throw DivideByZeroException.
				reth                  = iterationFlowFactor / coefficientOfDischarge; // an approximation based on Cd, viscosity is assumed
				// to be same at upstream tap as at throat

				decimal approximateCD;
				decimal approximateCDDerivative;

				// The correlation switches form at lowFlowLimit. Below it the terms grow as powers
				// of reth^0.35 and reth^0.8; at or above it the shape uses reth^0.7 and a term
				// linear in 1/reth.
				if (reth < lowFlowLimit) {
					approximateCD =
						dischargeConstants[0] +
						(dischargeConstants[1] * (decimal)Math.Pow((double) reth, 0.35f) + dischargeConstants[2] +
						 dischargeConstants[3] * (decimal)Math.Pow((double) reth, 0.8f)) * (decimal) Math.Pow((double) reth, 0.35f) +
						dischargeConstants[4] * (decimal)Math.Pow((double)reth, 0.8f);

					approximateCDDerivative =
						(0.7m * dischargeConstants[1] * (decimal)Math.Pow((double) reth, 0.35f) + 0.35m * dischargeConstants[2] +
						 1.15m * dischargeConstants[3] * (decimal)Math.Pow((double) reth, 0.8f)) * (decimal)Math.Pow((double) reth, 0.35f) + 0.8m * dischargeConstants[4] * (decimal)Math.Pow((double) reth, 0.8f);
				}
				else {
					approximateCD = dischargeConstants[0] + dischargeConstants[1] * (decimal)Math.Pow((double)reth, 0.7f) +
					                (dischargeConstants[2] + dischargeConstants[3] * (decimal)Math.Pow((double)reth, 0.8f)) * (highFlowTermA - highFlowTermB / reth) +
					                dischargeConstants[4] * (decimal)Math.Pow((double)reth, 0.8f);

					approximateCDDerivative = 0.7m * dischargeConstants[1] * (decimal)Math.Pow((double)reth, 0.7f) +
					                (dischargeConstants[2] + dischargeConstants[3] * (decimal)Math.Pow((double)reth, 0.8f)) * (highFlowTermB / reth) +
					                0.8m * dischargeConstants[3] * (highFlowTermA - highFlowTermB / reth) * (decimal)Math.Pow((double)reth, 0.8f) +
					                0.8m * dischargeConstants[4] * (decimal)Math.Pow((double)reth, 0.8f);
				}

				// The correction is (Cd − Fc) / (1 + Dc / Cd). For example, Cd 0.600, Fc 0.603 and
				// Dc 0 give a correction of −0.003, so Cd becomes 0.603.
				prevIncrement    = (coefficientOfDischarge - approximateCD) / (1.0m + approximateCDDerivative / coefficientOfDischarge);
				coefficientOfDischarge -= prevIncrement;
			}

			// reth here is the value computed at the start of the final pass, before that pass's
			// correction was applied.
			isCoefficientOfDischargeAccurate = (reth <= 1.0m);

			return coefficientOfDischarge;
		}

		/// <summary>
		/// The first factor is 4000 × constant × D × viscosity / (Ev × Y × d²), and the second is
		/// sqrt(2 × density × dp). The result is their ratio, capped at 1000: factors of 50 and 100
		/// give 0.5. When the second factor is 0 and the first is non-negative, the cap branch is
		/// taken, so no division occurs.
		/// </summary>
		private decimal _GetIterationFlowFactor(AGA3CalcInput input, decimal velocityOfApproachFactor, decimal expansionFactor, decimal flowingPlateDiameter, decimal flowingPipeDiameter)
		{

			int two = 2;
			decimal fluidPressure = 1000m;

			// A missing viscosity falls back to the per-unit default that the constructor rounded.
			var viscosity = input.Viscosity ?? _defaultViscosity;
			var densityOfFlow = input.FlowingDensity;

			var iterationFactor1 = 4000.0m * _iterationFlowFactorConstant * flowingPipeDiameter * viscosity / (velocityOfApproachFactor * expansionFactor * flowingPlateDiameter * flowingPlateDiameter);

			// The product of nullables is null if density or dp is null, and then .Value throws.
			var iterationFactor2 = (decimal)Math.Sqrt((double)(two * densityOfFlow * input.DifferentialPressure).Value);

			if (iterationFactor1 < 1000m * iterationFactor2) {
				fluidPressure = iterationFactor1 / iterationFactor2;
			}

			return fluidPressure;
		}

		private decimal _GetFluidExpansionFactor(AGA3CalcInput input, decimal upstreamPressure, decimal betaRatio)
		{
			// A compressible flag that is false or null keeps the factor at exactly 1.
			decimal expansionFactor = 1.0m;
			if (input.IsCompressible == true)
			{
				var isentropicExponent = input.IsentropicExponent ?? _defaultIsentropicExponent;

				// For example, with Metric constant 1, a dp of 100 and an upstream pressure of
				// 100000, coef1 is 0.001. With beta 0.5, beta^4 is 0.0625, so coef2 is 0.431875 /
				// 1.3 ≈ 0.3322, giving Y ≈ 0.99967.
				var coef1 = input.DifferentialPressure.Value / (_expansionFactorConstant * upstreamPressure);
				var coef2 = (0.41m + 0.35m * (decimal)Math.Pow((double)betaRatio, 4.0)) / isentropicExponent;
				expansionFactor = 1m - coef2 * coef1;
			}
			return expansionFactor;
		}

		private decimal _GetUpstreamPressure(AGA3CalcInput input)
		{

			decimal upstreamPressure = input.FlowingPressure.Value;

			// The string match is exact. "DOWN" adds dp / constant to the flowing pressure, while
			// "UP" and any other value, including null, keep the flowing pressure.
			switch (input.TapLocation) {

				case "DOWN":
					// With the Metric constant 1, a dp of 500 on a flowing pressure of 100000
					// gives 100500.
					upstreamPressure = input.FlowingPressure.Value + input.DifferentialPressure.Value / _expansionFactorConstant;
					break;

				case "UP":
					upstreamPressure = input.FlowingPressure.Value;
					break;
			}

			return upstreamPressure;
		}

		private decimal _GetExpansionCoefficient(string material, UnitSystem unitSystem)
		{
			// This method throws an exception if the specified combination (material, unitSystem) is not found.
			decimal expCoeff;
			// The key is the material string and unit system as given; a pair absent from the
			// table throws VmLogicalException, which aborts Calculate partway through.
			if (!_expansionCoeffientLookup.TryGetValue(new Pair<string, UnitSystem>(material, unitSystem), out expCoeff)) {
				throw new VmLogicalException("Could not find the thermal expansion coefficient.");
			}

			// Apply rounding.
			expCoeff = AGA3CalcRounding.RelativeRound(expCoeff, 0.001m).Value;

			return expCoeff;
		}

		private decimal _GetFlowingDiameter(string material, UnitSystem unitSystem, decimal measuredDiameter, decimal measuredTemp, decimal flowingTemp)
		{
			var expCoeff = _GetExpansionCoefficient(material, unitSystem);
			// This applies a linear thermal correction. For example, 10 with a coefficient of
			// 0.00000925, a flowing temperature of 100 and a measured temperature of 68 gives 10 ×
			// 1.000296 = 10.00296.
			return measuredDiameter * (1m + expCoeff * (flowingTemp - measuredTemp));
		}

		/// <summary>
		/// Returns five values: index 0 is the constant part of Cd, built from beta, tap geometry
		/// and pipe diameter, and indexes 1 to 4 weight the reth power terms in the discharge
		/// iteration.
		/// </summary>
		private decimal[] _GetCoefficientsOfDischargeConstants(AGA3CalcInput input, decimal flowingPipeDiameter, decimal betaRatio)
		{
			// 
			// AGA3 Equations - Rev 3 :Page 3 - 67
			// 
			// Cd0 = A0 + A1 {beta}2 + A2 {beta}8
			//       + [S2 + S3 exp(-8.5 {L1}) + S4 exp(-6.0 {L1})] {beta}4 / (1 - {beta}4)
			//       + S6 (M2 + S7 M2^1.3) {beta}1.1
			//       + Tu
			//   where
			//       M2 = 2 {L2} / (1 - {beta})
			//       Tu = A3 (1 - {beta}) (A4 - {D} / C) if {D} <= A4 C, else 0
			//       L1 = L2 = C / {D} for flange taps, else 0
			//   and
			//       A0 = 0.5961, A1 = 0.0291, A2 = -0.229, A3 = 0.003, A4 = 2.8
			//       S2 = 0.0433, S3 = 0.0712, S4 = -0.1145, S6 = -0.0116, S7 = -0.52
			//       C  = 1.0 inch (Imperial) or 0.0254 m (Metric)

			decimal a;
			decimal b;

			decimal[] constants = new decimal[5];

			// Only the exact "FLANGE" sets a and b to constant / D; any other TapType zeroes them,
			// which drives cBR to 0 and leaves both exponentials equal to 1.
			if (input.TapType == "FLANGE") {
				a = _dischargeCoefficientConstant / flowingPipeDiameter;
				b = a;
			}
			else {
				//this is the TAPS
				a = 0;
				b = 0;
			}

			// cBR divides by 1 − beta, so a beta of exactly 1 throws DivideByZeroException.
			var cBR = 2.0m * b / (1.0m - betaRatio);
			var firstPart = (0.0433m + 0.0712m * (decimal)Math.Exp((double)(-8.5m * a)) +
			           -0.1145m * (decimal) Math.Exp((double)(-6.0m * a))) *
			          ((decimal)Math.Pow((double) betaRatio, 4.0) / (1.0m - (decimal)Math.Pow((double) betaRatio, 4.0)));

			var secondPart = (-0.0116m * (cBR + -0.5200m * (decimal)Math.Pow((double)cBR, 1.3f)) * (decimal)Math.Pow((double)betaRatio, 1.1f));


			var thirdPart = (0.0m);

			// This term applies only to small pipes, with D at most 2.8 × the constant, which is
			// 2.8 for Imperial. For example, D 2 and beta 0.5 give 0.003 × 0.5 × 0.8 = 0.0012.
			if (flowingPipeDiameter <= 2.8M * _dischargeCoefficientConstant) {
				thirdPart = 0.003m * (1.0M - betaRatio) * (2.8m - flowingPipeDiameter / _dischargeCoefficientConstant);
			}

			constants[0] = 0.5961m + 0.0291m * (decimal)Math.Pow((double) betaRatio, 2.0) + -0.229m * (decimal) Math.Pow((double) betaRatio, 8.0) +
			               firstPart + secondPart +
			               thirdPart;

			// 
			// AGA3 Equations - Rev 3 :Page 3 - 68         
			// 
			// A1 = 0.000511 ({Beta}0.7) (250)0.7
			// A2 = 0.021 ({Beta}4) (250)0.35
			// A3 = 0.0049 ({Beta}4) ({Beta}0.8) (4.75)0.8 (250)0.35
			// A4 = (-0.23 x firstPart - 0.14 x secondPart) x (({Beta}0.8)) x (4.75)0.8
			// 

			constants[1] = 5.11E-4m * (decimal)Math.Pow((double) betaRatio, 0.7f) * (decimal) Math.Pow(250d, 0.7f);
			constants[2] = 2.1E-2m * (decimal) Math.Pow((double) betaRatio, 4.0) * (decimal) Math.Pow(250d, 0.35f);
			constants[3] = 4.9E-3m * (decimal) Math.Pow((double) betaRatio, 4.0) * (decimal) Math.Pow((double) betaRatio, 0.8f) *
			               (decimal) Math.Pow(4.75d, 0.8f) *
			               (decimal) Math.Pow(250d, 0.35f);

			// The last constant reuses firstPart and secondPart from the constant term, so it must
			// be computed after them.
			constants[4] = (-0.2300m * firstPart + -0.1400m * secondPart) * (decimal)Math.Pow((double)betaRatio, 0.8f) *
			               (decimal)Math.Pow(4.75d, 0.8f);

			return constants;
		}

		/// <summary>
		/// string Constants for Unit Uoms
		/// </summary>

		public string DiameterUom;
		/// <summary>
		/// These fields, like DiameterUom, are assigned only by the public constructor and are not
		/// read by the calculation methods.
		/// </summary>
		public string PressureUom;
		public string DifferentialPressureUom;
		public string DensityUom;
		public string MassRateUom;
		public string TemperatureUom;
		public string CoefficientOfDischargeUom;
		public string ViscosityUom;

		/// <summary>
		/// Calculation Constants
		/// </summary>
		public UnitSystem UnitSystem
		{
			// This value selects the rounding bands and the thermal-expansion table entries.
			get { return _unitSystem; }
		}

		public bool DoRounding
		{
			get { return _doRounding; }
		}

		/// <summary>
		/// The default exponent is 1.3 passed through AbsoluteRound with a 0.01 step when the
		/// instance is created.
		/// </summary>
		private readonly decimal _defaultIsentropicExponent = AGA3CalcRounding.AbsoluteRound(1.3m, 0.01m).Value;
		/// <summary>
		/// These five per-unit constants are set once by the public constructor; the private
		/// constructor leaves them at zero.
		/// </summary>
		decimal _defaultViscosity;
		decimal _dischargeCoefficientConstant;
		decimal _expansionFactorConstant;
		decimal _iterationFlowFactorConstant;
		decimal _orificeFlowFactorConstant;

		UnitSystem _unitSystem;
		bool _doRounding;

		AGA3Calc()
		{
		}

		/// <summary>
		/// The table lookups run before the switch. For a unit system with no entries, the
		/// Dictionary indexer throws KeyNotFoundException at the first lookup.
		/// </summary>
		public AGA3Calc(UnitSystem unitSystem, bool doRounding)
		{
			// Assign Generic Members.
			_unitSystem = unitSystem;
			_doRounding = doRounding;

			// Only the viscosity default is rounded here; the other four constants are used
			// exactly as stored.
			_defaultViscosity = AGA3CalcRounding.RelativeRound((decimal)_conversionFactorLookup[new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.Viscosity, unitSystem)], 0.001m).Value;
			_dischargeCoefficientConstant = _conversionFactorLookup[new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.DischargeCoefficient, unitSystem)];
			_expansionFactorConstant = _conversionFactorLookup[new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.ExpansionFactor, unitSystem)];
			_iterationFlowFactorConstant = _conversionFactorLookup[new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.IterationFlowFactor, unitSystem)];
			_orificeFlowFactorConstant = _conversionFactorLookup[new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.OrificeFlowFactor, unitSystem)];

			// Initialize Uoms.
			switch (unitSystem)
			{
				case UnitSystem.Imperial:
					DiameterUom = "in";
					PressureUom = "psi";
					DifferentialPressureUom = "inH2O(60F)";
					DensityUom = "lbm/ft3";
					MassRateUom = "lbm/h";
					TemperatureUom = "degF";
					CoefficientOfDischargeUom = "Euc";
					ViscosityUom = "cP";
					break;
				case UnitSystem.Metric:
					DiameterUom = "m";
					PressureUom = "Pa";
					DifferentialPressureUom = "Pa";
					DensityUom = "kg/m3";
					MassRateUom = "kg/s";
					TemperatureUom = "K";
					CoefficientOfDischargeUom = "Euc";
					ViscosityUom = "Pa.s";
					break;
				default:
					throw new CalculationException(Resources.ResMgr.GetStringFormat("Calc.InvalidUnitSystem", "Invalid UnitSystem specified: {0}.", _unitSystem.ToString()));
			}
		}

		#region Calculation dependent objects

		/// <summary>
		/// decimal constants for AGA3 calculating Coefficient of Discharge
		/// </summary>
		private const decimal A0 = 0.5961m;
		private const decimal A1 = 0.0291m;
		private const decimal A2 = -0.229m;
		private const decimal A3 = 0.003m;
		private const decimal A4 = 2.8m;
		private const decimal A5 = 0.000511m;
		private const decimal A6 = 0.021m;

		private const decimal S1 = 0.0049m;
		private const decimal S2 = 0.0433m;
		private const decimal S3 = 0.0712m;
		private const decimal S4 = -0.1145m;
		private const decimal S5 = -0.2300m;
		private const decimal S6 = -0.0116m;
		private const decimal S7 = -0.5200m;
		private const decimal S8 = -0.1400m;

		/// <summary>
		/// this enum contains list of conversion factors that are used in calculation.
		/// </summary>
		enum UnitConversionFactor
		{
			ExpansionFactor,
			DischargeCoefficient,
			OrificeFlowFactor,
			IterationFlowFactor,
			N5,
			Viscosity
		}

		/// <summary>
		/// lookup dictionary to get coefficient for the thermal expansion
		/// </summary>
		private static Dictionary<Pair<string, UnitSystem>, decimal> _expansionCoeffientLookup;

		/// <summary>
		/// lookup dictionary to get conversion factor
		/// </summary>
		private static Dictionary<Pair<UnitConversionFactor, UnitSystem>, decimal> _conversionFactorLookup;

		/// <summary>
		/// Static Constructor.
		/// </summary>
		static AGA3Calc()
		{

			// The static constructor fills these tables before any instance is created; every
			// instance shares them and only reads them afterwards.
			_expansionCoeffientLookup = new Dictionary<Pair<string, UnitSystem>, decimal>();
			_conversionFactorLookup   = new Dictionary<Pair<UnitConversionFactor, UnitSystem>, decimal>();

			#region Populate Maps
			// Each of the three material names has one coefficient per unit system, and the Metric
			// and Imperial values differ.
			_expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("STAIN_STEEL",  UnitSystem.Imperial), 925E-8m);
			_expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("MONEL",        UnitSystem.Imperial), 795E-8m);
			_expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("CARB_STEEL",   UnitSystem.Imperial), 620E-8m);
			_expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("STAIN_STEEL",  UnitSystem.Metric),  1665E-8m);
			_expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("MONEL",        UnitSystem.Metric),   143E-7m);
			_expansionCoeffientLookup.Add(new Pair<string, UnitSystem>("CARB_STEEL",   UnitSystem.Metric),  1116E-8m);

			// Each factor has one entry for Imperial and one for Metric, which the constructor's
			// indexer lookups require.
			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.DischargeCoefficient, UnitSystem.Imperial), 1.0m);
			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.DischargeCoefficient, UnitSystem.Metric), 0.0254m);

			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.ExpansionFactor, UnitSystem.Imperial), 27.7070m);
			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.ExpansionFactor, UnitSystem.Metric), 1.0m);

			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.IterationFlowFactor, UnitSystem.Imperial), 6.23582E-4m);
			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.IterationFlowFactor, UnitSystem.Metric), 1.0m);

			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.OrificeFlowFactor, UnitSystem.Imperial), 323.279m);
			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.OrificeFlowFactor, UnitSystem.Metric), 1.0m);

			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.N5, UnitSystem.Imperial), 4.5967E+2m);
			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.N5, UnitSystem.Metric), 0.0m);

			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.Viscosity, UnitSystem.Imperial), 0.010268m);
			_conversionFactorLookup.Add(new Pair<UnitConversionFactor, UnitSystem>(UnitConversionFactor.Viscosity, UnitSystem.Metric), 1.0268E-5m);

			#endregion
		}
		#endregion

	}
}
