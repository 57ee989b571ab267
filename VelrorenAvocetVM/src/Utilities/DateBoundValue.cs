using System;
using System.Linq;

namespace Velroren.AvocetVM.Utilities
{
  /// <summary>
  /// Pairs a value with the date range it applies to.
  /// </summary>
  public class DateBoundValue<T>
  {
    #region Implementation
    /// <summary>
    /// Private, so every instance has a bound.
    /// </summary>
    private DateBoundValue() { }

    /// <summary>
    /// Copying constructor to duplicate bounds and value.
    /// </summary>
    /// <param name="other">Other item to copy.</param>
    public DateBoundValue(DateBoundValue<T> other)
      : this(other.Start,other.End,other.Value)
    {
    }

    public DateBoundValue(DateTime start, DateTime end, T value)
    {
      _bound = new DateBound(start, end);
      _value = value;
    }

    /// <summary>
    /// Method to see if a date falls in this interval
    /// </summary>
    /// <param name="val">Date to check</param>
    /// <returns>True if the date is in this interval</returns>
    public bool IsInInterval(DateTime val)
    {
      // What counts as inside, including whether the ends are inclusive, is decided by
      // DateBound.Contains.
      return _bound.Contains(val);
    }

    DateBound _bound;
    /// <summary>
    /// The bounds of this interval.
    /// </summary>
    public DateBound Bound
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _bound; }
    }

    /// <summary>
    /// Start bound (lower) for this interval
    /// </summary>
    public DateTime Start { get { return _bound.Start; } set { _bound.Start = value; } }

    /// <summary>
    /// End bound (upper) for this interval
    /// </summary>
    public DateTime End { get { return _bound.End; } set { _bound.End = value; } }

    T _value;

    /// <summary>
    /// The value of this interval.
    /// </summary>
    public T Value { get { return _value; } set { _value = value; } }
    #endregion
  }
}
