using System;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Indicates the status of the itemPropertyDef
    /// </summary>
    [DataContract]
    public enum ObjectStatus
    {
        ///<summary>The object is new</summary>
        [EnumMember]
        New,

        ///<summary>The object has been updated</summary>
        [EnumMember]
        ItemModified,

        ///<summary>The object has been updated</summary>
        [EnumMember]
        PropertyModified,

        /// <summary>
        /// Neither new, modified nor deleted.
        /// </summary>
        [EnumMember]
        Unchanged,

        ///<summary>The object has been deleted</summary>
        [EnumMember]
        Deleted
    }

    /// <summary>
    /// Kind of template used for an item
    /// </summary>
    public enum ItemTemplateType
    {
        /// <summary>
        /// Values follow member order, so stored numbers depend on it.
        /// </summary>
        Default,
        SubType
    }

    /// <summary>
    /// How a transaction data grid is defined
    /// </summary>
    [Serializable]
    public enum TransactionDataGridDefType
    {
        /// <summary>
        /// Unknown sits first, so it is the value 0 default.
        /// </summary>
        Unknown,
        Sql,
        JoinDef
    }
}
