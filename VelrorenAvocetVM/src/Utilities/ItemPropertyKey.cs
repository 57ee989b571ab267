using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Text;

namespace Velroren.AvocetVM.Utilities
{
  /// <summary>
  /// This class defines a tuple that uses the item-purpose key to identify a member.
  /// </summary>
  [Serializable, DataContract]
  public class ItemPropertyKey : IComparable, IComparer, IEqualityComparer
  {
    #region Implementation
    private string item;
    private string property;

    /// <summary>
    /// Default constructor.  This allows it to be used in a KeyedCollection.
    /// </summary>
    public ItemPropertyKey() {}

    /// <summary>
    /// construtor, takes a item/property pair.
    /// </summary>
    /// <param name="item">Name/key of type container.</param>
    /// <param name="property">Name/key of the collection in the holder</param>
    public ItemPropertyKey(string item, string property)
    {
      this.item = item;
      this.property = property;
    }

    /// <summary>
    /// Accessor/mutator to get the name of the item this key defines.
    /// </summary>
    [DataMember]
    public string Item
    {
      get { return item; }
      set { item = value; }
    }

    /// <summary>
    /// Accessor/mutator to get the name of the property this key defines.
    /// </summary>
    [DataMember]
    public string Property
    {
      get { return property; }
      set { property = value; }
    }

    /// <summary>
    /// A friendly string representation of the tuple.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // Unlike ExtendedName, a null or empty part still yields the "_" separator.
      return item + "_" + property;
    }

    /// <summary>
    /// Accessor/mutator to get the extended key form of the item/property pair.
    /// </summary>
    public string ExtendedName
    {
      get { return GetExtendedName(item, property); }
    }

    /// <summary>
    /// Return true if this key contains valid information.
    /// </summary>
    public bool IsValid
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _IsValid(item, property); }
    }

    /// <summary>
    /// Check to see if the key is a valid ItemPropertyKey with the passed values.
    /// </summary>
    /// <param name="typeName">Type name for the key.</param>
    /// <param name="propertyName">Property name for the key.</param>
    /// <returns>True if the key is valie.</returns>
    public static bool IsKeyValid(string typeName, string propertyName)
    {
      return _IsValid(typeName, propertyName);
    }

    static bool _IsValid(string typeName, string propertyName)
    {
      // Both parts must be non-null and non-empty.
      return !String.IsNullOrEmpty(typeName) && !String.IsNullOrEmpty(propertyName);
    }

    /// <summary>
    /// Returns an extend name from a type name and property.
    /// </summary>
    /// <param name="type">Type name.</param>
    /// <param name="property">Property name.</param>
    /// <returns>The extended name (TypeInfo_PropertyInfo).</returns>
    public static string GetExtendedName(string type, string property)
    {
      return GetExtendedName(type,property,"");
    }

    /// <summary>
    /// Returns an extend name from a type name and property.
    /// </summary>
    /// <param name="type">Type name.</param>
    /// <param name="property">Property name.</param>
    /// <param name="qualifier">Qualifier name.</param>
    /// <returns>The extended name (TypeInfo_PropertyInfo).</returns>
    public static string GetExtendedName(string type, string property, string qualifier)
    {
      StringBuilder sb = new StringBuilder();
      // The qualifier is joined to the type with no separator. For example, ("Q","T","P") gives
      // "QT_P", and ("","","P") gives "P".
      sb.Append(qualifier);
      sb.Append(type);
      if (!string.IsNullOrEmpty(property))
      {
        // No leading "_" is added when both the qualifier and the type are empty.
        if (sb.Length > 0)
          sb.Append("_");
        sb.Append(property);
      }
      return sb.ToString();
    }
    /// <summary>
    /// overriden default .Equals method.
    /// </summary>
    /// <param name="obj">Object to compare to.</param>
    /// <returns>True is the same.</returns>
    public override bool Equals(object obj)
    {
      bool equal = false;

      ItemPropertyKey ipk = obj as ItemPropertyKey;
      if (ipk != null && item == ipk.item && property == ipk.property)
        equal = true;
      return equal;
    }

    /// <summary>
    /// Hash code built from the item and property.
    /// </summary>
    public override int GetHashCode()
    {
      // If either part is null the hash is 0, so all such keys share one bucket. Equality still
      // tells them apart.
      if (property != null && item != null)
        return property.GetHashCode() + item.GetHashCode();
      return 0;
    }

    /// <summary>
    /// Required implementation of IComparable interface.  If the
    /// types are the same and the properties are the same then the
    /// the item objects are the same.
    /// </summary>
    /// <param name="obj">Object to compare to.</param>
    /// <returns>0 or not zero, zero means equals</returns>
    public int CompareTo(object obj)
    {
      var ipk = obj as ItemPropertyKey;
      // Gives only 0 or -1, so it can test equality but cannot order keys. A null or foreign obj
      // throws.
      if (ipk.Item == item && ipk.Property == property)
        return 0;

      return -1;
    }

    public int Compare(object x, object y)
    {
      var xpk = x as ItemPropertyKey;
      var ypk = y as ItemPropertyKey;
      
      // A null Item on x compares like any other value. A null or non-key argument throws.
      if (xpk.Item == ypk.item && xpk.Property == ypk.property)
        return 0;

      return -1;
    }

    bool IEqualityComparer.Equals(object x, object y)
    {
      return Compare(x, y) == 0;
    }

    int IEqualityComparer.GetHashCode(object obj)
    {
      // Hashes the same way as GetHashCode, so keys equal under this comparer get equal hashes.
      var xpk = obj as ItemPropertyKey;
      if (xpk.property != null && xpk.item != null)
        return xpk.Item.GetHashCode() + xpk.Property.GetHashCode();
      return 0;
    }
    #endregion
  }
}
