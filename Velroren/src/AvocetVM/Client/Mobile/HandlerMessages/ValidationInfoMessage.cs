/*
 * Carries one validation outcome for an item: its validation level, an optional transaction row
 * key and an optional message. Both constructors set the level, item and row key; only the
 * four-argument form sets Message.
 */
using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.Client.Mobile.HandlerMessages
{
    public class ValidationInfoMessage
    {
        /// <summary>
        /// No constructor sets this, so it keeps its default unless a caller assigns it.
        /// </summary>
        public ValidationResultType ValidationResultType
        {
            get; set;
        }

        public ValidationLevel ValidationStatus
        {
            get; set;
        }

        public TransactionKey RowKey
        {
            get; set;
        }       

        public string Message
        {
            get; set;
        }

        public Item Item
        {
            get; set;
        }

        /// <summary>
        /// RowKey defaults to null when omitted.
        /// </summary>
        public ValidationInfoMessage(ValidationLevel validationResult, Item item, TransactionKey rowKey = null)
        {
            ValidationStatus = validationResult;
            Item = item;
            RowKey = rowKey;
        }

        public ValidationInfoMessage(ValidationLevel validationResult, Item item, TransactionKey rowKey, string message)
        {
            ValidationStatus = validationResult;
            Item = item;
            RowKey = rowKey;
            Message = message;
        }
    }
}
