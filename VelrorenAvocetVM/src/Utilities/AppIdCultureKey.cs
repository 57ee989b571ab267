using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Utilities
{
  /// <summary>
  /// This class defines a key for dictionaries that use an
  /// AppId and a culture.
  /// </summary>
  [Serializable]
  public class AppIdCultureKey : IComparable, IComparer, IEqualityComparer,
    IEqualityComparer<AppIdCultureKey>, IComparer<AppIdCultureKey>
  {
    #region Implementation
    private string appId;
    private string culture;

    /// <summary>
    /// Default constructor.  This allows it to be used in a KeyedCollection.
    /// </summary>
    public AppIdCultureKey() { }

    /// <summary>
    /// construtor, takes an appId/culture pair.
    /// </summary>
    /// <param name="appId">The Application ID.</param>
    /// <param name="culture">The culture name.</param>
    public AppIdCultureKey(string appId, string culture)
    {
      this.appId = appId;
      this.culture = culture;
    }

    /// <summary>
    /// construtor, takes an appId.  The culture is determined by calling the ThreadUtils.CurrentCulture.Name
    /// </summary>
    /// <param name="appId">The Application ID.</param>
    public AppIdCultureKey(string appId)
    {
      this.appId = appId;
      // The culture is captured once at construction and does not follow later changes to the
      // current culture.
      this.culture = ThreadUtils.CurrentCulture.Name;
    }


    /// <summary>
    /// Accessor/mutator to get the name of the app id this key defines.
    /// </summary>
    [XmlAttribute]
    public string AppId
    {
      get { return appId; }
      set { appId = value; }
    }

    /// <summary>
    /// Accessor/mutator to get the culture string this key defines.
    /// </summary>
    [XmlAttribute]
    public string Culture
    {
      get { return culture; }
      set { culture = value; }
    }

    /// <summary>
    /// A friendly string representation of the tuple.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // The parts are joined with no separator, so different pairs can print the same. For
      // example, ("ab","c") and ("a","bc") both give "abc".
      return appId + culture ;
    }

    /// <summary>
    /// Returns an empty compatable version of this class.
    /// </summary>
    /// <returns>A new instance of the class.</returns>
    public static AppIdCultureKey GetComparer()
    {
      // Any instance acts as a comparer, because the comparer methods use only their arguments.
      return new AppIdCultureKey();
    }

    /// <summary>
    /// Hash code built from the app id and culture.
    /// </summary>
    public override int GetHashCode()
    {
      if (culture != null && appId != null)
        return culture.GetHashCode() + appId.GetHashCode();
      return 0;
    }

    /// <summary>
    /// Required implementation of IComparable interface.  If the
    /// app ids are the same and the cultures are the same then the
    /// keys are the same.
    /// </summary>
    /// <param name="obj">Object to compare to.</param>
    /// <returns>0 or not zero, zero means equals</returns>
    public int CompareTo(object obj)
    {
      var tp = obj as AppIdCultureKey;
      // Orders by app id and then culture; null or foreign arguments sort first.
      return Compare(this, tp);
    }

    /// <summary>
    /// Compares two instances of the app id/culture pair.
    /// </summary>
    /// <param name="x">First instance of the pair.</param>
    /// <param name="y">Second instance of the pair.</param>
    /// <returns>Zero if the pairs are the same, otherwise a nonzero value.</returns>
    public int Compare(object x, object y)
    {
      var xtp = x as AppIdCultureKey;
      var ytp = y as AppIdCultureKey;
      
      // Also used by both Equals overloads; null or foreign keys sort first.
      return Compare(xtp, ytp);
    }

    bool IEqualityComparer.Equals(object x, object y)
    {
      return Compare(x, y) == 0;
    }

    int IEqualityComparer.GetHashCode(object obj)
    {
      var tp = obj as AppIdCultureKey;
      if (tp.culture != null && tp.appId != null)
        return tp.Culture.GetHashCode() + tp.AppId.GetHashCode();
      return 0;
    }

    /// <summary>
    /// No Equals(object) override exists, so as a plain dictionary key without this comparer,
    /// instances compare by reference.
    /// </summary>
    public bool Equals(AppIdCultureKey x, AppIdCultureKey y)
    {
      return Compare(x, y) == 0;
    }

    public int GetHashCode(AppIdCultureKey obj)
    {
      if (obj.culture != null && obj.appId != null)
        return obj.Culture.GetHashCode() + obj.AppId.GetHashCode();
      return 0;
    }

    public int Compare(AppIdCultureKey x, AppIdCultureKey y)
    {
      int result = 0;
      // Unlike the object overload, this one orders keys, with nulls first and then by app id and
      // culture.
      if (x == null && y == null)
        result = 0;
      else if (x == null && y != null)
        result = -1;
      else if (x != null && y == null)
        result = 1;
      else
      {
        result = string.Compare(x.AppId, y.appId);
        if (result == 0)
          result = string.Compare(x.culture, y.culture);
      }
      return result;
    }

    #endregion
  }
}
