/*
 * Turns a named change interval into a date window around an "as of" date, and keeps the window
 * rules in a form that reads from and writes to XML attributes. Each setting holds a start rule
 * and an end rule, each made of an interval name and a signed offset. GetStart and GetEnd shift
 * the date by the offset in that unit and, for most units, snap it to the unit's start or end.
 * TrySetFromAndToDate picks the rules from the per-app configuration, or from
 * ChangeIntervalSettingDefault when the app has no entry. AfterDeserialize must run after XML
 * loading to carry over an end offset written under the old attribute name.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;
using System.Xml.Serialization;
using Velroren.AvocetVM.Config;

namespace Velroren.AvocetVM.ItemCore
{
  [Serializable]
  public class ChangeIntervalSetting : IChangeIntervalSetting, IAfterDeserialize
  {
    /// <summary>
    /// Key under which this setting is stored; ChangeIntervalSettingDefault indexes its table by
    /// this value.
    /// </summary>
    private string _changeInterval;
    private string _startInterval;
    /// <summary>
    /// Nullable offsets: when an offset or its interval is unset, GetStart or GetEnd returns the
    /// as-of date unchanged.
    /// </summary>
    private int? _startOffset;
    private string _endInterval;
    private int? _endOffset;

    public ChangeIntervalSetting() { }

    public ChangeIntervalSetting(string changeInterval, string startInterval, int startOffset, string endInterval, int endOffset)
    {
      _changeInterval = changeInterval;
      _startInterval = startInterval;
      _startOffset = startOffset;
      _endInterval = endInterval;
      _endOffset = endOffset;
    }

    [XmlAttribute]
    public string ChangeInterval
    {
      get { return _changeInterval; }
      set { _changeInterval = value; }
    }
    [XmlAttribute]
    public string StartInterval
    {
      get { return _startInterval; }
      set { _startInterval = value; }
    }
    [XmlIgnore]
    public int? StartOffset
    {
      get { return _startOffset; }
      set { _startOffset = value; }
    }
    /// <summary>
    /// XML sees only this string form; the typed StartOffset is marked XmlIgnore so the attribute
    /// is not written twice.
    /// </summary>
    [XmlAttribute(AttributeName = "StartOffset")]
    public string StartOffsetForXml
    {
      get { return TypeConvertUtils.ToString(_startOffset); }
      set { _startOffset = TypeConvertUtils.ToNullableInt(value); }
    }
    [XmlAttribute]
    public string EndInterval
    {
      get { return _endInterval; }
      set { _endInterval = value; }
    }
    [XmlIgnore]
    public int? EndOffset
    {
      get { return _endOffset; }
      set { _endOffset = value; }
    }
    [XmlAttribute(AttributeName = "EndOffset")]
    public string EndOffsetForXml
    {
      get { return TypeConvertUtils.ToString(_endOffset); }
      set { _endOffset = TypeConvertUtils.ToNullableInt(value); }
    }

    /// <summary>
    /// Filled only from an "EndOffSet" attribute (capital S); AfterDeserialize copies it into
    /// _endOffset.
    /// </summary>
    private int? _endOffsetForXml_Legacy;
    [XmlAttribute(AttributeName = "EndOffSet")]
    [Obsolete]
    public string EndOffsetForXml_Legacy
    {
      get { return TypeConvertUtils.ToString(_endOffsetForXml_Legacy); }
      set { _endOffsetForXml_Legacy = TypeConvertUtils.ToNullableInt(value); }
    }


    /// <summary>
    /// Result is asOf moved by _startOffset units of _startInterval, then snapped to the start of
    /// that unit. For example, MONTH with -1 on 15 March gives 15 February, then 1 February. An
    /// interval name with no case here throws.
    /// </summary>
    public DateTime GetStart(DateTime asOf)
    {
      DateTime start = asOf;
      if (_startOffset != null && !String.IsNullOrEmpty(_startInterval))
      {
        switch (_startInterval)
        {
          // These four names all shift by whole days and snap to the start of the day, so an HOUR
          // interval never moves by hours.
          case "FIXED":
          case "EVENT":
          case "DAY":
          case "HOUR":
            start = start.AddDays(_startOffset.Value);
            start = DateUtils.BeginningOfDay(start);
            break;
          case "WEEK":
            start = start.AddDays(_startOffset.Value * 7);
            start = DateUtils.BeginningOfWeek(start);
            break;
          case "MONTH":
            start = start.AddMonths(_startOffset.Value);
            start = DateUtils.BeginningOfMonth(start);
            break;
          case "QUARTER":
            start = start.AddMonths(_startOffset.Value * 3);
            start = DateUtils.BeginningOfQuarter(start);
            break;
          case "YEAR":
            start = start.AddYears(_startOffset.Value);
            start = DateUtils.BeginningOfYear(start);
            break;
          default:
            throw new Exception(String.Format("Unhandled ChangeInterval detected."));
        }
      }
      return start;
    }

    /// <summary>
    /// Moves the end one day later than GetEnd, so callers can treat it as an exclusive upper
    /// bound.
    /// </summary>
    public DateTime GetEndInclusive(DateTime asOf)
    {
      DateTime end = GetEnd(asOf);
      end = end.AddDays(1);
      return end;
    }

    /// <summary>
    /// Mirrors GetStart but snaps to the end of the unit. The EVENT, DAY and HOUR cases only add
    /// days and keep asOf's time of day.
    /// </summary>
    public DateTime GetEnd(DateTime asOf)
    {
      DateTime end = asOf;
      if (_endOffset != null && !String.IsNullOrEmpty(_endInterval))
      {
        switch (_endInterval)
        {
          case "EVENT":
          case "DAY":
          case "HOUR":
            end = end.AddDays(_endOffset.Value);
            break;
          case "WEEK":
            end = end.AddDays(_endOffset.Value * 7);
            end = DateUtils.EndOfWeek(end);
            break;
          case "MONTH":
            end = end.AddMonths(_endOffset.Value);
            end = DateUtils.EndOfMonth(end);
            break;
          case "QUARTER":
            end = end.AddMonths(_endOffset.Value * 3);
            end = DateUtils.EndOfQuarter(end);
            break;
          case "YEAR":
            end = end.AddYears(_endOffset.Value);
            end = DateUtils.EndOfYear(end);
            break;
          default:
            throw new Exception(String.Format("Unhandled ChangeInterval detected."));
        }
      }
      return end;
    }


    /// <summary>
    /// A per-app entry for the interval wins over the built-in default. If neither the config nor
    /// the default table has the key, the Dictionary indexer throws KeyNotFoundException. Only the
    /// chosen setting's rules are used, never this instance's own fields.
    /// </summary>
    public void TrySetFromAndToDate(string appId, string changeInterval, DateTime asof, out DateTime fromDate, out DateTime toDate)
    {
      ChangeIntervalSetting setting;
      var settings = GetChangeIntervalSettings(appId);
      if (settings != null && settings.ContainsKey(changeInterval))
        setting = settings[changeInterval];
      else
        setting = ChangeIntervalSettingDefault.GetSetting(changeInterval);
      // SpecifyKind relabels the value as UTC without converting it, so asOf is assumed to already
      // hold UTC time.
      fromDate = DateTime.SpecifyKind(setting.GetStart(asof), DateTimeKind.Utc);
      toDate = DateTime.SpecifyKind(setting.GetEndInclusive(asof), DateTimeKind.Utc);
    }

    /// <summary>
    /// Virtual so a subclass can supply settings without going through ConfigCache.
    /// </summary>
    protected virtual Dictionary<string, ChangeIntervalSetting> GetChangeIntervalSettings(string appId)
    {
      return ConfigCache.GetChangeIntervalSettings(appId);
    }

    /// <summary>
    /// The legacy value is used only when no current EndOffset attribute was read, so the newer
    /// attribute wins when both are present.
    /// </summary>
    public void AfterDeserialize()
    {
      if (_endOffsetForXml_Legacy != null && _endOffset == null)
        _endOffset = _endOffsetForXml_Legacy;
    }
  }

  /// <summary>
  /// Built-in rules used by TrySetFromAndToDate when an app's configuration has no entry for an
  /// interval. Dictionary.Add would throw on a repeated key, and each interval name appears once.
  /// </summary>
  public static class ChangeIntervalSettingDefault
  {
    static Dictionary<string, ChangeIntervalSetting> _defaults;
    static ChangeIntervalSettingDefault()
    {
      _defaults = new Dictionary<string, ChangeIntervalSetting>();
      var typeSetting = new ChangeIntervalSetting("HOUR", "DAY", -1, "DAY", 1);
      _defaults.Add(typeSetting.ChangeInterval, typeSetting);

      typeSetting = new ChangeIntervalSetting("FIXED", "DAY", -14, "DAY", 0);
      _defaults.Add(typeSetting.ChangeInterval, typeSetting);

      typeSetting = new ChangeIntervalSetting("EVENT", "DAY", -14, "DAY", 0);
      _defaults.Add(typeSetting.ChangeInterval, typeSetting);

      typeSetting = new ChangeIntervalSetting("MONTH", "MONTH", -14, "MONTH", 0);
      _defaults.Add(typeSetting.ChangeInterval, typeSetting);

      // Example: for DAY on 15 March, the start is 1 February and the end is the week end two
      // weeks later. GetEndInclusive then adds one more day.
      typeSetting = new ChangeIntervalSetting("DAY", "MONTH", -1, "WEEK", 2);
      _defaults.Add(typeSetting.ChangeInterval, typeSetting);

      typeSetting = new ChangeIntervalSetting("WEEK", "MONTH", -1, "MONTH", 1);
      _defaults.Add(typeSetting.ChangeInterval, typeSetting);

      typeSetting = new ChangeIntervalSetting("QUARTER", "YEAR", -2, "YEAR", 2);
      _defaults.Add(typeSetting.ChangeInterval, typeSetting);

      typeSetting = new ChangeIntervalSetting("YEAR", "YEAR", -5, "YEAR", 5);
      _defaults.Add(typeSetting.ChangeInterval, typeSetting);
    }

    /// <summary>
    /// Unknown names throw KeyNotFoundException from the indexer rather than returning null.
    /// </summary>
    public static ChangeIntervalSetting GetSetting(string changeInterval)
    {
      return _defaults[changeInterval];
    }
  }

}
