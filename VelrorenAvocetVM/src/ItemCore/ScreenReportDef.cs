/*
 * Defines report settings that can be attached to screens: an empty ScreenReportDef base and three
 * kinds of report. One names a grid report by ID. One points at a SQL report by path, with a
 * browser flag and parameter mappings. One names a screen configuration for a graph.
 * DataContractSerializer picks up the properties marked DataMember, and ParameterMappings also
 * shapes its list for XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
  [Serializable]
  [DataContract]
  public class ScreenReportDef
  {
  }

  [Serializable]
  [DataContract]
  public class ScreenGridReport: ScreenReportDef
  {
    private string _reportId = null;

    [DataMember]
    public string ReportId
    {
      get { return _reportId; }
      set { _reportId = value; }
    }
  }

  [Serializable]
  [DataContract]
  public class ScreenSQLReport : ScreenReportDef
  {
    private string _path = null;
    private string _fullPath = null;
    private bool _webBrowser = false;
    private ParameterMappings _parameters = null;

    [DataMember]
    public string Path
    {
      get { return _path; }
      set { _path = value; }
    }

    [DataMember]
    public string FullPath
    {
      get { return _fullPath; }
      set { _fullPath = value; }
    }

    [DataMember]
    public bool WebBrowser
    {
      get { return _webBrowser; }
      set { _webBrowser = value; }
    }

    [DataMember]
    public ParameterMappings ParameterMappings
    {
      get { return _parameters; }
      set { _parameters = value; }
    }
  }

  [Serializable]
  [DataContract]
  public class ParameterMappings
  {
    /// <summary>
    /// Hidden from XmlSerializer. Code works with this list, while XML goes through
    /// SqlReportParametersForXml over the same backing list.
    /// </summary>
    [XmlIgnore]
    public List<ParameterMapping> ReportParameterMappings
    {
      [DebuggerStepThrough]
      get { return _parameterMappings; }
      [DebuggerStepThrough]
      set { _parameterMappings = MiscUtils.ToList<ParameterMapping>(value); }
    }

    /// <summary>
    /// Each mapping is written as a repeated ParameterMapping element directly inside the parent,
    /// with no element wrapping the list.
    /// </summary>
    [XmlElement("ParameterMapping", typeof(ParameterMapping))]
    public ParameterMapping[] SqlReportParametersForXml
    {
      [DebuggerStepThrough]
      get
      {
        // Returning null for an empty list makes XmlSerializer write no ParameterMapping elements
        // at all.
        if (_parameterMappings.Count <= 0)
          return null;
        return _parameterMappings.ToArray();
      }
      [DebuggerStepThrough]
      set { _parameterMappings = MiscUtils.ToList<ParameterMapping>(value); }
    }

    /// <summary>
    /// Starts as an empty list, so a new object's getters have a list to read.
    /// </summary>
    private List<ParameterMapping> _parameterMappings = new List<ParameterMapping>();
  }

  public class ParameterMapping
  {
    private string _from = null;
    private string _to = null;

    [DataMember]
    public string From
    {
      get { return _from; }
      set { _from = value; }
    }

    [DataMember]
    public string To
    {
      get { return _to; }
      set { _to = value; }
    }
  }

  [Serializable]
  [DataContract]
  public class ScreenTransGridGraphReport: ScreenReportDef
  {
    private string _screenConfigId = null;

    [DataMember]
    public string ScreenConfigId
    {
      get { return _screenConfigId; }
      set { _screenConfigId = value; }
    }
  }
}
