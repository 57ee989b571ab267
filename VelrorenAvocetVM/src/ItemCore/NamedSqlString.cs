/*
 * Wraps a named SQL query, an optional alternate syntax and a list of role names, and builds named
 * parameter dictionaries for substituting values into queries. Three static helpers each add one
 * group of entries to a dictionary: date boundaries, filter entry values, and culture, time and
 * user. They return the dictionary, so calls can be chained on one dictionary.
 * GetDatasetFromDictEntries turns per-query results into one DataSet. ReadXml expects child
 * elements in the order that WriteXml writes them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Security;

namespace Velroren.AvocetVM.ItemCore
{
  /// <summary>
  /// Wrapper for SQL query with the ability to make the query fully substituted using standard and arbitrary values
  /// </summary>
  [Serializable]
  public class NamedSqlString : NotifyAndErrorsBase, IXmlSerializable, ICloneable
  {
    /// <summary>
    /// the descriptive name of the SQL string
    /// </summary>
    string name = null;

    /// <summary>
    /// the syntax to use when executing the query against a source outside of hte standard database
    /// </summary>
    string sqlSyntax = null;

    /// <summary>
    /// the actual syntax/query
    /// </summary>
    string sql = null;

    List<String> roles = null;

    public NamedSqlString() { }

    public NamedSqlString(string name, string sql)
    {
      this.name = name;
      this.sql = sql;
    }


    public NamedSqlString(string name, string sql, string sqlSyntax)
    {
      this.name = name;
      this.sql = sql;
      this.sqlSyntax = sqlSyntax;
    }

    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        SetValue(ref name, value, "Name");
      }
    }

    public string SqlSyntax
    {
      get
      {
        return sqlSyntax;
      }
      set
      {
        SetValue(ref sqlSyntax, value, "SqlSyntax");
      }
    }

    public string Sql
    {
      get
      {
        return sql;
      }
      set
      {
        SetValue(ref sql, value, "Sql");
      }
    }

    public List<String> Roles
    {
      get { return roles; }
      // Unlike Name, SqlSyntax and Sql, Roles is assigned directly and does not go through
      // SetValue.
      set { roles = value; }
    }

    /// <summary>
    /// Writes fixed keys through the indexer, so values already stored under these keys are
    /// replaced. NEXT_DAY_DATE keeps asOfDate's time of day: an as-of time of 10:00 gives 10:00 on
    /// the next day.
    /// </summary>
    public static SerializableDictionary<string, object> AppendDateInfoParameters(DateTime asOfDate, SerializableDictionary<string, object> parameters)
    {
      if (parameters == null)
      {
        parameters = new SerializableDictionary<string, object>();
      }
      // add in the date parameters
      parameters["NEXT_DAY_DATE"] = asOfDate.AddDays(1);
      // AddDays(-1) on a date at DateTime.MinValue would throw ArgumentOutOfRangeException, so in
      // that case the start date itself is used as the previous day.
      if (asOfDate.Date == DateTime.MinValue)
      {
        parameters["PREV_DAY_DATE"] = asOfDate.Date;
      }
      else
      {
        parameters["PREV_DAY_DATE"] = asOfDate.AddDays(-1);
      }

      parameters["START_OF_YEAR_DATE"] = DateUtils.BeginningOfYear(asOfDate);
      parameters["END_OF_YEAR_DATE"] = DateUtils.EndOfYear(asOfDate);
      parameters["NEXT_YEAR_DATE"] = DateUtils.NextInterval(asOfDate, "YEAR");
      parameters["START_OF_WEEK_DATE"] = DateUtils.BeginningOfWeek(asOfDate);
      parameters["END_OF_WEEK_DATE"] = DateUtils.EndOfWeek(asOfDate);
      parameters["NEXT_WEEK_DATE"] = DateUtils.NextInterval(asOfDate, "WEEK");
      parameters["START_OF_MONTH_DATE"] = DateUtils.BeginningOfMonth(asOfDate);
      parameters["END_OF_MONTH_DATE"] = DateUtils.EndOfMonth(asOfDate);
      parameters["NEXT_MONTH_DATE"] = DateUtils.NextInterval(asOfDate, "MONTH");

      // convenient constants
      parameters["DAYS_IN_YEAR"] = DateUtils.DaysInYear(asOfDate);
      parameters["DAYS_IN_MONTH"] = DateUtils.DaysInMonth(asOfDate);

      return parameters;
    }

    public static SerializableDictionary<string, object> AppendFilterEntryParameters(List<FilterEntry> fea, SerializableDictionary<string, object> parameters)
    {
      // With a null list nothing is added, and the dictionary comes back as given, even if it is
      // null.
      if (fea != null)
      {
        if (parameters == null)
        {
          parameters = new SerializableDictionary<string, object>();
        }
        foreach (FilterEntry fe in fea)
        {
          // The key joins item type and column with a dot. For example, item type WELL and column
          // NAME give WELL.NAME. A later entry with the same pair overwrites an earlier one.
          parameters[fe.ItemType + "." + fe.Column] = fe.Value;
        }
      }
      return parameters;
    }

    public static SerializableDictionary<string, object> AppendStandardFilterEntryParameters(SerializableDictionary<string, object> parameters)
    {
      if (parameters == null)
      {
        parameters = new SerializableDictionary<string, object>();
      }

      // then add in the standard ones, first the individually callable ones
      if (ThreadUtils.CurrentCulture != null)
      {
        // CULTURE is set only when a current culture exists. Otherwise any CULTURE value already
        // in the dictionary is left as it was.
        parameters["CULTURE"] = ThreadUtils.CurrentCulture.Name;
      }
      parameters["NOW_DATETIME"] = DateTime.Now;

      // The as cast yields null when the thread identity is missing or of another type, and then
      // neither user key is added.
      Identity identity = ThreadUtils.Identity as Identity;
      if (identity != null)
      {
        parameters["CURRENT_USER_NAME"] = identity.Name;
        parameters["CURRENT_USER_ITEM_ID"] = identity.UserItemId;
      }

      return parameters;
    }

    /// <summary>
    /// Pairs each result with the query at the same index, so sqlStrings needs at least as many
    /// entries as results. Two queries with the same Name make Tables.Add throw
    /// DuplicateNameException.
    /// </summary>
    public static DataSet GetDatasetFromDictEntries(List<NameValuePair> results, List<NamedSqlString> sqlStrings)
    {
      DataSet dataSetResult = new DataSet();
      DataTable newTable = null;
      for (int i = 0; i < results.Count; i++)
      {
        newTable = DataSetUtils.LoadDataTableFromResults(results[i].Value);
        newTable.TableName = sqlStrings[i].Name;
        // have to add a copy, or else the datatable will be removed from its existing DataSet
        dataSetResult.Tables.Add(newTable.Copy());
      }

      // Marks every row as unchanged, so the returned DataSet shows no pending edits.
      dataSetResult.AcceptChanges();
      return dataSetResult;
    }

    public XmlSchema GetSchema()
    {
      return null;
    }

    /// <summary>
    /// Reads only when positioned on a NamedSqlString element. Name, SqlSyntax, Sql and Roles are
    /// each optional, but they must come in that order, because each is read only if it is the
    /// current element.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
      if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "NamedSqlString")
      {
        if (reader.ReadToDescendant("Name"))
        {
          name = reader.ReadElementContentAsString();
        }
        if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "SqlSyntax")
        {
          sqlSyntax = reader.ReadElementContentAsString();
        }
        if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Sql")
        {
          sql = reader.ReadElementContentAsString();
        }
        // Roles is reset even when no Roles element follows, so after reading it is never null,
        // while WriteXml leaves Roles out when it is null.
        roles = new List<string>();
        if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Roles")
        {
          // The first Role is reached by stepping into Roles. The loop reads any sibling Role
          // elements, and the Read after it consumes the Roles end tag.
          if (reader.ReadToDescendant("Role"))
          {
            String role = reader.ReadElementContentAsString();
            roles.Add(role);
          }
          while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Role")
          {
            String role = reader.ReadElementContentAsString();
            roles.Add(role);
          }
          reader.Read();
        }
        // Moves past the NamedSqlString end tag, so the reader is left after this object as
        // IXmlSerializable requires.
        reader.MoveToContent();
        reader.Read();
      }
    }

    /// <summary>
    /// Writes only the child elements, because the serializer that calls this method writes the
    /// enclosing element.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
      writer.WriteStartElement("Name");
      writer.WriteValue(name);
      writer.WriteEndElement();
      writer.WriteStartElement("SqlSyntax");
      writer.WriteValue(sqlSyntax);
      writer.WriteEndElement();
      writer.WriteStartElement("Sql");
      // CDATA keeps characters such as < and & in the query as they are, not escaped.
      writer.WriteCData(sql);
      writer.WriteEndElement();
      if (Roles != null)
      {
        writer.WriteStartElement("Roles");
        foreach (string role in Roles)
        {
          writer.WriteStartElement("Role");
          writer.WriteValue(role);
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }
    }

    public object Clone()
    {
      NamedSqlString newObj = new NamedSqlString();
      newObj.name = this.name;
      newObj.sql = this.sql;
      newObj.sqlSyntax = this.sqlSyntax;
      if (roles != null)
      {
        List<string> newRoles = new List<string>();
        foreach (string role in roles)
        {
          newRoles.Add(role);
        }
        newObj.roles = newRoles;
      }
      return newObj;
    }

  }
}
