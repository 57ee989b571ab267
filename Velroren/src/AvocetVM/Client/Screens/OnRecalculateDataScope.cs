/*
 * Scope of a recalculation: the active row or all rows.
 */
namespace Velroren.AvocetVM.Client.Screens
{
    public enum OnRecalculateDataScope { Unknown, ActiveRow, AllRows}
}
