/*
 * Describes a context menu that can be serialized as the XML element ContextMenu or as a data
 * contract with a fixed member order.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
    [Serializable]
    [XmlRoot(ElementName = "ContextMenu")]
    [DataContract]
    public class ContextMenuDef
    {
        /// <summary>
        /// Id is the only member written as an XML attribute; the XML serializer writes the other
        /// public properties as child elements.
        /// </summary>
        [XmlAttribute]
        [DataMember(Order = 0)]
        public string Id { get; set; }

        [DataMember(Order = 1)]
        public string ContextMenuSet { get; set; }

        [DataMember(Order = 2)]
        public string ItemIDColumn { get; set; }

        [DataMember(Order = 3)]
        public string DateColumn { get; set; }

        /// <summary>
        /// Makes a new object with the same four string values.
        /// </summary>
        public ContextMenuDef Clone()
        {
            return new ContextMenuDef
                   { Id = this.Id, 
                     ContextMenuSet = this.ContextMenuSet, 
                     ItemIDColumn = this.ItemIDColumn, 
                     DateColumn= this.DateColumn
                   };
        }
    }
}
