/*
 * Immutable pair of a layer name and its index, set once by the public constructor. ToString
 * returns the name, so the object can be shown directly in displays.
 */
using System;

namespace Velroren.AvocetVM.Layer
{
    public class MetaDataLayer
    {
        private string _name;
        private int _index;

        public string Name { get { return _name; } }
        public int Index { get { return _index; } }

        private MetaDataLayer()
        {
            //Not to use
        }

        public MetaDataLayer(string name, int index)
        {
            _Initialize(name, index);
        }

        private void _Initialize(string name, int index)
        {
            _name = name;
            _index = index;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
