using System;
using Velroren.AvocetVM.Data.ColRef;

namespace SharedInterfaces.Data.ColRef
{
    /// <summary>
    /// This interface declares common columns in all transaction domain tables.
    /// </summary>
    /// <remarks>
    /// Recommend adding this interface as base interface to all interfaces for entity domain tables.
    /// </remarks>
    public interface ITransactionColRef
    {
        /// <summary>
        /// Column Reference: The id of EPX_PRD_DB_ENTITY
        /// </summary>
        DbColRefDomain DbId { get; }
        /// <summary>
        /// Column Reference: The end datetime of this period. Null value represents infinite date time.
        /// </summary>
        DbColRefDomain EndDatetime { get; }
        /// <summary>
        /// Column Reference: For entity subclass domains, this column provides data type discrimination.
        /// In Vm, this is typically a CodeListValue for page layouting.
        /// </summary>
        DbColRefDomain EventType { get; }
        /// <summary>
        /// Column Reference: It references the entity table to which this row belongs.
        /// </summary>
        DbColRefDomain ItemId { get; }
        /// <summary>
        /// Column Reference: The latest datetime of update by user.
        /// </summary>
        DbColRefDomain LastUpdtDate { get; }
        /// <summary>
        /// Column Reference: The latest user who updates this row.
        /// </summary>
        DbColRefDomain LastUpdtUser { get; }
        /// <summary>
        /// Column Reference: The num for accounting period.
        /// </summary>
        DbColRefDomain Period { get; }
        /// <summary>
        /// Column Reference: The unique db generated identifier of this row.
        /// </summary>
        DbColRefDomain RowId { get; }
        /// <summary>
        /// Column Reference: The business status of this row.
        /// User defined character string value.
        /// </summary>
        DbColRefDomain RowStatus { get; }
        /// <summary>
        /// Column Reference: The start datetime of this period.
        /// </summary>
        DbColRefDomain StartDatetime { get; }
        /// <summary>
        /// Column Reference: The sequence number as the tracking marker of successive versions.
        /// </summary>
        DbColRefDomain Version { get; }
    }
}
