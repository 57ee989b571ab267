/*
 * String constants naming the two data sources a DataMap can have.
 */
namespace Velroren.AvocetVM.UI
{
    public class ControlMapDataSource
    {
        public const string Transcation = "Transaction";
        public const string Item = "Item";
    }
}
