/*
 * Serializable metadata for one kind of link between two item types. It holds the link type, each
 * end's type, type class and cardinality, the connection type and class, and the mandatory, system
 * and hidden flags. Every property is written both as an XML attribute and as a data contract
 * member, except IsInUse, which is left out of XML. ToString gives just the link type, so lists
 * and logs show the link by its type name.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Details of an item link, meta-data in other words.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ItemLinkDef
    {
        // ICMDB
        [XmlAttribute, DataMember]
        public string Type { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string FromType { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string FromTypeClass { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string FromCardinality { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string ToType { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string ToTypeClass { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string ToCardinality { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string ConnType { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string ConnTypeClass { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public bool Mandatory { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public bool System { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public bool Hidden { get; set; }

        /// <summary>
        /// Null means never set, and IsInUse then reads as true.
        /// </summary>
        [XmlIgnore]
        private bool? _isInUse;

        /// <summary>
        /// Left out of XML but kept in the data contract, so an object read from XML reports in use
        /// until code sets this property.
        /// </summary>
        [XmlIgnore, DataMember]
        public bool IsInUse
        {
            get { return _isInUse == null || _isInUse.Value; }
            set { _isInUse = value; }
        }


        public ItemLinkDef()
        {
        }

        /// <summary>
        /// Copies each argument straight into its property with no null checks; inUse goes through
        /// the setter, so passing false stores false rather than leaving the value unset.
        /// </summary>
        public ItemLinkDef(string ptype, string pfromType, string pfromTypeClass, string pfromCardinality,
            string ptoType, string ptoTypeClass, string ptoCardinality,
            string pconnType, string pconnTypeClass,
            bool pmandatory, bool psystem, bool phidden, bool inUse)
        {
            Type = ptype;
            FromType = pfromType;
            FromTypeClass = pfromTypeClass;
            FromCardinality = pfromCardinality;
            ToType = ptoType;
            ToTypeClass = ptoTypeClass;
            ToCardinality = ptoCardinality;
            ConnType = pconnType;
            ConnTypeClass = pconnTypeClass;
            Mandatory = pmandatory;
            System = psystem;
            Hidden = phidden;
            IsInUse = inUse;
        }
        /// <summary>
        /// Returns the link type alone, so two links of the same type with different ends print the
        /// same.
        /// </summary>
        public override string ToString()
        {
            return Type;
        }
    }
}
