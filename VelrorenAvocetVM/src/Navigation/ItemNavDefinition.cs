/*
 * Describes an item-based navigation view: the primary item types, their properties and
 * transactions, linked items, code lists, grid options and a data processor parameter. Plain lists
 * are the serialized form. The two ...Bindable properties lazily wrap those same lists in
 * ObservableCollectionWithListSync instances for binding. Setters go through the base class's
 * SetValue, whereas the constructors assign fields directly. The three constructors fill
 * progressively fewer fields, and anything not passed stays null except DateType.
 */
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Navigation
{
    [DataContract]
    [Serializable]
    public class ItemNavDefinition : NotifyAndErrorsBase
    {
        string itemNavId;
        string itemNavName;
        string itemNavNameResourceId;
        string navigationType;
        string navigationClass;
        string selectedItemIdColumn;
        string selectedItemTypeColumn;
        string selectedItemNameColumn;
        /// <summary>
        /// This default holds only for instances built by a constructor. DataContractSerializer
        /// skips field initializers, so a deserialized instance whose data lacks DateType has null
        /// here.
        /// </summary>
        string dateType="AS_OF_DATE";
        ItemNavProp primaryItem;
        /// <summary>
        /// These property lists are read by the matching Bindable wrappers when those are first
        /// created. Assign them before the wrappers are first read.
        /// </summary>
        List<ItemNavPropertyProp> primaryItemProperties;
        /// <summary>
        /// Unlike the other two lists, this one has no Bindable wrapper and no constructor
        /// parameter, so within this class only the PrimaryItemTrans setter fills it.
        /// </summary>
        List<ItemNavTrans> primaryItemTrans;
        List<ItemNavLinkProp> linkItems;
        GridStyleOptions gridOptions;
        /// <summary>
        /// Left null by every constructor; only the CodeLists setter fills it.
        /// </summary>
        List<string> codeLists;
        InvokerParameter dataProcessor;

        /// <summary>
        /// Holds the bindable collection that is created for the PrimaryItemProperties property
        /// </summary>
        [XmlIgnore]
        ObservableCollectionWithListSync<ItemNavPropertyProp> primaryItemPropertiesBindable;

        /// <summary>
        /// Holds the bindable collection that is created for the LinkItems property
        /// </summary>
        [XmlIgnore]
        ObservableCollectionWithListSync<ItemNavLinkProp> linkItemsBindable;

        /// <summary>
        /// Leaves DateType at its default, and leaves PrimaryItemTrans, GridOptions, CodeLists,
        /// DataProcessor, the name resource id and the selected-column names null. The lists are
        /// stored by reference, not copied, so the caller's later changes show through.
        /// </summary>
        public ItemNavDefinition(string pItemNavId, string pItemNavName, string pnavigationType, string pnavigationClass, ItemNavProp pPrimaryItem,
			List<ItemNavPropertyProp> pPrimaryItemProperties, List<ItemNavLinkProp> pLinkItems)
        {
            this.itemNavId = pItemNavId;
            this.itemNavName = pItemNavName;
            this.navigationType = pnavigationType;
            this.navigationClass = pnavigationClass;
            this.primaryItem = pPrimaryItem;
            this.primaryItemProperties = pPrimaryItemProperties;
            this.linkItems = pLinkItems;
        }

        /// <summary>
        /// Sets only the id; every other member except DateType starts null.
        /// </summary>
        public ItemNavDefinition(string ItemNavId)
        {
            itemNavId = ItemNavId;
        }

        public ItemNavDefinition()
        {
        }

        [DataMember]
        public string ItemNavId
        {
            get
            {
                return itemNavId;
            }
            set
            {
                SetValue(ref itemNavId, value, "ItemNavId");
            }
        }

        [DataMember]
        public string ItemNavName
        {
            get
            {
                return itemNavName;
            }
            set
            {
                SetValue(ref itemNavName, value, "ItemNavName");
            }
        }

        [DataMember]
        public string ItemNavNameResourceId
        {
            get
            {
                return itemNavNameResourceId;
            }
            set
            {
                SetValue(ref itemNavNameResourceId, value, "ItemNavNameResourceId");
            }
        }

        [DataMember]
        public string NavigationType
        {
            get
            {
                return navigationType;
            }
            set
            {
                SetValue(ref navigationType, value, "NavigationType");
            }
        }

        [DataMember]
        public string NavigationClass
        {
            get
            {
                return navigationClass;
            }
            set
            {
                SetValue(ref navigationClass, value, "NavigationClass");
            }
        }

        [DataMember]
        public string SelectedItemIdColumn
        {
            get
            {
                return selectedItemIdColumn;
            }
            set
            {
                SetValue(ref selectedItemIdColumn, value, "SelectedItemIdColumn");
            }
        }

        [DataMember]
        public string SelectedItemTypeColumn
        {
            get
            {
                return selectedItemTypeColumn;
            }
            set
            {
                SetValue(ref selectedItemTypeColumn, value, "SelectedItemTypeColumn");
            }
        }

        [DataMember]
        public string SelectedItemNameColumn
        {
            get
            {
                return selectedItemNameColumn;
            }
            set
            {
                SetValue(ref selectedItemNameColumn, value, "SelectedItemNameColumn");
            }
        }

        /// <summary>
        /// The date column that acts as the transaction date when calculating trans. Defaults to AS_OF_DATE.
        /// </summary>
        [DataMember]
        public string DateType
        {
            get
            {
                return dateType;
            }
            set
            {
                SetValue(ref dateType, value, "DateType");
            }
        }

        [DataMember]
        public ItemNavProp PrimaryItem
        {
            get
            {
                return primaryItem;
            }
            set
            {
                SetValue(ref primaryItem, value, "PrimaryItem");
            }
        }

        /// <summary>
        /// Replacing this list does not touch an already created PrimaryItemPropertiesBindable,
        /// which keeps wrapping whichever list was present when it was first read.
        /// </summary>
        [DataMember]
        public List<ItemNavPropertyProp> PrimaryItemProperties
        {
            get
            {
                return primaryItemProperties;
            }
            set
            {
                SetValue(ref primaryItemProperties, value, "PrimaryItemProperties");
            }
        }

        [DataMember]
        public List<ItemNavTrans> PrimaryItemTrans
        {
            get
            {
                return primaryItemTrans;
            }
            set
            {
                SetValue(ref primaryItemTrans, value, "PrimaryItemTrans");
            }
        }

        /// <summary>
        /// As with PrimaryItemProperties, a later assignment here leaves any existing
        /// LinkItemsBindable wrapping the earlier list.
        /// </summary>
        [DataMember]
        public List<ItemNavLinkProp> LinkItems
        {
            get
            {
                return linkItems;
            }
            set
            {
                SetValue(ref linkItems, value, "LinkItems");
            }
        }

        /// <summary>
        /// a serializable bag to hold read/write grid options.
        /// </summary>
        [DataMember]
        public GridStyleOptions GridOptions
        {
            get { return gridOptions; }
            set { SetValue(ref gridOptions, value, "GridOptions"); }
        }

        [DataMember]
        public List<string> CodeLists
        {
            get
            {
                return codeLists;
            }
            set
            {
                SetValue(ref codeLists, value, "CodeLists");
            }
        }

        [DataMember]
        public InvokerParameter DataProcessor
        {
            get
            {
                return dataProcessor;
            }
            set
            {
                SetValue(ref dataProcessor, value, "DataProcessor");
            }
        }

        #region bindable properties

        /// <summary>
        /// bindable version of the PrimaryItemProperties collection
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionWithListSync<ItemNavPropertyProp> PrimaryItemPropertiesBindable
        {
            get
            {
                // Built on first read from the list current at that moment and stored in the
                // field. Every later read returns that same wrapper, so bindings and code that
                // hold it share one collection.
                return (primaryItemPropertiesBindable = primaryItemPropertiesBindable ?? new ObservableCollectionWithListSync<ItemNavPropertyProp>(primaryItemProperties));
            }
        }


        /// <summary>
        /// bindable version of the LinkItems collection
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionWithListSync<ItemNavLinkProp> LinkItemsBindable
        {
            get
            {
                // Same one-time lazy creation as PrimaryItemPropertiesBindable, here over
                // linkItems.
                return (linkItemsBindable = linkItemsBindable ?? new ObservableCollectionWithListSync<ItemNavLinkProp>(linkItems));
            }
        }

        #endregion
    }
}
