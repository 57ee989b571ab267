/*
 * Holds a date paired with a row identifier that may be null, and formats the pair as readable
 * text for display or logging.
 */
using System;

namespace Velroren.AvocetVM.Client.Mobile.TransactionHelpers
{
    public class TransactionKey
    {
        public TransactionKey(DateTime date, string rowID)
        {
            this.DateTimeValue = date;
            this.RowID = rowID;
        }

        public DateTime DateTimeValue { get; set; }

        public string RowID { get; set; }

        public override string ToString()
        {
            string str = "";
            // When RowID is null the value part is left out, so only the date is printed.
            if (RowID != null)
            {
                str = string.Format("Key Date:{0} Key Value:{1}", DateTimeValue, RowID);
            }
            else
            {
                str = string.Format("Key Date: {0}", DateTimeValue);
            }
            return str;
        }
    }
}
