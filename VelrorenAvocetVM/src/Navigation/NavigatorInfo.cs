/*
 * Describes a navigator by ID, display text and the set of item type names it supports, and
 * defines an ordering that sorts these descriptions by ID and then by text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Navigation
{
    public class NavigatorInfo
    {
        /// <summary>
        /// Starts as an empty set, so HasSupportedTypes is false on an instance built by the
        /// private constructor.
        /// </summary>
        private HashSet<string> _supportedTypeNames = new HashSet<string>();

        private NavigatorInfo()
        { }

        public NavigatorInfo(string id, string text, IEnumerable<string> supportedTypeNames)
        {
            Id = id;
            Text = text;
            // Both this constructor and the SupportedTypeNames setter pass the incoming names
            // through MiscUtils.ToHashSet before storing them.
            _supportedTypeNames = MiscUtils.ToHashSet(supportedTypeNames);
        }

        public string Text { get; set; }
        public string Id { get; set; }
        public HashSet<string> SupportedTypeNames
        {
            [DebuggerStepThrough]
            get { return _supportedTypeNames; }
            [DebuggerStepThrough]
            set { _supportedTypeNames = MiscUtils.ToHashSet(value); }
        }

        public bool HasSupportedTypes
        {
            // True once at least one type name is held.
            get { return _supportedTypeNames.Count > 0; }
        }
    }

    public class NavigatorInfoComparer : IComparer<NavigatorInfo>
    {
        /// <summary>
        /// Arguments that are the same reference, including two nulls, compare as 0, and a null
        /// sorts after any non-null value. Otherwise the ID decides and the text breaks ties:
        /// ("A","Z") comes before ("B","A"), and ("A","X") comes before ("A","Y").
        /// </summary>
        public int Compare(NavigatorInfo x, NavigatorInfo y)
        {
            int compareResult = 0;
            if (!ReferenceEquals(x, y))
            {
                if (x == null)
                {
                    compareResult = 1;
                }
                else if (y == null)
                {
                    compareResult = -1;
                }
                else
                {
                    // string.Compare uses the current culture and ranks a null string before any
                    // non-null string.
                    compareResult = string.Compare(x.Id, y.Id);
                    if (compareResult == 0)
                    {
                        compareResult = string.Compare(x.Text, y.Text);
                    }
                }
            }
            return compareResult;
        }
    }
}
