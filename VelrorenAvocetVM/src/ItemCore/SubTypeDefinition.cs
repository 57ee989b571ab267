using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// A sub type of an item type: the items of BaseType whose property values pass the filter
	/// at a given date. The id is the sub type's name.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SubTypeDefinition
	{
		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string BaseType { get; set; }

		[DataMember]
		public SubTypeFilterDefinition FilterDefinition { get; set; }

		[XmlIgnore]
		public string SubTypeName
		{
			get { return Id; }
		}

		/// <summary>
		/// The sub type that every item of the type belongs to: named after the type, no filter.
		/// </summary>
		public static SubTypeDefinition CreateDefault(string itemType)
		{
			return new SubTypeDefinition { Id = itemType, BaseType = itemType, FilterDefinition = new SubTypeFilterDefinition() };
		}

		public static List<string> ToIds(IEnumerable<SubTypeDefinition> subTypes)
		{
			return subTypes.Select(subType => subType.Id).ToList();
		}

		/// <summary>
		/// False, rather than an error, when the sub type is unknown or cannot be evaluated.
		/// </summary>
		public static bool IsItemOfSubTypeSafe(string subType, Item item, DateTime dt)
		{
			try
			{
				return ItemSubTypeDefCache.GetSubTypeDef(subType).IsItemOfSubType(item, dt);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// An item of another type than BaseType (when one is set) is never of this sub type; an
		/// empty filter takes every item of the type.
		/// </summary>
		public bool IsItemOfSubType(Item item, DateTime dt)
		{
			if (item == null)
				return false;
			if (!string.IsNullOrEmpty(BaseType) && item.ItemType != BaseType)
				return false;
			if (FilterDefinition == null)
				return true;
			return _Matches(FilterDefinition.FilterElements, item, dt);
		}

		/// <summary>
		/// Each element after the first joins the result so far with its own logical operator;
		/// Not turns an element's result around.
		/// </summary>
		private static bool _Matches(List<FilterElementBase> elements, Item item, DateTime dt)
		{
			bool result = true;
			bool first = true;
			foreach (FilterElementBase element in elements ?? new List<FilterElementBase>())
			{
				bool match;
				if (element is FilterEntryGroup)
					match = _Matches(((FilterEntryGroup)element).FilterElements, item, dt);
				else
					match = _Matches((FilterEntry)element, item, dt);
				if (element.Not == true)
					match = !match;

				if (first)
					result = match;
				else if (element.LogicalOperator == SQLLogicalOperator.Or)
					result = result || match;
				else
					result = result && match;
				first = false;
			}
			return result;
		}

		private static bool _Matches(FilterEntry entry, Item item, DateTime dt)
		{
			if (!string.IsNullOrEmpty(entry.ItemType) && entry.ItemType != item.ItemType)
				return false;
			ItemProperty property = item.GetProperty(entry.Column);
			if (property == null || property.PropertyDefinition == null)
				return false;

			object value = item.GetPropertyValue(entry.Column, dt) ?? entry.DefaultValOnNull;
			switch (entry.Operator)
			{
				case SQLOperator.IsNull:
					return DataUtils.IsNullOrEmpty(value);
				case SQLOperator.IsNotNull:
					return !DataUtils.IsNullOrEmpty(value);
				default:
					return DataUtils.IsPropertyValueSelected(value, entry.Value, property.PropertyDefinition.Type, entry);
			}
		}
	}

	[Serializable]
	[DataContract]
	public class SubTypeFilterDefinition
	{
		private List<FilterElementBase> _filterElements = new List<FilterElementBase>();

		[DataMember]
		public List<FilterElementBase> FilterElements
		{
			get { return _filterElements; }
			set { _filterElements = MiscUtils.ToList(value); }
		}
	}
}
