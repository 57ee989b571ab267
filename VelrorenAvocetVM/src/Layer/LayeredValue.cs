/*
 * Holds one value per layer in a fixed-size array: a higher index is a higher layer, and the last
 * slot is the edit layer. Each indexer write stores the value, then refreshes two cached indices:
 * top (the highest non-null slot) and under (the highest non-null slot below the edit layer). Top
 * and under values, ToString, equality and the subclasses' comparisons all read these cache
 * entries, so writes must go through the indexer or ClearValues. Subclasses override _SetValue,
 * EditValue and Clone to change storage or conversion.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Layer
{
    [Serializable]
    public class LayeredValue<T> : ILayeredValue, IEquatable<ILayeredValue>
    {
        private static IEqualityComparer<T> _equalityComparer = EqualityComparer<T>.Default;

        protected T[] _values;
        /// <summary>
        /// Index of the highest non-null slot, or null when no slot holds a value.
        /// </summary>
        protected int? _topIndex = null;
        /// <summary>
        /// Index of the highest non-null slot below _editIndex, or null if there is none.
        /// </summary>
        protected int? _underIndex = null;
        protected int _editIndex;

        protected LayeredValue()
        {
            //Do not allow this
        }
        public LayeredValue(int size)
        {
            _values = new T[size];
            this._editIndex = size - 1;
        }

        /// <summary>
        /// values must hold at least size elements: Array.Copy copies exactly size of them and
        /// throws otherwise. Any extra elements are ignored.
        /// </summary>
        public LayeredValue(int size, params T[] values)
        {
            _values = new T[size];
            _editIndex = size - 1;
            Array.Copy(values, _values, _values.Length);
            _ResolveIndices(_values.Length - 1, true);
        }

        public T this[int index]
        {
            get { return _values[index]; }
            set
            {
                _SetValue(value, index);
                _ResolveIndices(index, false);
            }
        }


        protected virtual void _SetValue(T value, int index)
        {
            _values[index] = value;
        }

        /// <summary>
        /// The top index is rescanned downward from changedIndex only when forced, when no top
        /// exists, or when the change is at or above the current top; a change below the top cannot
        /// alter it. The under index is rescanned from _editIndex - 1 whenever the change lies
        /// below the edit layer. Example with size 3 and [5, null, 7]: top is 2 and under is 0.
        /// Setting slot 2 to null rescans from 2, giving top 0, while under stays 0. Setting slot 1
        /// to 4 then gives top 1 and under 1.
        /// </summary>
        protected virtual void _ResolveIndices(int changedIndex, bool forceResolve)
        {
            if (forceResolve || _topIndex == null || changedIndex >= _topIndex)
            {
                _topIndex = null;

                for (int i = changedIndex; i >= 0; i--)
                {
                    if (_values[i] != null)
                    {
                        _topIndex = i;
                        break;
                    }
                }
            }

            if (forceResolve || changedIndex < _editIndex)
            {
                _underIndex = null;

                for (int i = _editIndex - 1; i >= 0; i--)
                {
                    if (_values[i] != null)
                    {
                        _underIndex = i;
                        break;
                    }
                }
            }
        }

        public int EditIndex
        {
            get
            {
                return _editIndex;
            }
        }

        public int? TopIndex
        {
            get { return _topIndex; }
        }

        public T TypedTopValue
        {
            get
            {
                if (_topIndex == null)
                {
                    return default(T);
                }

                return _values[(int)_topIndex];
            }
        }

        public int? UnderIndex
        {
            get { return _underIndex; }
        }

        public T UnderValue
        {
            get
            {
                if (_underIndex == null)
                {
                    return default(T);
                }

                return _values[(int)_underIndex];
            }
        }

        public object TopValue
        {
            get { return this.TypedTopValue; }
        }

        /// <summary>
        /// Returns null, not an empty string, when no slot holds a value.
        /// </summary>
        public override string ToString()
        {
            if (this._topIndex == null)
            {
                return null;
            }

            return this._values[(int)this._topIndex].ToString();
        }

        public T TypedEditValue
        {
            get
            {
                return this[_editIndex];
            }
            set
            {
                this[_editIndex] = value;
            }
        }
        
        public virtual object EditValue
        {
            get
            {
                return this[_editIndex];
            }
            // A plain cast, so a value of another type throws InvalidCastException. The date-time
            // and decimal subclasses override this to convert instead.
            set
            {
                this[_editIndex] = (T)value;
            }
        }

        /// <summary>
        /// The constructor's Array.Copy gives the clone its own array, so a write to either one
        /// does not show in the other.
        /// </summary>
        public virtual ILayeredValue Clone()
        {
            return new LayeredValue<T>(this._values.Length, _values);
        }

        /// <summary>
        /// Writes slots directly, skipping _SetValue, then forces a full rescan. For reference or
        /// nullable T, both indices end up null.
        /// </summary>
        public void ClearValues()
        {
            for (int i = 0; i < _values.Length; i++)
            {
                _values[i] = default(T);
            }

            _ResolveIndices(_values.Length - 1, true);
        }

        /// <summary>
        /// Checks whether the top value equals the value of the highest
        /// layer below the edit layer.
        /// </summary>
        public bool IsTopEqualToUnder()
        {
            bool result = false;
            // False when either index is null. With an empty edit layer, both indices point at the
            // same slot, so [5, null, null] gives top 0, under 0 and true.
            if (UnderIndex != null && TopIndex != null)
            {
                result = _equalityComparer.Equals(_values[(int) TopIndex], _values[(int) UnderIndex]);
            }

            return result;
        }

        public static bool operator ==(LayeredValue<T> a, LayeredValue<T> b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return _InnerMatch(a, b);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return (obj is ILayeredValue) && this._Equals(obj as ILayeredValue);
        }

        public static bool operator !=(LayeredValue<T> a, LayeredValue<T> b)
        {
            return !(a == b);
        }

        public bool Equals(ILayeredValue other)
        {
            return this._Equals(other);
        }

        private bool _Equals(ILayeredValue other)
        {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            if (((object)this == null) || (other == null))
            {
                return false;
            }

            // A layered value with a different T never compares equal.
            if (!(other is LayeredValue<T>))
            {
                return false;
            }

            return _InnerMatch(this, other as LayeredValue<T>);
        }

        public object GetValue(int index)
        {
            return this[index];
        }

        /// <summary>
        /// Equal only when the edit, top and under indices match, the array lengths match, and
        /// every slot is equal under T's default comparer.
        /// </summary>
        private static bool _InnerMatch(LayeredValue<T> x, LayeredValue<T> y)
        {
            bool result = true;

            if (x._editIndex != y._editIndex
                || x._topIndex != y._topIndex
                || x._underIndex != y._underIndex
                || x._values.Length != y._values.Length)
            {
                result = false;
            }
            else
            {
                for (int iIndex = 0; iIndex < x._values.Length; iIndex++)
                {
                    if (!(_equalityComparer.Equals(x._values[iIndex], y._values[iIndex])))
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
