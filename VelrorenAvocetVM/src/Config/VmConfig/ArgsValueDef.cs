using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	/// <summary>
	/// An argument value that holds either plain text or one XML element, never both.
	/// </summary>
	public class ArgsValueDef : IXmlCloneable<ArgsValueDef>
	{
		[XmlIgnore]
		private string _valueAsText;
		private XElement _valueAsElement;

		#region constructor, copy
		public ArgsValueDef()
		{
		}    
		#endregion


		// These are mutually exclusive, and only one is to be used depending on code needs
		public string ValueAsText { get { return _valueAsText; } set { _valueAsText = value; _valueAsElement = null; } }

		public XElement ValueAsElement { get { return _valueAsElement; } set { _valueAsElement = value; _valueAsText = null; } }

		#region IXmlCloneable Members
		public ArgsValueDef XmlClone(bool deep)
		{
			// The element is always copied with the XElement copy constructor, even when deep is
			// false, so an edit made through the clone never reaches the original's tree.
			return new ArgsValueDef{_valueAsText = _valueAsText, _valueAsElement = _valueAsElement != null ? new XElement(_valueAsElement) : null};
		}
		#endregion

		#region Xml serialization
		// Conventions:
		//	- Elements are used for references to other VM types
		//	- Properties used only for xml de/serialization are suffixed with "ForXml"

		/// <summary>
		/// Appends the xml attribute overrides for this type (currently the same for loading and serialization).
		/// </summary>
		static public XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
		{
			System.Type typeArgsValue = typeof(ArgsValueDef); 
			// Case: text
			XUtils.AppendTextAttributeOverride(xao, typeArgsValue, "ValueAsText");
			// Case: any element
			XUtils.AppendAnyElementAttributeOverride(xao, typeArgsValue, "ValueAsElement", 1);

			return xao;
		}
		#endregion
	}

}
