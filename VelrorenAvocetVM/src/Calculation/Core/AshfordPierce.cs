/*
 * Computes oil flow through a choke from a two-phase correlation, and back-solves the discharge
 * coefficient from a known rate. Both public methods build the same two factors. calc_alpha uses
 * the oil formation volume factor from calc_Bo plus the water cut. calc_beta uses the
 * downstream-to-upstream pressure ratio, free gas and the phase gravities. Both factors get
 * solution gas from calc_rs_factor. No state is kept between calls, and divisions by zero yield 0,
 * so a 0 result can mean degenerate input rather than no flow.
 */
using System;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class AshfordPierce
    {
        /// <summary>
        /// Rate = 3.51 × Cd × choke² × alpha × beta, evaluated in double. For example, a 32/64
        /// choke with Cd 0.8 gives 3.51 × 0.8 × 1024 ≈ 2875 before alpha and beta. A null Cd or
        /// choke throws on the double cast.
        /// </summary>
        public decimal? OilFlowRateBbld(decimal? in_discharge_coefficient,
                                        decimal? in_choke_in64,
                                        decimal? in_temp_upstream_F,
                                        decimal? in_press_upstream_psia,
                                        decimal? in_press_downstream_psia,
                                        decimal? in_gor, decimal? in_water_cut,
                                        decimal? in_oil_gravity,
                                        decimal? in_gas_gravity,
                                        decimal? in_water_gravity,
                                        decimal? in_gas_compressibility)
        {
            decimal? alpha = 0, beta = 0;
            alpha = calc_alpha(in_temp_upstream_F, in_press_upstream_psia, in_water_cut, in_oil_gravity, in_gas_gravity);
            beta = calc_beta(in_temp_upstream_F, in_press_upstream_psia, in_press_downstream_psia,
                             in_gor, in_water_cut, in_oil_gravity, in_gas_gravity, in_water_gravity,
                             in_gas_compressibility);
            return (decimal?)(3.51 * (double)in_discharge_coefficient * Math.Pow((double)in_choke_in64, 2) * (double)alpha * (double)beta);
        }

        /// <summary>
        /// This inverts OilFlowRateBbld for Cd. It uses decimal arithmetic where the forward method
        /// uses double, so a round trip can differ in the last digits.
        /// </summary>
        public decimal? DischargeCoefficient(decimal? in_oil_flow_rate_bbld,
                                             decimal? in_choke_in64,
                                             decimal? in_temp_upstream_F,
                                             decimal? in_press_upstream_psia,
                                             decimal? in_press_downstream_psia,
                                             decimal? in_gor,
                                             decimal? in_water_cut,
                                             decimal? in_oil_gravity,
                                             decimal? in_gas_gravity,
                                             decimal? in_water_gravity,
                                             decimal? in_gas_compressibility)
        {
            decimal? cd = 0;
            decimal? op_term = 0;
            decimal? chk_term = 0;

            decimal? alpha = calc_alpha(in_temp_upstream_F, in_press_upstream_psia,
                                        in_water_cut, in_oil_gravity, in_gas_gravity);
            decimal? beta = calc_beta(in_temp_upstream_F, in_press_upstream_psia,
                                      in_press_downstream_psia, in_gor, in_water_cut,
                                      in_oil_gravity, in_gas_gravity, in_water_gravity,
                                      in_gas_compressibility);

            // .Value throws InvalidOperationException on a null choke. For a 32/64 choke this term
            // is 3.51 × 1024 = 3594.24.
            chk_term = 3.51m * (decimal)Math.Pow((double)in_choke_in64.Value, 2);
            op_term = chk_term * alpha * beta;

            // op_term is 0 when alpha or beta fell back to 0, and then Cd is returned as 0 instead
            // of dividing.
            if (op_term != 0)
            {
                cd = in_oil_flow_rate_bbld / op_term;
            }
            else
            {
                cd = 0;
            }

            return cd;
        }

        /// <summary>
        /// alpha = 1 / sqrt(Bo + water cut). For example, Bo 1.2 and cut 0.3 give 1 / sqrt(1.5) ≈
        /// 0.8165.
        /// </summary>
        private decimal? calc_alpha(decimal? temp_F, decimal? press_psia, decimal? water_cut, decimal? oil_gravity, decimal? gas_gravity)
        {
            int NUM = 1;
            decimal? alpha = 0, alpha_num = 0, alpha_denom = 0;

            decimal? Bo = calc_Bo(temp_F, press_psia, oil_gravity, gas_gravity);

            // A negative sum makes Math.Sqrt return NaN, and the decimal cast of NaN throws
            // OverflowException. A zero sum, such as oil gravity 0 forcing Bo to 0 with a zero
            // cut, takes the else branch below.
            alpha_denom = (decimal)Math.Sqrt((double)Bo + (double)water_cut);
            if (alpha_denom != 0)
            {
                alpha_num = NUM;
                alpha = alpha_num / alpha_denom;
            }
            else
            {
                alpha = 0;
            }

            return alpha;
        }

        private decimal? calc_beta(decimal? temp_F,
                                   decimal? press_psia,
                                   decimal? line_press_psia,
                                   decimal? gor_scfStb, 
                                   decimal? water_cut, 
                                   decimal? oil_gravity, 
                                   decimal? gas_gravity, 
                                   decimal? water_gravity, 
                                   decimal? gas_compressibility)
        {
            int NUM = 1;
            // The expansion ratio is fixed at 1.04, so cnst_valid is 26 and exponent is 0.04/1.04
            // ≈ 0.0385.
            decimal? gamma = 1.04m;
            decimal? beta = 0, B2_valid = 0;

            decimal? rankine_temp = UnitConverterCache.Convert("F", "R", temp_F);
            decimal? pa_press = UnitConverterCache.Convert("psia", "lbf/ft2", press_psia);

            // denom1 uses solution gas Rs, and denom2 further down uses total GOR.
            decimal? term1 = 0.000217m * gas_gravity;
            decimal? rs_factorterm1 = calc_rs_factor(press_psia,temp_F,oil_gravity,gas_gravity);
            decimal? term2 = term1 * rs_factorterm1;
            decimal? term3 = oil_gravity + term2;
            decimal? term4 = water_cut * water_gravity;
            decimal? denom1 = term3 + term4;

            decimal? term6 = 0.000217m * gas_gravity;
            decimal? term7 = term6 * gor_scfStb;
            decimal? term8 = oil_gravity + term7;
            decimal? term9 = water_cut * water_gravity;
            decimal? denom2 = term8 + term9;

            // term12 is temperature in Rankine × Z × free gas (GOR − Rs). It is negative when Rs
            // exceeds GOR.
            decimal? term10 = rankine_temp * gas_compressibility;
            decimal? term11 = gor_scfStb - calc_rs_factor(press_psia, temp_F, oil_gravity, gas_gravity);
            decimal? term12 = term10 * term11;

            decimal? numer = 0;
            decimal? denom = 0;

            decimal? div_valid = 0;
            // The pressure ratio is downstream over upstream. A zero upstream pressure sets it to
            // 0, which later forces denom, and so beta, to 0.
            if (press_psia != 0)
            {
                div_valid = line_press_psia / press_psia;
            }
            else
            {
                div_valid = 0;
            }

            decimal? cnst_valid = gamma / (gamma - NUM);
            decimal? exponent = (gamma - NUM) / gamma;

            // At ratio 0.5, 1 − 0.5^0.0385 ≈ 0.026 and the pressure term's 1 − 0.5 = 0.5.
            decimal? expansion_term = cnst_valid * term12 * (NUM - (decimal)Math.Pow((double)div_valid, (double)exponent));
            decimal? pressure_term = 198.6m * pa_press * (NUM - div_valid);
            numer = (expansion_term + pressure_term) * denom1;

            // A downstream pressure above upstream makes the pressure term negative. A negative
            // numerator then gives beta 0, and so zero flow.
            if (numer >= 0)
            {
                B2_valid = (decimal)Math.Sqrt((double)numer);
            }
            else
            {
                B2_valid = 0;
            }

            if (pa_press != 0 && div_valid != 0)
            {
                // At ratio 0.5, 0.5^(1/1.04) ≈ 0.514.
                decimal pow_val = (decimal)Math.Pow((double)div_valid, 1d / (double)gamma);
                denom = (198.6m + term12 / pa_press / pow_val) * denom2;
            }
            else
            {
                denom = 0;
            }

            if (denom != 0)
            {
                beta = B2_valid / denom;
            }
            else
            {
                beta = 0;
            }

            return beta;
        }

        /// <summary>
        /// Bo = (1 + 0.00033 / og^1.8297 × (T − 60)) × (1 + 0.00048 × Rs). For og 0.85 and 180 °F,
        /// the first factor is about 1 + 0.000444 × 120 ≈ 1.053.
        /// </summary>
        private decimal? calc_Bo(decimal? temp_F, decimal? press_psia, decimal? 
            oil_gravity, decimal? gas_gravity)
        {
            int NUM = 1;
            int t60 = 60;

            decimal? Bo = 0, Bo_term1 = 0, Bo_term2 = 0, Bo_term3 = 0, Bo_denom = 0;

            // Only an oil gravity of 0 makes this power 0, and then Bo is returned as 0.
            Bo_denom = (decimal)Math.Pow((double)oil_gravity, 1.8297);

            if (Bo_denom != 0)
            {
                Bo_term1 = 0.00033m / Bo_denom;
                Bo_term2 = temp_F - t60;
                Bo_term3 = Bo_term1 * Bo_term2;
                Bo_term3 = NUM + Bo_term3;
                decimal? term3a= calc_rs_factor(press_psia, temp_F, oil_gravity, gas_gravity);

                decimal? term3 = NUM + 0.00048m* term3a;
                Bo = Bo_term3 * term3;
            }
            else
            {
                Bo = 0;
            }
            return Bo;
        }

        /// <summary>
        /// The parameter order is pressure then temperature, the reverse of calc_Bo, and every
        /// caller passes them in that order. Rs = (p × gg / (T + 460) / (0.023 × og^3.8))^1.17647,
        /// where T + 460 gives Rankine.
        /// </summary>
        private decimal? calc_rs_factor(decimal? press_psia, decimal? temp_F, decimal? oil_gravity, decimal? gas_gravity)
        {
            decimal? rs_factor = 0;
            decimal? carg_denom;

            carg_denom = 0.023m * (decimal)Math.Pow((double)oil_gravity, 3.8);
            if (carg_denom != 0)
            {
                decimal? rs_factor_exponent = 1.17647m;
                decimal? value = press_psia * gas_gravity;
                // Example: p 1000, gg 0.7, T 180 and og 0.85 give 700/640 / 0.0124 ≈ 88.2, and
                // 88.2^1.17647 ≈ 194.
                double base_value = (double)value / ((double)temp_F + 460) * (1.0 / (double)carg_denom);
                // A negative base, such as p × gg < 0 or T below −460, makes Math.Pow return NaN,
                // and the decimal cast then throws.
                decimal? pow_val = (decimal)Math.Pow(base_value, (double)rs_factor_exponent);
                rs_factor = pow_val;
            }
            else
            {
                rs_factor = 0;
            }

            return rs_factor;
        }
    }
}
