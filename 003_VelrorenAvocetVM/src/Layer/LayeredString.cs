using System;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Layer
{
    /// <summary>
    /// Layered text in which an empty string counts as no value.
    /// </summary>
    [Serializable]
    public class LayeredString : LayeredValue<string>
    {
        private LayeredString():
            base()
        {
            //Do not allow this
        }

        public LayeredString(int size) : base(size)
        {
        }

        public LayeredString(int size, params string[] values)
            :base(size, values)
        {
        }

        public LayeredString(LayeredString other)
            :base(other._values.Length, other._values)
        {
        }

        /// <summary>
        /// Stores empty strings as null so that the top and under lookups, which skip nulls, pass
        /// over them like unset layers.
        /// </summary>
        protected override void _SetValue(string value, int index)
        {
            if (value == string.Empty)
            {
                //Change empty strings to null
                value = null;
            }

            base._SetValue(value, index);
        }

        public override ILayeredValue Clone()
        {
            return new LayeredString(this._values.Length, _values);
        }
    }
}
