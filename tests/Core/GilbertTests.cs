using Velroren.AvocetVM.Calculation.Core;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    public class GilbertTests
    {
        // Gilbert: Q = C * P * S^2 / sqrt(GLR); C=0.1, P=10, S=20, GLR=400 gives 0.1*10*400/20 = 20.
        [Fact]
        public void LiquidRateAndConstantInvertEachOther()
        {
            var gilbert = new Gilbert();
            Assert.Equal(20m, decimal.Round(gilbert.LiquidFlowRate_m3d(20m, 10m, 0.1m, 400m).Value, 6));
            Assert.Equal(0.1m, decimal.Round(gilbert.GilbertConstant(400m, 10m, 20m, 20m).Value, 6));
        }

        [Fact]
        public void NonPositiveRatioGivesZeroAndMissingInputGivesNull()
        {
            var gilbert = new Gilbert();
            Assert.Equal(0m, gilbert.LiquidFlowRate_m3d(20m, 10m, 0.1m, 0m));
            Assert.Null(gilbert.LiquidFlowRate_m3d(null, 10m, 0.1m, 400m));
            Assert.Null(gilbert.GilbertConstant(0m, 10m, 20m, 20m));
        }
    }
}
