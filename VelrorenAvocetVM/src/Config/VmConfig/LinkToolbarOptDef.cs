/*
 * Holds the link-toolbar options of a configuration node, a nullable tracking mode and a default
 * screen name, and states how they map to XML. The mode lives once in _trackBy and is exposed
 * twice: TrackBy for code, and TrackByString, the form written as the trackBy attribute.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	public class LinkToolbarOptDef : IXmlCloneable<LinkToolbarOptDef>
	{
		private TrackLinkToolbarByEnum? _trackBy;
		private string _defaultScreenOnNavChange;
		#region construction and copy
		public LinkToolbarOptDef()
		{
		}
		#endregion


		/// <summary>
		/// Converts through the GetEnumString and GetEnumValue helpers, so writing either this or
		/// TrackBy changes the same field.
		/// </summary>
		public string TrackByString { [DebuggerStepThrough] get { return _trackBy.GetEnumString(); } [DebuggerStepThrough] set { _trackBy = value.GetEnumValue<TrackLinkToolbarByEnum>(); } }
		[XmlIgnore]
		public TrackLinkToolbarByEnum? TrackBy { get { return _trackBy; } set { _trackBy = value; } }
		public string DefaultScreenOnNavChange { [DebuggerStepThrough] get { return _defaultScreenOnNavChange; } [DebuggerStepThrough] set { _defaultScreenOnNavChange = value; } }

		#region IXmlCloneable Members
		public LinkToolbarOptDef XmlClone(bool deep)
		{
			// Both fields are strings or nullable values, so a plain field copy is already a full
			// clone and deep has no effect.
			return new LinkToolbarOptDef { _trackBy = _trackBy, _defaultScreenOnNavChange = _defaultScreenOnNavChange };
		}
		#endregion

		#region Xml serialization
		// Conventions:
		//	- Elements are used for references to other VM types
		//	- Properties used only for xml de/serialization are suffixed with "ForXml"

		static public XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
		{
			System.Type typeLinkToolbarOptDef = typeof(LinkToolbarOptDef);

			// Case: attribute
			XUtils.AppendAttributeAttributeOverride(xao, typeLinkToolbarOptDef, "TrackByString", "trackBy");
			XUtils.AppendAttributeAttributeOverride(xao, typeLinkToolbarOptDef, "DefaultScreenOnNavChange", "defaultScreenOnNavChange");

			return xao;
		}
		#endregion

	}
}
