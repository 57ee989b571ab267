using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
namespace Velroren.AvocetVM.ItemCore
{
  /// <summary>
  /// A decimal value with its unit of measure
  /// </summary>
  [DataContract]
  [Serializable()]
  public class UnitValue
  {
#region "Public Properties"

    /// <summary>
    /// The value
    /// </summary>
    [DataMember]
    [System.Xml.Serialization.XmlAttribute()]
    public decimal? Value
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

    private decimal? _value;
    private string _uom;
#endregion
#region "Constructors"
    public UnitValue()
    {
      _value = default;
      _uom = null;
    }

    /// <summary>
    /// Create new instance
    /// </summary>
    public UnitValue(decimal? value, string uom)
    {
      _value = value;
      _uom = uom;
    }
    
    /// <summary>
    /// Create new instance... used to sanitize Double and Double?, only convert if the value is in a decimal range
    /// </summary>
    public static UnitValue FromDouble(double? value, string uom)
    {
      decimal? valueAsDecimal = null;

      // NaN fails both comparisons and therefore maps to null.
      if (value != null && value <= Convert.ToDouble(decimal.MaxValue) && value >= Convert.ToDouble(decimal.MinValue))
      {
        valueAsDecimal = value.HasValue ? Convert.ToDecimal((double)value) : (decimal?)null;
      }

      return new UnitValue(valueAsDecimal, uom);
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    public UnitValue(UnitValue other)
    {
      if (other is object)
      {
        _value = other.Value;
        _uom = other.Uom;
      }
    }

    /// <summary>
    /// Returns the value of the type variable for this unit value type.
    /// </summary>
    public static implicit operator decimal?(UnitValue item)
    {
      return item?.Value;
    }
#endregion
  }
}
