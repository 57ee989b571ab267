/*
 * Keeps layout maps by id in two dictionaries: a deep-cloned original that callers never receive,
 * and a working copy that callers get and may change. Reset throws the working copies away and
 * re-clones the originals. Links read from XML route a subtype id, an item template id, or nothing
 * (the default) to a map id. GetDefaultLayout tries those routes in a fixed order and then falls
 * back to well-known ids. Load clears everything before appending, while AppendAndReplace
 * overwrites only entries with the same id. Selection accepts only the exact working-copy instance
 * held here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.UI.Layout
{
    public class LayoutMapManager
    {
        /// <summary>
        /// Holds either null or an instance taken from _modifiedLookup, because _SetSelectedLayout
        /// rejects anything else.
        /// </summary>
        ILayoutMap _selectedLayoutMap;

        LayoutMapLink _defaultLink;

        LayoutMapSource _loadSource;

        int _dataContext;

        public int DataContext { get { return _dataContext; } }

        /// <summary>
        /// Pristine deep clones, keyed by map id, from which Reset rebuilds the working copies.
        /// </summary>
        Dictionary<string, ILayoutMap> _originalLookup = new Dictionary<string, ILayoutMap>();

        /// <summary>
        /// Working copies keyed by map id; these are the instances returned by the indexer and
        /// accepted as the selection.
        /// </summary>
        Dictionary<string, ILayoutMap> _modifiedLookup = new Dictionary<string, ILayoutMap>();

        /// <summary>
        /// Keys are assigned with the indexer, so a later link with the same subtype id replaces an
        /// earlier one.
        /// </summary>
        Dictionary<string, LayoutMapLink> _mapIdLookupBySubTypeId = new Dictionary<string, LayoutMapLink>();

        Dictionary<string, LayoutMapLink> _mapIdLookupByItemTemplateId = new Dictionary<string, LayoutMapLink>();

        /// <summary>
        /// Holds every validated link in load order, duplicates and default links included, so
        /// Reset can rebuild both lookups with the same last-one-wins result.
        /// </summary>
        List<LayoutMapLink> _links = new List<LayoutMapLink>();

        public LayoutMapManager(int dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Load layouts and links from a file.  Layouts and links that are already loaded
        /// will be lost, other layouts will not be impacted.
        /// </summary>
        public void Load(IEnumerable<XElement> mapNodes, IEnumerable<XElement> linkNodes, LayoutMapSource source, ILayoutMapFactory factory)
        {
            // Selection and every lookup are cleared, so a full reload starts empty; the caller's
            // factory then fills them again.
            _selectedLayoutMap = null;

            _mapIdLookupBySubTypeId.Clear();
            _mapIdLookupByItemTemplateId.Clear();
            _originalLookup.Clear();
            _modifiedLookup.Clear();
            _links.Clear();

            _defaultLink = null;

            _loadSource = source;

            _AppendAndReplace(mapNodes, linkNodes, _loadSource, factory);
        }

        /// <summary>
        /// Add More layouts from a file.  Layouts and links that are already loaded
        /// will be replaced by any with the same ID, other layouts will not be impacted.
        /// </summary>
        public void AppendAndReplace(IEnumerable<XElement> mapNodes, IEnumerable<XElement> linkNodes, LayoutMapSource source, ILayoutMapFactory factory)
        {
            _AppendAndReplace(mapNodes, linkNodes, source, factory);
        }


        /// <summary>
        /// Maps are added before links, but links are not checked against map ids here, so a link
        /// may name a map that was never loaded.
        /// </summary>
        void _AppendAndReplace(IEnumerable<XElement> mapNodes, IEnumerable<XElement> linkNodes, LayoutMapSource source, ILayoutMapFactory factory)
        {
            // Add the actual layout maps
            if (mapNodes != null)
            {
                foreach (var mapNode in mapNodes)
                {
                    _AddMapNode(mapNode, source, factory);
                }
            }

            // Create the LayoutMapLinks
            if (linkNodes != null)
            {
                foreach (var linkNode in linkNodes)
                {
                    _AddLinkNode(linkNode);
                }
            }
        }
        void _AddLinkNode(XElement linkNode)
        {
            if (linkNode != null)
            {
                LayoutMapLink link = XUtils.Deserialize<LayoutMapLink>(linkNode);
                // The context is stamped before Validate, so even a link that fails validation has
                // it set.
                link.DataContext = _dataContext;
                link.Validate();
                _links.Add(link);

                // A link that has passed Validate never has both ids set. A link with neither id
                // becomes the default link, and a later one replaces it.
                if (!String.IsNullOrEmpty(link.SubTypeId))
                {
                    _mapIdLookupBySubTypeId[link.SubTypeId] = link;
                }
                else if (!String.IsNullOrEmpty(link.ItemTemplateId))
                {
                    _mapIdLookupByItemTemplateId[link.ItemTemplateId] = link;
                }
                else
                {
                    _defaultLink = link;
                }
            }
        }

        void _AddMapNode(XElement mapNode, LayoutMapSource source, ILayoutMapFactory factory)
        {
            // A map whose Id is already present replaces both its original and its working copy.
            ILayoutMap layoutMap = factory.CreateLayoutMap(mapNode, _dataContext, source);

            // populate layout map lookups                
            ILayoutMap clone = layoutMap.DeepClone();
            // The clone goes to the originals, so edits to the instance kept in _modifiedLookup
            // don't reach them.
            _originalLookup[layoutMap.Id] = clone;
            _modifiedLookup[layoutMap.Id] = layoutMap;
        }

        /// <summary>
        /// This allows the caller to add a layoutmap that they have created
        /// programmatically.  Don't use the preferred way (with a <Layout> node
        /// in an input file with an Id attribute) and then add a map via this
        /// call - the manager allows only one map id.
        /// </summary>
        /// <param name="layoutMap"></param>
        public void AddLayoutMap(ILayoutMap layoutMap)
        {
            // As with maps loaded from nodes, the caller's instance becomes the working copy and
            // the clone becomes the original.
            _originalLookup[layoutMap.Id] = layoutMap.DeepClone();
            _modifiedLookup[layoutMap.Id] = layoutMap;
        }

        /// <summary>
        /// Rebuilds the working copies from the originals. Link lookups are rebuilt from _links,
        /// and _defaultLink is kept.
        /// </summary>
        public void Reset(ILayoutMapFactory factory)
        {
            // The old working instances are discarded below, so the selection is cleared rather
            // than left pointing at a map this manager no longer holds.
            _selectedLayoutMap = null;
            _mapIdLookupBySubTypeId.Clear();
            _mapIdLookupByItemTemplateId.Clear();
            _modifiedLookup.Clear();

            foreach (LayoutMapLink link in _links)
            {
                if (!String.IsNullOrEmpty(link.SubTypeId))
                {
                    _mapIdLookupBySubTypeId[link.SubTypeId] = link;
                }
                else if (!String.IsNullOrEmpty(link.ItemTemplateId))
                {
                    _mapIdLookupByItemTemplateId[link.ItemTemplateId] = link;
                }
            }

            foreach (ILayoutMap layoutMap in _originalLookup.Values)
            {
                if (null != layoutMap)
                {
                    // Each Reset hands out fresh clones, leaving the originals untouched so Reset
                    // can be repeated.
                    ILayoutMap cloned = layoutMap.DeepClone();
                    _modifiedLookup[cloned.Id] = cloned;
                }
            }
        }

        public ILayoutMap SelectedLayoutMap
        {
            [DebuggerStepThrough]
            get
            {
                return _selectedLayoutMap;
            }
            set
            {
                _SetSelectedLayout(value);
            }
        }

        void _SetSelectedLayout(ILayoutMap layoutMap)
        {
            // Assigning the current selection again does nothing.
            if (!object.ReferenceEquals(_selectedLayoutMap, layoutMap))
            {
                if (null != layoutMap)
                {
                    ILayoutMap sharedLayoutMap;
                    if (!_modifiedLookup.TryGetValue(layoutMap.Id, out sharedLayoutMap))
                    {
                        sharedLayoutMap = null;
                    }
                    // Ownership is checked by reference. A map with a matching Id that is not the
                    // stored instance throws, for example one held from before a Reset.
                    if (!object.ReferenceEquals(layoutMap, sharedLayoutMap))
                    {
                        throw new AppLogicException(string.Format("The layout map you specified does not belong to this LayoutMapManager.  Id={0}.", layoutMap.Id));
                    }
                }
                // Assigning null clears the selection without any check.
                _selectedLayoutMap = layoutMap;
            }
        }

        public string SelectedLayoutMapId
        {
            get
            {
                string id = null;
                if (null != _selectedLayoutMap)
                {
                    id = _selectedLayoutMap.Id;
                }
                return id;
            }
            set
            {
                // An empty or unknown id resolves to null and so clears the selection instead of
                // throwing.
                ILayoutMap layoutMap = _GetLayoutMapSafe(value);
                _SetSelectedLayout(layoutMap);
            }
        }

        public ILayoutMap this[string id]
        {
            get
            {
                return _GetLayoutMapSafe(id);
            }
        }

        ILayoutMap _GetLayoutMapSafe(string id)
        {
            ILayoutMap layoutMap = null;
            // The guard keeps a null id away from Dictionary.TryGetValue, which would throw
            // ArgumentNullException; empty and null ids both yield null.
            if (!string.IsNullOrEmpty(id))
            {
                if (!_modifiedLookup.TryGetValue(id, out layoutMap))
                {
                    layoutMap = null;
                }
            }
            return layoutMap;
        }

        /// <summary>
        /// Used to get a "Show Item Details" layout
        /// </summary>
        /// <param name="item"></param>
        /// <param name="templateManager"></param>
        /// <param name="asOfDate"></param>
        /// <returns></returns>
        public string GetDefaultLayout(Item item, ItemTemplateDataManager templateManager, DateTime asOfDate)
        {
            // Precedence: subtype link, item template link, default link, a map named "default", a
            // map named "defaultTable", then any loaded map. Each later step runs only while
            // retVal is still null.
            string retVal = null;
            if(retVal == null && 
                item != null && 
                _mapIdLookupBySubTypeId.Count > 0)
            {
                foreach(KeyValuePair<string, LayoutMapLink> kvp in _mapIdLookupBySubTypeId)
                {
                    // The first match in the dictionary's enumeration order wins. Unlike the
                    // default link, the returned id is not checked against the loaded maps.
                    if(SubTypeDefinition.IsItemOfSubTypeSafe(kvp.Key, item, asOfDate) && kvp.Value != null)
                    {
                        retVal = kvp.Value.Id;
                        break;
                    }
                }
            }

            if (retVal == null &&
                item != null &&
                _mapIdLookupByItemTemplateId.Count > 0)
            {
                // Only the first matching template is consulted; if it has no link, no other
                // template is tried. templateManager is used only on this path, when item is
                // non-null and template links exist.
                ItemTemplate template = templateManager.GetFirstMatchingTemplate(item, asOfDate);
                if (template != null)
                {
                    LayoutMapLink templateBasedLayout;
                    if (_mapIdLookupByItemTemplateId.TryGetValue(template.Id, out templateBasedLayout))
                    {
                        retVal = templateBasedLayout.Id;
                    }
                }
            }

            // The default link is used only when the map it points to exists.
            if (retVal == null && _defaultLink != null && _modifiedLookup.ContainsKey(_defaultLink.Id))
            {
                retVal = _defaultLink.Id;
            }

            if(retVal == null && _modifiedLookup.ContainsKey("default"))
            {
                retVal = "default";
            }

            if (retVal == null && _modifiedLookup.ContainsKey("defaultTable"))
            {
                retVal = "defaultTable";
            }

            // Takes whichever key the dictionary enumerates first. The result stays null only when
            // no link matched and no maps are loaded.
            if(retVal == null && _modifiedLookup.Keys.Count > 0)
            {
                foreach(string key in _modifiedLookup.Keys)
                {
                    retVal = key;
                    break;
                }
            }

            return retVal;
        }
    }
}
