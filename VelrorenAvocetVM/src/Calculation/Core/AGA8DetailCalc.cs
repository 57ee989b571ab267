/*
 * Produces compressibility and density at flowing, base and standard conditions from a gas
 * composition, using an internal compressibility calculation's detail characterization. Calculate
 * validates the input, packs 21 component mole fractions into a positional array, and passes them
 * with temperatures and pressures. It then copies six of the eleven returned values into the
 * output. A positive result code with code text stops with an error and sets no values. A positive
 * code without code text records its message as information and still sets the values.
 */
using System;
using System.Text;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class AGA8DetailCalc : ICalc<AGA8DetailCalcInput, AGA8DetailCalcOutput>
    {
        /// <summary>
        /// One internal calculator per instance is reused by every Calculate call.
        /// </summary>
        private CompressibilityFactorCalc _internalCalc = new CompressibilityFactorCalc();

        public string TempUom
        {
            get { return "K"; }
        }
        public string PressureUom
        {
            get { return "MPa"; }
        }
        public string DensityUom
        {
            get { return "kg/m3"; }
        }
        public string VolumeHeatContentUom
        {
            get { return "kJ/dm3"; }
        }

        public void Calculate(AGA8DetailCalcInput input, AGA8DetailCalcOutput output)
        {
            output.ClearValues();

            output.AsOfDate = input.AsOfDate;

            // validate input
            input.Validate(output.Info);

            if (!output.Info.IsValid) { }
            else
            {
                // The array is passed by position, so each index must keep the component assigned
                // here. Moving an entry hands that fraction to a different component slot.
                double[] mcfv = new double[21]; // this array must be populated from component factors
                mcfv[0] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.C1]); //Methane (C1)
                mcfv[1] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.N2]); //Nitrogen (N2)
                mcfv[2] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.CO2]); //Carbon Dioxide (CO2)
                mcfv[3] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.C2]); //Ethane (C2)
                mcfv[4] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.C3]); //Propane (C3)
                mcfv[5] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.H2O]); //Water (H2O)
                mcfv[6] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.H2S]); //Hydrogen Sulfide (H2S)
                mcfv[7] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.H2]); //Hydrogen (H2)
                mcfv[8] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.CO]); //Carbon Monoxide (CO)
                mcfv[9] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.O2]); //Oxygen (O2)
                mcfv[10] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.IC4]); //Isobutane (IC4)
                mcfv[11] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.NC4]); //Normal Butane(NC4)
                mcfv[12] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.IC5]); //Isopentane(IC5)
                mcfv[13] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.NC5]); //Normal Pentane(NC5)
                mcfv[14] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.C6]); //Hexane(C6)
                mcfv[15] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.C7]); //Heptane(C7)
                mcfv[16] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.C8]); //Octane(C8)
                mcfv[17] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.C9]); //Nonane(C9)
                mcfv[18] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.C10]); //Decane(C10)
                mcfv[19] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.He]); //Helium(He)
                mcfv[20] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.Ar]); //Argon(Ar)               
                // f1 to f11 receive results by reference. Only f1 to f6 reach the output:
                // compressibility for flowing, base and standard conditions, then density in the
                // same order.
                double f1 = 0, f2 = 0, f3 = 0, f4 = 0, f5 = 0, f6 = 0, f7 = 0, f8 = 0, f9 = 0, f10 = 0, f11 = 0;

                // stdt and stdp are seeded from the input's standard temperature and pressure and
                // passed by reference. They are not read after the call.
                double stdt = Convert.ToDouble(input.StandardTemp.Value);
                double stdp = Convert.ToDouble(input.StandardPress.Value);

                // These builders receive a result code text and an error message from the internal
                // calculation.
                StringBuilder resultCode = new StringBuilder();
                StringBuilder errorMessage = new StringBuilder();

                int result_code = _internalCalc.DetailCharacterization(mcfv,
                                                Convert.ToDouble(input.FlowingTemp.Value),
                                                Convert.ToDouble(input.FlowingPress.Value),
                                                Convert.ToDouble(input.BaseTemp.Value),
                                                Convert.ToDouble(input.BasePress.Value),
                                                Convert.ToDouble(input.AnalysisTemp.Value),
                                                Convert.ToDouble(input.AnalysisPress.Value),
                                                ref stdt,
                                                ref stdp,
                                                ref f1,
                                                ref f2,
                                                ref f3,
                                                ref f4,
                                                ref f5,
                                                ref f6,
                                                ref f7,
                                                ref f8,
                                                ref f9,
                                                ref f10,
                                                ref f11,
                                                ref resultCode,
                                                ref errorMessage);

                // A result code of zero or below skips both messages and goes straight to copying
                // results.
                if (result_code > 0)
                {
                    #region Code field occurred datatype issue
                    // Non-empty code text makes the run an error. Returning here leaves the
                    // output's values as ClearValues set them.
                    if (resultCode.Length > 0)
                    {
                        output.Info.AddError(new CalcError(resultCode.ToString()));
                        return;
                    }
                    #endregion
                    output.Info.AddInfo(new CalcInfo(errorMessage.ToString()));
                }

                // Convert.ToDecimal throws OverflowException for NaN, infinite or out-of-range
                // doubles.
                output.FlowingCompressibility = Convert.ToDecimal(f1);
                output.BaseCompressibility = Convert.ToDecimal(f2);
                output.StandardCompressibility = Convert.ToDecimal(f3);
                output.FlowingDensity = Convert.ToDecimal(f4);
                output.BaseDensity = Convert.ToDecimal(f5);
                output.StandardDensity = Convert.ToDecimal(f6);
            }
        }
    }
}
