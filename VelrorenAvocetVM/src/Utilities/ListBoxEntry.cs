using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Utilities
{
  /// <summary>
  /// This class defines an item used for list boxes.
  /// </summary>
  [Serializable, DataContract, KnownType( "GetKnownTypes")]
  public class ListBoxEntry
  {
    #region Implementation
    /// <summary>
    /// Constructor.  Defines the list entry clearly.
    /// </summary>
    public ListBoxEntry() : this("","") {}

    /// <summary>
    /// Constructor used for name/value menu items.
    /// </summary>
    /// <param name="key">Item key.</param>
    /// <param name="text">Item text.</param>
    public ListBoxEntry(string key, string text)
    {
      m_key = key;
      m_text = text;
    }

    /// <summary>
    /// Constructor used for list items used for spinners/spinner sets.
    /// </summary>
    /// <param name="key">Key property to record the marker for this entry.</param>
    /// <param name="text">Text property to record the default text for this entry.</param>
    /// <param name="obj"> Value property to record for this entry.</param>
    public ListBoxEntry( string key, string text, object obj)
    {
      m_key = key;
      m_text = text;
      m_obj = obj;
    }

    /// <summary>
    /// Generate a null list entry for list boxes.  The null entry displays an 
    /// empty text for the list entry.
    /// </summary>
    /// <returns>A ListBoxEntry with all null properties except for Text, which gets an empty string.</returns>
    public static ListBoxEntry CreateNullEntry()
    {
      // The key is null and the text is empty, so the entry shows as a blank row.
      return new ListBoxEntry(null, string.Empty);
    }

    public static implicit operator ListBoxEntry(StringPair sp)
    {
      // Unlike the StringPair conversion from ListBoxEntry, a null pair throws here.
      return new ListBoxEntry(sp.Key, sp.Value);
    }

    public override string ToString()
    {
      return m_text;
    }

    protected string m_key;
    /// <summary>
    /// The key property is the internal key code associated wtih the
    /// text property during localization.  This is a *CODE*, NOT
    /// THE DISPLAY TEXT PROPERTY.
    /// </summary>
    [DataMember]
    public string Key
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return m_key; }
      set { m_key = value; }
    }

    /// <summary>
    /// Read-only access to the key.
    /// </summary>
    public string key
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return m_key; }
    }
    protected string m_text;
    /// <summary>
    /// This property is the *actual text* to display when the list box
    /// entry is used.
    /// </summary>
    [DataMember]
    public string Text
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return m_text; }
      set { m_text = value; }
    }

    protected object m_obj;
    /// <summary>
    /// The Value property defines the object value to record when the
    /// list entry is chosen.
    /// </summary>
    [DataMember]
    public object Value
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return m_obj; }
      set { m_obj = value; }
    }

    public string text
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return m_text; }
    }

    /// <summary>
    /// Common equality test.
    /// </summary>
    /// <param name="obj">Object to compare to.</param>
    /// <returns>True if the two objects are the same.</returns>
    public override bool Equals(object obj)
    {
      // Both Equals overloads call == and so share one rule: key and text are compared and Value
      // is ignored.
      if (obj != null && obj is ListBoxEntry)
      {
        ListBoxEntry lbe = obj as ListBoxEntry;
        return Equals(lbe);
      }
      return false;
    }

    /// <summary>
    /// Equality test that compares key and text.
    /// </summary>
    /// <param name="other">Other item for equals test.</param>
    /// <returns>True if both items are the same.</returns>
    public bool Equals(ListBoxEntry other)
    {
      return this == other;
    }

    /// <summary>
    /// Almsot standard GetHashCode implementation.
    /// </summary>
    /// <returns>A hash code for this item.</returns>
    public override int GetHashCode()
    {
      // The hash uses key and text, the same fields that equality compares.
      return unchecked((m_key == null ? 0 : m_key.GetHashCode()) * 31
          + (m_text == null ? 0 : m_text.GetHashCode()));
    }

    private static bool _InnerMatch(ListBoxEntry a, ListBoxEntry b)
    {
      return a.m_key == b.m_key
          && a.m_text == b.m_text;
    }
    /// <summary>
    /// This property defines the == operator for comparing ListBoxEntry
    /// objects.  Note!  Value is ignored during the comparison!
    /// </summary>
    /// <param name="a">ListBoxEntry for comparison.</param>
    /// <param name="b">ListBoxEntry for comparison.</param>
    /// <returns>True if the ListBoxEntry items defines are the same, false otherwise.</returns>
    public static bool operator ==(ListBoxEntry a, ListBoxEntry b)
    {
      // The object casts keep these checks from calling this operator again and recursing.
      if ((object)a == (object)b)
        return true;

      if ((object)a == null || (object)b == null)
        return false;

      return  _InnerMatch(a, b);
    }

    public static bool operator !=(ListBoxEntry a, ListBoxEntry b)
    {
      return !(a == b);
    }
    static ReadOnlyList<ListBoxEntry> _emptyList;
    /// <summary>
    /// An empty list of list box entries.
    /// </summary>
    public static ReadOnlyList<ListBoxEntry> EmptyList 
    { 
      get 
        {
          // Built lazily without a lock, and shared by all callers.
          if( _emptyList == null)
              _emptyList = new ReadOnlyList<ListBoxEntry>(new List<ListBoxEntry>());
          return _emptyList;
        }
    }

    public static IEnumerable<Type> GetKnownTypes()
    {
      // Named in the KnownType attribute, so serialisers call it to resolve the types Value may
      // hold.
      return KnownTypesProvider.GetKnownTypes();
    }
    #endregion
  }
}
