/*
 * Supplies the data and version that SystemConstantCache.GetDataIfVersionMismatch compares and
 * loads; both members return null unless a subclass overrides them.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
  public class SystemConstantCacheFactoryBase
  {
    public virtual List<NameValuePair> GetData()
    {
      return null;
    }

    public virtual string GetVersion()
    {
      return null;
    }
  }
}
