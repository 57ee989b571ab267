/*
 * Four upper-case codes for picking a default date, plus a builder that pairs each code with a
 * localized display label.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Enums
{
    public class DateMethod
    {
        public const string Today = "TODAY";
        public const string Yesterday = "YESTERDAY";
        public const string EndOfLastMonth = "ENDOFLASTMONTH";
        public const string LastDateEntered = "LASTDATEENTERED";

        /// <summary>
        /// Builds a new list on every call. The second argument to ResMgr.GetString is the fallback
        /// text. The first entry pairs an empty code with "(Default)", so an empty string is a
        /// valid choice alongside the four codes.
        /// </summary>
        public static List<StringPair> GetList()
        {
            return new List<StringPair>() 
            { 
                new StringPair(string.Empty, ResMgr.GetString("Screen.UserSet.DefaultDateMethod.Default", "(Default)")),
                new StringPair(Today, ResMgr.GetString("Screen.UserSet.DefaultDateMethod.Today", "Today")),
                new StringPair(Yesterday, ResMgr.GetString("Screen.UserSet.DefaultDateMethod.Yesterday", "Yesterday")),
                new StringPair(EndOfLastMonth, ResMgr.GetString("Screen.UserSet.DefaultDateMethod.EndOfLastMonth", "End of Last Month")),
                new StringPair(LastDateEntered, ResMgr.GetString("Screen.UserSet.DefaultDateMethod.LastDateEntered", "Last Date Entered")),
            };
        }
    }
}
