using System;
using Velroren.AvocetVM.Calculation.Core;
using Xunit;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Crude oil volume correction to 60 degF by API MPMS 11.1 Table 6A, as the tank and liquid
    /// ticket screens use it.
    /// </summary>
    public class APIVolumeCorrectionTests
    {
        // Hand calculation: rho60 = 141.5 / (131.5 + 30) * 999.012 = 875.295 kg/m3,
        // alpha = 341.0957 / rho60^2 = 4.45212e-4 /degF, dt = 40 degF,
        // VCF = exp(-alpha dt (1 + 0.8 alpha dt)) = exp(-0.0180622) = 0.98210 (table value 0.9821).
        [Fact]
        public void Table6AGivesTheCrudeOilFactorAt100F()
        {
            decimal vcfc, vcfp;
            int iflag;
            new APIVolumeCorrectionFactorCalc().Table6a(30.0m, 100.0m, out vcfc, out vcfp, out iflag);

            double rho60 = 141.5 / (131.5 + 30) * 999.012;
            double alpha = 341.0957 / (rho60 * rho60);
            double expected = Math.Exp(-alpha * 40 * (1 + 0.8 * alpha * 40));
            Assert.Equal(0, iflag);
            Assert.Equal(Math.Round(expected, 4), (double)vcfp, 0.00005);
        }

        // 30.0 API observed at 60 F is 30.0 API at 60 F; at 100 F its density is the 60 F density
        // times the Table 6A factor 0.9821, so API = 161.5 / 0.9821 - 131.5 = 32.9.
        [Fact]
        public void GravityIsCorrectedToTheTargetTemperature()
        {
            decimal gravity;
            new APIVolumeCorrectionFactorCalc().APIGravityCorrectedtoTemp(ProductTypes.CRUDE_OIL, 30.0m, 60.0m, false, out gravity, 100.0m);

            Assert.Equal(32.9m, gravity);
        }

        [Fact]
        public void GravityOutsideTheTableIsRejected()
        {
            decimal vcfc, vcfp;
            int iflag;
            Assert.Throws<ArgumentException>(() => new APIVolumeCorrectionFactorCalc().Table6a(150m, 100m, out vcfc, out vcfp, out iflag));
        }
    }
}
