/*
 * Records where a control map's data comes from, defaulting to the transaction source; the manager
 * collects maps whose Source is Item.
 */
using System.Xml.Linq;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.UI
{
    public class DataMap
    {
        public string Source { get; set; }
        public DataMap()
        {
            Source = ControlMapDataSource.Transcation;
        }

        public DataMap(XElement node)
        {
            Source = node.SafeAttr("source", ControlMapDataSource.Transcation);
        }
    }
}
