/*
 * Exception raised for a missing type; one constructor builds its message from the type name, and
 * the other uses the message it is given.
 */
using System;

namespace Velroren.AvocetVM.ItemCore
{
    [System.Serializable]
    public class ItemDefMissingException : Exception
    {
        public ItemDefMissingException(string type)
            : base(type + " is missing from this instance.")
        {
        }

        public ItemDefMissingException(string type, string message)
            : base(message)
        {
        }
    }
}
