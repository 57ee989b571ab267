/*
 * Exception that puts the key in its message, e.g. "Title" gives "Invalid Resource Key (Title)".
 */
using System;
using System.Resources;

namespace Velroren.AvocetVM.Utilities
{
    public class ResourceKeyInvalidException : Exception
    {
        public ResourceKeyInvalidException(string resourceKey)
            : base(string.Format("Invalid Resource Key ({0})", resourceKey))
        { }
    }
}
