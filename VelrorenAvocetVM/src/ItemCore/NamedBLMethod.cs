/*
 * Holds a name, the assembly, type and method names of a method, and string parameters for it, and
 * calls that method through reflection. Invoke copies the string parameters into an object-valued
 * dictionary and passes that dictionary as the single argument to ReflectedInvoke.DynamicInvoke.
 * Clone gives a copy whose parameter dictionary can be changed without touching the original.
 * AppendXmlAttributeOverrides registers the type under the XML name BLMethod.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.ItemCore
{
  /// <summary>
  /// Serves as a named reference to a method to invoke for delegating or delegating an action via pipeline mechanism, for example
  /// </summary>
  [Serializable]
  public class NamedBLMethod : ICloneable
  {
    /// <summary>
    /// Identify representation of collection of named method references
    /// </summary>
    string name = null;
    /// <summary>
    /// Invoke passes the assembly, type and method names unchanged to ReflectedInvoke.DynamicInvoke
    /// to locate the target.
    /// </summary>
    string assembly = null;
    string typeToInvoke = null;
    string methodToInvoke = null;

    SerializableDictionary<string, string> namedParameters = null;

    /// <summary>
    /// Cosntructor
    /// </summary>
    public NamedBLMethod()
    {
    }

    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public string Assembly
    {
      get { return assembly; }
      set { assembly = value; }
    }

    public string TypeToInvoke
    {
      get { return typeToInvoke; }
      set { typeToInvoke = value; }
    }

    public string MethodToInvoke
    {
      get { return methodToInvoke; }
      set { methodToInvoke = value; }
    }

    public SerializableDictionary<string, string> NamedParameters
    {
      get { return namedParameters; }
      set { namedParameters = value; }
    }

    public static object Invoke(NamedBLMethod blMethod)
    {
      // A new dictionary is built on every call, so a method with no NamedParameters still
      // receives an empty dictionary, not null.
      SerializableDictionary<string, object> parameters = new SerializableDictionary<string, object>();
      if (blMethod.NamedParameters != null)
      {
        foreach (KeyValuePair<string, string> parameter in blMethod.NamedParameters)
        {
          parameters.Add(parameter.Key, parameter.Value);
        }
      }
      return ReflectedInvoke.DynamicInvoke(blMethod.Assembly, blMethod.TypeToInvoke, blMethod.MethodToInvoke, new object[] { parameters });
    }

    public object Clone()
    {
      NamedBLMethod newObj = new NamedBLMethod();
      newObj.name = this.name;
      newObj.assembly = this.assembly;
      newObj.typeToInvoke = this.typeToInvoke;
      newObj.methodToInvoke = this.methodToInvoke;
      // The strings are shared as they are, but the dictionary is copied entry by entry. A null
      // dictionary stays null in the clone.
      if (this.namedParameters != null)
      {
        SerializableDictionary<string, string> newDict = new SerializableDictionary<string, string>();
        foreach (KeyValuePair<string, string> kvp in this.namedParameters)
        {
          newDict[kvp.Key] = kvp.Value;
        }
        newObj.namedParameters = newDict;
      }
      return newObj;
    }

    public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion = null, bool isSerializing = false)
    {
      Type t = typeof(NamedBLMethod);
      XUtils.AppendTypeAttributeOverride(xao, t, "BLMethod");
      // Returns the same overrides object it was given, so registrations for several types can be
      // chained.
      return xao;
    }
  }
}
