/*
 * Defines an XML-serializable configuration model for toolbars and trees. A container holds
 * toolbar sets, and each set holds toolbars. Toolbar items nest recursively and carry an optional
 * tag chain (tag, action, type and screen config). Classes with child lists expose each list
 * twice: an ignored List property for code, and an array property that the serializer reads and
 * writes and that reports null when empty. Each static AppendXmlAttributeOverrides method calls
 * the same method on its child types before mapping its own members, so calling it on a root type
 * registers the whole subtree. The clone methods copy scalar fields every time but copy child
 * objects only when deep is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.Utilities;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Config.VmConfig
{
    /// <summary>
    /// One toolbar or menu item. Child items live in ToolbarItems, so a whole menu is a tree of
    /// these objects written as nested menuItem elements.
    /// </summary>
    public class ToolbarItemDef : VmConfigElementBase, IXmlCloneable<ToolbarItemDef>
    {
        
        private string _id;
        
        private string _type;
        
        private string _defaultText;
        
        private string _textResourceId;
        
        private string _imageResourceId;
        
        private string _displayStyle;

        private string _shortcut;
        
        private ToolbarItemSubTypeRestrictionsDef _subTypeRestrictions;
        
        private ToolbarItemTagDef _tag;

        /// <summary>
        /// Null means the flag was never given; XML reads and writes it only through
        /// IsNewGroupForXml.
        /// </summary>
        private bool? _isNewGroup;
        /// <summary>
        /// Created empty here, so a new item, and also a shallow clone, starts with an empty child
        /// list rather than null.
        /// </summary>
        private List<ToolbarItemDef> _toolbarItems = new List<ToolbarItemDef>();

        /// <summary>
        /// Initializes a new instance of the ToolbarItemDef class.
        /// </summary>
        public ToolbarItemDef()
        {
        }

        /// <summary>
        /// Id
        /// </summary>
        /// <value>
        /// The Id affects the following
        /// Xml 
        /// 
        ///     <xs:attribute name="id" type="xs:string" use="required" />
        /// 
        /// </value>
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// Type
        /// </summary>
        /// <value>
        /// The Type affects the following
        /// Xml 
        /// 
        ///     <xs:attribute name="type" type="xs:string" use="required" />
        /// 
        /// </value>
        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        /// <summary>
        /// DefaultText
        /// </summary>
        /// <value>
        /// The DefaultText affects the following
        /// Xml 
        /// 
        ///     <xs:attribute name="text" type="xs:string" />
        /// 
        /// </value>
        public string DefaultText
        {
            get
            {
                return this._defaultText;
            }
            set
            {
                this._defaultText = value;
            }
        }

        /// <summary>
        /// TextResourceId
        /// </summary>
        /// <value>
        /// The TextResourceId affects the following
        /// Xml 
        /// 
        ///     <xs:attribute name="resourceId" type="xs:string" />
        /// 
        /// </value>
        public string TextResourceId
        {
            get
            {
                return this._textResourceId;
            }
            set
            {
                this._textResourceId = value;
            }
        }

        /// <summary>
        /// ImageResourceId
        /// </summary>
        /// <value>
        /// The ImageResourceId affects the following
        /// Xml 
        /// 
        ///     <xs:attribute name="imageResource" type="xs:string" />
        /// 
        /// </value>
        public string ImageResourceId
        {
            get
            {
                return this._imageResourceId;
            }
            set
            {
                this._imageResourceId = value;
            }
        }

        /// <summary>
        /// DisplayStyle
        /// </summary>
        /// <value>
        /// The DisplayStyle affects the following
        /// Xml 
        /// 
        ///     <xs:attribute name="displayStyle" type="xs:string" />
        /// 
        /// </value>
        public string DisplayStyle
        {
            get
            {
                return this._displayStyle;
            }
            set
            {
                this._displayStyle = value;
            }
        }

        /// <summary>
        /// Written as the shortcut attribute by the mapping in AppendXmlAttributeOverrides.
        /// </summary>
        public string Shortcut
        {
            get
            {
                return _shortcut;
            }
            set
            {
                _shortcut = value;
            }
        }

        /// <summary>
        /// SubTypeRestrictions
        /// </summary>
        public ToolbarItemSubTypeRestrictionsDef SubTypeRestrictions
        {
            get
            {
                return this._subTypeRestrictions;
            }
            set
            {
                this._subTypeRestrictions = value;
            }
        }

        /// <summary>
        /// Tag
        /// </summary>
        public ToolbarItemTagDef Tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }

        /// <summary>
        /// Hidden from the serializer because XmlSerializer cannot write a Nullable bool as an
        /// attribute; IsNewGroupForXml carries the same value as text.
        /// </summary>
        [XmlIgnore]
        public bool? IsNewGroup
        {
            get
            {
                return _isNewGroup;
            }
            set
            {
                _isNewGroup = value;
            }
        }

        /// <summary>
        /// When the overrides from AppendXmlAttributeOverrides are in use, they replace this
        /// attribute for the member, so the XML name becomes firstInGroup rather than IsNewGroup.
        /// </summary>
        [XmlAttribute(AttributeName = "IsNewGroup")]
        public string IsNewGroupForXml
        {
            get
            {
                return TypeConvertUtils.ToString(_isNewGroup);
            }
            set
            {
                // Parses the text back through TypeConvertUtils; what counts as true, false or
                // absent is decided by that helper.
                _isNewGroup = TypeConvertUtils.ToNullableBool(value);
            }
        }

        /// <summary>
        /// Shortcut into the chain Tag.Action.ItemConfig.ItemScreenConfig. It is ignored by the
        /// serializer because the same value is already written inside the tag element.
        /// </summary>
        [XmlIgnore]
        public string ScreenConfigId
        {
            get
            {
                // Returns null if any link in the chain is missing, so a null result can mean
                // either no chain or a stored null id.
                if (Tag != null 
                    && Tag.Action != null 
                    && Tag.Action.ItemConfig != null 
                    && Tag.Action.ItemConfig.ItemScreenConfig != null)
                {
                    return Tag.Action.ItemConfig.ItemScreenConfig.ScreenConfigId;
                }
                return null;
            }
            set
            {
                // With the full chain present, only the id changes and the existing action type is
                // kept.
                if (Tag != null 
                    && Tag.Action != null 
                    && Tag.Action.ItemConfig != null 
                    && Tag.Action.ItemConfig.ItemScreenConfig != null)
                {
                    Tag.Action.ItemConfig.ItemScreenConfig.ScreenConfigId = value;
                }
                else
                {
                    // Any missing link rebuilds the whole Tag. For example, an item whose Tag has
                    // an Action with no ItemConfig loses that Action and its ItemType. It gets a
                    // new chain with ItemType SCREEN_LINK and ScreenConfigId set to value, and the
                    // getter then returns that value. Assigning null still builds the chain,
                    // holding a null id.
                    var tag = new ToolbarItemTagDef();
                    var action = new ToolbarItemActionDef
                    {
                        ItemType = new ToolbarItemTypeDef { ToolbarItemType = "SCREEN_LINK" },
                    };
                    var config = new ToolbarItemConfigDef();
                    config.ItemScreenConfig = new ToolbarItemScreenConfigDef() { ScreenConfigId = value };
                    action.ItemConfig = config;

                    tag.Action = action;
                    Tag = tag;
                }
            }
        }

        /// <summary>
        /// Live list with no setter: callers edit it in place, and the serializer uses
        /// ToolbarItemsForXml instead.
        /// </summary>
        [XmlIgnore]
        public List<ToolbarItemDef> ToolbarItems
        {
            get
            {
                return _toolbarItems;
            }
        }

        public ToolbarItemDef[] ToolbarItemsForXml
        {
            get
            {
                // An empty list is reported as null, so the serializer sees no child items at all.
                if (this._toolbarItems.Count <= 0)
                {
                    return null;
                }

                // ToArray gives the serializer a copy, so changes to the returned array never
                // reach the list.
                return this._toolbarItems.ToArray();
            }
            set
            {
                // Replaces the list object, so a reference taken earlier from ToolbarItems stops
                // tracking this item's children once deserialization assigns this.
                this._toolbarItems = MiscUtils.ToList(value);
            }
        }

        /// <summary>
        /// Scalar fields are copied in every case, and the base part comes from CopyForXmlClone.
        /// The restrictions, tag and child items are copied only on a deep call. A shallow clone
        /// therefore has a null Tag, so its ScreenConfigId is null, and an empty child list.
        /// </summary>
        public ToolbarItemDef XmlClone(bool deep)
        {
            var clone = new ToolbarItemDef
            {
                _defaultText = _defaultText,
                _displayStyle = _displayStyle,
                _id = _id,
                _imageResourceId = _imageResourceId,
                _textResourceId = _textResourceId,
                _type = _type,
                _shortcut = _shortcut,
                _isNewGroup = _isNewGroup,
            };

            clone.CopyForXmlClone(this, deep);

            if (deep)
            {
                // Each child is cloned with the same deep flag, so one deep call copies the whole
                // tag chain and every nested menu level.
                clone._subTypeRestrictions = this._subTypeRestrictions.GetXmlCloneSafe(deep);
                clone._tag = this._tag.GetXmlCloneSafe(deep);
                // ToList builds a new list, so the deep clone and the source never share a child
                // list.
                clone._toolbarItems = this._toolbarItems.GetXmlClones(deep).ToList();
            }
            return clone;
        }

        /// <summary>
        /// Builds a tree rooted at this item whose children are the trees of its child items,
        /// recursing through every nesting level. The tag and the restrictions do not appear as
        /// nodes.
        /// </summary>
        public override Tree<ISerializableConfigElement> GetElementTree()
        {
            var tree = new Tree<ISerializableConfigElement>(this);
            tree.AddChildren(
                this._toolbarItems
                .Select(item => item.GetElementTree())
            );
            return tree;
        }

        /// <summary>
        /// Returns the id unchanged, which is null for an item whose id was never set.
        /// </summary>
        public override string ToString()
        {
            return _id;
        }

        /// <summary>
        /// Registers the base, restrictions and tag chain overrides first, then maps each member of
        /// this type to its XML name. Type becomes the type attribute, while SubTypeRestrictions
        /// keeps its own name as an element.
        /// </summary>
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarItemDef);
            VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            ToolbarItemSubTypeRestrictionsDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            ToolbarItemTagDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            xao.AppendAttributeAttributeOverride(type, "Id", "id");
            xao.AppendAttributeAttributeOverride(type, "DefaultText", "text");
            xao.AppendAttributeAttributeOverride(type, "TextResourceId", "resourceId");
            xao.AppendAttributeAttributeOverride(type, "DisplayStyle", "displayStyle");
            xao.AppendAttributeAttributeOverride(type, "ImageResourceId", "imageResource");
            xao.AppendAttributeAttributeOverride(type, "Shortcut", "shortcut");
            xao.AppendAttributeAttributeOverride(type, "Type", "type");
            // Maps the string wrapper, not the ignored nullable property, to the firstInGroup
            // attribute.
            xao.AppendAttributeAttributeOverride(type, "IsNewGroupForXml", "firstInGroup");
            xao.AppendElementAttributeOverride(type, "Tag", "tag");
            // Child items are written under the menuItem element name.
            xao.AppendElementAttributeOverride(type, "ToolbarItemsForXml", "menuItem");
            xao.AppendElementAttributeOverride(type, "SubTypeRestrictions", "SubTypeRestrictions");
            return xao;
        }
    }

    /// <summary>
    /// Holds the action an item performs; serialized as the tag element, whose only mapped child is
    /// the action element.
    /// </summary>
    public class ToolbarItemTagDef : IXmlCloneable<ToolbarItemTagDef>
    {
        
        private ToolbarItemActionDef _action;

        /// <summary>
        /// Initializes a new instance of the ToolbarItemTagDef class.
        /// </summary>
        public ToolbarItemTagDef()
        {
        }
        
        /// <summary>
        /// Action
        /// </summary>
        public ToolbarItemActionDef Action
        {
            get
            {
                return this._action;
            }
            set
            {
                this._action = value;
            }
        }

        /// <summary>
        /// Only the action is cloned, and only on a deep call, so a shallow clone has a null
        /// Action.
        /// </summary>
        public ToolbarItemTagDef XmlClone(bool deep)
        {
            var clone = new ToolbarItemTagDef();
            if (deep)
            {
                clone._action = this._action.GetXmlCloneSafe(deep);
            }
            return clone;
        }

        /// <summary>
        /// Registers the whole action chain's overrides before mapping Action to the action
        /// element.
        /// </summary>
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarItemTagDef);
            ToolbarItemActionDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            xao.AppendElementAttributeOverride(type, "Action", "action");
            return xao;
        }
    }

    /// <summary>
    /// Pairs the kind of action with its configuration. Assigning ToolbarItemDef.ScreenConfigId
    /// through a missing chain creates one with type SCREEN_LINK.
    /// </summary>
    public class ToolbarItemActionDef : IXmlCloneable<ToolbarItemActionDef>
    {
        
        private ToolbarItemTypeDef _itemType;
        
        private ToolbarItemConfigDef _itemConfig;

        /// <summary>
        /// Initializes a new instance of the ToolbarItemActionDef class.
        /// </summary>
        public ToolbarItemActionDef()
        {
        }

        /// <summary>
        /// ItemType
        /// </summary>
        public ToolbarItemTypeDef ItemType
        {
            get
            {
                return this._itemType;
            }
            set
            {
                this._itemType = value;
            }
        }
        
        /// <summary>
        /// ItemConfig
        /// </summary>
        public ToolbarItemConfigDef ItemConfig
        {
            get
            {
                return this._itemConfig;
            }
            set
            {
                this._itemConfig = value;
            }
        }

        /// <summary>
        /// Both children are cloned only on a deep call; a shallow clone has both set to null.
        /// </summary>
        public ToolbarItemActionDef XmlClone(bool deep)
        {
            var clone = new ToolbarItemActionDef();
            if (deep)
            {
                clone._itemConfig = this._itemConfig.GetXmlCloneSafe(deep);
                clone._itemType = this._itemType.GetXmlCloneSafe(deep);
            }
            return clone;
        }

        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarItemActionDef);
            ToolbarItemTypeDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            ToolbarItemConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            // ItemType is written as a type element, which is separate from the type attribute
            // that ToolbarItemDef.Type maps to.
            xao.AppendElementAttributeOverride(type, "ItemType", "type");
            xao.AppendElementAttributeOverride(type, "ItemConfig", "config");
            return xao;
        }
    }
    
    /// <summary>
    /// Holds a single item-type string; SCREEN_LINK is the only value the code here ever assigns.
    /// </summary>
    public class ToolbarItemTypeDef : IXmlCloneable<ToolbarItemTypeDef>
    {
        
        private string _toolbarItemType;

        /// <summary>
        /// Initializes a new instance of the ToolbarItemTypeDef class.
        /// </summary>
        public ToolbarItemTypeDef()
        {
        }

        /// <summary>
        /// ToolbarItemType
        /// </summary>
        public string ToolbarItemType
        {
            get
            {
                return this._toolbarItemType;
            }
            set
            {
                this._toolbarItemType = value;
            }
        }

        /// <summary>
        /// There is only one string to copy, so the deep flag makes no difference.
        /// </summary>
        public ToolbarItemTypeDef XmlClone(bool deep)
        {
            var clone = new ToolbarItemTypeDef
            {
                _toolbarItemType = _toolbarItemType,
            };

            return clone;
        }
        
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarItemTypeDef);
            // ToolbarItemType is the only member mapped, and it goes through the text-override
            // helper rather than as an attribute or element.
            xao.AppendTextAttributeOverride(type, "ToolbarItemType");
            return xao;
        }
    }

    /// <summary>
    /// Holds the screen part of an action's configuration.
    /// </summary>
    public class ToolbarItemConfigDef : IXmlCloneable<ToolbarItemConfigDef>
    {
        
        private ToolbarItemScreenConfigDef _itemScreenConfig;

        /// <summary>
        /// Initializes a new instance of the ToolbarItemConfigDef class.
        /// </summary>
        public ToolbarItemConfigDef()
        {
        }

        /// <summary>
        /// ItemScreenConfig
        /// </summary>
        public ToolbarItemScreenConfigDef ItemScreenConfig
        {
            get
            {
                return this._itemScreenConfig;
            }
            set
            {
                this._itemScreenConfig = value;
            }
        }

        /// <summary>
        /// A shallow clone has a null ItemScreenConfig.
        /// </summary>
        public ToolbarItemConfigDef XmlClone(bool deep)
        {
            var clone = new ToolbarItemConfigDef();
            if (deep)
            {
                clone._itemScreenConfig = this._itemScreenConfig.GetXmlCloneSafe(deep);
            }
            return clone;
        }

        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarItemConfigDef);
            ToolbarItemScreenConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            xao.AppendElementAttributeOverride(type, "ItemScreenConfig", "screenConfig");
            return xao;
        }
    }

    /// <summary>
    /// Carries the id that ToolbarItemDef.ScreenConfigId reads and writes.
    /// </summary>
    public class ToolbarItemScreenConfigDef : IXmlCloneable<ToolbarItemScreenConfigDef>
    {
        
        private string _screenConfigId;

        /// <summary>
        /// Initializes a new instance of the ToolbarItemScreenConfigDef class.
        /// </summary>
        public ToolbarItemScreenConfigDef()
        {
        }

        /// <summary>
        /// ScreenConfigId
        /// </summary>
        public string ScreenConfigId
        {
            get
            {
                return this._screenConfigId;
            }
            set
            {
                this._screenConfigId = value;
            }
        }

        /// <summary>
        /// The deep flag is ignored because the only field is a string.
        /// </summary>
        public ToolbarItemScreenConfigDef XmlClone(bool deep)
        {
            var clone = new ToolbarItemScreenConfigDef
            {
                _screenConfigId = _screenConfigId,
            };

            return clone;
        }
        
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarItemScreenConfigDef);
            xao.AppendTextAttributeOverride(type, "ScreenConfigId");
            return xao;
        }
    }

    /// <summary>
    /// Holds an item's subtype includes, written as repeated IncludeSubType elements.
    /// </summary>
    public class ToolbarItemSubTypeRestrictionsDef : IXmlCloneable<ToolbarItemSubTypeRestrictionsDef>
    {
        private List<ToolbarItemSubTypeIncludeDef> _toolbarItemSubTypeIncludes = new List<ToolbarItemSubTypeIncludeDef>();

        public ToolbarItemSubTypeRestrictionsDef()
        {
        }

        [XmlIgnore]
        public List<ToolbarItemSubTypeIncludeDef> ToolbarItemSubTypeIncludes
        {
            get
            {
                return this._toolbarItemSubTypeIncludes;
            }
        }

        public ToolbarItemSubTypeIncludeDef[] ToolbarItemSubTypeIncludesForXml
        {
            get
            {
                // Same rule as the other array properties: an empty list is reported to the
                // serializer as null.
                if (this._toolbarItemSubTypeIncludes.Count <= 0)
                {
                    return null;
                }

                return this._toolbarItemSubTypeIncludes.ToArray();
            }
            set
            {
                // Replaces the list object rather than filling the existing one.
                this._toolbarItemSubTypeIncludes = MiscUtils.ToList(value);
            }
        }

        /// <summary>
        /// A shallow clone gets a fresh empty list; a deep clone gets a clone of every include, in
        /// the same order.
        /// </summary>
        public ToolbarItemSubTypeRestrictionsDef XmlClone(bool deep)
        {
            var clone = new ToolbarItemSubTypeRestrictionsDef();

            if (deep)
            {
                clone._toolbarItemSubTypeIncludes = this._toolbarItemSubTypeIncludes.GetXmlClones(deep).ToList();
            }

            return clone;
        }

        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarItemSubTypeRestrictionsDef);
            ToolbarItemSubTypeIncludeDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            xao.AppendElementAttributeOverride(type, "ToolbarItemSubTypeIncludesForXml", "IncludeSubType");
            return xao;
        }
    }

    /// <summary>
    /// One pair of a type name and a subtype id, both written as attributes named like the
    /// properties.
    /// </summary>
    public class ToolbarItemSubTypeIncludeDef : IXmlCloneable<ToolbarItemSubTypeIncludeDef>
    {
        private string _typeName;
        private string _subTypeId;

        public ToolbarItemSubTypeIncludeDef()
        {
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                _typeName = value;
            }
        }

        public string SubTypeId
        {
            get
            {
                return _subTypeId;
            }
            set
            {
                _subTypeId = value;
            }
        }

        /// <summary>
        /// Copies both strings; the deep flag has no effect.
        /// </summary>
        public ToolbarItemSubTypeIncludeDef XmlClone(bool deep)
        {
            var clone = new ToolbarItemSubTypeIncludeDef
            {
                _typeName = _typeName,
                _subTypeId = _subTypeId,
            };

            return clone;
        }

        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarItemSubTypeIncludeDef);
            xao.AppendAttributeAttributeOverride(type, "TypeName", "TypeName");
            xao.AppendAttributeAttributeOverride(type, "SubTypeId", "SubTypeId");
            return xao;
        }
    }

    /// <summary>
    /// Root of a toolbar configuration; holds the toolbar sets that GetToolbarSet searches by id.
    /// </summary>
    public class ToolbarSetContainerDef : VmConfigElementBase
    {
        
        private string _configId;

        private List<ToolbarSetDef> _toolbarSets = new List<ToolbarSetDef>();

        /// <summary>
        /// Initializes a new instance of the ToolbarSetContainerDef class.
        /// </summary>
        public ToolbarSetContainerDef()
        {
        }

        /// <summary>
        /// ConfigId
        /// </summary>
        /// <value>
        /// The ConfigId affects the following
        /// Xml 
        /// 
        ///       <xs:attribute name="id" type="xs:string" use="required" />
        /// 
        /// </value>
        public string ConfigId
        {
            get
            {
                return this._configId;
            }
            set
            {
                this._configId = value;
            }
        }

        /// <summary>
        /// Unlike ToolbarItems, Toolbars and TreeNodes, this list has a setter, which replaces the
        /// list through MiscUtils.ToList.
        /// </summary>
        [XmlIgnore]
        public List<ToolbarSetDef> ToolbarSets
        {
            get
            {
                return this._toolbarSets;
            }
            set
            {
                this._toolbarSets = MiscUtils.ToList(value);
            }
        }

        public ToolbarSetDef[] ToolbarSetsForXml
        {
            get
            {
                if (this._toolbarSets.Count <= 0)
                {
                    return null;
                }
                return this._toolbarSets.ToArray();
            }
            set
            {
                this._toolbarSets = MiscUtils.ToList(value);
            }
        }

        /// <summary>
        /// Returns the first set whose Id equals id under ordinal, case-sensitive string equality,
        /// or null if none matches. With duplicate ids, later sets are never found.
        /// </summary>
        public ToolbarSetDef GetToolbarSet(string id)
        {
            return _toolbarSets.FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// This type does not implement IXmlCloneable, so this method is called directly. As
        /// elsewhere, the id and base part are always copied and the sets only when deep is true.
        /// </summary>
        public ToolbarSetContainerDef Clone(bool deep)
        {
            var clone = new ToolbarSetContainerDef
            {
                _configId = _configId,
            };

            clone.CopyForXmlClone(this, deep);

            if (deep)
            {
                clone._toolbarSets = _toolbarSets.GetXmlClones(deep).ToList();
            }

            return clone;
        }

        /// <summary>
        /// Root node with one child subtree per toolbar set, each built by that set's own
        /// GetElementTree.
        /// </summary>
        public override Tree<ISerializableConfigElement> GetElementTree()
        {
            var tree = new Tree<ISerializableConfigElement>(this);
            tree.AddChildren(
                _toolbarSets
                .Select(item => item.GetElementTree())
            );
            return tree;
        }

        /// <summary>
        /// After the base and ToolbarSetDef overrides, maps ConfigId to id and each set to a
        /// toolbarSet element.
        /// </summary>
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarSetContainerDef);
            VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            ToolbarSetDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            xao.AppendAttributeAttributeOverride(type, "ConfigId", "id");
            xao.AppendElementAttributeOverride(type, "ToolbarSetsForXml", "toolbarSet");
            return xao;
        }
    }

    /// <summary>
    /// A named group of toolbars inside a container.
    /// </summary>
    public class ToolbarSetDef : VmConfigElementBase, IXmlCloneable<ToolbarSetDef>
    {
        
        private string _id;

        private List<ToolbarDef> _toolbars = new List<ToolbarDef>();

        /// <summary>
        /// Initializes a new instance of the ToolbarSetDef class.
        /// </summary>
        public ToolbarSetDef()
        {
        }

        /// <summary>
        /// Copies the id and base part always, and the toolbars only when deep is true.
        /// </summary>
        public ToolbarSetDef XmlClone(bool deep)
        {
            var clone = new ToolbarSetDef
            {
                _id = _id,
            };

            clone.CopyForXmlClone(this, deep);

            if (deep)
            {
                clone._toolbars = _toolbars.GetXmlClones(deep).ToList();
            }

            return clone;
        }
        
        /// <summary>
        /// Id
        /// </summary>
        /// <value>
        /// The Id affects the following
        /// Xml 
        /// 
        ///     <xs:attribute name="type" type="xs:string" use="required" />
        /// 
        /// </value>
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        [XmlIgnore]
        public List<ToolbarDef> Toolbars
        {
            get
            {
                return this._toolbars;
            }
        }

        public ToolbarDef[] ToolbarsForXml
        {
            get
            {
                if (this._toolbars.Count <= 0)
                {
                    return null;
                }

                return this._toolbars.ToArray();
            }
            set
            {
                this._toolbars = MiscUtils.ToList(value);
            }
        }

        /// <summary>
        /// One child subtree per toolbar, built by each toolbar's own GetElementTree.
        /// </summary>
        public override Tree<ISerializableConfigElement> GetElementTree()
        {
            var tree = new Tree<ISerializableConfigElement>(this);
            tree.AddChildren(
                _toolbars
                .Select(item => item.GetElementTree())
            );
            return tree;
        }

        /// <summary>
        /// Returns Id, which is null when unset.
        /// </summary>
        public override string ToString()
        {
            return this.Id;
        }

        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarSetDef);
            VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            ToolbarDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            // Id is written as the type attribute, not id, matching the schema note on the Id
            // property.
            xao.AppendAttributeAttributeOverride(type, "Id", "type");
            xao.AppendElementAttributeOverride(type, "ToolbarsForXml", "toolbar");
            return xao;
        }
    }

    /// <summary>
    /// The root element for tree defintion configuration
    /// </summary>
    public class TreeContainerDef : VmConfigElementBase, IXmlCloneable<TreeContainerDef>
    {

        private string _componentId;

        private string _configId;

        private List<TreeNodeDef> _treeNodes = new List<TreeNodeDef>();

        /// <summary>
        /// Initializes a new instance of the TreeContainerDef class.
        /// </summary>
        public TreeContainerDef()
        {
        }
        /// <summary>
        /// Same lookup rule as GetToolbarSet: the first node whose Id equals id exactly, or null.
        /// </summary>
        public TreeNodeDef GetTreeNode(string id)
        {
            return _treeNodes.FirstOrDefault(item => item.Id == id);
        }

        [XmlIgnore]
        public List<TreeNodeDef> TreeNodes
        {
            get
            {
                return _treeNodes;
            }
        }

        /// <summary>
        /// An empty list is reported as null, as with the other array properties.
        /// </summary>
        public TreeNodeDef[] TreeNodesForXml
        {
            get
            {
                if (_treeNodes.Count <= 0)
                {
                    return null;
                }

                return _treeNodes.ToArray();
            }
            set
            {
                // Replaces the list object, so references taken earlier from TreeNodes go stale.
                _treeNodes = MiscUtils.ToList(value);
            }
        }

        /// <summary>
        /// ComponentId
        /// </summary>
        public string ComponentId
        {
            get
            {
                return this._componentId;
            }
            set
            {
                this._componentId = value;
            }
        }

        /// <summary>
        /// ConfigId
        /// </summary>
        /// <value>
        /// The ConfigId affects the following
        /// Xml 
        /// 
        ///     <xs:attribute name="id" type="xs:string" use="required" />
        /// 
        /// </value>
        public string ConfigId
        {
            get
            {
                return _configId;
            }
            set
            {
                _configId = value;
            }
        }

        /// <summary>
        /// Copies both ids and the base part always, and the nodes only when deep is true.
        /// </summary>
        public TreeContainerDef XmlClone(bool deep)
        {
            var clone = new TreeContainerDef
            {
                _componentId = _componentId,
                _configId = _configId,
            };

            clone.CopyForXmlClone(this, deep);

            if (deep)
            {
                clone._treeNodes = this._treeNodes.GetXmlClones(deep).ToList();
            }

            return clone;
        }

        /// <summary>
        /// Append Xml Attribute Overrides
        /// </summary>
        /// <param name="xao"></param>
        /// <returns></returns>
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            // Registers the TreeNodeDef overrides, then maps ConfigId to id and the nodes to
            // repeated node elements.
            var type = typeof(TreeContainerDef);
            TreeNodeDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            xao.AppendAttributeAttributeOverride(type, "ConfigId", "id");
            xao.AppendElementAttributeOverride(type, "TreeNodesForXml", "node");
            return xao;
        }
    }
}
