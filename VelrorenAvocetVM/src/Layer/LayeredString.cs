/*
 * Layered string that treats an empty string as no value, so "" never becomes the top value and
 * never hides a lower layer.
 */
using System;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Layer
{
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
            :base(size, _NormalizeValues(values))
        {
        }

        /// <summary>
        /// Runs before the base constructor copies the array, so empty strings passed in are stored
        /// as null. A null array is returned unchanged.
        /// </summary>
        private static string[] _NormalizeValues(string[] values)
        {
            if (values == null)
            {
                return null;
            }

            string[] result = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                //Change empty strings to null
                result[i] = values[i] == string.Empty ? null : values[i];
            }

            return result;
        }

        public LayeredString(LayeredString other)
            :base(other._values.Length, other._values)
        {
        }

        /// <summary>
        /// Normalizes here too, so writes through the indexer or EditValue also turn "" into null
        /// and let the slot fall back to a lower layer.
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
