/*
 * Represents a single reference to a screen configuration by id, serialized as the element's text
 * content. Two references are equal when their ids match. This lets generic collections that use
 * EqualityComparer<T>.Default treat separate instances naming the same id as the same reference.
 */
using System;
using Velroren.AvocetVM.Utilities;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Config.VmConfig
{
   /// <summary>A definition of a config reference.</summary>
   public class ScreenConfigReferenceDef : IEquatable<ScreenConfigReferenceDef>, IXmlCloneable<ScreenConfigReferenceDef>
   {
      private string _screenConfigId;
 
      public ScreenConfigReferenceDef()
      {
         
      }

      public String ScreenConfigId
      {
         get { return _screenConfigId; }
         set { _screenConfigId = value; }
      }

      public override String ToString()
      {
         return _screenConfigId;
      }

      public ScreenConfigReferenceDef XmlClone(Boolean deep)
      {
         return new ScreenConfigReferenceDef { _screenConfigId = _screenConfigId };
      }

      public bool Equals(ScreenConfigReferenceDef other)
      {
         // The same instance short-circuits to true, and a null other gives false before any field
         // is read.
         if (ReferenceEquals(this, other))
         {
            return true;
         }
         if (other == null)
         {
            return false;
         }

         return _InnerMatch(this, other);
      }

      private static bool _InnerMatch(ScreenConfigReferenceDef a, ScreenConfigReferenceDef b)
      {
         // This is an ordinal, case-sensitive comparison; two references with null ids compare
         // equal.
         return (a._screenConfigId == b._screenConfigId);
      }

      public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         Type cType = typeof(ScreenConfigReferenceDef);

         XUtils.AppendTextAttributeOverride(xao, cType, "ScreenConfigId");

         return xao;
      }
   }
}
