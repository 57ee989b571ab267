using System;

namespace Velroren.AvocetVM.ItemCore
{
    [System.Serializable]
    public class ItemPropertyDefMissingException : Exception
    {
        /// <summary>
        /// Builds the message from the type and the property that it does not define.
        /// </summary>
        public ItemPropertyDefMissingException(string type, string property)
            : base(property + " of " + type + " is missing from this instance.")
        {
        }
    }
}
