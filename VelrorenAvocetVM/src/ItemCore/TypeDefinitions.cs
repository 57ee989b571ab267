/*
 * Carries every kind of type definition in one data contract so they can be serialized and moved
 * together. These are the item, link, property, reference, transaction link, resource and sub-type
 * definitions. Each list is a DataMember with a public setter, and a list left unset is serialized
 * as null rather than empty.
 */
using Velroren.AvocetVM.Resources;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Used for DTO of the type definitions
    /// </summary>
    [DataContract]
    public class TypeDefinitions
    {
        [DataMember]
        public List<ItemDef> ItemDefs { get; set; }

        [DataMember]
        public List<ItemLinkDef> ItemLinkDefs { get; set; }

        [DataMember]
        public List<ItemPropertyDef> ItemPropertyDefs { get; set; }

        [DataMember]
        public List<ItemReferenceDef> ItemReferenceDefs { get; set; }

        [DataMember]
        public List<TransactionLinkDef> TransactionLinkDefs { get; set; }

        [DataMember]
        public List<ResourceDef> ResourceDefs { get; set; }

        [DataMember]
        public List<SubTypeDefinition> SubTypeDefinitions { get; set; }
    }
}
