/*
 * StringPair holds a key string and a value string, routes property writes through the base
 * class's SetValue, and converts to and from ListBoxEntry and KeyValuePair. Equality, hashing and
 * ordering all use both strings, and ordering compares the key before the value. The type also
 * serves as its own comparer, exposed through a shared instance that is created lazily for
 * sorting. An extension method turns a sequence of pairs into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Velroren.AvocetVM.Utilities;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Utilities
{
  /// <summary>
  /// A key/value pair of strings that implements the INotifyPropertyChanged interface
  /// And INotifyDataErrorInfo interface.
  /// </summary>
  [Serializable, DataContract]
  public class StringPair : NotifyAndErrorsBase, IComparer<StringPair>, IComparable<StringPair>, IEquatable<StringPair>
  {
    #region Implementation

    public StringPair() { }
    public StringPair(string key, string value)
    {
      _key = key;
      _value = value;
    }

    /// <summary>
    /// Copies the fields directly rather than through the property setters.
    /// </summary>
    public StringPair(StringPair other)
    {
      _key = other._key;
      _value = other._value;
    }
    /// <summary>
    /// A null entry converts to null; only Key and Text carry over, and the entry's Value object is
    /// dropped.
    /// </summary>
    public static implicit operator StringPair(ListBoxEntry item)
    {
      if (item == null) return null;
      return new StringPair(item.Key, item.Text);
    }
    /// <summary>
    /// KeyValuePair is a struct, so this conversion has no null case.
    /// </summary>
    public static implicit operator StringPair(KeyValuePair<string, string> item)
    {
      return new StringPair(item.Key, item.Value);
    }
    public override string ToString()
    {
      return _key + " - " + _value;
    }

    public KeyValuePair<string, string> ToKeyValuePair()
    {
      return new KeyValuePair<string,string>(_key, _value);
    }

    string _key;
    [DataMember]
    public string Key
    {
      [DebuggerStepThrough]
      get { return _key; }
      [DebuggerStepThrough]
      set { SetValue(ref _key, value); }
    }

    string _value;
    [DataMember]
    public string Value
    {
      [DebuggerStepThrough]
      get { return _value; }
      [DebuggerStepThrough]
      set { SetValue(ref _value, value); }
    }

    public override bool Equals(object obj)
    {
      return _Equals(obj as StringPair);
    }

    /// <summary>
    /// XOR of the two hashes: a pair whose key equals its value hashes to 0, and ("a","b") hashes
    /// the same as ("b","a"), though Equals still tells them apart.
    /// </summary>
    public override int GetHashCode()
    {
      int key = _key == null ? 0 : _key.GetHashCode();
      int value = _value == null ? 0 : _value.GetHashCode();
      return key ^ value;
    }

    static IComparer<StringPair> _defaultComparer;
    /// <summary>
    /// Supports the ability to sort the StringPair collection.  For example, ObservableCollection[StringPair].Sort().
    /// </summary>
    public static IComparer<StringPair> DefaultComparer
    {
      get
      {
        // Created on first access without a lock; Compare never reads this instance's own fields.
        if (_defaultComparer == null)
          _defaultComparer = new StringPair();
        return _defaultComparer;
      }
    }

    /// <summary>
    /// Implementation of the IComparer[StringPair] interface.
    /// Compares by key, then by value; null sorts first.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public int Compare(StringPair x, StringPair y)
    {
      int result = 0;
      // The same instance, or two nulls, compares as 0.
      if (x == y)
        result = 0;
      else if (x == null && y != null)
        result = -1;
      else if (x != null && y == null)
        result = 1;
      else
      {
        // string.Compare is culture-sensitive and puts null before any string, and keys decide
        // first, so ("a","z") sorts before ("b","a").
        result = string.Compare(x._key, y._key);
        if (result == 0)
          result = string.Compare(x._value, y._value);
      }

      return result;
    }

    /// <summary>
    /// Trivial IComparable implementation.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public int CompareTo(StringPair other)
    {
      return Compare(this, other);
    }

    public bool Equals(StringPair other)
    {
      return _Equals(other);
    }

    bool _Equals(StringPair other)
    {
      if (this == other)
        return true;

      if (this == null || other == null)
        return false;

      return _InnerMatch(this, other);
    }

    static bool _InnerMatch(StringPair x, StringPair y)
    {
      bool result = false;
      // Uses ordinal string equality, while Compare uses culture-sensitive comparison, so two
      // pairs that Compare ranks 0 may still be unequal here.
      if (x._key == y._key &&
          x._value == y._value)
        result = true;

      return result;
    }
    #endregion
  }

  public static class StringPairExtensions
  {
    /// <summary>
    /// Convert an enumerable of StringPair to a dictionary.
    /// </summary>
    /// <param name="items">Item sto convert.</param>
    /// <returns>A standard Dictionary object.</returns>
    public static Dictionary<string, string> ToDictionary(this IEnumerable<StringPair> items)
    {
      Dictionary<string, string> result = new Dictionary<string, string>();
      // A later pair with a repeated key overwrites the earlier value instead of throwing, while a
      // null Key makes the dictionary throw ArgumentNullException.
      foreach (StringPair pair in items)
        result[pair.Key] = pair.Value;
      return result;
    }
  }
}
