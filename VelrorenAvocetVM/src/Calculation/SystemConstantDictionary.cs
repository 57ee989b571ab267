using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
  /// <summary>
  /// Reader: Threadsafety is handled by calling code.
  /// Writer: NOT thread safe - handled at higher level
  /// </summary>
  [Serializable]
  public class SystemConstantDictionary
  {
    private SystemConstantDictionary() { }

    public SystemConstantDictionary(string appId)
    {
      _appId = appId;
    }

    public T Get<T>(SystemConstantKey key, DateTime asOfDate)
    {
      // No key match, or no range covering asOfDate, returns default(T).
      T rtnVal = default(T);

      List<ISystemConstant> systemConstants;
      if(_lookup.TryGetValue(key, out systemConstants)) // TryGetValue is specified as being thread safe
      {
        foreach(var sc in systemConstants)
        {
          // Start is inclusive and End is exclusive; for 1 Jan to 1 Feb, 1 Feb itself is not
          // covered.
          if(sc.Start <= asOfDate && sc.End > asOfDate)
          {
            // Found it.  Check type.
            if(sc is SystemConstant<T>)
            {
              SystemConstant<T> typedSc = sc as SystemConstant<T>;
              rtnVal = typedSc.Value;
              // When ranges overlap, the first one added wins.
              break;
            }
            else
            {
              throw new VmLogicalException("SystemConstant is not of the type specified.");
            }
          }
        }
      }

      return rtnVal;
    }

    /// <summary>
    /// NOT thread safe - needs to be handled at a higher level (by the calling code controlling this object's access).
    /// </summary>
    public void Add(ISystemConstant item)
    {
      // Rows with the same name and context share a list, one entry per date range.
      SystemConstantKey key = new SystemConstantKey(item.Name, item.Context);

      // Add to main lookup
      List<ISystemConstant> systemConstants;
      if(!_lookup.TryGetValue(key, out systemConstants))
      {
        systemConstants = new List<ISystemConstant>();
        _lookup[key] = systemConstants;
      }
      systemConstants.Add(item);
    }

    #region Private Fields

    // Not technically part of this object but it helps debugging
    private string _appId;
    /// <summary>
    /// Key equality comes from DoubleKey.
    /// </summary>
    private Dictionary<SystemConstantKey, List<ISystemConstant>> _lookup = new Dictionary<SystemConstantKey, List<ISystemConstant>>();

    #endregion
  }
}
