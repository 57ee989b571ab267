using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
    /// <summary>
    /// List of valid <see cref="LinkJoinDef"/> LinkDirection values
    /// </summary>
    public class LinkDirectionsEnum
    {
        /// <summary>
        /// LinkDirection flag indicating a link item id flowing from a primary transaction
        /// </summary>
        public const string From = "From";

        /// <summary>
        /// LinkDirection flag indicating a link item id flowing to a primary transaction
        /// </summary>
        public const string To = "To";
    }
}
