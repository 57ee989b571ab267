/*
 * Declares the object shape that XmlSerializer maps a link join definition onto. A join element
 * carries string attributes for prefix, transaction type, link type, link direction and item type,
 * plus a Required flag. It also holds two child elements, one for the link side and one for the
 * item side, each with a single key/value pair. Every property only reads or writes its backing
 * field, so any validation or interpretation of these values happens where the deserialized
 * objects are used.
 */
namespace Velroren.AvocetVM.Screens {
    /// <summary>
    /// Marked as an anonymous XML type, so it maps to an element's inline complex type rather than
    /// a named schema type, and the debugger steps over its accessors.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ItemScreenMapJoinDefsLinkJoinDef {
        
        /// <summary>
        /// Serialized as a child element because the property carries no XmlAttribute, and it stays
        /// null when that element is absent.
        /// </summary>
        private ItemScreenMapJoinDefsLinkJoinDefLinkPropertyPairs linkPropertyPairsField;
        
        private ItemScreenMapJoinDefsLinkJoinDefItemPropertyPairs itemPropertyPairsField;
        
        private string prefixField;
        
        private string transactionTypeField;
        
        private string linkTypeField;
        
        private string linkDirectionField;
        
        private string itemTypeField;
        
        /// <summary>
        /// Non-nullable, so a missing Required attribute leaves it false and cannot be told apart
        /// from an explicit false.
        /// </summary>
        private bool requiredField;
        
        public ItemScreenMapJoinDefsLinkJoinDefLinkPropertyPairs LinkPropertyPairs {
            get {
                return this.linkPropertyPairsField;
            }
            set {
                this.linkPropertyPairsField = value;
            }
        }
        
        public ItemScreenMapJoinDefsLinkJoinDefItemPropertyPairs ItemPropertyPairs {
            get {
                return this.itemPropertyPairsField;
            }
            set {
                this.itemPropertyPairsField = value;
            }
        }
        
        /// <summary>
        /// Prefix and the string settings after it are written as XML attributes on the join
        /// element, and each is null when its attribute is missing.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Prefix {
            get {
                return this.prefixField;
            }
            set {
                this.prefixField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TransactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LinkType {
            get {
                return this.linkTypeField;
            }
            set {
                this.linkTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LinkDirection {
            get {
                return this.linkDirectionField;
            }
            set {
                this.linkDirectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemType {
            get {
                return this.itemTypeField;
            }
            set {
                this.itemTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Required {
            get {
                return this.requiredField;
            }
            set {
                this.requiredField = value;
            }
        }
    }
    
    /// <summary>
    /// Holds exactly one name/value pair: the property is a single object, not a list, so the link
    /// side carries one key and one value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ItemScreenMapJoinDefsLinkJoinDefLinkPropertyPairs {
        
        private ItemScreenMapJoinDefsLinkJoinDefLinkPropertyPairsNameValuePair nameValuePairField;
        
        public ItemScreenMapJoinDefsLinkJoinDefLinkPropertyPairsNameValuePair NameValuePair {
            get {
                return this.nameValuePairField;
            }
            set {
                this.nameValuePairField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ItemScreenMapJoinDefsLinkJoinDefLinkPropertyPairsNameValuePair {
        
        /// <summary>
        /// Key and Value carry no XmlAttribute, so they are read and written as child elements of
        /// the pair element.
        /// </summary>
        private string keyField;
        
        private string valueField;
        
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <summary>
    /// Same shape as the link-side group, but for the item side; its pair is a separate type, so
    /// link and item pairs are not assignable to each other in code.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ItemScreenMapJoinDefsLinkJoinDefItemPropertyPairs {
        
        private ItemScreenMapJoinDefsLinkJoinDefItemPropertyPairsNameValuePair nameValuePairField;
        
        public ItemScreenMapJoinDefsLinkJoinDefItemPropertyPairsNameValuePair NameValuePair {
            get {
                return this.nameValuePairField;
            }
            set {
                this.nameValuePairField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ItemScreenMapJoinDefsLinkJoinDefItemPropertyPairsNameValuePair {
        
        private string keyField;
        
        private string valueField;
        
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
