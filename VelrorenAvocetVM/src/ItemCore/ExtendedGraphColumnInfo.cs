/*
 * Adds chart-rendering options to a graph column description: chart type, symbol icon and size,
 * null handling, scroll scale, zero alignment and axis scale positions. Most options follow a
 * three-property pattern. The first is a nullable typed property for code, ignored by XML. The
 * second is a Resolved property that substitutes a fixed default when the value is unset. The
 * third is a string property that XML serialization and the data contract read and write. Create
 * produces an independent copy of another instance, field by field.
 */
using System;
using Velroren.AvocetVM.Portable.Media;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
  [Serializable]
  [DataContract]
  public class ExtendedGraphColumnInfo : GraphColumnInfo
  {
    /// <summary>
    /// Null in these nullable fields means "not set". The Resolved getters turn null into a
    /// default, and the ForXml setters can store null back.
    /// </summary>
    private InfraChartType? _chartType;
    private InfraSymbolIcon? _symbolIcon;
    private InfraSymbolIconSize? _symbolIconSize;
    private InfraNullHandling? _nullHandling;
    private bool? _showScrollScale;
    /// <summary>
    /// The scale positions are plain doubles with no unset state. The full constructor sets them to
    /// 1, while the parameterless constructor leaves them at 0.
    /// </summary>
    private double _yScalePosition;
    private double _xScalePosition;
    private bool? _zeroAlign;

    public ExtendedGraphColumnInfo() { }

    /// <summary>
    /// Returns null for a null argument instead of throwing. The copy takes the listed base
    /// properties, including LineColorName rather than LineColor, plus every private option field
    /// directly, so unset options stay unset.
    /// </summary>
    public static ExtendedGraphColumnInfo Create(ExtendedGraphColumnInfo other)
    {
      ExtendedGraphColumnInfo gei = null;
      if (other != null)
      {
        gei = new ExtendedGraphColumnInfo()
        {
          AxisName = other.AxisName,
          ColumnName = other.ColumnName,
          ColumnOrdinal = other.ColumnOrdinal,
          Conversion = other.Conversion,
          DisplayName = other.DisplayName,
          LineColorName = other.LineColorName,
          MaxClipValue = other.MaxClipValue,
          MaxScaleValue = other.MaxScaleValue,
          MinScaleValue = other.MinScaleValue,
          ScaleAlign = other.ScaleAlign,
          ScaleType = other.ScaleType,
          ShowAxisLabel = other.ShowAxisLabel,
          IsInverted = other.IsInverted,
          IsAnimated = other.IsAnimated,
          _chartType = other._chartType,
          _symbolIcon = other._symbolIcon,
          _symbolIconSize = other._symbolIconSize,
          _showScrollScale = other._showScrollScale,
          _zeroAlign = other._zeroAlign,
          _yScalePosition = other._yScalePosition,
          _xScalePosition = other._xScalePosition,
          _nullHandling = other._nullHandling
        };
      }
      return gei;
    }

    /// <summary>
    /// Only the chart type among the extended options is set here. The symbol, null-handling,
    /// scroll and zero-align options stay null and fall back to their Resolved defaults.
    /// </summary>
    public ExtendedGraphColumnInfo(string columnName, string displayName, string axisName, Color lineColor, GraphScaleType scaleType, GraphScaleAlign scaleAlign, InfraChartType chartType)
    {
      ColumnName = columnName;
      // ColumnOrdinal starts at -1 for columns built by name with this constructor.
      ColumnOrdinal = -1;
      DisplayName = displayName;
      AxisName = axisName;
      ScaleType = scaleType;
      LineColor = lineColor;
      ScaleAlign = scaleAlign;
      _chartType = chartType;
      _yScalePosition = 1;
      _xScalePosition = 1;
    }

    [XmlIgnore]
    public InfraChartType? ChartType
    {
      get { return _chartType; }
      set { _chartType = value; }
    }
    /// <summary>
    /// Uses LineChart when no chart type was set.
    /// </summary>
    [XmlIgnore]
    public InfraChartType ChartTypeResolved
    {
      get { return _chartType ?? InfraChartType.LineChart; }
    }
    /// <summary>
    /// Both serializers see the enum only as a string converted by MiscUtils; ChartType itself is
    /// excluded from XML.
    /// </summary>
    [DataMember]
    [XmlAttribute(AttributeName = "ChartType")]
    public string ChartTypeForXml
    {
      get { return MiscUtils.GetEnumString<InfraChartType>(_chartType); }
      set { _chartType = MiscUtils.GetEnumValue<InfraChartType>(value); }
    }

    [XmlIgnore]
    public InfraSymbolIcon? SymbolIcon
    {
      get { return _symbolIcon; }
      set { _symbolIcon = value; }
    }
    [XmlIgnore]
    public InfraSymbolIcon SymbolIconResolved
    {
      get { return _symbolIcon ?? InfraSymbolIcon.Random; }
    }
    [DataMember]
    [XmlAttribute(AttributeName = "SymbolIcon")]
    public string SymbolIconForXml
    {
      get { return MiscUtils.GetEnumString<InfraSymbolIcon>(_symbolIcon); }
      set { _symbolIcon = MiscUtils.GetEnumValue<InfraSymbolIcon>(value); }
    }

    [XmlIgnore]
    public InfraSymbolIconSize? SymbolIconSize
    {
      get { return _symbolIconSize; }
      set { _symbolIconSize = value; }
    }
    [XmlIgnore]
    public InfraSymbolIconSize SymbolIconSizeResolved
    {
      get { return _symbolIconSize ?? InfraSymbolIconSize.Auto; }
    }
    [DataMember]
    [XmlAttribute(AttributeName = "SymbolIconSize")]
    public string SymbolIconSizeForXml
    {
      get { return MiscUtils.GetEnumString<InfraSymbolIconSize>(_symbolIconSize); }
      set { _symbolIconSize = MiscUtils.GetEnumValue<InfraSymbolIconSize>(value); }
    }

    [XmlIgnore]
    public InfraNullHandling? NullHandling
    {
      get { return _nullHandling; }
      set { _nullHandling = value; }
    }
    [XmlIgnore]
    public InfraNullHandling NullHandlingResolved
    {
      get { return _nullHandling ?? InfraNullHandling.DontPlot; }
    }
    [DataMember]
    [XmlAttribute(AttributeName = "NullHandling")]
    public string NullHandlingForXml
    {
      get { return MiscUtils.GetEnumString<InfraNullHandling>(_nullHandling); }
      set { _nullHandling = MiscUtils.GetEnumValue<InfraNullHandling>(value); }
    }

    [XmlIgnore]
    public bool? ShowScrollScale
    {
      get { return _showScrollScale; }
      set { _showScrollScale = value; }
    }
    /// <summary>
    /// The boolean options use TypeConvertUtils for their string form, unlike the enum options, and
    /// resolve to false when unset.
    /// </summary>
    [XmlIgnore]
    public bool ShowScrollScaleResolved
    {
      get { return _showScrollScale ?? false; }
    }
    [DataMember]
    [XmlAttribute(AttributeName = "ShowScrollScale")]
    public string ShowScrollScaleForXml
    {
      get { return TypeConvertUtils.ToString(_showScrollScale); }
      set { _showScrollScale = TypeConvertUtils.ToNullableBool(value); }
    }

    /// <summary>
    /// Unlike the other options, the positions are serialized directly as numeric attributes and
    /// data members, with no string form.
    /// </summary>
    [XmlAttribute]
    [DataMember]
    public double YScalePosition
    {
      get { return _yScalePosition; }
      set { _yScalePosition = value; }
    }
    [XmlAttribute]
    [DataMember]
    public double XScalePosition
    {
      get { return _xScalePosition; }
      set { _xScalePosition = value; }
    }

    [XmlIgnore]
    public bool? ZeroAlign
    {
      get { return _zeroAlign; }
      set { _zeroAlign = value; }
    }
    /// <summary>
    /// An unset ZeroAlign resolves to false, the same as an explicit false.
    /// </summary>
    [XmlIgnore]
    public bool ZeroAlignResolved
    {
      get { return _zeroAlign ?? false; }
    }
    [DataMember]
    [XmlAttribute(AttributeName = "ZeroAlign")]
    public string ZeroAlignForXml
    {
      get { return TypeConvertUtils.ToString(_zeroAlign); }
      set { _zeroAlign = TypeConvertUtils.ToNullableBool(value); }
    }
  }
}
