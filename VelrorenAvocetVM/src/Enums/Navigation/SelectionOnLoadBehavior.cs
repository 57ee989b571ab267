/*
 * Four codes for what a list selects when it loads, plus a builder that pairs three of them with
 * localized labels.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Enums.Navigation
{
    public class SelectionOnLoadBehavior
    {
        /// <summary>
        /// nameof makes each value equal its own constant name, so renaming a constant also changes
        /// its stored text.
        /// </summary>
        public const string DoNothingOnLoad = nameof(DoNothingOnLoad);
        public const string SelectFirstRowOnLoad = nameof(SelectFirstRowOnLoad);
        public const string SelectLastRowOnLoad = nameof(SelectLastRowOnLoad);
        public const string Default = nameof(Default);


        /// <summary>
        /// Returns a new list on each call. Default is left out, and DoNothingOnLoad is labeled
        /// through the resource key ending in .Default.
        /// </summary>
        public static List<StringPair> GetList()
        {
            return new List<StringPair>()
            {
                new StringPair(DoNothingOnLoad, ResMgr.GetString("Screen.UserSettings.NavOnLoad.Default", "No Selection")),
                new StringPair(SelectFirstRowOnLoad, ResMgr.GetString("Screen.UserSettings.NavOnLoad.SelectFirst", "Select First Item")),
                new StringPair(SelectLastRowOnLoad, ResMgr.GetString("Screen.UserSettings.NavOnLoad.SelectLast", "Select Last Item"))
            };
        }
    }
}
