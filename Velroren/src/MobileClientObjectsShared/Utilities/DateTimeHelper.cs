/*
 * Builds picker lists of years and months ending at toDate, as ModelBase entries. Each method
 * steps back one month at a time from toDate, formats each month, removes duplicates and reverses,
 * so entries run from oldest to newest. The from-date overloads take the month span from
 * DateUtils.GetMonthDifference plus one, so the month of toDate itself is always index zero.
 */
using MobileClientObjectsShared.DataModels;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Utilities;
using System;
using System.Linq;
using System.Collections.Generic;

namespace MobileClientObjectsShared.Utilities
{
    public static class DateTimeHelper
    {

        public static List<ModelBase> GetYears(DateTime toDate, int interval)
        {
            // Example: toDate in March with interval 5 covers March back to the previous November,
            // giving years Y then Y-1, which reverse to Y-1, Y. An interval of 0 gives an empty
            // list, and a negative interval makes Enumerable.Range throw.
            var filteredYears = Enumerable.Range(0, interval)
                .Select(i => toDate.AddMonths(-i).ToString("yyyy"))
                .Distinct()
                .Reverse();

            List<ModelBase> years = new List<ModelBase>();
            foreach (string year in filteredYears)
            {
                years.Add(new ModelBase { Key = year, Text = year });
            }

            return years;
        }

        public static List<ModelBase> GetYears(DateTime toDate, DateTime fromDate)
        {
            // The range count is the difference plus one, so a difference of 2 covers toDate's
            // month and the two months before it.
            var filteredYears = Enumerable.Range(0, DateUtils.GetMonthDifference(fromDate, toDate) + 1)
               .Select(i => toDate.AddMonths(-i).ToString("yyyy"))
               .Distinct()
               .Reverse();

            List<ModelBase> years = new List<ModelBase>();
            foreach (string year in filteredYears)
            {
                years.Add(new ModelBase { Key = year, Text = year });
            }

            return years;
        }

        public static List<ModelBase> GetMonths(DateTime toDate, int interval)
        {
            // Months are formatted as number and name in the current culture, such as "3/March".
            // Duplicates collapse across years. Example: toDate in March with interval 14 runs
            // from March back to the prior April; the repeated March and February drop out, so the
            // reversed list runs April through March with 12 entries.
            var filteredMonths = Enumerable.Range(0, interval)
                .Select(i => toDate.AddMonths(-i).ToString("M'/'MMMM"))
                .Distinct()
                .Reverse();

            return _GetMonths(filteredMonths);
        }

        public static List<ModelBase> GetMonths(DateTime toDate, DateTime fromDate)
        {
            var filteredMonths = Enumerable.Range(0, DateUtils.GetMonthDifference(fromDate, toDate) + 1)
                .Select(i => toDate.AddMonths(-i).ToString("M'/'MMMM"))
                .Distinct()
                .Reverse();

            return _GetMonths(filteredMonths);
        }

        static List<ModelBase> _GetMonths(IEnumerable<string> filteredMonths)
        {
            List<ModelBase> months = new List<ModelBase>();
            foreach (string month in filteredMonths)
            {
                // Splits "3/March" into key "3" and text "March". A month name that itself
                // contains '/' or '-' yields more than two parts, and that month is left out.
                var monthParts = month?.Split('/', '-');
                if (monthParts != null && monthParts.Length == 2)
                {
                    months.Add(new ModelBase { Key = monthParts[0], Text = monthParts[1] });
                }
            }

            return months;
        }

    }
}
