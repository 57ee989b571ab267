/*
 * Holds a single constant, the id value "default".
 */
namespace Velroren.AvocetVM.UI
{
    public class LayoutMapConsts
    {
        public const string DefaultId = "default";
    }
}
