using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
namespace Velroren.AvocetVM.ItemCore
{
  /// <summary>
  /// A double value with its unit of measure
  /// </summary>
  [DataContract]
  [Serializable()]
  public class UnitDouble
  {
#region "Public Properties"

    /// <summary>
    /// The value
    /// </summary>
    [DataMember]
    [System.Xml.Serialization.XmlAttribute()]
    public double? Value
    {
      get
      {
        return _value;
      }

      set
      {
        _value = value;
      }
    }

    /// <summary>
    /// Unit conversion ID
    /// </summary>
    [DataMember]
    [System.Xml.Serialization.XmlAttribute()]
    public string Uom
    {
      get
      {
        return _uom;
      }

      set
      {
        _uom = value;
      }
    }
#endregion
#region "Private Members"

    private double? _value;
    private string _uom;
#endregion
#region "Constructors"
    /// <summary>
    /// Both value and unit start as null.
    /// </summary>
    public UnitDouble()
    {
      _value = default;
      _uom = null;
    }

    /// <summary>
    /// Create new instance
    /// </summary>
    public UnitDouble(double? value, string uom)
    {
      _value = value;
      _uom = uom;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    public UnitDouble(UnitDouble other)
    {
      if (other is object)
      {
        _value = other.Value;
        _uom = other.Uom;
      }
    }

    /// <summary>
    /// Create new instance from a decimal unit value
    /// </summary>
    public UnitDouble(UnitValue unitValue)
    {
      if (unitValue is object)
      {
        if (unitValue.Value.HasValue)
        {
          // Converting decimal to double can lose precision beyond about 15 to 17 significant
          // digits.
          _value = Convert.ToDouble(unitValue.Value.Value);
        }
        else
        {
          _value = default;
        }

        _uom = unitValue.Uom;
      }
    }

    /// <summary>
    /// Returns the value of the type variable for this unit value type.
    /// </summary>
    public static implicit operator double?(UnitDouble item)
    {
      return item?.Value;
    }
#endregion
  }
}
