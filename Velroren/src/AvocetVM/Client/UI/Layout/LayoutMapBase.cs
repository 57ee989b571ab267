/*
 * Holds the controls of one layout map, together with the map's id, data context and source. Each
 * control is stored twice: in a list that keeps the order of addition for enumeration and
 * counting, and in a dictionary keyed by control id for lookup. AddControl and CopyForClone are
 * the only places that fill both collections. Subclasses provide the actual Android layout and the
 * DeepClone entry point, which is expected to reuse CopyForClone.
 */
namespace Velroren.AvocetVM.Client.UI.Layout
{
    using Android.Content;
    using Velroren.AvocetVM.UI.Layout;
    using System;
    using System.Collections.Generic;
    using Velroren.AvocetVM.UI;
    using Velroren.AvocetVM.Utilities;
    using System.Collections;
    using System.Linq;

    /// <summary>
    /// Base for all Android Layout Maps.
    /// </summary>
    public abstract class LayoutMapBase : ILayoutMap, IDeepCloneable<ILayoutMap>
    {
        #region Fields

        /// <summary>
        /// Id-to-control index kept alongside _orderedLayoutControls. Both hold the same controls,
        /// and each id appears at most once.
        /// </summary>
        private Dictionary<string, ILayoutControl> _controlsLookup = new Dictionary<string, ILayoutControl>();
        private List<ILayoutControl> _orderedLayoutControls = new List<ILayoutControl>();

        private LayoutMapSource _source;
        private string _id;
        private int _dataContext;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Constructor.  LayoutMapBase  objects will be parsed from cix files and loaded into DataObjects.
        /// </summary>
        protected LayoutMapBase()                      
        {
            // The literal 0 converts implicitly to the LayoutMapSource enum, so the source becomes
            // that enum's zero value, and the data context is 0.
            _Initialize(0, 0, null);            
        }

        /// <summary>
        /// Constructor.  LayoutMapBase  objects will be parsed from cix files and loaded into DataObjects.
        /// </summary>
        /// <param name="dataContext">The dataContext (Client/Server)to associate the UIContainer to.</param>
        /// <param name="source">Static or Dynamic based on its source. </param>
        protected LayoutMapBase(int dataContext, LayoutMapSource source)
        {            
            _Initialize(dataContext, source, null);            
        }

        /// <summary>
        /// Constructor.  LayoutMapBase  objects will be parsed from cix files and loaded into DataObjects.
        /// </summary>
        /// <param name="dataContext">The dataContext (Client/Server)to associate the UIContainer to.</param>
        /// <param name="source">Static or Dynamic based on its source. </param>
        /// <param name="id">Name of the UI Container</param>
        protected LayoutMapBase(int dataContext, LayoutMapSource source, string id)
        {                       
            _Initialize(dataContext, source, id);         
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Rebuilds the control collections by deep-cloning every control of the source with this
        /// map as the new parent, in the same order. The dictionary is then refilled from the
        /// cloned list. Every control must implement IParentedDeepCloneable; otherwise the cast
        /// throws InvalidCastException.
        /// </summary>
        protected void CopyForClone(LayoutMapBase source, bool deep)
        {
            this._dataContext = source._dataContext;
            this._id = source._id;
            this._source = source._source;
 
            this._orderedLayoutControls = source._orderedLayoutControls.Select(item => ((IParentedDeepCloneable<ILayoutMap, ILayoutControl>)item).DeepClone(this)).ToList();
            foreach (var control in this._orderedLayoutControls)
            {
                // The source map's ids are already unique, so the indexer assignment does not
                // replace anything that came from the source.
                this._controlsLookup[control.Id] = control;
            }
        }

        private void _Initialize(int dataContext, LayoutMapSource source, string id)
        {
            this._dataContext = dataContext;
            this._source = source;
            this._id = id;            
        }

        /// <summary>
        /// A null control is ignored without error. A control whose Parent is not this exact map
        /// instance (reference comparison) is rejected with AppLogicException, which keeps every
        /// stored control pointing back to its own map.
        /// </summary>
        public void AddControl(ILayoutControl layoutControl)
        {
            if (layoutControl != null)
            {
                if (layoutControl.Parent == this)
                {
                    _AddControl(layoutControl);
                }
                else
                {
                    throw new AppLogicException(string.Format("LayoutControl should be added to the same LayoutMap it was created for.  LayoutControl ID={0}.", layoutControl.Id));
                }
            }
        }

        private void _AddControl(ILayoutControl layoutControl)
        {
            // Duplicate ids are dropped silently: the first control added with an id stays, and
            // later ones appear in neither collection. A null Id makes the dictionary throw
            // ArgumentNullException.
            if (this._controlsLookup.ContainsKey(layoutControl.Id) == false)
            {
                this._controlsLookup.Add(layoutControl.Id, layoutControl);
                this._orderedLayoutControls.Add(layoutControl);
            }            
        }
        
        public abstract void Layout(Context context, ILayoutForm layoutForm, IControlMapManagerContainer cmmContainer);

        public abstract ILayoutMap DeepClone();

        #endregion Methods

        #region Properties


        public int DataContext      
        {
            get {  return _dataContext ; }
        }

        public LayoutMapSource Source
        {
            get { return _source; }
        }

        public string Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// Enumerates controls in the order they were added, which for factory-built maps is the
        /// order of the XML nodes.
        /// </summary>
        public IEnumerable<ILayoutControl> Controls
        {
            get { return this._orderedLayoutControls; }
        }

        [Obsolete]
        public IEnumerable<ILayoutControl> LayoutControls
        {
            get { return this._orderedLayoutControls;  }
        }

        public int ControlCount
        {
            get {  return this._orderedLayoutControls.Count; }
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing. A null id still makes the dictionary
        /// throw ArgumentNullException.
        /// </summary>
        public ILayoutControl this[string id]
        {
            get
            {
                ILayoutControl layoutControl = null;
                if (!this._controlsLookup.TryGetValue(id, out layoutControl))
                {
                    layoutControl = null;
                }

                return layoutControl;
            }
        }

        public bool ContainsLayoutControl(string id)
        {
            return this._controlsLookup.ContainsKey(id);
        }

        #endregion Properties
    }
        
}
