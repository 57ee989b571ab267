/*
 * Holds one constant's value of type T with its name, context and validity window;
 * SystemConstantDictionary.Get returns Value when Start <= asOfDate < End, and throws if T differs
 * from the requested type.
 */
using System;

namespace Velroren.AvocetVM.Calculation
{
  [Serializable]
  public class SystemConstant<T> : ISystemConstant
  {
    protected SystemConstant() { }

    public SystemConstant(string name, string context, T value, DateTime start, DateTime end)
    {
      _name = name;
      _context = context;
      _value = value;
      _start = start;
      _end = end;
    }

    public string Name
    {
      get { return _name; }
    }

    public string Context
    {
      get { return _context; }
    }

    public T Value
    {
      get { return _value; }
    }

    public DateTime Start
    {
      get { return _start; }
    }

    public DateTime End
    {
      get { return _end; }
    }

    #region Fields

    protected string _name;
    protected string _context;
    /// <summary>
    /// Unlike the other fields, this one is private, so subclasses can change the name, context and
    /// dates but not the value.
    /// </summary>
    private T _value;
    protected DateTime _start;
    protected DateTime _end;

    #endregion
  }
}
