/*
 * Holds a fixed identifier string for the context menu configuration blob.
 */
namespace Velroren.AvocetVM.ItemCore
{
    public class PredefinedBlobId
    {
        public static string ContextMenuConfig = "SystemIdBlobKey.........CTX_MENU";
    }
}
