/*
 * Holds the header settings of a navigator as observable properties: its source, IDs and names,
 * navigation type and class, hierarchy flag, blob ID, code lists and related navigators. Each
 * setter passes the new value and the property's name to the base class's SetValue or
 * SetValueStruct. Every property except CustomDoc carries DataMember, while CustomDoc and its
 * field are marked XmlIgnore.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;

using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Navigation
{
    /// <summary>
    /// A NavigatorHeader is an in-memory representation of the navigator props.
    /// It serializes and deserializes.
    /// </summary>
    public class NavigatorHeader : NotifyAndErrorsBase
    {
        private string navigatorSource;
        private string itemNavId;
        private string itemNavName;
        private string itemNavNameResourceId;
        private string name;
        private string navigationType;
        private string navigationClass;
        /// <summary>
        /// Nullable, so an unset hierarchy flag can be told apart from an explicit false.
        /// </summary>
        private bool? isHierarchy;
        private string blobId;
        //Not available after deserialization
        [XmlIgnore]
        private XElement customDoc;
        /// <summary>
        /// Both lists are null until assigned, since the constructor creates none.
        /// </summary>
        private List<string> codeLists;
        private List<ListBoxEntry> relatedNavigatorList;

        /// <summary>
        /// Leaves every field null, including both lists and the nullable hierarchy flag.
        /// </summary>
        public NavigatorHeader()
        {
        }

        [DataMember]
        public string NavigatorSource
        {
            get { return navigatorSource; }
            set { SetValue(ref navigatorSource, value, "NavigatorSource"); }
        }
        [DataMember]
        public string ItemNavId
        {
            get { return itemNavId; }
            set { SetValue(ref itemNavId, value, "ItemNavId"); }
        }
        [DataMember]
        public string ItemNavName
        {
            get { return itemNavName; }
            set { SetValue(ref itemNavName, value, "ItemNavName"); }
        }
        [DataMember]
        public string ItemNavNameResourceId
        {
            get { return itemNavNameResourceId; }
            set { SetValue(ref itemNavNameResourceId, value, "ItemNavNameResourceId"); }
        }
        [DataMember]
        public string Name
        {
            get { return name; }
            set { SetValue(ref name, value, "Name"); }
        }
        [DataMember]
        public string NavigationType
        {
            get { return navigationType; }
            set { SetValue(ref navigationType, value, "NavigationType"); }
        }
        [DataMember]
        public string NavigationClass
        {
            get { return navigationClass; }
            set { SetValue(ref navigationClass, value, "NavigationClass"); }
        }
        [DataMember]
        public bool? IsHierarchy
        {
            get { return isHierarchy; }
            // A bool? is a value type, so it goes through SetValueStruct like the plain bool
            // properties.
            set { SetValueStruct(ref isHierarchy, value, "IsHierarchy"); }
        }
        [DataMember]
        public string BlobId
        {
            get { return blobId; }
            set { SetValue(ref blobId, value, "BlobId"); }
        }
        /// <summary>
        /// The only property without DataMember; together with XmlIgnore this keeps the XML element
        /// out of the serialized members.
        /// </summary>
        [XmlIgnore]
        public XElement CustomDoc
        {
            get { return customDoc; }
            set { SetValue(ref customDoc, value, "CustomDoc"); }
        }
        [DataMember]
        public List<string> CodeLists
        {
            get { return codeLists; }
            set { SetValue(ref codeLists, value, "CodeLists"); }
        }
        [DataMember]
        public List<ListBoxEntry> RelatedNavigatorList
        {
            get { return relatedNavigatorList; }
            // Stores the list reference as given; entries are ListBoxEntry values describing
            // related navigators.
            set { SetValue(ref relatedNavigatorList, value, "RelatedNavigatorList"); }
        }
    }
}
