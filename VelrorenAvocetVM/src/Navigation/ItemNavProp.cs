/*
 * Describes the primary item of a navigation view: which item types to list, whether the id and
 * type columns are shown, and how the type column is named, headed, sorted and grouped. Setters
 * route through the base class's SetValue, or SetValueStruct for the booleans, while constructors
 * write the fields directly.
 */
using Newtonsoft.Json;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Navigation
{
    [DataContract]
    [Serializable]
    public class ItemNavProp : NotifyAndErrorsBase
    {
        List<string> types;
        bool showId;
        bool showType;
        string typeColumnName;
        string typeColumnHeader;
        string typeSortBy;
        bool typeGroupBy;

        /// <summary>
        /// Leaves Types and the type-column strings null and all flags false.
        /// </summary>
        public ItemNavProp()
        {
        }

        /// <summary>
        /// Chains to the full constructor with empty strings for the type column name, header and
        /// sort, and false for grouping, so those strings come out empty rather than null. The body
        /// then writes the same three values the chain already stored.
        /// </summary>
        public ItemNavProp(List<string> ptypes, bool pshowId, bool pshowType)
            :
            this(ptypes, pshowId, pshowType, string.Empty, string.Empty, string.Empty, false)
        {
            this.types = ptypes;
            this.showId = pshowId;
            this.showType = pshowType;
        }

        /// <summary>
        /// Types is stored by reference, so the caller's list and this object share later changes.
        /// </summary>
        public ItemNavProp(List<string> ptypes, bool pshowId, bool pshowType, string pTypeColumnName, string pTypeColumnHeader, string pTypeSortBy, bool pTypeGroupBy)
        {
            this.types = ptypes;
            this.showId = pshowId;
            this.showType = pshowType;
            typeColumnName = pTypeColumnName;
            typeColumnHeader = pTypeColumnHeader;
            typeSortBy = pTypeSortBy;
            typeGroupBy = pTypeGroupBy;
        }

        [DataMember]
        public List<string> Types
        {
            get
            {
                return types;
            }
            set
            {
                SetValue(ref types, value, "Types");
            }
        }

        [DataMember]
        public bool ShowId
        {
            get
            {
                return showId;
            }
            set
            {
                SetValueStruct(ref showId, value, "ShowId");
            }
        }

        [DataMember]
        public bool ShowType
        {
            get
            {
                return showType;
            }
            set
            {
                SetValueStruct(ref showType, value, "ShowType");
            }
        }

        [DataMember]
        public string TypeColumnName
        {
            get
            {
                return typeColumnName;
            }
            set
            {
                SetValue(ref typeColumnName, value, "TypeColumnName");
            }
        }

        [DataMember]
        public string TypeColumnHeader
        {
            get
            {
                return typeColumnHeader;
            }
            set
            {
                SetValue(ref typeColumnHeader, value, "TypeColumnHeader");
            }
        }

        [DataMember]
        public string TypeSortBy
        {
            get
            {
                return typeSortBy;
            }
            set
            {
                SetValue(ref typeSortBy, value, "TypeSortBy");
            }
        }

        /// <summary>
        /// False unless set, and always false after the three-argument constructor.
        /// </summary>
        [DataMember]
        public bool TypeGroupBy
        {
            get
            {
                return typeGroupBy;
            }
            set
            {
                SetValueStruct(ref typeGroupBy, value, "TypeGroupBy");
            }
        }
    }
}
