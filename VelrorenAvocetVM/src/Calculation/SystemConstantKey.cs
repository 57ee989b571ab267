/*
 * Identifies a constant by name and context, kept as DoubleKey's First and Second;
 * SystemConstantDictionary builds one in each Add and Get to find a constant's list of dated
 * entries.
 */
using System;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
  [Serializable]
  public class SystemConstantKey : DoubleKey
  {
    public SystemConstantKey(string name, string context)
      :base(name, context)
    {
    }

    public string Name
    {
      get
      {
        return First;
      }
      set
      {
        First = value;
      }
    }

    public string Context
    {
      get
      {
        return Second;
      }
      set
      {
        Second = value;
      }
    }
  }
}
