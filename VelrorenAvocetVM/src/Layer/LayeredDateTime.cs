/*
 * Layered nullable date-time. It adds a forgiving edit setter and ordering by top value to the
 * generic layered value.
 */
using System;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Layer
{
    [Serializable]
    public class LayeredDateTime : LayeredValue<DateTime?>, IComparable<LayeredDateTime>, IComparable
    {
        private LayeredDateTime():
            base()
        {
            //Do not allow this
        }

        public LayeredDateTime(int size) : base(size)
        {
        }

        public LayeredDateTime(int size, params DateTime?[] values)
            : base(size, values)
        {
        }

        /// <summary>
        /// Copy constructor. The base constructor copies the other instance's array, so the two
        /// never share storage.
        /// </summary>
        public LayeredDateTime(LayeredDateTime other)
            : base(other._values.Length, other._values)
        {
        }

        public override object EditValue
        {
            get
            {
                return this[_editIndex];
            }
            // Converts with Convert.ToDateTime and turns any failure into null. An unparseable
            // value such as "abc" clears the edit layer instead of throwing, and the top value
            // falls back to the highest lower layer.
            set
            {
                DateTime? dtVal = null;
                if (value != null)
                {
                    try
                    {
                        dtVal = Convert.ToDateTime(value);
                    }
                    catch (Exception)
                    {
                        dtVal = null;
                    }
                }
                this[_editIndex] = dtVal;
            }
        }

        public override ILayeredValue Clone()
        {
            return new LayeredDateTime(this._values.Length, _values);
        }

        /// <summary>
        /// Orders by top value. A null argument places this after it (1), a missing top value sorts
        /// first, and two missing top values compare equal; e.g. a null top against any set date
        /// gives -1.
        /// </summary>
        public int CompareTo(LayeredDateTime other)
        {
            int compare = 0;

            if(other == null)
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
        /// Any object that is not a LayeredDateTime becomes null here, so the result is 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo(obj as LayeredDateTime);
        }
    }
}
