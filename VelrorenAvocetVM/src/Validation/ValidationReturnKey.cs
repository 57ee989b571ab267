/*
 * Identifies a validation result by item id, validation unique id and start time, and also serves
 * as an IEqualityComparer over such keys. Keys are built from explicit values or from an
 * IValidationReturn, and GetEqualityComparer returns an instance made with the private
 * constructor.
 */
namespace Velroren.AvocetVM.Validation
{
    using System.Collections.Generic;

    public class ValidationReturnKey : IEqualityComparer<ValidationReturnKey>
    {
        public string ItemId;

        public string UniqueId;

        public System.DateTime Start;

        private ValidationReturnKey()
        {
        }

        public ValidationReturnKey(string itemId, string uniqueId, System.DateTime start)
        {
            this.ItemId = itemId;
            this.UniqueId = uniqueId;
            this.Start = start;
        }

        /// <summary>
        /// validationReturn must not be null. When it has no Validation, both ids become empty
        /// strings, so such keys differ only by Start.
        /// </summary>
        public ValidationReturnKey(IValidationReturn validationReturn)
        {
            if (null != validationReturn.Validation)
            {
                this.ItemId = validationReturn.Validation.ItemId;
                this.UniqueId = validationReturn.Validation.UniqueId;
            }
            else
            {
                this.ItemId = string.Empty;
                this.UniqueId = string.Empty;
            }

            this.Start = validationReturn.Start;
        }

        public static IEqualityComparer<ValidationReturnKey> GetEqualityComparer()
        {
            return new ValidationReturnKey();
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise all three fields must match: ids by
        /// ordinal, case-sensitive string equality, and Start by exact DateTime value.
        /// </summary>
        public bool Equals(ValidationReturnKey x, ValidationReturnKey y)
        {
            bool result = false;

            if (null == x && null == y)
            {
                result = true;
            }
            else if (null != x && null != y && x.ItemId == y.ItemId 
                    && x.UniqueId == y.UniqueId && x.Start == y.Start)
            {
                result = true;
            }

            return result;
        }

        public int GetHashCode(ValidationReturnKey obj)
        {
            return base.GetHashCode();
        }
    }
}
