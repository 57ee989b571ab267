/*
 * Holds one configured data grid definition, built from a TransactionDataGridDef XML element, and
 * a process-wide cache of them keyed by Id. DefType decides how a definition is queried: either
 * through its join definitions or through SQL chosen per syntax by GetResolvedSql. IsValid checks
 * that the chosen source is present. The cache fills lazily, since a lookup miss triggers Load.
 * Load rebuilds the whole dictionary from the application's config files, on the server tier only,
 * under a writer lock shared with Clear and with the reader locks in GetDef.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml.XPath;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
namespace Velroren.AvocetVM.ItemCore
{
  [Serializable]
  [DataContract]
  public class TransactionDataGridDef
  {
    [DataMember]
    public string ChangeInterval
    {
      get
      {
        return _changeInterval;
      }
      set
      {
        _changeInterval = value;
      }
    }
    [DataMember]
    public string DefaultLabel
    {
      get
      {
        return _defaultLabel;
      }
      set
      {
        _defaultLabel = value;
      }
    }
    [DataMember]
    public string LabelResource
    {
      get
      {
        return _labelResource;
      }
      set
      {
        _labelResource = value;
      }
    }
    /// <summary>
    /// Resolved once on first read, from the resource key with DefaultLabel as the fallback, then
    /// cached. Later changes to LabelResource or DefaultLabel do not alter an already resolved
    /// label.
    /// </summary>
    [XmlIgnore()]
    public string Label
    {
      get
      {
        if (_label == null)
          _label = ResMgr.GetString(_labelResource, _defaultLabel) ?? string.Empty;
        return _label;
      }
    }
    [DataMember]
    public string Id
    {
      get
      {
        return _id;
      }
      set
      {
        _id = value;
      }
    }
    [DataMember]
    public string Sql
    {
      get
      {
        return _sql;
      }
      set
      {
        _sql = value;
      }
    }
    [DataMember]
    public List<NamedSqlString> SqlStrings
    {
      get
      {
        return _sqlStrings;
      }
      // A null assignment is replaced by an empty list, so the field is non-null after any set.
      set
      {
        if (value == null)
          _sqlStrings = new List<NamedSqlString>();
        else
          _sqlStrings = value;
      }
    }
    /// <summary>
    /// Picks the Sql of the first entry, in list order, whose SqlSyntax equals the requested one or
    /// is empty and whose Sql is not empty; otherwise it falls back to the Sql property. Order
    /// matters: with entries {"", "A"} then {"S", "B"}, asking for "S" returns "A" because the
    /// syntax-neutral entry comes first. With no usable entry the result is Sql, which may be null.
    /// </summary>
    public string GetResolvedSql(string sqlSyntax)
    {
      string result = null;
      if (_sqlStrings != null)
      {
        var loopTo = _sqlStrings.Count - 1;
        for (int i = 0; i <= loopTo; i++)
        {
          if (_sqlStrings[i].SqlSyntax == sqlSyntax || string.IsNullOrEmpty(_sqlStrings[i].SqlSyntax))
          {
            if (!string.IsNullOrEmpty(_sqlStrings[i].Sql))
            {
              result = _sqlStrings[i].Sql;
              break;
            }
          }
        }
      }

      if (string.IsNullOrEmpty(result))
        result = _sql;
      return result;
    }
    [DataMember]
    public List<GraphDefinition> GraphDefs
    {
      get
      {
        return _graphDefs;
      }
      set
      {
        _graphDefs = value;
      }
    }
    [DataMember]
    public GraphDefinition GraphDef
    {
      get
      {
        return _graphDef;
      }
      set
      {
        _graphDef = value;
      }
    }
    [DataMember]
    public List<Velroren.AvocetVM.ItemCore.JoinDefs.TransactionJoinDefBase> JoinDefs
    {
      get
      {
        return _joinDefs;
      }
      set
      {
        _joinDefs = value;
      }
    }
    [DataMember]
    public List<Velroren.AvocetVM.UI.ControlMap> ControlMaps
    {
      get
      {
        return _controlMaps;
      }
      set
      {
        _controlMaps = value;
      }
    }
    [DataMember]
    public TransactionDataGridDefType DefType
    {
      get
      {
        return _defType;
      }
      set
      {
        _defType = value;
      }
    }
    [DataMember()]
    public Velroren.AvocetVM.ItemCore.ContextMenuDef ContextMenu
    {
      get
      {
        return _contextMenu;
      }
      set
      {
        _contextMenu = value;
      }
    }
    private string _changeInterval;
    private string _defaultLabel;
    private string _labelResource;
    private string _label;
    private string _id;
    private string _sql;
    private List<NamedSqlString> _sqlStrings;
    private List<GraphDefinition> _graphDefs;
    private GraphDefinition _graphDef;
    private List<Velroren.AvocetVM.ItemCore.JoinDefs.TransactionJoinDefBase> _joinDefs;
    private List<Velroren.AvocetVM.UI.ControlMap> _controlMaps;
    private TransactionDataGridDefType _defType;
    private ContextMenuDef _contextMenu;
    public TransactionDataGridDef()
    {
      _sqlStrings = new List<NamedSqlString>();
      _graphDefs = new List<GraphDefinition>();
    }

    /// <summary>
    /// Reads the Id and DefType attributes, the trimmed Sql element, the NamedSqlString entries,
    /// GraphDefinition children, JoinDefs children and ControlMap entries, plus the ContextMenu
    /// element.
    /// </summary>
    public TransactionDataGridDef(System.Xml.Linq.XElement node, UI.UiContext uiContext)
    {
      _id = node.SafeAttr("Id", "");
      // This constructor does not run the parameterless one, so the graph list starts null and is
      // created here.
      _graphDefs = _graphDefs ?? new List<GraphDefinition>();
      var sqlNode = node.XPathSelectElement("Sql");
      if (sqlNode != null)
      {
        _sql = sqlNode.Value.Trim();
      }
      else
      {
        _sql = null;
      }

      _sqlStrings = new List<NamedSqlString>();
      var sqlStringsNode = node.XPathSelectElement("SqlStrings");
      if (sqlStringsNode != null)
      {
        foreach (var sqlStringNode in sqlStringsNode.XPathSelectElements("NamedSqlString"))
        {
          // Entries that deserialize to null are skipped.
          var nsql = sqlStringNode.Deserialize<NamedSqlString>();
          if (nsql != null)
          {
            _sqlStrings.Add(nsql);
          }
        }
      }

      _defType = MiscUtils.GetEnumValue<TransactionDataGridDefType>(node.SafeAttr("DefType", "")).Value;
      _defaultLabel = node.SafeAttr("DefaultLabel");
      _labelResource = node.SafeAttr("LabelResource", null);
      _changeInterval = node.SafeAttr("ChangeInterval", null);
      {
        var withBlock = node.XPathSelectElements("GraphDefinition");
        foreach (var item in withBlock)
          _graphDefs.Add(item.Deserialize<GraphDefinition>());
        // The first graph definition also serves as the single GraphDef; with none, GraphDef stays
        // null.
        if (_graphDefs.Count > 0)
        {
          _graphDef = _graphDefs.FirstOrDefault();
        }
      }
      _joinDefs = new List<Velroren.AvocetVM.ItemCore.JoinDefs.TransactionJoinDefBase>();
      // Every child element of JoinDefs is converted by JoinDefUtils, whatever its element name.
      foreach (var joinNode in node.XPathSelectElements("JoinDefs/*"))
        _joinDefs.Add(Velroren.AvocetVM.ItemCore.JoinDefs.JoinDefUtils.ToJoinDef(joinNode));

      _controlMaps = new List<Velroren.AvocetVM.UI.ControlMap>();
      // Control maps are built with the Code source, index 0 and the caller's UI context.
      foreach (var controlMap in node.XPathSelectElements("ControlMaps/ControlMap"))
        _controlMaps.Add(new Velroren.AvocetVM.UI.ControlMap(Velroren.AvocetVM.UI.ControlMapSource.Code, controlMap, 0, uiContext));
      _contextMenu = node.Element("ContextMenu").Deserialize<Velroren.AvocetVM.ItemCore.ContextMenuDef>();
    }

    /// <summary>
    /// A definition is valid when the source named by DefType exists. JoinDef needs at least one
    /// join definition, and Sql needs non-empty resolved SQL for the given syntax. Unknown and any
    /// other value are invalid.
    /// </summary>
    public bool IsValid(string sqlSyntax)
    {
      bool result = true;
      switch (_defType)
      {
      case TransactionDataGridDefType.JoinDef:
        if (_joinDefs.Count == 0)
          result = false;
        break;
      case TransactionDataGridDefType.Sql:
        if (string.IsNullOrEmpty(GetResolvedSql(sqlSyntax)))
          result = false;
        break;

      case TransactionDataGridDefType.Unknown:
      default:
        result = false;
        break;
      }

      return result;
    }
  }

  /// <summary>
  /// The dictionary is replaced wholesale by Load and read under _lock in GetDef.
  /// </summary>
  public class TransactionDataGridDefCache
  {
    private static Dictionary<string, TransactionDataGridDef> _lookup = new Dictionary<string, TransactionDataGridDef>();
    private readonly static System.Threading.ReaderWriterLockSlim _lock = new System.Threading.ReaderWriterLockSlim();
    private const string _configFile = "transactionDataGridConfig";
    public static void Clear()
    {
      using (var l = new Velroren.AvocetVM.Threading.WriterLock(_lock))
        _lookup.Clear();
    }

    /// <summary>
    /// Looks the id up under a reader lock. On a miss it reloads all definitions and looks again,
    /// then throws VmLogicalException naming the id if it is still absent. Because Load does
    /// nothing off the server tier, a miss there always ends in that exception.
    /// </summary>
    public static TransactionDataGridDef GetDef(string id, UI.UiContext uiContext)
    {
      TransactionDataGridDef def = null;
      try
      {
        using (var l = new Threading.ReaderLock(_lock))
          _lookup.TryGetValue(id, out def);
        if (def == null)
        {
          Load(uiContext);
          using (var l = new Threading.ReaderLock(_lock))
            _lookup.TryGetValue(id, out def);

          if (def == null)
          {
            throw new VmLogicalException(ResMgr.GetStringFormat("TransactionDataGridDefCache.NotFound", "Report Definition {0}", id));
          }
        }
      }
      catch (Exception)
      {
        throw;
      }

      return def;
    }

    /// <summary>
    /// Loads when the cache is empty, then returns each cached definition through GetDef, in
    /// dictionary key order.
    /// </summary>
    public static TransactionDataGridDef[] GetDefs(UI.UiContext uiContext)
    {
      var defs = new List<TransactionDataGridDef>();
      if (_lookup.Count == 0)
      {
        Load(uiContext);
      }

      foreach (var id in _lookup.Keys)
        defs.Add(GetDef(id, uiContext));
      return defs.ToArray();
    }

    /// <summary>
    /// Returns the cache's own dictionary instance, loading it first with the Xaml UI context when
    /// it is empty.
    /// </summary>
    public static Dictionary<string, TransactionDataGridDef> GetDefs()
    {
      if (_lookup.Count == 0)
      {
        Load(Velroren.AvocetVM.UI.UiContext.Xaml);
      }

      return _lookup;
    }

    /// <summary>
    /// Parses every TransactionDataGridDef element at any depth in every config file of the group.
    /// A later definition with the same Id replaces an earlier one.
    /// </summary>
    private static void Load(UI.UiContext uiContext)
    {
      if (FactoryContext.Tier == TierEnum.Server)
      {
        using (var l = new Velroren.AvocetVM.Threading.WriterLock(_lock))
        {
          // A fresh dictionary replaces the old one, so definitions no longer present in config
          // disappear after a reload.
          _lookup = new Dictionary<string, TransactionDataGridDef>();
          var configFiles = ConfigCache.GetConfigFileDocGroup(DataConfig.AppId, _configFile);
          if (configFiles is object && configFiles.Count > 0)
          {
            var numConfigFiles = configFiles.Count - 1;
            for (int i = 0; i <= numConfigFiles; i++)
            {
              var file = configFiles[i];
              foreach (var graphDefConfig in file.Value.Root.XPathSelectElements("//TransactionDataGridDef"))
              {
                var gd = new TransactionDataGridDef(graphDefConfig, uiContext);
                _lookup[gd.Id] = gd;
              }
            }
          }
        }
      }
    }
  }
}
