using System;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
    public class GraphDefinitionChangedArgs : EventArgs
    {
        public string ChangedGraphProperty { get; private set; }

        public ExtendedGraphColumnInfo ColumnInfo { get; private set; }

        public GraphDefinition GraphDef { get; private set; }

        /// <summary>
        /// Set only by the bool constructor; the other two constructors leave it false.
        /// </summary>
        public bool IsGraphTypeChanged { get; private set; }

        /// <summary>
        /// For xy graphs, indicates whether a new axis will be 
        /// added as a result of this event. 
        /// Do not set IsHandled if IsNewAxisAdded is set true.
        /// The eventhandler will perform the required operation
        /// and set IsHandled to true.
        /// </summary>
        public bool IsNewAxisAdded { get; set; }

        /// <summary>
        /// Set IsHandled to true, if this event handler is completely
        /// setting the number of graph axes.
        /// </summary>
        public bool IsHandled { get; set; }


        /// <summary>
        /// Leaves the column info and changed property unset, so handlers must allow null for them.
        /// </summary>
        public GraphDefinitionChangedArgs(GraphDefinition graphDef) 
        {
            this.GraphDef = graphDef;
        }

        public GraphDefinitionChangedArgs(bool isGraphTypeChanged)
        {
            this.IsGraphTypeChanged = isGraphTypeChanged;
        }

        /// <summary>
        /// Reports a change to one property of one extended column in the given graph.
        /// </summary>
        public GraphDefinitionChangedArgs(
            GraphDefinition graphDef,
            ExtendedGraphColumnInfo columnInfo,
            string changedGraphProperty)
        {
            this.GraphDef = graphDef;
            this.ColumnInfo = columnInfo;
            this.ChangedGraphProperty = changedGraphProperty;
        }
    }
}
