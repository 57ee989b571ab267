/*
 * Layered nullable decimal. It adds a forgiving edit setter and ordering by top value to the
 * generic layered value.
 */
using System;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Layer
{
    [Serializable]
    public class LayeredDecimal : LayeredValue<decimal?>, IComparable<LayeredDecimal>, IComparable
    {
        private LayeredDecimal():
            base()
        {
            //Do not allow this
        }

        public LayeredDecimal(int size) : base(size)
        {
        }

        public LayeredDecimal(int size, params decimal?[] values)
            :base(size, values)
        {
        }

        /// <summary>
        /// Copy constructor. The base constructor copies the other instance's array, so the two
        /// never share storage.
        /// </summary>
        public LayeredDecimal(LayeredDecimal other)
            :base(other._values.Length, other._values)
        {
        }
        
        public override object EditValue
        {
            get
            {
                return this[_editIndex];
            }
            // Converts with Convert.ToDecimal and turns any failure into null. A value such as
            // "abc" clears the edit layer instead of throwing, and the top value falls back to a
            // lower layer.
            set
            {
                decimal? decVal = null;
                if (value != null)
                {
                    try
                    {
                        decVal = Convert.ToDecimal(value);
                    }
                    catch (Exception)
                    {
                        decVal = null;
                    }
                }
                this[_editIndex] = decVal;
            }
        }

        public override ILayeredValue Clone()
        {
            return new LayeredDecimal(this._values.Length, _values);
        }

        /// <summary>
        /// Orders by top value. A null argument gives 1, a missing top sorts first, and equal tops
        /// give 0; e.g. tops 1.5 and null give 1, and tops 2 and 2.00 give 0 because decimals
        /// compare by value.
        /// </summary>
        public int CompareTo(LayeredDecimal other)
        {
            int compare = 0;

            if (other == null)
            {
                compare = 1;
            }
            else
            {
                if (this.TypedTopValue != other.TypedTopValue)
                {
                    if (this.TypedTopValue == null)
                    {
                        compare = -1;
                    }
                    else if (other.TypedTopValue == null)
                    {
                        compare = 1;
                    }
                    else
                    {
                        compare = this.TypedTopValue.Value.CompareTo(other.TypedTopValue.Value);
                    }
                }
            }

            return compare;
        }

        /// <summary>
        /// Any object that is not a LayeredDecimal becomes null here, so the result is 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo(obj as LayeredDecimal);
        }
    }
}
