/*
 * Declares string constants for link-table column names and predefined item property names, plus
 * serializable classes describing item-creation wizards. ItemCreateWizards holds a list of
 * ItemCreateWizard, exposed both as an XML-ignored list for code and as an array the XML
 * serializer writes as repeated ItemCreateWizard elements. Each wizard carries identifying strings
 * and two lists of ItemCreateWizardTarget, which pairs a link type with an item type.
 */
using System.Collections.Generic;

namespace Velroren.AvocetVM.Enums.ItemCore
{
    /// <summary>
    /// Enum or main Item Relationship Table fields.
    /// </summary>
    public class ItemLinkPropertiesEnum
    {
        /// <summary>
        /// Link Id field
        /// </summary>
        public const string LinkId = "LINK_ID";
        /// <summary>
        /// To Item type field
        /// </summary>
        public const string ToItemType = "TO_ITEM_TYPE";
        /// <summary>
        /// To Item Id field
        /// </summary>
        public const string ToItemId = "TO_ITEM_ID";
        /// <summary>
        /// From Item type field.
        /// </summary>
        public const string FromItemType = "FROM_ITEM_TYPE";
        /// <summary>
        /// From Item Id field.
        /// </summary>
        public const string FromItemId = "FROM_ITEM_ID";
    }

    /// <summary>
    /// These are mutable static fields, unlike the const members above. Any assignment anywhere
    /// changes the name that every later reader sees.
    /// </summary>
    public static class PredefinedItemPropertyNames
    {
        public static string ItemType = "ItemType";
        public static string ItemId = "ItemId";
        public static string Status = "Status";
        public static string Start = "Start";
        public static string End = "End";
        public static string ReadOnly = "ReadOnly";
    }

    /// <summary>
    /// Item create wizard target.
    /// </summary>
    [System.Serializable]
    public class ItemCreateWizardTarget
    {
        /// <summary>
        /// Both fields start null, and the properties store and return them with no checks.
        /// </summary>
        private string linkType;
        private string itemType;

        public string LinkType
        {
            get
            {
                return linkType;
            }
            set
            {
                linkType = value;
            }
        }

        public string ItemType
        {
            get
            {
                return itemType;
            }
            set
            {
                itemType = value;
            }
        }
    }

    [System.SerializableAttribute()]
    public class ItemCreateWizards
    {
        private string id;

        /// <summary>
        /// Serialized as an attribute on the element, not as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// This getter-only list is excluded from XML. Callers add wizards to it in place, and it
        /// is the same list WizardsForXml reads, so those additions appear in the serialized
        /// output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public List<ItemCreateWizard> Wizards
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get
            {
                return _wizards;
            }
        }

        /// <summary>
        /// Initialized inline so Wizards is not null after construction. Only the WizardsForXml
        /// setter replaces it.
        /// </summary>
        private List<ItemCreateWizard> _wizards = new List<ItemCreateWizard>();

        [System.Xml.Serialization.XmlElementAttribute("ItemCreateWizard")]
        public ItemCreateWizard[] WizardsForXml
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get
            {
                // Returning null for an empty list makes the XML serializer omit ItemCreateWizard
                // elements entirely. With two wizards it writes two elements. ToArray returns a
                // new array, so edits to that array do not reach the list.
                if (_wizards.Count <= 0)
                    return null;
                return _wizards.ToArray();
            }
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            set
            {
                // Deserialization assigns the array here and replaces the list. A reference taken
                // earlier from Wizards then no longer tracks this object.
                _wizards = Utilities.MiscUtils.ToList(value);
            }
        }
    }

    [System.SerializableAttribute()]
    public class ItemCreateWizard
    {
        private string id;

        private string name;

        private string resourceId;

        private string baseItemType;

        /// <summary>
        /// Unlike _wizards, these two lists stay null unless assigned, so code iterating them must
        /// check for null first.
        /// </summary>
        private List<ItemCreateWizardTarget> toItemTypes;

        private List<ItemCreateWizardTarget> linkToItemTypes;

        /// <summary>
        /// Written as an XML attribute, while Name, ResourceId, BaseItemType and the two target
        /// lists serialize as child elements by default.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string ResourceId
        {
            get
            {
                return resourceId;
            }
            set
            {
                resourceId = value;
            }
        }

        public string BaseItemType
        {
            get
            {
                return baseItemType;
            }
            set
            {
                baseItemType = value;
            }
        }

        public List<ItemCreateWizardTarget> ToItemTypes
        {
            get
            {
                return toItemTypes;
            }
            set
            {
                toItemTypes = value;
            }
        }

        public List<ItemCreateWizardTarget> LinkToItemTypes
        {
            get
            {
                return linkToItemTypes;
            }
            set
            {
                linkToItemTypes = value;
            }
        }
    }
}
