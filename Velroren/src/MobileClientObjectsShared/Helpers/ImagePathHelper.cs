/*
 * Maps an item's equipment type, primary transaction type and product to an image name.
 * GetEquipmentImagePath lower-cases the item type and switches on it. Tanks and liquid meters are
 * handed to private helpers, which check for a ticket or seal transaction and otherwise fall back
 * to a name chosen by product. Any unmatched type or product yields an empty string. The public
 * static fields hold the returned names and can be reassigned, which changes every later result.
 */
using Velroren.AvocetVM.UI;
using System;

namespace MobileClientObjectsShared.Helpers
{
    public class ImagePathHelper
    {
        public static string BatteryImagePath = "facility";
        public static string WellTestImagePath = "well_test";
        public static string WellImagePath = "well";
        public static string CompressorImagePath = "compressor";
        public static string MeterSealImagePath = "meter_seal";
        public static string GasMeterMonthImagePath = "gas_meter_month";
        public static string GasMeterImagePath = "gas_meter";
        public static string OilMeterImagePath = "oil_meter";
        public static string WaterMeterImagePath = "water_meter";
        public static string TicketImagePath = "ticket";
        public static string TankSealImagePath = "tank_seal";

        public static string GetEquipmentImagePath(ItemSelection itemSelection, string primaryTransactionType, string changeInterval)
        {
            string imagePath = string.Empty;

            string equipType = itemSelection.ItemType;
            // A null or blank type is left as is; it matches no case and falls to the empty
            // default.
            if (!string.IsNullOrWhiteSpace(equipType))
            {
                equipType = equipType.ToLower();
            }

            switch (equipType)
            {
                case "battery":
                case "facility":
                    return BatteryImagePath;

                case "completion":
                case "well":
                    // Wells show the well-test image only when the transaction type is "well_test"
                    // in any letter case; a null or blank transaction type gives the plain well
                    // image.
                    return string.IsNullOrWhiteSpace(primaryTransactionType) || primaryTransactionType.ToLower() != "well_test" ? WellImagePath : WellTestImagePath;

                case "compressor":
                    return CompressorImagePath;

                case "gas_meter":
                    {
                        if (!string.IsNullOrWhiteSpace(primaryTransactionType) && primaryTransactionType.ToLower() == "seal")
                            return MeterSealImagePath;

                        // Unlike the other checks, this comparison is case-sensitive, so "month"
                        // falls through to the plain gas meter image.
                        if (!string.IsNullOrEmpty(changeInterval) && changeInterval.Equals("MONTH"))
                        {
                            return GasMeterMonthImagePath;
                        }
                        return GasMeterImagePath;
                    }

                case "liquid_meter":
                    return _GetLiquidMeterImagePath(itemSelection, primaryTransactionType);

                case "tank":
                    // Example: type "Tank", transaction null and product "Oil" match neither
                    // ticket nor seal, so the product lookup returns "oil_meter".
                    return _GetTankImagePath(itemSelection, primaryTransactionType);

                default:
                    return imagePath;
            }
        }

        static string _GetTankImagePath(ItemSelection itemSelection, string primaryTransactionType)
        {
            if (!string.IsNullOrWhiteSpace(primaryTransactionType) && primaryTransactionType.ToLower() == "ticket")
                return TicketImagePath;

            if (!string.IsNullOrWhiteSpace(primaryTransactionType) && primaryTransactionType.ToLower() == "seal")
                return TankSealImagePath;

            return _GetImagePathForProduct(itemSelection.Product);
        }

        static string _GetLiquidMeterImagePath(ItemSelection itemSelection, string primaryTransactionType)
        {
            if (!string.IsNullOrWhiteSpace(primaryTransactionType) && primaryTransactionType.ToLower() == "seal")
                return MeterSealImagePath;

            return _GetImagePathForProduct(itemSelection.Product);
        }

        /// <summary>
        /// Shared by the tank and liquid meter paths. Gas, oil and water are matched
        /// case-insensitively; anything else, including null, returns an empty string.
        /// </summary>
        static string _GetImagePathForProduct(string product)
        {
            if (!string.IsNullOrWhiteSpace(product))
            {
                product = product.ToLower();
            }

            switch (product)
            {
                case "gas":
                    return ImagePathHelper.GasMeterImagePath;

                case "oil":
                    return ImagePathHelper.OilMeterImagePath;

                case "water":
                    return ImagePathHelper.WaterMeterImagePath;

                default:
                    return string.Empty;
            }
        }
    }
}
