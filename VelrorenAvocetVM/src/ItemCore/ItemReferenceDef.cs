/*
 * Serializable metadata for a reference from a property of one type to the types it may point to,
 * which are held in ValidTypes. Instances are either built from their parts or copied from another
 * definition.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Details of an item link, meta-data in other words.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ItemReferenceDef
    {
        /// <summary>
        /// Null after the parameterless constructor; the other two constructors create a list.
        /// </summary>
        [DataMember]
        public List<string> ValidTypes;

        public ItemReferenceDef()
        {
        }

        /// <summary>
        /// The copy gets its own list holding the same strings, so adding to or removing from
        /// either list leaves the other unchanged.
        /// </summary>
        public ItemReferenceDef(ItemReferenceDef other)
        {
            FromProperty = other.FromProperty;
            FromType = other.FromType;
            Hidden = other.Hidden;
            ValidTypes = new List<string>(other.ValidTypes.Count);
            foreach (var validTypeDef in other.ValidTypes)
            {
                ValidTypes.Add(validTypeDef);
            }
            IsInUse = other.IsInUse;
        }

        public ItemReferenceDef(string pfromType, string pfromProperty, string hidden, bool inUse)
        {
            FromProperty = pfromProperty;
            FromType = pfromType;
            Hidden = hidden;
            ValidTypes = new List<string>();
            IsInUse = inUse;
        }

        [XmlAttribute, DataMember]
        public string FromProperty { get; set; }

        [XmlAttribute, DataMember]
        public string FromType { get; set; }

        [XmlAttribute, DataMember]
        public string Hidden { get; set; }

        [XmlIgnore]
        private bool? _isInUse;

        /// <summary>
        /// Reads as true while unset; this property is left out of XML but kept in the data
        /// contract.
        /// </summary>
        [XmlIgnore, DataMember]
        public bool IsInUse
        {
            get { return _isInUse == null || _isInUse.Value; }
            set { _isInUse = value; }
        }
    }
}
