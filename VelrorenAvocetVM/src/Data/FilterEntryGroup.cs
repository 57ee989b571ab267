using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Data
{
	[Serializable()]
	[DataContract]
	public class FilterEntryGroup : FilterElementBase
	{
		#region Data/Methods Members

		/// <summary>
		/// Can hold both FilterEntry and nested FilterEntryGroup instances, which allows groups to
		/// be nested to any depth.
		/// </summary>
		List<FilterElementBase> _filterElements;

		#endregion

		#region ctor

		/// <summary>
		/// For generating Serializable documents
		/// </summary>
		public FilterEntryGroup() : base()
		{
			// initialize lists
			_filterElements = new List<FilterElementBase>();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// For server Serializable use
		/// </summary>
		[XmlIgnore]
		[DataMember]
		public List<FilterElementBase> FilterElements
		{
			[DebuggerStepThrough()]
			get
			{
				return _filterElements;
			}
			set
			{
				// MiscUtils.ToList may store a different instance from the list that was assigned.
				_filterElements = MiscUtils.ToList(value);
			}
		}

		/// <summary>
		/// Helper property that returns an array mapped from FilterElements, can be set as well
		/// </summary>
		public FilterElementBase[] FilterElementsXml
		{
			[DebuggerStepThrough()]
			get
			{
				// Returning null for an empty group means no child elements are written under
				// FilterElements.
				if (_filterElements.Count <= 0)
					return null;
				return _filterElements.ToArray();
			}
			set
			{
				_filterElements = MiscUtils.ToList(value);
			}
		}

		#endregion

		#region public

		/// <summary>
		/// Returns the default overrides that MUST by used in order to Serializable FilterEntryGroup instances properly.
		/// </summary>
		public static System.Xml.Serialization.XmlAttributeOverrides GetDefaultFilterElementGroupOverrides()
		{
			// Construct overrides
			System.Xml.Serialization.XmlAttributeOverrides overrides = new System.Xml.Serialization.XmlAttributeOverrides();

			// Build <FilterEntryGroup>
			XUtils.AppendRootAttributeOverride(overrides, typeof(FilterEntryGroup), "FilterEntryGroup");

			// Build <FilterElements>
			List<XmlArrayItemAttribute> attrs = new List<XmlArrayItemAttribute>();
			// These element names must match the XmlInclude types on FilterElementBase. A
			// serializer built without these overrides will not map the polymorphic children.
			attrs.Add(new XmlArrayItemAttribute("FilterEntryGroup", typeof(FilterEntryGroup)) { IsNullable = true });
			attrs.Add(new XmlArrayItemAttribute("FilterEntry", typeof(FilterEntry)) { IsNullable = true });
			// Any other subclass of FilterElementBase is written under the element name
			// LogicalOperator.
			attrs.Add(new XmlArrayItemAttribute("LogicalOperator", typeof(FilterElementBase)) { IsNullable = true });
			XUtils.AppendArrayAttributeOverride(overrides, typeof(FilterEntryGroup), "FilterElementsXml", "FilterElements", attrs);

			return overrides;
		}
		#endregion
	}
}
