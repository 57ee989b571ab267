/*
 * Represents a time span from Start up to End, treated as half-open (Start inside, End outside) by
 * Contains and by the adjacency tests, and offers set-like operations over such spans.
 * GetRelativePosition classifies one bound against another, and Difference, HasOverlap and the
 * adjacency checks all branch on that classification. GetBounds, Split and MergeAdjacent build or
 * reshape lists of bounds. Bounds order by start then end, compare equal on both dates, and ignore
 * the read-only flag in equality and hashing.
 */
using System.Xml.Serialization;
using System.Diagnostics;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Utilities
{
    [DebuggerDisplay("{Start}-{End}")]
    public struct DateBound : IComparable<DateBound>, IComparer<DateBound>, IDateBoundedEntity
    {
        private DateTime _start;
        private DateTime _end;
        /// <summary>
        /// Set only through ReadOnly or the IsReadOnly setter; every constructor path starts it as
        /// false.
        /// </summary>
        private bool _isReadOnly;

        /// <summary>
        /// Copies only Start and End from the other entity, so the result is writable even if the
        /// source was not.
        /// </summary>
        public DateBound(IDateBoundedEntity other) : this(other.Start, other.End, false) { }
        public DateBound(DateTime start, DateTime end) : this(start, end, false) { }

        /// <summary>
        /// Throws VmLogicalException when start is later than end; equal values are allowed and
        /// make an empty bound, as IsEmpty reports.
        /// </summary>
        private DateBound(DateTime start, DateTime end, bool isPrivate)
        {
            _start = start;
            _end = end;
            _isReadOnly = false;

            if (_start > _end)
            {
                throw new VmLogicalException("The start DateTime cannot be greater than end DateTime.");
            }
        }

        [XmlIgnore]
        public bool IsEmpty
        {
            get { return _start == _end; }
        }

        [XmlAttribute]
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        /// <summary>
        /// The struct arrives as a copy, so only the returned value is read-only and the caller's
        /// variable stays writable; the flag can also be cleared again through IsReadOnly.
        /// </summary>
        public static DateBound ReadOnly(DateBound dateBound)
        {
            dateBound._isReadOnly = true;
            return dateBound;
        }

        [XmlAttribute]
        public DateTime Start
        {
            [DebuggerStepThrough]
            get { return _start; }
            // On a read-only bound this throws VmLogicalException instead of assigning; End
            // behaves the same way.
            set
            {
                if (!_isReadOnly)
                {
                    _start = value;
                }
                else
                {
                    throw new VmLogicalException("DateBound is read only.");
                }
            }
        }

        [XmlAttribute]
        public DateTime End
        {
            [DebuggerStepThrough]
            get { return _end; }
            set
            {
                if (!_isReadOnly)
                {
                    _end = value;
                }
                else
                {
                    throw new VmLogicalException("DateBound is read only.");
                }
            }
        }


        /// <summary>
        /// Sorts and drops duplicates by going through an OrderedSet, reused if the caller already
        /// passed one, then turns each pair of neighbouring dates into a bound. Example: times 3,
        /// 1, 2, 1 give [1,2) and [2,3); null or fewer than two distinct dates give an empty list.
        /// </summary>
        public static List<DateBound> GetBounds(ICollection<DateTime> dates)
        {
            var results = new List<DateBound>();
            if (dates != null)
            {
                var orderedDates = dates as Wintellect.PowerCollections.OrderedSet<DateTime>;
                if (orderedDates == null)
                {
                    orderedDates = new Wintellect.PowerCollections.OrderedSet<DateTime>(dates);
                }
                for (var i = 0; i < orderedDates.Count - 1; i++)
                {
                    results.Add(new DateBound(orderedDates[i], orderedDates[i + 1]));
                }
            }
            return results;
        }

        /// <summary>
        /// Subtracts the same bound from each element and concatenates the pieces in input order;
        /// dateBounds must not be null.
        /// </summary>
        public static List<DateBound> Difference(ICollection<DateBound> dateBounds, DateBound subtractValue)
        {
            var results = new List<DateBound>();
            foreach (DateBound dateBound in dateBounds)
            {
                var differenced = dateBound.Difference(subtractValue);
                results.AddRange(differenced);
            }
            return results;
        }

        /// <summary>
        /// Keeps the parts of this bound that lie outside subtractValue, chosen by this bound's
        /// position relative to it. Example: [1,10) minus [3,5) is StrictSuperset with no shared
        /// edge, giving [1,3) and [5,10); [1,10) minus [8,12) is OverlapStart, giving [1,8).
        /// </summary>
        public DateBound[] Difference(DateBound subtractValue)
        {
            var results = new DateBound[0];
            var relativePosition = GetRelativePositionTo(subtractValue);
            switch (relativePosition)
            {
                case DateBoundRelativePosition.Equal:
                    results = new DateBound[0];
                    break;

                case DateBoundRelativePosition.OverlapStart:
                    results = new[]
                    {
                        new DateBound(_start, subtractValue._start)
                    };
                    break;

                case DateBoundRelativePosition.OverlapEnd:
                    results = new[]
                    {
                        new DateBound(subtractValue._end, _end)
                    };
                    break;

                // This bound lies wholly inside subtractValue, so nothing remains.
                case DateBoundRelativePosition.StrictSubset:
                    results = new DateBound[0];
                    break;

                // A shared start or end leaves one piece, e.g. [1,10) minus [1,4) gives [4,10); if
                // both edges were shared, the Equal case would already have matched.
                case DateBoundRelativePosition.StrictSuperset:
                    if (_start == subtractValue._start)
                    {
                        results = new[]
                        {
                            new DateBound(subtractValue._end, _end)
                        };
                    }
                    else if (_end == subtractValue._end)
                    {
                        results = new[]
                        {
                            new DateBound(_start, subtractValue._start)
                        };
                    }
                    else
                    {
                        results = new[]
                        {
                            new DateBound(_start, subtractValue._start),
                            new DateBound(subtractValue._end, _end)
                        };
                    }
                    break;
                    
                // BeforeStart, AfterEnd and Undetermined leave this bound whole.
                default:
                    results = new[]
                    {
                        this
                    };
                    break;
            }
            return results;
        }

        public bool Contains(DateTime asOf)
        {
            return Contains(asOf, _start, _end);
        }

        /// <summary>
        /// Tests start &lt;= asOf &lt; end, so the end instant itself is outside. Because the
        /// comparisons are lifted over nullable values, a null in any argument makes them false and
        /// the result false.
        /// </summary>
        public static bool Contains(DateTime? asOf, DateTime? start, DateTime? end)
        {
            if ((start <= asOf) && (asOf < end))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors Contains with the inclusive edge moved: end must be after boundStart and may
        /// equal boundEnd, so with bound [1,5) an end of 5 is valid and an end of 1 is not.
        /// </summary>
        public static bool IsEndValid(DateTime end, DateTime boundStart, DateTime boundEnd)
        {
            return (boundStart < end) && (end <= boundEnd);
        }

        public DateBoundRelativePosition GetRelativePositionTo(DateBound value)
        {
            return GetRelativePosition(this, value);
        }


        /// <summary>
        /// identifies if this bound has an overlap to the supplied bound
        /// </summary>
        /// <param name="bound"></param>
        /// <returns></returns>
        public bool HasOverlap(DateBound bound)
        {
            return HasOverlap(this, bound);
        }

        /// <summary>
        /// identifies if two bounds overlap
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool HasOverlap(DateBound left, DateBound right)
        {
            var overlap = false;
            var position = GetRelativePosition(left, right);
            // Only BeforeStart and AfterEnd mean no overlap, so bounds that merely touch, like
            // [1,5) and [5,9), do not overlap, while Undetermined and an empty bound inside
            // another count as overlapping.
            switch (position)
            {
                case DateBoundRelativePosition.BeforeStart:
                case DateBoundRelativePosition.AfterEnd:
                    overlap = false;
                    break;


                default:
                    overlap = true;
                    break;

            }
            return overlap;
        }

        public bool IsAdjacent(DateBound value)
        {
            return IsAdjacent(this, value);
        }

        /// <summary>
        /// True when the bounds touch end to start in either argument order, e.g. [1,5) with [5,9);
        /// a gap or an overlap gives false.
        /// </summary>
        public static bool IsAdjacent(DateBound left, DateBound right)
        {
            var position = GetRelativePosition(left, right);
            return (position == DateBoundRelativePosition.BeforeStart && left.End == right.Start)
                || (position == DateBoundRelativePosition.AfterEnd && right.End == left.Start);
        }

        public bool IsAdjacentBefore(DateBound value)
        {
            return IsAdjacentBefore(this, value);
        }
        public static bool IsAdjacentBefore(DateBound left, DateBound right)
        {
            return (GetRelativePosition(left, right) == DateBoundRelativePosition.BeforeStart && left.End == right.Start);
        }

        public bool IsAdjacentAfter(DateBound value)
        {
            return IsAdjacentAfter(this, value);
        }
        /// <summary>
        /// True when left starts exactly where right ends; MergeAdjacent relies on this to chain
        /// bounds together.
        /// </summary>
        public static bool IsAdjacentAfter(DateBound left, DateBound right)
        {
            return (GetRelativePosition(left, right) == DateBoundRelativePosition.AfterEnd && right.End == left.Start);
        }

        /// <summary>
        /// The tests run in a fixed order and the first match wins, so each later test can assume
        /// the earlier ones failed. Touching bounds fall to BeforeStart or AfterEnd because
        /// OverlapStart and OverlapEnd need a strict crossing. StrictSubset is tested before
        /// StrictSuperset, and its inclusive edges catch a bound sharing one edge with a larger
        /// right bound, e.g. [1,4) against [1,10). Anything left over is Undetermined.
        /// </summary>
        public static DateBoundRelativePosition GetRelativePosition(DateBound left, DateBound right)
        {
            var position = DateBoundRelativePosition.Equal;
            if (left.Start == right.Start && left.End == right.End)
            {
                position = DateBoundRelativePosition.Equal;
            }
            else if (
                        left.Start < right.Start &&
                        left.End > right.Start &&
                        left.End <  right.End
                    )
            {
                position = DateBoundRelativePosition.OverlapStart;
            }
            else if (
                        left.Start < right.Start &&
                        left.End <= right.Start
                    )
            {
                position = DateBoundRelativePosition.BeforeStart;
            }
            else if (
                        left.Start > right.Start &&
                        left.Start < right.End &&
                        left.End > right.End
                    )
            {
                    position = DateBoundRelativePosition.OverlapEnd;
            }
            else if (
                        left.Start >= right.End &&
                        left.End >= right.End
                    )
            {
                    position = DateBoundRelativePosition.AfterEnd;
            }
            else if (
                        right.Start <= left.Start &&
                        left.End <= right.End
                    )
            {
                position = DateBoundRelativePosition.StrictSubset;
            }
            else if (
                        left.Start <= right.Start &&
                        right.End <= left.End
                    )
            {
                position = DateBoundRelativePosition.StrictSuperset;
            }
            else
            {
                position = DateBoundRelativePosition.Undetermined;
            }
            return position;
        }

        /// <summary>
        /// Split the bound into two parts, using the given DateTime as the split criteria
        /// if the split either falls on either the start or end of the bound, the result bound will be the bound itself.
        /// </summary>
        /// <param name="split"></param>
        /// <returns></returns>
        public ICollection<DateBound> Split(DateTime split)
        {

            DateBound[] results = null;
            // Only a point strictly inside splits, e.g. [1,10) at 4 gives [1,4) and [4,10); a
            // point at either edge or outside the bound returns a one-element array holding this
            // bound.
            if (split > _start && split < _end)
            {
                results = new DateBound[2]; 
                results[0] = new DateBound(_start, split);
                results[1] = new DateBound(split, _end);
            }
            else
            {
                results = new DateBound[] { this };
            }
            return results;
        }

        /// <summary>
        /// returns new collection of merged date bound collection by merging any adjacent entries
        /// </summary>
        /// <param name="dateBounds"></param>
        /// <returns></returns>
        public static ICollection<DateBound> MergeAdjacent(ICollection<DateBound> dateBounds)
        {
            // Zero or one bound is returned as the same collection instance that was passed in.
            if (dateBounds.Count > 1)
            {
                // Sorting by Start lets one pass merge chains: a bound joins the running one only
                // when it begins exactly at that one's End. Example: [1,3), [3,5), [6,8) become
                // [1,5) and [6,8), while overlapping bounds such as [1,4) and [3,6) stay separate.
                var orderedBounds = dateBounds.OrderBy(l => l.Start).ToList();
                var merged = new List<DateBound>();
                var current = orderedBounds.First();
                for (var i = 1; i < orderedBounds.Count; i++)
                {
                    var next = orderedBounds[i];
                    if (next.IsAdjacentAfter(current))
                    {
                        // current is a local copy of the struct, so the input bounds are not
                        // modified; if that copy came from a read-only bound, the End setter
                        // throws here.
                        current.End = next.End;
                    }
                    else
                    {
                        merged.Add(current);
                        current = next;
                    }
                }
                merged.Add(current);
                return merged;
            }
            else
            {
                return dateBounds;
            }
        }

        #region Comparison related methods.
        /// <summary>
        /// Orders by start, then by end: [1,5) sorts before [1,7), and [2,3) sorts after both.
        /// </summary>
        static int _InternalCompare(DateBound left, DateBound right)
        {
            var compareResult = 0;
            if (left._start < right._start)
            {
                compareResult = -1;
            }
            else if (left._start > right._start)
            {
                compareResult = 1;
            }
            else if (left._end < right._end)
            {
                compareResult = -1;
            }
            else if (left._end > right._end)
            {
                compareResult = 1;
            }
            else
            {
                compareResult = 0;
            }
            return compareResult;
        }

        static bool _InternalEquals(DateBound left, DateBound right)
        {
            return left._start == right._start && left._end == right._end;
        }

        public int CompareTo(DateBound other)
        {
            return _InternalCompare(this, other);
        }

        public int Compare(DateBound x, DateBound y)
        {
            return _InternalCompare(x, y);
        }

        /// <summary>
        /// Any DateBound works as the comparer because Compare reads only its arguments, so the
        /// default value is returned.
        /// </summary>
        public static IComparer<DateBound> GetComparer()
        {
            return default(DateBound);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Null and objects that are not DateBound fail the nullable cast and give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            DateBound? value = obj as DateBound?;
            if (value != null)
            {
                result = _InternalEquals(this, value.Value);
            }
            return result;
        }

        /// <summary>
        /// Adds the two dates' hashes; bounds that are equal share both dates, so their hashes
        /// match.
        /// </summary>
        public override int GetHashCode()
        {
            return _start.GetHashCode() + _end.GetHashCode();
        }

        public static bool operator !=(DateBound d1, DateBound d2)
        {
            return !_InternalEquals(d1, d2);
        }

        public static bool operator ==(DateBound d1, DateBound d2)
        {
            return _InternalEquals(d1, d2);
        }


        /// <summary>
        /// Dates at midnight print as the short date alone and other times in full, both formatted
        /// with the current culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}",
                                    _start.TimeOfDay == TimeSpan.Zero ? _start.ToShortDateString() : _start.ToString(),
                                    _end.TimeOfDay == TimeSpan.Zero ? _end.ToShortDateString() : _end.ToString()
                                );
        }

        #endregion
    }
}
