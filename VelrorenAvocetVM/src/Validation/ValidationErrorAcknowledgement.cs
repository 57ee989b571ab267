/*
 * Records a user's acknowledgement of a validation error. It can be serialized by the runtime and
 * as a data contract, and it can copy itself into a row whose columns carry the VALID_USR_ACK_
 * prefix. Clone gives a separate instance with the same member values.
 */
using System;
using Velroren.AvocetVM.ItemCore;
using System.Data;
using System.Runtime.Serialization.Json;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.Validation
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ValidationErrorAcknowledgement
    {
        [System.Runtime.Serialization.DataMember]
        public string UniqueId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string ItemId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string ValidationId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string RefRowId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime Start { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime End { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Comment { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ObjectStatus Status { get; set; }

        /// <summary>
        /// Copies all eight data members, including Status, which SaveToTableRow does not write.
        /// </summary>
        public ValidationErrorAcknowledgement Clone()
        {
            return new ValidationErrorAcknowledgement
            {
                UniqueId = this.UniqueId,
                ItemId = this.ItemId,
                ValidationId = this.ValidationId,
                RefRowId = this.RefRowId,
                Start = this.Start,
                End = this.End,
                Comment = this.Comment,
                Status = this.Status
            };
        }

        /// <summary>
        /// Writes seven members but not Status. The row's table must contain each named column,
        /// because the DataRow indexer throws for a column name it lacks.
        /// </summary>
        public void SaveToTableRow(DataRow row)
        {
            row["VALID_USR_ACK_UNIQUE_ID"] = this.UniqueId;
            row["VALID_USR_ACK_ITEM_ID"] = this.ItemId;
            row["VALID_USR_ACK_VALIDATION_ID"] = this.ValidationId;
            row["VALID_USR_ACK_REF_ROW_ID"] = this.RefRowId;
            row["VALID_USR_ACK_START_DATETIME"] = this.Start;
            row["VALID_USR_ACK_END_DATETIME"] = this.End;
            row["VALID_USR_ACK_COMMENT"] = this.Comment;
        }
    }
}
