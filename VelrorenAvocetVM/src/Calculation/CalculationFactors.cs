/*
 * Each method ignores its item and XML arguments and returns a per-application factor from
 * ConfigCache keyed by DataConfig.AppId; results are nullable, so callers must handle a missing
 * factor.
 */
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Calculation
{
    public class CalculationFactors
    {
        public static decimal? GetGasOilRatio(Item item, XElement navigationParamsNode)
        {
            return ConfigCache.GetGasOilRatio(DataConfig.AppId);
        }

        public static decimal? GetOilDensity(Item item, XElement navigationParamsNode)
        {
            return ConfigCache.GetOilDensity(DataConfig.AppId);
        }

        public static decimal? GetWaterDensity(Item item, XElement navigationParamsNode)
        {
            return ConfigCache.GetWaterDensity(DataConfig.AppId);
        }
    }
}
