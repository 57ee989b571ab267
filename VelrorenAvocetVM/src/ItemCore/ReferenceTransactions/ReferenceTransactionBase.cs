/*
 * Describes one reference to related transaction data, serializable through both data contracts
 * and XML. Values stored explicitly take precedence over derived ones. DataContext prefers
 * DataContextForXml, UniqueId prefers Id and DisplayName prefers DisplayNameForXml. When a stored
 * value is missing, it is worked out from DefType, either from Transaction directly or from the
 * primary join in JoinDefs. Display names are looked up in ItemTypeDefCache when they are not
 * stored.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.ItemCore.JoinDefs;

namespace Velroren.AvocetVM.ItemCore.ReferenceTransactions
{
    [Serializable]
    public class ReferenceTransactionBase
    {
        /// <summary>
        /// References Lookup
        /// Possible values: TransactionName, JoinDef
        /// </summary>
        [DataMember]
        [XmlAttribute]
        public string DefType { get; set; }

        [DataMember]
        public ReferenceTransactionColumns Columns { get; set; }

        /// <summary>
        /// The context  the reference is active for (i.e. the display context for this reference)
        /// Valid values : 
        /// 1. Parent
        /// 2. Child
        /// </summary>
        [DataMember]
        [XmlAttribute]
        public string DataContextKey { get; set; }

        /// <summary>
        /// The stored number wins. Otherwise only "Child" maps to MinorChildCollection, while
        /// "Parent", null and any unrecognised key all map to MajorParentCollection.
        /// </summary>
        [XmlIgnore]
        public int DataContext
        {
            get
            {
                return DataContextForXml.HasValue
                    ? DataContextForXml.Value
                    : DataContextKey == "Parent" ? (int)ReferenceDataContext.MajorParentCollection

                        : (DataContextKey == "Child" ? (int)ReferenceDataContext.MinorChildCollection
                        : (int)ReferenceDataContext.MajorParentCollection);
            }
        }

        /// <summary>
        /// Serialized under the name DataContext; while null, DataContext is derived from
        /// DataContextKey instead.
        /// </summary>
        [DataMember(Name = "DataContext")]
        [XmlElement("DataContext")]
        public int? DataContextForXml { get; set; }

        [XmlIgnore]
        public string ItemId { get; set; }

        /// <summary>
        /// Data collection type name
        /// </summary>
        [DataMember]
        public string Transaction { get; set; }

        /// <summary>
        /// Attached join def if defType is JoinDef
        /// </summary>
        [DataMember]
        public JoinDefContainer JoinDefs { get; set; }


        /// <summary>
        /// A non-blank Id is returned as is. Otherwise a TransactionName reference uses its
        /// Transaction name, and a JoinDef reference uses the primary join's Prefix followed by its
        /// TransactionType. For example, Prefix "A" and TransactionType "B" give "AB", and a blank
        /// Prefix gives just "B". A missing join container, a missing primary join or an unknown
        /// DefType gives null.
        /// </summary>
        [XmlIgnore]
        public string UniqueId
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.Id))
                {
                    switch (DefType)
                    {
                        case DefTypes.TransactionName:
                            return Transaction;

                        case DefTypes.JoinDef:
                            {
                                if (JoinDefs == null) return null;
                                
                                // Only the first join whose JoinType is "Primary" is used; if it
                                // is not a PrimaryJoinDef the cast yields null and so does
                                // UniqueId.
                                var primaryJoin = JoinDefs.JoinDefs.FirstOrDefault(x=>x.JoinType=="Primary") as PrimaryJoinDef;
                                if (primaryJoin == null) return null;

                                return (string.IsNullOrWhiteSpace(primaryJoin.Prefix) ? string.Empty : primaryJoin.Prefix)
                                        + primaryJoin.TransactionType;
                            }
                        default:
                            return null;
                    }
                }

                return this.Id;
            }
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public bool Raw { get; set; }

        #region DisplayName

        /// <summary>
        /// Follows the same precedence as UniqueId, but resolves the label of the transaction type
        /// through GetTransLabel. It yields the empty string rather than null for a missing join or
        /// an unknown DefType.
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayNameForXml))
                {
                    switch (DefType)
                    {
                        case ReferenceTransactionBase.DefTypes.TransactionName:
                            return GetTransLabel(Transaction);

                        case ReferenceTransactionBase.DefTypes.JoinDef:
                            {
                                if (JoinDefs == null) return string.Empty;

                                var primaryJoin = JoinDefs.JoinDefs.FirstOrDefault(x => x.JoinType == "Primary") as PrimaryJoinDef;
                                if (primaryJoin == null) return string.Empty;

                                return GetTransLabel(primaryJoin.TransactionType);
                            } 
                   
                        default:
                            return string.Empty;
                    }
                }
                return this.DisplayNameForXml;
            }
        }

        /// <summary>
        /// Returns the empty string for a blank type name or for one that has no transaction
        /// definition in ItemTypeDefCache.
        /// </summary>
        private static string GetTransLabel(string transType)
        {
            if (string.IsNullOrWhiteSpace(transType)) return string.Empty;

            var tDef = ItemTypeDefCache.GetTransactionDef(transType);
            if(tDef != null)
            {
                return tDef.Label;
            }
            return string.Empty;
        }

        [DataMember(Name = "DisplayName")]
        [XmlElement("DisplayName")]
        public string DisplayNameForXml { get; set; }
        #endregion

        /// <summary>
        /// The string values DefType is matched against in UniqueId and DisplayName.
        /// </summary>
        public static class DefTypes
        {
            public const string TransactionName = "TransactionName";
            public const string JoinDef = "JoinDef";
        }

    }
}
