/*
 * Internal contract for a numeric editor with a write-only Uom and a UomChanged event.
 */
namespace Velroren.AvocetVM.Client.Mobile.Controls
{
    internal interface IUomNumericEditor
    {
        event System.EventHandler<System.EventArgs> UomChanged;

        string Uom { set; }
    }
}
