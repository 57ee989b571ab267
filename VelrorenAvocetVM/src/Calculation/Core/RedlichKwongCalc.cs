/*
 * Computes a gas compressibility factor Z and density from temperature, pressure and a
 * mole-fraction composition with the Redlich-Kwong equation of state. Per-component constants sit
 * in m_Comp, whose order must match _componentByIndex because both are walked by the same index.
 * Calculate adjusts every critical temperature and pressure for CO2 and H2S and mixes the
 * component parameters. It then solves the cubic in Z by Newton's method from Z = 1, checks the
 * root against fixed limits, and derives density from Z and the mixture molar mass. Failures are
 * added to output.Info and end the call before Z or density is assigned.
 */
using System;
using System.Text;

using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class RedlichKwongCalc : ICalc<RedlichKwongCalcInput, RedlichKwongCalcOutput>
    {
        /// <summary>
        /// Sizes the working arrays and bounds the parameter loops. It must equal the number of
        /// rows in m_Comp and entries in _componentByIndex, or components are skipped or indexing
        /// goes out of bounds.
        /// </summary>
        private const int m_NumComponents = 19;
        /// <summary>
        /// The loop runs while iTest &lt;= m_MaxNumGuess, so up to 31 Newton updates happen before
        /// the solve is treated as failed.
        /// </summary>
        private const int m_MaxNumGuess = 30;
        /// <summary>
        /// Evaluates to 10.73164, the same figure used literally when scaling b_mix0. That matches
        /// the gas constant in psi, ft3, lb-mol and degR.
        /// </summary>
        private static readonly decimal m_Rgas = 10731640.0m / 1000000.0m;
        /// <summary>
        /// Row i describes the component at _componentByIndex[i]. Calculate reads only mol_mass,
        /// crit_temp and crit_pres from each row.
        /// </summary>
        private CONSTANTS[] m_Comp = new CONSTANTS[]
        {
            new CONSTANTS( 28.0134m, 9.67038E-1m, 2.2760E+2m, 4.9300E+2m, 180.3859m, 0.46095778m, 0.0404m), // N2
            new CONSTANTS( 44.01m, 1.527518m, 5.47900E+2m, 1.07100E+3m, 434.8201m, 0.48211409m, 0.1923m), // CO2
            new CONSTANTS( 34.08m, 1.176977m, 6.72700E+2m, 1.30600E+3m, 533.4392m, 0.50316559m, 0.1000m), // H2S
            new CONSTANTS( 18.0153m, 6.22037E-1m, 1.16560E+3m, 3.20810E+3m, 925.2283m, 0.2860648m, 0.3440m), // H2O
            new CONSTANTS( 4.0026m, 1.38067E-1m, 9.8m, 33.2m, 7.4184m, 0.29270502m, 0.0000m ), // He
            new CONSTANTS( 16.043m, 5.54715E-1m, 3.4340E+2m, 6.6780E+2m, 272.3728m, 0.50829243m, 0.0115m), // C1
            new CONSTANTS( 30.07m, 1.0465570m, 5.5010E+2m, 7.0780E+2m, 436.51394m, 0.75595467m, 0.0915m), // C2
            new CONSTANTS( 44.097m, 1.549795m, 6.6610E+2m, 6.1630E+2m, 528.6508m, 1.03093604m, 0.1520m), // C3
            new CONSTANTS( 58.123m, 2.075184m, 7.6570E+2m, 5.5070E+2m, 607.7662m, 1.30266947m, 0.1957m), // IC4
            new CONSTANTS( 58.123m, 2.067467m, 7.3500E+2m, 5.2910E+2m, 583.3241m, 1.34347318m, 0.1760m), // NC4
            new CONSTANTS( 72.150m, 2.490018m, 8.4570E+2m, 4.8860E+2m, 671.3809m, 1.60501714m, 0.2637m), // IC5
            new CONSTANTS( 72.150m, 2.490018m, 8.2910E+2m, 4.9040E+2m, 658.0799m, 1.56312364m, 0.2270m), // NC5
            new CONSTANTS( 86.177m, 2.974113m, 9.1300E+2m, 4.3700E+2m, 725.1171m, 1.85938487m, 0.2988m), // C6
            new CONSTANTS(100.204m, 3.458209m, 9.7200E+2m, 3.9700E+2m, 769.5704m, 2.15821879m, 0.3577m), // C7
            new CONSTANTS(114.231m, 3.942291m, 1.0240E+3m, 3.6100E+2m, 811.1649m, 2.47290897m, 0.4026m), // C8
            new CONSTANTS(128.258m, 0.00000m , 1.0700E+3m, 3.3200E+2m, 849.8150m, 2.77307859m, 0.4342m), // C9
            new CONSTANTS(142.285m, 0.00000m , 1.1120E+3m, 3.0400E+2m, 879.7745m, 3.01640866m, 0.4980m), // C10
            new CONSTANTS(31.9988m, 1.105109m, 2.7890E+2m, 7.3690E+2m, 220.9799m, 0.37494774m, 0.0210m), // O2
            new CONSTANTS(28.010m, 9.67124E-1m, 2.4000E+2m, 5.0700E+2m, 189.9627m, 0.47558333m, 0.0402m)  // CO
        };

        /// <summary>
        /// Read-only record of one component's constants, set only through the constructor.
        /// </summary>
        private struct CONSTANTS
        {
            private decimal m_mol_mass;
            private decimal m_spec_grav;
            private decimal m_crit_temp;
            private decimal m_crit_pres;
            private decimal m_energy_par;  //energy parameter-no  do not confuse with energy unit
            private decimal m_size_par;    // size parameter
            private decimal m_orient_par;  // orientation parameter

            #region Constructor (decimal mol_mass, decimal spec_grav, decimal crit_temp, decimal crit_pres, decimal energy_par, decimal size_par, decimal orient_par)

            public CONSTANTS(decimal mol_mass, decimal spec_grav, decimal crit_temp, decimal crit_pres, decimal energy_par, decimal size_par, decimal orient_par)
            {
                m_mol_mass = mol_mass;
                m_spec_grav = spec_grav;
                m_crit_temp = crit_temp;
                m_crit_pres = crit_pres;
                m_energy_par = energy_par;
                m_size_par = size_par;
                m_orient_par = orient_par;
            }

            #endregion

            public decimal mol_mass
            {
                get { return m_mol_mass; }
            }

            public decimal spec_grav
            {
                get { return m_spec_grav; }
            }

            public decimal crit_temp
            {
                get { return m_crit_temp; }
            }

            public decimal crit_pres
            {
                get { return m_crit_pres; }
            }

            public decimal energy_par
            {
                get { return m_energy_par; }
            }

            public decimal size_par
            {
                get { return m_size_par; }
            }

            public decimal orient_par
            {
                get { return m_orient_par; }
            }
        };

        /// <summary>
        /// Maps an array index to the key used to look up that component's mole fraction in
        /// input.ComponentFractions. Reordering this list or m_Comp alone pairs fractions with the
        /// wrong constants.
        /// </summary>
        private ComponentMolecule[] _componentByIndex = new ComponentMolecule[]
        {
            ComponentMolecule.N2 ,
            ComponentMolecule.CO2,
            ComponentMolecule.H2S,
            ComponentMolecule.H2O,
            ComponentMolecule.He, 
            ComponentMolecule.C1 ,
            ComponentMolecule.C2 ,
            ComponentMolecule.C3 ,
            ComponentMolecule.IC4 ,
            ComponentMolecule.NC4 ,
            ComponentMolecule.IC5 ,
            ComponentMolecule.NC5 ,
            ComponentMolecule.C6 ,
            ComponentMolecule.C7 ,
            ComponentMolecule.C8 ,
            ComponentMolecule.C9 ,
            ComponentMolecule.C10 ,
            ComponentMolecule.O2,
            ComponentMolecule.CO,
        };

        public RedlichKwongCalc()
        {}

        #region Constants
        public string TempUom
        {
            get { return "degR"; }
        }

        public string PressureUom
        {
            get { return "psi"; }
        }

        public string DensityUom
        {
            get { return "lbm/ft3"; }
        }
#endregion

        #region ICalc Members - Calculate

        public void Calculate(RedlichKwongCalcInput input, RedlichKwongCalcOutput output)
        {
            output.ClearValues();

            // As of date
            output.AsOfDate = input.AsOfDate;

            // AsOfDate is copied before this validation, so the output carries it even when the
            // input is rejected.
            input.Validate(output.Info);

            if (output.Info.IsValid)
            {
                decimal Temp = input.Temp.Value;
                decimal Press = input.Pressure.Value;

                decimal[] aa = new decimal[m_NumComponents];
                decimal[] bb = new decimal[m_NumComponents];
                decimal[] aBar = new decimal[m_NumComponents];
                decimal[] bBar = new decimal[m_NumComponents];
                decimal a_mix;
                decimal b_mix0;
                decimal a_mix0;
                decimal _T;
                decimal Af;
                decimal Bf;
                decimal Err;
                decimal Err1;
                int iTest;
                int solved;
                int i;
                int j;

                decimal h2s = input.ComponentFractions[ComponentMolecule.H2S];
                // H2S is folded into the CO2 figure, so co2 here is the combined CO2 plus H2S
                // fraction.
                decimal co2 = input.ComponentFractions[ComponentMolecule.CO2] + h2s;
                // diff_t is subtracted from every critical temperature. Example: no H2S and a CO2
                // fraction of 0.1 give 27 * (0.1 - 0.01) = 2.43.
                decimal diff_t = 27.0m * (co2 - co2 * co2) + 7.5m * ((decimal)Math.Sqrt((double)h2s) - h2s * h2s);

                for (i = 0; i < m_NumComponents; i++)
                {
                    // The corrected critical temperature is floored at 1.0, which keeps it
                    // positive for the 2.5 power and the divisions that follow.
                    aa[i] = m_Comp[i].crit_temp - diff_t;
                    if (aa[i] < 1.0m)
                        aa[i] = 1.0m;

                    // Critical pressure is scaled by the same ratio aa/crit_temp. With diff_t at
                    // 0, both keep their table values.
                    bb[i] = m_Comp[i].crit_pres * (aa[i]) / (m_Comp[i].crit_temp);
                }

                b_mix0 = 0.0m;
                a_mix0 = b_mix0;

                for (i = 0; i < m_NumComponents; i++)
                {
                    // The table has no zero crit_pres and aa is at least 1, so bb is never zero in
                    // these divisions.
                    aBar[i] = 49.26891193493088m * ((decimal)Math.Pow((double)aa[i], 2.5)) / bb[i];
                    bBar[i] = 0.9304331880m * (aa[i]) / bb[i];
                }

                // Mixing rules: b_mix0 is the sum of x_i * bBar_i, and a_mix0 is the double sum of
                // x_i * x_j * sqrt(aBar_i * aBar_j).
                for (i = 0; i < m_NumComponents; i++)
                {
                    decimal a = input.ComponentFractions[_componentByIndex[i]];
                    b_mix0 = b_mix0 + a * bBar[i];
                    for (j = 0; j < m_NumComponents; j++)
                    {
                        decimal b = input.ComponentFractions[_componentByIndex[j]];
                        decimal sqrtab = (decimal)Math.Sqrt((double)(aBar[i] * aBar[j]));
                        a_mix0 = a_mix0 + a * b * sqrtab;
                    }
                }

                //Denormalize temperature if pressure is less than 2500 psia.
                if (Press < 2500.0m)
                    Temp = Temp + 3.5m * (Press / 400.0m - 0.000001m * Press * Press);

                // Temp may have been raised just above for pressures under 2500. At 1000 psi the
                // rise is 3.5 * (2.5 - 1) = 5.25, and that adjusted Temp is used both here and in
                // the density.
                a_mix = a_mix0 / (115.1680970896m * (decimal)Math.Pow((double)Temp, 2.5));
                b_mix0 = b_mix0 / (10.73164m * Temp);

                // Af and Bf are the coefficients of Z^3 - Z^2 + Af*Z - Bf = 0, with Af = A - B -
                // B^2 and Bf = A*B, where A = a_mix*Press and B = b_mix0*Press.
                Af = a_mix * Press - b_mix0 * Press - b_mix0 * b_mix0 * Press * Press;
                Bf = a_mix * b_mix0 * Press * Press;

                // Newton's method starts from the ideal-gas value Z = 1, where the residual
                // reduces to Af - Bf.
                _T = 1.0m;
                Err = _T * _T * (_T - 1.0m) + _T * Af - Bf;

                iTest = 0;
                solved = 0;

                do
                {
                    // Err1 is the derivative 3Z^2 - 2Z + Af. When it is exactly zero the step is
                    // skipped and the same Z is evaluated again.
                    Err1 = 3.0m * _T * _T - 2.0m * _T + Af;

                    if (Err1 != 0.0m)
                        _T = _T - Err / Err1;

                    Err = _T * _T * (_T - 1.0m) + _T * Af - Bf;

                    if (Err < 0.0m)
                        Err = Err * -1.0m;
                    // Convergence is judged on the size of the cubic's residual, below 0.00001,
                    // not on the size of the step.
                    if (Err < m_Tolerance)
                    {
                        solved = 1;
                        break;
                    }

                    iTest++;

                } while (iTest <= m_MaxNumGuess);

                // Getting here unsolved means every allowed iteration ran. The message reports
                // m_MaxNumGuess as the limit.
                if (solved == 0)
                {
                    output.Info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.RedlichKwong.MaxGuessExceeded", "Compressibility Factor could not be calculated in {0} iterations.", m_MaxNumGuess)));                    
                    return;
                }

                // A converged root outside 0.3 to 2.5 is recorded as an error and not returned.
                if (_T > m_UpperLimit || _T < m_LowerLimit)
                {
                    output.Info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.RedlichKwong.OutOfRange", "Compressibility Factor calculated is not in the range {0}-{1}.", m_LowerLimit, m_UpperLimit)));                    
                    return;
                }

                if (solved == 1)
                {
                    output.CompressibilityFactor = _T;

                    // The mixture molar mass is the mole-fraction-weighted sum of mol_mass, so
                    // pure C1 gives 16.043.
                    decimal? mixMolarMass = 0.0m;
                    for (i = 0; i < _componentByIndex.Length; i++)
                    {
                        ComponentMolecule cmp = _componentByIndex[i];
                        mixMolarMass += (input.ComponentFractions[cmp] * m_Comp[i].mol_mass);
                    }

                    // Density = P * M / (R * Z * T), using the adjusted Temp. Example: 1000 psi, M
                    // 16.043, Z 0.9 and T 520 give 16043 / (10.73164 * 0.9 * 520), about 3.19.
                    output.Density = (Press * mixMolarMass) / (m_Rgas * _T * Temp);
                    return;
                }

                output.CompressibilityFactor = 1.0m;
                output.Info.AddError(new CalcError(ResMgr.GetString("Calc.RedlichKwong.CannotCalculate", "Compressibility Factor could not be calculated.")));                
                return;
            }
        }
        #endregion

        /// <summary>
        /// These static values are the convergence tolerance on the cubic's residual and the
        /// accepted range for Z, shared by all instances.
        /// </summary>
        static readonly decimal m_Tolerance = 0.00001m;
        static readonly decimal m_UpperLimit = 2.5m;
        static readonly decimal m_LowerLimit = 0.3m;
    }
}
