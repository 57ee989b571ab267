/*
 * Carries a single as-of date between mobile client handlers, set once at construction.
 */
using System;

namespace Velroren.AvocetVM.Client.Mobile.HandlerMessages
{
    public class AsOfDateMessage
    {
        public DateTime AsOfDate
        {
            get; set;
        }

        public AsOfDateMessage(DateTime asOfDate)
        {
            AsOfDate = asOfDate;
        }
    }
}
