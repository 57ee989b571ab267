using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// this class exists to provide an XML serializable object derived from a string.  Otherwise, I'd us the string alone
    /// </summary>
    public class GenericReference
    {
        public GenericReference()
        {
        }

        public GenericReference(string id)
        {
            Id = id;
        }

        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// Throws on a null reference instead of returning null.
        /// </summary>
        public static implicit operator string(GenericReference item)
        {
            return item.Id;
        }
    }

    public static class GenericReferenceExtensions
    {
        /// <summary>
        /// A null sequence yields an empty list. A null element inside the sequence throws.
        /// </summary>
        public static List<string> ToIds(this IEnumerable<GenericReference> items)
        {
            return items != null ? items.Select(item => item.Id).ToList() : new List<string>();
        }
    }
}
