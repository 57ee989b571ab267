/*
 * Where a value change came from: an input control or the grid.
 */
using System.ComponentModel.DataAnnotations;

namespace Velroren.AvocetVM.Client.UI
{
    public enum ValueChangedSource { Control, Grid }
}
