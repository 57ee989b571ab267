using System;
using System.Collections.Generic;
using System.Linq;

namespace Velroren.AvocetVM.Layer
{
    /// <summary>
    /// Organizes a set of layers in their canonical order (ie. base layer first). Allows quick lookup of layers by name or by index (ordinal).
    /// </summary>
    public class LayerInfo
    {
        private int _maxIndex;
        Dictionary<string, MetaDataLayer> _layerLookupByName = new Dictionary<string, MetaDataLayer>();
        List<MetaDataLayer> _layersOrdered = new List<MetaDataLayer>();

        private LayerInfo()
        {
        }

        /// <summary>
        /// Position in layerNames is the layer's ordinal, so the list must come base layer first. A
        /// duplicate name keeps only its last entry in the name lookup, but every entry stays in
        /// the ordered list.
        /// </summary>
        public LayerInfo(List<string> layerNames)
        {
            if (layerNames == null)
            {
                throw new ArgumentNullException("layerNames");
            }

            if (layerNames.Count == 0)
            {
                throw new ArgumentException("layerNames should have at least one element.", "layerNames");
            }

            // MaxIndex starts at the last ordinal. For example, three names give 2.
            _maxIndex = layerNames.Count - 1;

            for (int i = 0; i < layerNames.Count; i++)
            {
                MetaDataLayer layer = new MetaDataLayer(layerNames[i], i);
                _layerLookupByName[layer.Name] = layer;
                _layersOrdered.Add(layer);
            }
        }

        /// <summary>
        /// Returns a subset of layers going from the base layer up to the layer with the name specified. If this layer does not exist in this layer collection
        /// the subset will be all layers.
        /// </summary>
        /// <param name="upperBoundLayerName"></param>
        /// <returns></returns>
        public List<MetaDataLayer> GetOrderedLayers(string upperBoundLayerName)
        {
            return _GetOrderedLayers(upperBoundLayerName);
        }
        public List<MetaDataLayer> GetOrderedLayers()
        {
            return _GetOrderedLayers(null);
        }

        /// <summary>
        /// The upper-bound layer is included. A null or unknown name never matches, so the full
        /// list comes back. For example, with [Base, Mid, Top] and "Mid", the result is [Base,
        /// Mid].
        /// </summary>
        private List<MetaDataLayer> _GetOrderedLayers(string upperBoundLayerName)
        {
            List<MetaDataLayer> retVal = new List<MetaDataLayer>();
            foreach (MetaDataLayer layer in _layersOrdered)
            {
                retVal.Add(layer);
                if (upperBoundLayerName == layer.Name) break;
            }
            return retVal;
        }

        public List<string> GetOrderedLayerNames()
        {
            List<string> retVal = new List<string>();
            foreach (MetaDataLayer layer in _layersOrdered)
            {
                retVal.Add(layer.Name);
            }
            return retVal;
        }

        /// <summary>
        /// An out-of-range index returns null rather than throwing.
        /// </summary>
        public MetaDataLayer this[int index]
        {
            get
            {
                if ((index >= 0) && (index < _layersOrdered.Count))
                    return _layersOrdered[index];
                else
                    return null;
            }
        }

        public MetaDataLayer this[string name]
        {
            get
            {
                return _GetLayer(name);
            }
        }

        /// <summary>
        /// Returns null for an unknown name. A null name makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        private MetaDataLayer _GetLayer(string name)
        {
            MetaDataLayer layer;
            if (_layerLookupByName.TryGetValue(name, out layer))
            {
                return layer;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The setter allows MaxIndex to drift from the actual layer count. Nothing in this class
        /// ties it back.
        /// </summary>
        public int MaxIndex
        {
            get { return _maxIndex; }
            set { _maxIndex = value; }
        }
    }
}
