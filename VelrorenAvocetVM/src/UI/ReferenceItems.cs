/*
 * Holds one item reference for filtering and tests it against a tree of filter elements. A
 * ReferenceItem pairs an ItemSelection and a version string with a bag of named property values
 * and a source item id. MatchesFilter walks the tree from the top. Groups fold the results of
 * their children with And or Or. A leaf entry checks the item type and one property. It converts
 * the filter value to the stored value's runtime type, then compares with Equals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.UI
{
    [Serializable]
    [DataContract]
    public class ReferenceItem
    {
        public ReferenceItem() { }
        /// <summary>
        /// Builds the ItemSelection from the item and date, passing a fixed placeholder display
        /// name.
        /// </summary>
        public ReferenceItem(Item item, DateTime asOfdate, string version)
        {
            ItemSelection = new ItemSelection(item, asOfdate, "ITEM NAME MISSING");
            Version = version;
        }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public ItemSelection ItemSelection { get; set; }

        [DataMember]
        public Dictionary<string, object> Properties { get; set; } = new Dictionary<string, object>();


        [DataMember]
		public string FromItemId
		{
			get; set;
		}
    }

    public static class ReferenceItemExtensions
    {
        /// <summary>
        /// Is this referenceItem a match for the specified filterElement?
        /// </summary>
        public static bool MatchesFilter(this ReferenceItem refItem, FilterElementBase filterElement)
        {
            bool result = false;

            // Groups recurse into every child, so nested groups are evaluated depth first.
            if (filterElement is FilterEntryGroup)
            {
                // Seed is true only for And, so an empty And group matches and an empty Or group
                // does not.
                result = (filterElement.LogicalOperator == SQLLogicalOperator.And);
                foreach (FilterElementBase nestedFilterElement in (filterElement as FilterEntryGroup).FilterElements)
                {
                    // Any operator other than Or folds with &, so with a seed of false such a
                    // group can never become true.
                    result = (filterElement.LogicalOperator != SQLLogicalOperator.Or)
                        ? result & refItem.MatchesFilter(nestedFilterElement)
                        : result | refItem.MatchesFilter(nestedFilterElement);
                }
            }
            else if (filterElement is FilterEntry)
            {
                FilterEntry filterEntry = filterElement as FilterEntry;

                // A different item type rejects the entry before any property is looked at.
                if (refItem.ItemSelection.ItemType != filterEntry.ItemType)
                {
                    return false;
                }

                // An item lacking the filtered column never matches, even when the entry has a
                // DefaultValOnNull.
                if (!refItem.Properties.ContainsKey(filterEntry.Column))
                {
                    return false;
                }

	            object refVal;
                object filterVal;

                // The stored value's runtime type picks the conversion, so the filter value is
                // converted to that type before the Equals comparison; a null stored value uses
                // the type of DefaultValOnNull, and with no default there is no match.
                object typeSource = refItem.Properties[filterEntry.Column] ?? filterEntry.DefaultValOnNull;
                if (typeSource == null)
                {
                    return false;
                }
                string propType = typeSource.GetType().Name;

                // The runtime type name picks the branch: for example, a stored boxed int takes
                // "Int32", so both sides become int and boxed-int Equals compares the numbers.
                switch (propType)
                {
                    case "Boolean":
                        filterVal = TypeConvertUtils.ToNullableBool(filterEntry.Value);
                        object nullBool = TypeConvertUtils.ToNullableBool(filterEntry.DefaultValOnNull);
	                    bool? boolVal = refItem.Properties[filterEntry.Column] as bool?;
						// A null stored value falls back to DefaultValOnNull in this branch.
						refVal = boolVal.HasValue ? boolVal.Value : nullBool;
                        break;
                    case "String":
                        filterVal = TypeConvertUtils.ToString(filterEntry.Value);
                        object nullString = TypeConvertUtils.ToString(filterEntry.DefaultValOnNull);
                        refVal = refItem.Properties[filterEntry.Column] as String ?? nullString;
                        break;
                    case "Int32":
                        filterVal = TypeConvertUtils.ToNullableInt(filterEntry.Value);
                        object nullInt = TypeConvertUtils.ToNullableInt(filterEntry.DefaultValOnNull);
						int? intVal = refItem.Properties[filterEntry.Column] as int?;
						refVal = intVal.HasValue ? intVal.Value : nullInt;
                        break;
                    case "Double":
                        filterVal = TypeConvertUtils.ToNullableDouble(filterEntry.Value, null);
                        object nullDouble = TypeConvertUtils.ToNullableDouble(filterEntry.DefaultValOnNull, null);
	                    double? doubleVal = refItem.Properties[filterEntry.Column] as Double?;
						refVal = doubleVal.HasValue ? doubleVal.Value : nullDouble;
						break;
                    default:
                        // Unsupported property types pause an attached debugger and then throw.
                        Debugger.Break();
                        throw new Exception(String.Format("Property {0} of type {1} is not handled in FilterEntry.", filterEntry.Column, propType));
                }

                // This is reached when the stored value is null and DefaultValOnNull converts to
                // null in the chosen branch.
                if (refVal == null)
                {
                    Debugger.Break();
                    return false;
                }

                // Only Equal and NotEqual are supported. When the filter value converts to null,
                // Equal fails and NotEqual succeeds.
                switch (filterEntry.Operator)
                {
                    case SQLOperator.Equal:
                        result = refVal.Equals(filterVal);
                        break;
                    case SQLOperator.NotEqual:
                        result = !refVal.Equals(filterVal);
                        break;

                    default:
                        throw new UnhandledCaseException(filterEntry.Operator);
                }
            }

			return result;
        }
    }
}
