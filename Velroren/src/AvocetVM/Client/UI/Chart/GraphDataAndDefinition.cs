using System.Collections;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Client.UI.Chart
{
    /// <summary>
    /// Pairs together the two objects: A column-aligned IEnumerable collection of data and a short graph definition with an identifier.
    /// This simply allows clients to pass the two together more conveniently.
    /// </summary>
    public class GraphDataAndDefinition
    {
        private IEnumerable _data;
        private GraphDefinition _graphDef;

        /// <summary>
        /// The constructor which accepts data and a simple graph definition (containing identifier) to auto-associate the
        /// two into a single package or return value.
        /// </summary>
        /// <param name="data">A collection of objects with or without a common base class; the catalog should be consistent with the identifier</param>
        /// <param name="graphDef">A short graph definition which contains the identifier (only)</param>
        public GraphDataAndDefinition(IEnumerable data, GraphDefinition graphDef)
        {
            this.GraphDef = graphDef;
            this.Data = data;
        }

        /// <summary>
        /// Get/set the column-aligned collection of data associated with the graph definition.
        /// </summary>
        public IEnumerable Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Get/set the simple graph definition containing identifier with which the data is associated
        /// </summary>
        public GraphDefinition GraphDef
        {
            get { return _graphDef; }
            set { _graphDef = value; }
        }
    }
}
