using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Link chain between two item types, serialised both by DataContract and by XmlSerializer, so
	/// renaming a property changes both formats.
	/// </summary>
	[DataContract]
	[Serializable]
	public class ItemLinkChain : ICloneable
	{
		[XmlElement("LinkType")]
		[DataMember]
		public List<ItemLinkChainLinkType> LinkTypes { get; set; }
		[XmlAttribute]
		[DataMember]
		public string SourceType { get; set; }
		[XmlAttribute]
		[DataMember]
		public string TargetType { get; set; }
		///NA - not implemented
		[XmlAttribute]
		[DataMember]
		public string Id { get; set; }
		///NA - not implemented
		[XmlAttribute]
		[DataMember]
		public string ContainerType { get; set; }
		///NA - not implemented
		[XmlAttribute]
		[DataMember]
		public string RootItemType { get; set; }

		/// <summary>
		/// Clones this instance of the item link chains.
		/// </summary>
		/// <returns>A clone.</returns>
		public object Clone()
		{
			var clonedChain = new ItemLinkChain
			{
				SourceType = SourceType,
				TargetType = TargetType,
				Id = Id,
				ContainerType = ContainerType,
				RootItemType = RootItemType,
				LinkTypes = new List<ItemLinkChainLinkType>()
			};

			// Copies each link type into a new object so editing the clone leaves this chain
			// untouched. Throws if LinkTypes is null.
			clonedChain.LinkTypes = LinkTypes.Select(linkType =>
					new ItemLinkChainLinkType
					{
						 Id = linkType.Id,
						 SourceIdLocation = linkType.SourceIdLocation,
						 TargetIdLocation = linkType.TargetIdLocation
					}).ToList();

			return clonedChain;
		}

		/// <summary>
		/// Reverses this item link chain (target becomes source and vice versa) so that we may find the links
		/// going in the opposite direction.  This works because we choose link chains based on path weights
		/// between two types (items, possibly containers) and there is no path preference written into the link
		/// chain that would cause differences in the direction.
		/// </summary>
		/// <returns>An ItemLinkChain with this same information but in the opposite direction.</returns>
		public ItemLinkChain ReversedClone()
		{
			var reversedChain = new ItemLinkChain
			{
				SourceType = SourceType,
				TargetType = TargetType,
				Id = Id,
				ContainerType = ContainerType,
				RootItemType = RootItemType,
				LinkTypes = new List<ItemLinkChainLinkType>()
			};

			// Link order is reversed and each id location is flipped; null or empty locations
			// become null. SourceType and TargetType are copied unchanged, not swapped. Throws if
			// LinkTypes is null.
			reversedChain.LinkTypes = LinkTypes.Select(linkType =>
					new ItemLinkChainLinkType
					{
						Id = linkType.Id,
						SourceIdLocation = !string.IsNullOrEmpty(linkType.SourceIdLocation) ?
								LinkDirectionEnum.GetOppositeDirection(linkType.SourceIdLocation) : null,
						TargetIdLocation = !string.IsNullOrEmpty(linkType.TargetIdLocation) ?
								LinkDirectionEnum.GetOppositeDirection(linkType.TargetIdLocation) : null
					}).Reverse().ToList();

			return reversedChain;
		}

		/// <summary>
		/// Overrides give lower-case XML names.
		/// </summary>
		public static XmlAttributeOverrides CreateItemLinkChainXmlAttributeOverrides()
		{
			var outXmlAttributes = new XmlAttributeOverrides();
			XUtils.AppendTypeAttributeOverride(outXmlAttributes, typeof(ItemLinkChain), "itemLinkChain");
			// Renames the repeated LinkTypes elements, replacing the "LinkType" name set by the
			// attribute.
			XUtils.AppendElementAttributeOverride(outXmlAttributes, typeof(ItemLinkChain), "LinkTypes", "linkType");
			XUtils.AppendAttributeAttributeOverride(outXmlAttributes, typeof(ItemLinkChainLinkType), "Id", "id");
			XUtils.AppendAttributeAttributeOverride(outXmlAttributes, typeof(ItemLinkChainLinkType), "SourceIdLocation", "sourceIdLocation");
			XUtils.AppendAttributeAttributeOverride(outXmlAttributes, typeof(ItemLinkChainLinkType), "TargetIdLocation", "targetIdLocation");
			return outXmlAttributes;
		}
	}

	[DataContract]
	[Serializable]
	public class ItemLinkChainLinkType
	{
		public ItemLinkChainLinkType()
		{
		}

		[XmlAttribute]
		[DataMember]
		public string SourceIdLocation { get; set; }
		[XmlAttribute]
		[DataMember]
		public string Id { get; set; }
		[XmlAttribute]
		[DataMember]
		public string TargetIdLocation { get; set; }
	}
}
