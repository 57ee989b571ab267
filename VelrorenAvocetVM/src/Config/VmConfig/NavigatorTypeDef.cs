/*
 * Holds one navigator entry for the VM configuration: an id written as the element's text and an
 * optional multi-select flag written as an attribute. The flag is kept as a nullable Boolean and
 * reaches XML only through a string twin property, so an unset flag stays distinct from true or
 * false. XmlClone copies both fields, and AppendXmlAttributeOverrides renames the attribute for
 * serializers built with overrides.
 */
using System;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

// ReSharper disable InconsistentNaming
namespace Velroren.AvocetVM.Config.VmConfig
{
   /// <summary>The NavigatorType definition.</summary>
   public class NavigatorTypeDef : IXmlCloneable<NavigatorTypeDef>
   {
      private String _navigatorId;
      private Boolean? _isMultiSelect;

      public NavigatorTypeDef()
      {
         
      }

      /// <summary>Get or Set the NavigatorId</summary>
      public String NavigatorId
      {
         get { return _navigatorId; }
         set { _navigatorId = value; }
      }

      /// <summary>Gets or sets whether the navigator is multi-select.</summary>
      [XmlIgnore]
      public Boolean? IsMultiSelect
      {
         get { return _isMultiSelect; }
         set { _isMultiSelect = value; }
      }

      /// <summary>
      /// This is the serialization route for IsMultiSelect, converting through TypeConvertUtils in
      /// both directions. When AppendXmlAttributeOverrides is applied, the override replaces this
      /// attribute, so the attribute is named multiSelect rather than IsMultiSelect.
      /// </summary>
      [XmlAttribute(AttributeName = "IsMultiSelect")]
      public string IsMultiSelectForXml
      {
         get { return TypeConvertUtils.ToString(_isMultiSelect); }
         set { _isMultiSelect = TypeConvertUtils.ToNullableBool(value); }
      }

      public override String ToString()
      {
         return _navigatorId;
      }

      /// <summary>
      /// Both fields are a string and a nullable value, so deep and shallow clones come out the
      /// same.
      /// </summary>
      public NavigatorTypeDef XmlClone(Boolean deep)
      {
         return new NavigatorTypeDef
         {
            _isMultiSelect = _isMultiSelect,
            _navigatorId = _navigatorId
         };
      }

      public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         Type cType = typeof(NavigatorTypeDef);

         XUtils.AppendAttributeAttributeOverride(xao, cType, "IsMultiSelectForXml", "multiSelect");
         XUtils.AppendTextAttributeOverride(xao, cType, "NavigatorId");

         return xao;
      }

   }
}
