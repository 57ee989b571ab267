/*
 * Extension helpers for dictionaries of lists, lists, observable collections, lazy sequences,
 * dictionaries and key-value lists, plus a parser for sort specifications. Some helpers change the
 * receiver in place (AddToList, ExtendTo, AddRange, Sort, Overlay, DefaultArrayTo). Others build a
 * new result and leave their inputs alone (GetIntersection, GetKeys, GetValues, ToListBoxEntries).
 * The comparison helpers split into set-style checks on sequences and key or key-and-value checks
 * on dictionaries. Lookups by id either throw or return null when nothing matches, chosen by a
 * flag.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Navigation;

namespace Velroren.AvocetVM.Utilities
{
    public static class CollectionExtensionMethods
    {
        /// <summary>
        /// Appends value to the collection stored under key, creating an empty TList first when the
        /// key is absent; the new() constraint is what lets it build that collection. Example: on
        /// an empty dictionary, AddToList("a", 1) then AddToList("a", 2) leaves one entry "a"
        /// holding [1, 2].
        /// </summary>
        public static void AddToList<TKey, TList, TValue>(this IDictionary<TKey, TList> lookup, TKey key, TValue value)
            where TList : class, ICollection<TValue>, new()
        {
            TList list;
            // http://connect.microsoft.com/VisualStudio/feedback/details/361063/idictionary-tkey-tvalue-trygetvalue-tkey-key-out-tvalue-value-should-be-an-out-tvaluenotnullable-value
            // http://stackoverflow.com/questions/960919/dictionarytkey-tvalue-getvalueortdefault-alternative
            //  TryGetValue sets value to null when it's not found but explicitly sets it to default(TValue) for Nullable<T> :(

            if (!lookup.TryGetValue(key, out list))
            {
                // The assignment inside the call both stores the new collection and keeps it in
                // list, so the Add below works the same for new and existing keys.
                lookup.Add(key, list = new TList());
            }

            list.Add(value);
        }

        /// <summary>
        /// Pads the list at its end until Count equals count; a list already that long or longer is
        /// left untouched. Without a constructor the padding is default(T), which is null for
        /// reference types. With a constructor it is called once per added slot, so each slot gets
        /// its own instance. Example: a list of 2 extended to 5 gains 3 items.
        /// </summary>
        public static void ExtendTo<T>(this List<T> list, int count, Func<T> constructor = null)
        {
            while (list.Count < count)
            {
                if (constructor == null)
                {
                    list.Add(default(T));
                }
                else
                {
                    T item = constructor();
                    list.Add(item);
                }
            }
        }

        /// <summary>
        /// Adds the items one by one through Add, so observers get one change notification per
        /// item; a null collection adds nothing.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> item, IEnumerable<T> collection)
        {
            if (collection != null)
            {
                foreach (var i in collection)
                {
                    item.Add(i);
                }
            }
        }

        /// <summary>
        /// Unlike List.ForEach, null elements are skipped, so the action only sees non-null items;
        /// the sequence itself must not be null.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            foreach (T item in sequence)
            {
                if (item != null)
                {
                    action(item);
                }
            }
        }

        /// <summary>
        /// Sorts in place by a projected key using the key type's default comparer, with null
        /// elements placed after all non-null ones. List.Sort is not stable, so items with equal
        /// keys may change their relative order. An empty list skips the sort.
        /// </summary>
        public static void Sort<T, TKey>(this List<T> list, Func<T, TKey> keySelector)
            where T : class
        {
            if (list.Count > 0)
            {
                var keyComparer = Comparer<TKey>.Default;
                Comparison<T> comparer = (x, y) =>
                {
                    int rc = 0;

                    // Identical references, including two nulls, compare equal without calling
                    // keySelector, so keySelector is never handed a null.
                    if (!object.ReferenceEquals(x, y))
                    {
                        if (x == null)
                        {
                            rc = 1; // null sorts after non-null
                        }
                        else if (y == null)
                        {
                            rc = -1; // non-null sorts before null
                        }
                        else
                        {
                            var xKey = keySelector(x);
                            var yKey = keySelector(y);
                            rc = keyComparer.Compare(xKey, yKey);
                        }
                    }

                    return rc;
                };

                list.Sort(comparer);
            }
        }

        /// <summary>
        /// Merges over into under by key. Each under item whose key appears in over is replaced in
        /// place by copyFunction of the matching over item, and over items with no match are
        /// appended at the end. Example: under [A, B] and over [B2, C], with B2 sharing B's key,
        /// gives [A, copy(B2), copy(C)]. Nothing happens when over or keySelector is null, and
        /// duplicate keys within over make ToDictionary throw.
        /// </summary>
        public static void Overlay<T, TKey>(this List<T> under, IEnumerable<T> over,
            Func<T, TKey> keySelector, Func<T, T> copyFunction)
        {
            if (over != null && keySelector != null)
            {
                var overDict = over.ToDictionary(keySelector);
                for (int i = 0; i < under.Count; i++)
                {
                    // for each item in the list, see if the over list contains a match
                    var item = under[i];
                    TKey itemKey = keySelector(item);
                    if (overDict.ContainsKey(itemKey))
                    {
                        // if so, replace the item by projecting a view on the matching item in over
                        under[i] = copyFunction(overDict[itemKey]);
                        // Removing a matched key keeps it from being appended again below, and a
                        // later under item with the same key is then no longer replaced.
                        overDict.Remove(itemKey);
                    }
                }

                // for all items left in the over list, we can assume this is an addition, so add at the end of the list
                foreach (var item in overDict.Values)
                {
                    under.Add(copyFunction(item));
                }
            }
        }

        /// <summary>
        /// Used to detect if two lists (of any type) contains the same values.
        /// </summary>
		public static bool HasEqualValues<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            // Compares as sets using default equality, so order and repeats are ignored: [1, 1, 2]
            // and [2, 1] count as equal. Two nulls are equal, while exactly one null is not.
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null || second == null)
            {
                return false;
            }
            if (first.Except(second).Any() || second.Except(first).Any())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the first item whose ItemId matches exactly (ordinal, case-sensitive). When none
        /// matches it returns null if throwing is off; with the default flag a missing id throws a
        /// plain Exception naming the id.
        /// </summary>
        public static Item FindById(this List<Item> list, string itemId, bool doThrowIfNotFound = true)
        {
            var item = list.Find(e => string.Equals(e.ItemId, itemId));
            if (item == null && doThrowIfNotFound)
            {
                throw new Exception("Item " + itemId + " does not exist");
            }
            return item;
        }

        /// <summary>
        /// The same scan as the Item overload, matching on LinkId and naming the link in the
        /// exception.
        /// </summary>
        public static ItemLink FindById(this List<ItemLink> list, string linkId, bool doThrowIfNotFound = true)
        {
            var item = list.Find(e => string.Equals(e.LinkId, linkId));
            if (item == null && doThrowIfNotFound)
            {
                throw new Exception("Link " + linkId + " does not exist");
            }
            return item;
        }
        /// <summary>
        /// A direct hash lookup rather than a scan. When the id is missing and throwing is off,
        /// TryGetValue leaves item null and that null is returned.
        /// </summary>
        public static Item FindById(this Dictionary<string, Item> dict, string itemId, bool doThrowIfNotFound = true)
        {
            Item item = null;
            if (!dict.TryGetValue(itemId, out item) && doThrowIfNotFound)
            {
                throw new Exception("Item " + itemId + " does not exist");
            }
            return item;
        }
        /// <summary>
        /// Passes each string twice to the ListBoxEntry constructor, producing one entry per string
        /// in the same order.
        /// </summary>
        public static List<ListBoxEntry> ToListBoxEntries(this List<string> list)
        {
            List<ListBoxEntry> listBoxEntries = new List<ListBoxEntry>();
            foreach (var item in list)
            {
                listBoxEntries.Add(new ListBoxEntry(item, item));
            }
            return listBoxEntries;
        }

        /// <summary>
        /// Keeps the entries of current whose key (when matchKeyOnly) or whole pair also appears in
        /// other, preserving current's order and duplicates; a null other yields an empty list.
        /// Example: current [(a,1),(b,2)] and other [(a,9)] give [(a,1)] when matching keys only
        /// and an empty list otherwise.
        /// </summary>
        public static List<KeyValuePair<TKey, TValue>> GetIntersection<TKey, TValue>(
                    this List<KeyValuePair<TKey, TValue>> current,
                    List<KeyValuePair<TKey, TValue>> other,
                    bool matchKeyOnly)
        {
            List<KeyValuePair<TKey, TValue>> intersection = new List<KeyValuePair<TKey, TValue>>();
            if (other != null)
            {
                if (matchKeyOnly)
                {
                    // Collecting other's keys into a hash set makes each membership test constant
                    // time instead of a scan of other.
                    var hs = new HashSet<TKey>();
                    foreach (var pv in other)
                    {
                        hs.Add(pv.Key);
                    }
                    foreach (var pv in current)
                    {
                        if (hs.Contains(pv.Key))
                        {
                            intersection.Add(pv);
                        }
                    }

                }
                else
                {
                    foreach (var pv in current)
                    {
                        // List.Contains uses KeyValuePair's default equality, which compares both
                        // key and value, and scans other once for every entry of current.
                        if (other.Contains(pv))
                        {
                            intersection.Add(pv);
                        }
                    }
                }
            }

            return intersection;
        }

        /// <summary>
        /// Copies the keys in list order, keeping duplicates.
        /// </summary>
        public static List<TKey> GetKeys<TKey, TValue>(this List<KeyValuePair<TKey, TValue>> pairs)
        {
            List<TKey> keyList = new List<TKey>();
            foreach (var pair in pairs)
            {
                keyList.Add(pair.Key);
            }
            return keyList;
        }

        /// <summary>
        /// Copies the values in list order, keeping duplicates.
        /// </summary>
        public static List<TValue> GetValues<TKey, TValue>(this List<KeyValuePair<TKey, TValue>> pairs)
        {
            List<TValue> valueList = new List<TValue>();
            foreach (var pair in pairs)
            {
                valueList.Add(pair.Value);
            }
            return valueList;
        }

        /// <summary>
        /// Stops at the first element, so the rest of a lazy or long sequence is never enumerated.
        /// </summary>
        public static bool HasValues<T>(this IEnumerable<T> enumList)
        {
            bool hasValues = false;
            foreach (var item in enumList)
            {
                hasValues = true;
                break;
            }
            return hasValues;
        }

        /// <summary>
        /// Walks the whole sequence to count it, so each call re-runs a deferred query.
        /// </summary>
        public static int GetCount<T>(this IEnumerable<T> enumList)
        {
            int count = 0;
            foreach (var item in enumList)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Returns the first element, or default(T) when the sequence is empty. An empty sequence
        /// and one whose first element is default look the same to the caller.
        /// </summary>
        public static T GetFirst<T>(this IEnumerable<T> enumList)
        {
            T firstValue = default(T);
            foreach (var item in enumList)
            {
                firstValue = item;
                break;
            }
            return firstValue;
        }

        /// <summary>
        /// The foreach with an explicit T casts the first element of the non-generic list, so an
        /// element of another type throws InvalidCastException.
        /// </summary>
        public static T GetFirst<T>(this IList enumList)
        {
            T firstValue = default(T);
            foreach (T item in enumList)
            {
                firstValue = item;
                break;
            }
            return firstValue;
        }

        /// <summary>
        /// Descends an IEnumerable depth-first.
        /// </summary>
        public static IEnumerable<T> Descendants<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> DescendBy)
        {
            // Yields in pre-order: each value comes before its children, and those children are
            // fully expanded before the next sibling. DescendBy must return a sequence, possibly
            // empty, for leaves, and the structure must have no cycles or the recursion never
            // ends. Example: root R with children A (which has child A1) and B yields R, A, A1, B.
            foreach (T value in source)
            {
                yield return value;

                foreach (T child in Descendants<T>(DescendBy(value), DescendBy))
                    yield return child;
            }
        }


        /// <summary>
        /// True if this and the other Dictionary have the same keys
        /// </summary>
        public static bool HasEqualKeys<TKey, TValue>(this Dictionary<TKey, TValue> dict, Dictionary<TKey, TValue> otherDict)
        {
            if (otherDict == null)
            {
                return false;
            }
            // The same reference necessarily has the same keys, so the scan is skipped.
            if (dict == otherDict)
            {
                return true;
            }
            // With equal counts and every key of dict found in otherDict, the two key sets must be
            // identical, so checking one direction is enough.
            if (dict.Count != otherDict.Count)
            {
                return false;
            }
            bool equalKeys = true;
            foreach (var key in dict.Keys)
            {
                equalKeys = otherDict.ContainsKey(key);
                if (!equalKeys)
                {
                    break;
                }
            }
            return equalKeys;
        }



        /// <summary>
        /// True if this and the other Dictionary have the same keys and values
        /// </summary>
        public static bool HasEqualKeysAndValues<TKey, TValue>(this Dictionary<TKey, TValue> dict, Dictionary<TKey, TValue> otherDict)
        {
            if (otherDict == null)
            {
                return false;
            }
            if (dict == otherDict)
            {
                return true;
            }
            if (dict.Count != otherDict.Count)
            {
                return false;
            }
            // The default comparer uses IEquatable<T> or an Equals override and handles null
            // values on either side.
            EqualityComparer<TValue> comparer = EqualityComparer<TValue>.Default;
            bool equalKeys = true;
            foreach (var key in dict.Keys)
            {
                equalKeys = otherDict.ContainsKey(key) && comparer.Equals(dict[key], otherDict[key]);
                if (!equalKeys)
                {
                    break;
                }
            }
            return equalKeys;
        }
        /// <summary>
        /// Tolerant version of TryGetValue that doesn't throw if the object is null.
        /// Don't call this version without reason because if the parameters throw 
        /// you're going to wonder what's going on.
        /// </summary>
        public static TValue GetValueSafe<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            // Returns default(TValue) when the dictionary or the key is null, instead of letting
            // TryGetValue throw on a null key. A missing key also gives default(TValue), so the
            // caller cannot tell absence from a stored default.
            if (dictionary == null)
            {
                return default(TValue);
            }

            TValue value = default(TValue);

            if (key != null)
            {
                dictionary.TryGetValue(key, out value);
            }

            return value;
        }
        
        /// <summary>
        /// Builds a comma-separated list such as "Name ASC, Date DESC" from the definitions in
        /// order. Only the exact lowercase "asc" maps to ASC; any other direction, including "ASC"
        /// or null, becomes DESC. An empty list gives an empty string.
        /// </summary>
        public static string GetSortString(this List<SortDefinition> sortingColumns)
        {
            var columns = sortingColumns.Select(sc => sc.ColumnName);
            var order = sortingColumns.Select(sc => sc.SortDirection == "asc" ? "ASC" : "DESC" );
            var sortArray = columns.Zip(order, (col, ord) => col + " " + ord);

            return string.Join(", ", sortArray);            
        }

        /// <summary>
        /// Overwrites every slot with the same value; for reference types all slots then share one
        /// instance.
        /// </summary>
        public static void DefaultArrayTo<T>(this T[] source, T value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source cann't be null");
            }

            for (int i = 0; i < source.Length; i++)
            {
                source[i] = value;
            }
        }

        /// <summary>
        /// One parsed column of an order-by string; Initial marks the first column.
        /// </summary>
        private class OrderByInfo
        {
            public string PropertyName { get; set; }
            public SortDirection Direction { get; set; }
            public bool Initial { get; set; }
        }
        private enum SortDirection
        {
            Ascending = 0,
            Descending = 1
        }

        private const string OrderByDescendingKeyword = "desc";

        /// <summary>
        /// Lazily parses a string like "Prop1, Prop2 desc" into one OrderByInfo per comma-separated
        /// part. Parsing, and any ArgumentException, happens only as the result is enumerated.
        /// Example: "Name, Date desc" gives Name ascending with Initial true, then Date descending
        /// with Initial false. A null or empty string yields nothing.
        /// </summary>
        private static IEnumerable<OrderByInfo> ParseOrderBy(string orderBy)
        {
            if (String.IsNullOrEmpty(orderBy))
            {
                yield break;
            }

            string[] props = orderBy.Split(',');
            for (int i = 0; i < props.Length; i++)
            {
                // Splitting on single spaces means two spaces between name and direction produce
                // an empty middle token and three parts, which is rejected below.
                string[] pair = props[i].Trim().Split(' ');

                if (pair.Length > 2)
                {
                    throw new ArgumentException(String.Format("Invalid OrderBy string '{0}'. Order By Format: Property, Property2 ASC, Property2 DESC", props[i]));
                }

                string prop = pair[0].Trim();

                if (String.IsNullOrEmpty(prop))
                {
                    throw new ArgumentException("Invalid Property. Order By Format: Property, Property2 ASC, Property2 DESC");
                }

                SortDirection direction = SortDirection.Ascending;

                // Only "desc", in any letter case, selects descending; any other second word,
                // including "asc" or a misspelling, falls back to ascending.
                if (pair.Length == 2)
                {
                    direction = OrderByDescendingKeyword.Equals(pair[1].Trim(), StringComparison.OrdinalIgnoreCase) ? SortDirection.Descending : SortDirection.Ascending;
                }

                yield return new OrderByInfo { PropertyName = prop, Direction = direction, Initial = (i == 0) };
            }
        }
    }
}
