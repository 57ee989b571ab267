using System.Xml.Serialization;
using System.Collections.Generic;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
    /// <summary>
    /// List of valid TransactionJoinDef types
    /// </summary>
    public class JoinTypesEnum
    {
        /// <summary>
        /// Primary join type
        /// </summary>
        public const string Primary = "Primary";

        /// <summary>
        /// Sibling join type
        /// </summary>
        public const string Sibling = "Sibling";

        /// <summary>
        /// Sibling intersection join type
        /// </summary>
        public const string SiblingIntersection = "SiblingIntersection";

        /// <summary>
        /// Sibling as attribute join type
        /// </summary>
        public const string SiblingAsAttribute = "SiblingAsAttribute";

        /// <summary>
        /// Link join type
        /// </summary>
        public const string Link = "Link";

        /// <summary>
        /// Link to link join type
        /// </summary>
        public const string LinkToLink = "LinkToLink";
    }
}
