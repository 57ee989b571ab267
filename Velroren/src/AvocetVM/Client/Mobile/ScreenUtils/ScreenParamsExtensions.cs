/*
 * Builds the cache keys for a screen from a ScreenParams, always pairing the screen definition's
 * Id with the selected item's ItemId and the StopId. MobileScreenDef and ItemSelection are
 * dereferenced, so both must be set, as ScreenCoordinator.BuildScreenParams does.
 */
namespace Velroren.AvocetVM.Client.Mobile.ScreenUtils
{
    using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
    using Velroren.AvocetVM.Screens;
    using Velroren.AvocetVM.Validation;

    public static class ScreenParamsExtensions
    {
        public static RawStopItemDataCacheKey BuildRawStopDataItemCacheKey(this ScreenParams screenParams)
        {
            return new RawStopItemDataCacheKey(screenParams.MobileScreenDef.Id, 
                                               screenParams.ItemSelection.ItemId, 
                                               screenParams.StopId);
        }

        public static TransactionDataCacheKey BuildTransactionDataCacheKey(this ScreenParams screenParams,
                                                            TransactionScreenType screenType = null)
        {
            // Unlike the other two keys, this one also carries the ChangeIntervalType. The same
            // screen, item and stop with a different interval type therefore give different key
            // arguments.
            return new TransactionDataCacheKey(screenParams.MobileScreenDef.Id,
                                               screenParams.ItemSelection.ItemId,
                                               screenParams.StopId,
                                               screenType,
                                               screenParams.ChangeIntervalType);
        }

        public static ValidationDataCacheKey BuildValidationDataCacheKey(this ScreenParams screenParams,
                                                            TransactionScreenType screenType = null,
                                                            IValidationHost host = null)
        {
            // The host is passed before the screen type here, the reverse of this method's
            // parameter order, and both default to null.
            return new ValidationDataCacheKey(screenParams.MobileScreenDef.Id,
                                              screenParams.ItemSelection.ItemId,
                                              screenParams.StopId,
                                              host,
                                              screenType);
        }
    }
}
