using System;
#if !IPAD && !__IOS__ && !MACOS && !IOS
using System.Collections.Generic;
using Wintellect.PowerCollections;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.Navigation;
using System.Xml.Linq;
using Velroren.AvocetVM.Utilities.JSON;

namespace Velroren.AvocetVM.Utilities
{
	public static class DataSetUtils
    {
        private const string _CustomContainerElementName = "_Custom_SchemaPlusDiffGram";
        private const string _SchemaElementName = "_Schema";
        private const string _DiffGramElementName = "_DiffGram";

        #region Miscellaneous

        public static string DefaultTransactionTableName
        {
            get { return "TransactionExGet"; }
        }

        public static void ClearColumnExtendedProperty(DataTable table, object key)
        {
            foreach (DataColumn col in table.Columns)
            {
                if (col.ExtendedProperties.ContainsKey(key))
                {
                    col.ExtendedProperties.Remove(key);
                }
            }
        }

        public static DataSet SetColumnsToAttrs(DataSet ds)
        {
            int t;
            int c;
            int col;
            t = 0;
            while (t < ds.Tables.Count)
            {
                ds.Tables[t].TableName = "row" + t.ToString();
                c = ds.Tables[t].Columns.Count;
                col = 0;
                while (col < c)
                {
                    ds.Tables[t].Columns[col].ColumnMapping = MappingType.Attribute;
                    col = col + 1;
                }
                t = t + 1;
            }
            return ds;
        }

        public static DataSet SetColumnsToAttrs2(DataSet ds)
        {
            int t;
            int c;
            int col;
            t = 0;
            while (t < ds.Tables.Count)
            {
                c = ds.Tables[t].Columns.Count;
                col = 0;
                while (col < c)
                {
                    ds.Tables[t].Columns[col].ColumnMapping = MappingType.Attribute;
                    col = col + 1;
                }
                t = t + 1;
            }
            return ds;
        }

        public static DataTable SetColumnsToAttrs(DataTable dt)
        {
            int col;
            col = 0;
            while (col < dt.Columns.Count)
            {
                dt.Columns[col].ColumnMapping = MappingType.Attribute;
                col = col + 1;
            }
            return dt;
        }

        public static XElement GetXml(DataTable table)
        {
            DataSet tempDs = new DataSet();
            tempDs.Tables.Add(table);
            XElement xml = _GetWireDataSet(tempDs) as XElement;
            if (xml == null)
            {
                // The desktop data engine and the regular serialization pass the DataSet itself on
                // the wire, so its XML is written here.
                XDocument docXml = new XDocument();
                using (System.Xml.XmlWriter writer = docXml.CreateWriter())
                {
                    tempDs.WriteXml(writer, XmlWriteMode.WriteSchema);
                }
                xml = docXml.Root;
            }
            return xml;
        }

        public static DataSet LowerColumnNames(DataSet ds)
        {
            foreach (DataTable table in ds.Tables)
            {
                foreach (DataColumn col in table.Columns)
                {
                    col.ColumnName = col.ColumnName.ToLower();
                }
            }
            return ds;
        }

        public static DataSet AddColumn(DataSet ds, string colName, string sValue)
        {
            foreach (DataTable t in ds.Tables)
            {
                _AddColumn(t, colName, typeof(string), sValue);
            }
            return ds;
        }

        public static DataTable AddColumn(DataTable dt, string colName, Type colType, object defaultValue)
        {
            return _AddColumn(dt, colName, colType, defaultValue) as DataTable;
        }

        private static DataTable _AddColumn(DataTable dt, string colName, Type colType, object defaultValue)
        {
            DataColumn col = new DataColumn(colName, colType);
            if (defaultValue != null)
            {
                col.DefaultValue = defaultValue;
            }
            dt.Columns.Add(col);
            return dt;
        }

        public static void CopyValues(DataRow sourceRow, DataRow targetRow, bool overwriteExisting)
        {
            _CopyValues(sourceRow, targetRow, overwriteExisting, null, "");
        }

        public static void CopyValues(DataRow source, DataRow target, bool overwriteExisting, Set<string> excludeColumnNames)
        {
            _CopyValues(source, target, overwriteExisting, excludeColumnNames, "");
        }

        public static void CopyValues(DataRow source, DataRow target, bool overwriteExisting, Set<string> excludeColumnNames, string trxNamePrefix)
        {
            _CopyValues(source, target, overwriteExisting, excludeColumnNames, trxNamePrefix);
        }

        private static void _CopyValues(DataRow source, DataRow target, bool overwriteExisting, Set<string> excludeColumnNames, string trxNamePrefix)
        {
            if (source != null && target != null)
            {
                int colCount;
                int i;
                colCount = source.Table.Columns.Count;
                i = 0;
                while (i < colCount)
                {
                    if (excludeColumnNames == null || !excludeColumnNames.Contains(trxNamePrefix + source.Table.Columns[i].ColumnName))
                    {
                        if (overwriteExisting || target.IsNull(i))
                        {
                            target[i] = source[i];
                        }
                    }
                    i = i + 1;
                }
            }
        }

        /// <summary>
        /// Copies values from source to target by mappings defined by ordinalMaps.
        /// </summary>
        /// <param name="source">Source row.</param>
        /// <param name="target">Target row.</param>
        /// <param name="overwriteExisting">If true, will copy values to target even if there is a value in the target.</param>
        /// <param name="ordinalMaps">Collection of source to target ordinal maps.</param>
        public static void CopyValues(DataRow source, DataRow target, bool overwriteExisting, ICollection<Pair<int, int>> ordinalMaps)
        {
            if (source != null && target != null)
            {
                foreach (Pair<int,int> p in ordinalMaps)
                {
                    if (overwriteExisting || target.IsNull(p.Second))
                    {
                        target[p.Second] = source[p.First];
                    }
                }
            }
        }

        public static DataColumn CopyExtendedProperties(DataColumn source, DataColumn target)
        {
            foreach (object key in source.ExtendedProperties.Keys)
            {
                target.ExtendedProperties[key] = source.ExtendedProperties[key];
            }
            return target;
        }

        public static DataColumn DataColumnClone(this DataColumn source)
        {
            DataColumn target = new DataColumn(source.ColumnName, source.DataType);
            target.AllowDBNull = source.AllowDBNull;
            target.Caption = source.Caption;
            target.DefaultValue = source.DefaultValue;
            target.DefaultValue = source.DefaultValue;
            target.ReadOnly = source.ReadOnly;
            foreach (object key in source.ExtendedProperties.Keys)
            {
                target.ExtendedProperties[key] = source.ExtendedProperties[key];
            }
            return target;
        }

        public static void HideStandardColumns(DataTable table)
        {
            string[] cols = new string[] { "ITEM_ID", "ITEM_TYPE", "START_DATETIME", "END_DATETIME" };
            foreach (string col in cols)
            {
                if (table.Columns.Contains(col))
                {
                    table.Columns[col].ExtendedProperties["visible"] = bool.FalseString;
                }
            }
        }

        public static void MarkAllColumnsReadOnly(DataSet ds)
        {
            foreach (DataTable t in ds.Tables)
            {
                MarkAllColumnsReadOnly(t);
            }
        }

        public static void MarkAllColumnsReadOnly(DataTable dt)
        {
            foreach (DataColumn c in dt.Columns)
            {
                c.ReadOnly = true;
            }
        }

        public static DataSet LoadDataSetFromXml(XElement xml)
        {
            DataSet ds = null;
            ds = new DataSet();
            using (System.Xml.XmlReader reader = xml.CreateReader())
            {
                ds.ReadXml(reader, XmlReadMode.ReadSchema);
            }
            return ds;
        }

        public static DataSet LoadDataSetFromResults(object data)
        {
            DataSet ds = null;
            if (data != null)
            {
                if (data is XElement)
                {
                    XElement e = data as XElement;
                    if (e.Name == _CustomContainerElementName)
                    {
                        ds = LoadDataSetDiffGramFromXml(e);
                    }
                    else
                    {
                        ds = LoadDataSetFromXml(e);
                    }                    
                }
                else if (data is DataTable)
                {
                    DataTable dt = data as DataTable;
                    dt.RemoveFromDataSet();
                    DataSet newDs = new DataSet();
                    newDs.Tables.Add(dt);
                    ds = newDs;
                }
                else if (data is DataSet)
                {
                    ds = data as DataSet;
                }
                else if (data is System.Collections.Generic.List<object>)
                {
                    DataSet dataset = new DataSet();
                    foreach (object o in (data as System.Collections.Generic.List<object>))
                    {
                        DataTable dt = LoadDataTableFromResults(o);
                        dt.RemoveFromDataSet();
                        dataset.Tables.Add(dt);
                    }
                    ds = dataset;
                }
                else if (data is string)
                {
                    throw new AppLogicException("No more string xml DataSet - please use XElement.");
                }
                else
                {
                    throw new UnhandledCaseException(string.Format("Unexpected type for DataSet: {0}", data.GetType()));
                }
            }
            return ds;
        }

        public static DataTable LoadDataTableFromXml(XElement xml)
        {
            DataTable dt = null;
            if (xml != null)
            {
                DataSet ds = null;
                ds = new DataSet();
                using (System.Xml.XmlReader reader = xml.CreateReader())
                {
                    ds.ReadXml(reader, XmlReadMode.ReadSchema);
                }

                if (ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }
            }
            return dt;
        }

        public static DataTable LoadDataTableFromResults(object data)
        {
            DataTable dt = null;
            if (data != null)
            {
                if (data is DataTable)
                {
                    dt = data as DataTable;
                }
                else if (data is XElement)
                {
                    XElement e = data as XElement;
                    if (e.Name == _CustomContainerElementName)
                    {
                        dt = LoadDataTableDiffGramFromXml(e);
                    }
                    else
                    {
                        dt = LoadDataTableFromXml(e);
                    }
                }
                else if (data is DataSet)
                {
                    return (data as DataSet).Tables[0];
                }
                else if (data is string)
                {
                    return LoadDataTableFromResults(XElement.Parse(data as string));
                }
                else
                {
                    throw new UnhandledCaseException(data.GetType());
                }
            }
            return dt;
        }

        public static bool HasChanges(DataTable dt)
        {
            return HasChanges(dt, (DataRowState.Added | DataRowState.Deleted| DataRowState.Modified));
        }

        private static bool HasChanges(DataTable dt, DataRowState rowStates)
        {
            DataTable changes = dt.GetChanges(rowStates);
            if ((changes != null) && changes.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        public static bool IsEditRow(this DataRow row)
        {
            return ((row.RowState == DataRowState.Added) || (row.RowState == DataRowState.Modified));
        }

        public static void ClearErrors(DataTable table)
        {
            if (table != null)
            {
                foreach (DataRow r in table.Rows)
                {
                    if (_IsCurrentRow(r))
                    {
                        r.ClearErrors();
                    }
                }
            }
        }

        public static bool IsCurrentRow(this DataRow row)
        {
            return _IsCurrentRow(row);
        }

        private static bool _IsCurrentRow(DataRow row)
        {
            switch (row.RowState)
            {
                case DataRowState.Added:
                case DataRowState.Modified:
                case DataRowState.Unchanged:
                    return true;

                default:
                    return false;
            }
        }

        public static void DeleteUnchanged(DataTable dt)
        {
            foreach (DataRow r in dt.Rows)
            {
                if (r.RowState == DataRowState.Unchanged)
                {
                    r.Delete();
                }
            }
        }

		public static object GetDiffGram(DataSet data)
		{
			object dataAsObject = null;
			if (data != null)
			{
				if (DataConfig.ClientType == ClientTypeEnum.WinFormsDataEngine)
				{
					dataAsObject = data.GetChanges();
				}
				else
				{
                    data = SetColumnsToAttrs2(data);
                    XElement diffGram = new XElement(_CustomContainerElementName);
                    using (System.Xml.XmlWriter writer = diffGram.CreateWriter())
                    {
                        writer.WriteStartElement(_SchemaElementName);
                        data.WriteXmlSchema(writer);
                        writer.WriteEndElement();

                        writer.WriteStartElement(_DiffGramElementName);
                        data.WriteXml(writer, XmlWriteMode.DiffGram);
                        writer.WriteEndElement();
                    }
                    
                    dataAsObject = diffGram;
				}
			}
			return dataAsObject;
		}

        public static DataTable LoadDataTableDiffGram(object data)
        {
            DataTable dataAsTable = null;
            if (data != null)
            {
                if (data is String)
                {
                    throw new ArgumentException("String DiffGrams are no longer handled.  Use XElement instead.");
                }
                else if (data is XElement)
                {
                    dataAsTable = LoadDataTableDiffGramFromXml(data as XElement);
                }
                else if (data is DataTable)
                {
                    dataAsTable = (DataTable)data;
                }
                else
                {
                    throw new UnhandledCaseException(data.GetType());
                }
            }
            return dataAsTable;
        }

        public static object GetDataTableDiffGram(DataTable dt, bool checkDataError=false)
        {
            SetDateTimeModeToUnspecified(dt);
            object dataAsObject = null;
            if (dt == null)
            {
                dataAsObject = null;
            }
            else if (DataConfig.ClientType == ClientTypeEnum.WinFormsDataEngine)
            {
                dataAsObject = dt.GetChanges();
                if (checkDataError)
                {
                    DataTable diffTable = dataAsObject as DataTable;
                    if (diffTable != null)
                    {
                        foreach (DataRow dr in diffTable.GetErrors())
                        {
                            diffTable.Rows.Remove(dr);
                        }
                    }
                }
            }
            else
            {
                DataSet dataset = null;

                DataTable diffTable = dt.GetChanges(); // This returns a table that is not in a dataset
                if ((diffTable != null) && checkDataError)
                {
                    foreach (DataRow dr in diffTable.GetErrors())
                    {
                        if (dr.RowError.Equals(Velroren.AvocetVM.Validation.ValidationLevel.Error.ToString()))
                        {
                            diffTable.Rows.Remove(dr);
                        }
                    }
                }

                if (diffTable.DataSet == null)
                {
                    dataset = new DataSet();
                    dataset.Tables.Add(diffTable);
                }
                else
                {
                    dataset = diffTable.DataSet;
                }

                dataset = SetColumnsToAttrs2(dataset);

                {
                    XElement diffGram = new XElement(_CustomContainerElementName);
                    using (System.Xml.XmlWriter writer = diffGram.CreateWriter())
                    {
                        writer.WriteStartElement(_SchemaElementName);
                        dataset.WriteXmlSchema(writer);
                        writer.WriteEndElement();

                        writer.WriteStartElement(_DiffGramElementName);
                        dataset.WriteXml(writer, XmlWriteMode.DiffGram);
                        writer.WriteEndElement();
                    }

                    XUtils.ReplaceSchemaTypePrefixes(diffGram.Element(_SchemaElementName), ":", "xs:");

                    dataAsObject = diffGram;
                }
            }
            return dataAsObject;
        }

        public static DataTable LoadDataTableDiffGramFromXml(XElement element)
        {
            XContainer x = XElement.Parse(element.ToString().Replace(" xmlns=\"\"", ""));
            DataTable table = null;
            DataSet newDataSet = new DataSet();
            IList<string> schemaValidatonErrors = new List<string>();

            XElement schema = x.Element(_SchemaElementName).FirstElement();
            XElement dataGram = x.Element(_DiffGramElementName).FirstElement();

            using (System.Xml.XmlReader reader = schema.CreateReader())
            {
                newDataSet.ReadXmlSchema(reader);
            }

            System.Xml.XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = System.Xml.ValidationType.Schema;
            using (System.Xml.XmlReader reader = schema.CreateReader())
            {
                settings.Schemas.Add(System.Xml.Schema.XmlSchema.Read(reader, null));
            }
            settings.ValidationEventHandler += (sender, arg) =>
            {
                schemaValidatonErrors.Add(arg.Message);
            };

            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(dataGram.CreateReader(), settings))
            {

                try
                {
                    newDataSet.ReadXml(reader, XmlReadMode.DiffGram);
                }
                catch (Exception e)
                {
                    e.Data.Add("Schema Validation Issues", schemaValidatonErrors);
                    throw e;
                }
            }

            if (newDataSet != null && newDataSet.Tables.Count > 0)
            {
                table = newDataSet.Tables[0];
            }
            return table;
        }

        private static DataSet LoadDataSetDiffGramFromXml(XElement element)
        {
            throw new NotImplementedException("No implementation for loading DiffGrams in SL.");
        }

        public static object GetWireDataSet(DataTable table)
        {
            SetDateTimeModeToUnspecified(table);
            object dataAsObject = table;
            if (DataConfig.ClientType != ClientTypeEnum.WinFormsDataEngine)
            {
                DataSet ds = new DataSet();
                ds.Tables.Add(table);
                dataAsObject = _GetWireDataSet(ds);
            }
            return dataAsObject;
        }

		public static object GetWireDataSet(DataSet ds)
		{
			return _GetWireDataSet(ds);
		}

        public static object GetWireDataSet(DataTable table, ClientTypeEnum clientType)
        {
            SetDateTimeModeToUnspecified(table);
            return table;
        }

		private static object _GetWireDataSet(DataSet ds)
		{
            SetDateTimeModeToUnspecified(ds);
            object dataAsObject = ds;
			if (DataConfig.ClientType != ClientTypeEnum.WinFormsDataEngine)
			{
				ds = SetColumnsToAttrs2(ds);
				switch (DataConfig.SerializationType)
				{
					case SerializationTypeEnum.XML:
					case SerializationTypeEnum.XMLUncompressed:
						XDocument docXml = new XDocument();
						using (System.Xml.XmlWriter writer = docXml.CreateWriter())
						{
							ds.WriteXml(writer, XmlWriteMode.WriteSchema);
						}
						if (DataConfig.SerializationType == SerializationTypeEnum.XML)
						{
							XmlCompressedWriter.Compress(docXml.Root);
						}
						dataAsObject = docXml.Root;
						break;
					case SerializationTypeEnum.Json:
						Velroren.AvocetVM.Utilities.JSON.JSONUtils.GetJSON(ds);
						break;
				}
			}
			return dataAsObject;
		}

        public static object GetWireDataTables(DataSet ds)
        {
            List<object> res = new List<object>();
            List<DataTable> tblList = new List<DataTable>();
            foreach (DataTable tbl in ds.Tables)
            {
                tblList.Add(tbl);
            }
            foreach (DataTable tbl in tblList)
            {
                DataSet newDs = new DataSet();
                newDs.Tables.Add(tbl.Copy());
                res.Add(GetWireDataSet(newDs));
            }
            return res;
        }

        public static int[] GetOrdinals(DataTable table, IEnumerable<string> columnNames)
        {
            return _GetOrdinals(table, columnNames);
        }

        private static int[] _GetOrdinals(DataTable table, IEnumerable<string> columnNames)
        {
            return columnNames.Select(columnName => table.Columns[columnName].Ordinal).ToArray();
        }

        public static DataRow GetEffectiveRow(DataTable dt, DateTime dateTime, int colOrdinal)
        {
            DataRow row = null;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (((DateTime)dt.Rows[i][colOrdinal]) <= dateTime)
                {
                    row = dt.Rows[i];
                    break;
                }
            }
            if (row == null)
            {
                row = dt.Rows[0];
            }

            return row;
        }

        public static string GetValue(this DataRow row, int ordinal, string defaultValue)
        {
            string value = defaultValue;
            if (!row.IsNull(ordinal))
            {
                value = row[ordinal] as string;
                if (value == null)
                {
                    value = defaultValue;
                }
            }
            return value;
        }

		/// <summary>
		/// The value converted to T, or defaultValue for null and DBNull.
		/// </summary>
		public static T SafeColValue<T>(object value, T defaultValue)
		{
			return value == null || value == DBNull.Value ? defaultValue : (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		public static DateTime SafeColValue(object value, DateTime defaultValue)
		{
			DateTime retVal = defaultValue;
			if (value != DBNull.Value && value.GetType() == typeof(DateTime))
			{
				retVal = (DateTime)value;
			}
			return retVal;
		}

        public static double SafeColValue(object value, double defaultValue)
        {
            double retVal = defaultValue;
            if (value != DBNull.Value)
            {
                retVal = Convert.ToDouble(value);

            }
            return retVal;
        }

        public static int SafeColValue(object value, int defaultValue)
        {
            int retVal = defaultValue;
            if (value != DBNull.Value && value.GetType() == typeof(int))
            {
                retVal = (int)value;
            }
            return retVal;
        }

        public static decimal SafeColValue(object value, decimal defaultValue)
        {
            decimal retVal = defaultValue;
            if (value != DBNull.Value && value.GetType() == typeof(decimal))
            {
                retVal = (decimal)value;
            }
            return retVal;
        }

        public static string SafeColValue(object value, string defaultValue)
        {
            string retVal = defaultValue;
            if (value != DBNull.Value && value.GetType() == typeof(string))
            {
                retVal = (string)value;
            }
            return retVal;
        }

        public static Dictionary<string, List<TableRelation>> GetRelationLookup(DataSet ds, List<TableRelation> relations)
        {
            Dictionary<string, List<TableRelation>> dict = new Dictionary<string, List<TableRelation>>();
            foreach (TableRelation relation in relations)
            {
                if (ds.Tables[relation.ParentTable].Rows.Count >= 1 && ds.Tables[relation.ChildTable].Rows.Count >= 1)
                {
                    List<TableRelation> list;
                    if (!dict.TryGetValue(relation.Description, out list))
                    {
                        list = new List<TableRelation>();
                        dict[relation.Description] = list;
                    }
                    list.Add(relation);
                }
            }
            return dict;
        }

        public static void ApplyRelations(DataSet ds, List<TableRelation> relations, bool createConstraints = true)
        {
            Dictionary<string, List<TableRelation>> dict = GetRelationLookup(ds, relations);
            foreach (string name in dict.Keys)
            {
                List<TableRelation> relList = dict[name];
                TableRelation r = null;
                List<DataColumn> parentColList = new List<DataColumn>();
                List<DataColumn> childColList = new List<DataColumn>();
                foreach (TableRelation rel in relList)
                {
                    r = rel;
                    DataColumn parentCol = null;
                    DataColumn childCol = null;
                    try
                    {
                        parentCol = ds.Tables[rel.ParentTable].Columns[rel.ParentColumn];
                    }
                    catch (System.Exception e)
                    {
                        throw new Exception(
                            string.Format("Column not found for relation {0} : {1}.{2}", rel.Description, rel.ParentTable, rel.ParentColumn), e);
                    }
                    try
                    {
                        childCol = ds.Tables[rel.ChildTable].Columns[rel.ChildColumn];
                    }
                    catch (System.Exception e)
                    {
                        throw new Exception(
                            string.Format("Column not found for relation {0} : {1}.{2}", rel.Description, rel.ChildTable, rel.ChildColumn), e);
                    }
                    parentColList.Add(parentCol);
                    childColList.Add(childCol);
                }
                if (parentColList.Count > 0 && childColList.Count > 0 && parentColList.Count == childColList.Count)
                {
                    try
                    {
                        ds.Relations.Add(name, parentColList.ToArray(), childColList.ToArray(), createConstraints);
                    }
                    catch (System.Exception e)
                    {
                        if (parentColList.Count == 1 && childColList.Count == 1)
                        {
                            throw new Exception(
                            string.Format("Could not add relation {0} : {1}.{2}-{3}.{4}", r.Description, r.ParentTable, r.ParentColumn, r.ChildTable, r.ChildColumn), e);
                        }
                        else
                        {
                            StringBuilder parentColNames = new StringBuilder(parentColList[0].ColumnName);
                            StringBuilder childColNames = new StringBuilder(childColList[0].ColumnName);
                            for (int i = 1; i < parentColList.Count; ++i)
                            {
                                parentColNames.Append("," + parentColList[i].ColumnName);
                                childColNames.Append("," + childColList[i].ColumnName);
                            }
                            throw new Exception(
                            string.Format("Could not add relation {0} : {1}.({2})-{3}.({4})", r.Description, r.ParentTable, parentColNames, r.ChildTable, childColNames), e);
                        }
                    }
                }
                else
                {
                    throw new ConfigurationException("Error -- zero length column lists, or mismatching length");
                }
            }
        }
        public static object[,] GetObjectMatrix(DataTable dt)
		{
			object[,] matrix = new object[dt.Columns.Count, dt.Rows.Count];
            for (int r = 0; r < dt.Rows.Count; ++r)
            {
                for (int c = 0; c < dt.Columns.Count; ++c)
                {
                    matrix[c, r] = dt.Rows[r][c];
                }
            }
			return matrix;
		}

        public static Dictionary<string, object> GetRowDictionary(DataRow row)
        {
            DataColumnCollection cols = row.Table.Columns;
            Dictionary<string, object> dict = new Dictionary<string, object>(cols.Count);
            foreach (DataColumn col in cols)
            {
                dict[col.ColumnName] = row[col.Ordinal];
            }
            return dict;
        }

		public static DataRowVersion GetRowVersion(DataRow row)
		{
			if (row.RowState == DataRowState.Deleted)
			{
				return DataRowVersion.Original;
			}
			return DataRowVersion.Current;
		}

        public static void TrySetModified(DataRow row)
        {
            if (row.RowState == DataRowState.Unchanged)
            {
                row.SetModified();
            }
        }

        public static bool AreOrdinalsValid(params int[] ordinals)
        {
            bool valid = true;
            if (ordinals != null)
            {
                valid = (-1 == Array.IndexOf<Int32>(ordinals, -1));
            }
            return valid;
        }

        public static int GetReaderOrdinal(IDataRecord reader, string colName)
        {
            try
            {
                return reader.GetOrdinal(colName);
            }
            catch
            {
                return -1;
            }
        }

        public static DataRow GetFirstCurrentRow(IEnumerable<DataRow> rows)
        {
            DataRow row = null;
            if (rows != null)
            {
                foreach (DataRow r in rows)
                {
                    if (r != null && IsCurrentRow(r))
                    {
                        row = r;
                        break;
                    }
                }
            }
            return row;
        }

        public static List<DataRow> GetCurrentRows(IEnumerable<DataRow> rows)
        {
            List<DataRow> result = new List<DataRow>();
            if (rows != null)
            {
                foreach (DataRow r in rows)
                {
                    if (r != null && IsCurrentRow(r))
                    {
                        result.Add(r);
                    }
                }
            }
            return result;
        }

        public static void MergeTablesWithAllRowStates(DataTable existingRows, DataTable newRows, List<string> keyList)
        {
            if (newRows == null || newRows.Rows.Count == 0)
            {
                // nothing to merge
                return;
            }
            List<int> ordinalKeyList = new List<int>();
            foreach (string key in keyList)
            {
                if (existingRows.Columns.Contains(key))
                {
                    ordinalKeyList.Add(existingRows.Columns[key].Ordinal);
                }
            }
            RowDictionary dict = null;
            if (ordinalKeyList.Count > 0)
            {
                dict = new RowDictionary(existingRows, ordinalKeyList.ToArray(), true);
            }
            foreach (DataRow newRow in newRows.Rows)
            {
                List<string> newRowKeys = new List<string>();

                foreach (string key in keyList)
                {
                    if (newRows.Columns.Contains(key) && newRow.RowState != DataRowState.Deleted)
                    {
                        newRowKeys.Add(newRow[key].ToString());                        
                    }
                    else
                    {
                        DataRowVersion version = GetRowVersion(newRow);
                        newRowKeys.Add(newRow[key,version].ToString());                        
                    }
                }
                string fullKey = MiscUtils.GetKey(newRowKeys.ToArray());
                
                List<DataRow> rowInDict = null;
                DataRow existingRow = null;

                if (dict != null && dict.TryGetValue(fullKey, out rowInDict) && rowInDict.Count > 1)
                {
                    throw new Exception(existingRows.TableName + " key values not unique for " + fullKey);
                }

                // if row does not exist in the existing table
                if (rowInDict == null || rowInDict.Count == 0)
                {
                    existingRows.ImportRow(newRow);
                }
                else
                {

                    existingRow = rowInDict[0];

                    if (newRow.RowState == DataRowState.Deleted)
                    {
                        if (existingRow.RowState == DataRowState.Added)
                        {
                            existingRows.Rows.Remove(existingRow);
                        }
                        else
                        {
                            existingRows.Rows.Remove(existingRow);
                            existingRows.ImportRow(newRow);
                        }
                    }
                    else if (existingRow.RowState == DataRowState.Deleted && newRow.RowState == DataRowState.Added)
                    {
                        existingRows.Rows.Remove(existingRow);
                        existingRows.ImportRow(newRow);
                    }
                    else
                    {
                        // copy values
                        _FillData(existingRow, newRow);
                    }
                }               
            }
        }

        public static void MergeTables(DataTable existingRows, DataTable newRows, List<string> keyList)
        {
            if (newRows == null || newRows.Rows.Count == 0)
            {
                // nothing to merge
                return;
            }
            List<int> ordinalKeyList = new List<int>();
            foreach (string key in keyList)
            {
                if (existingRows.Columns.Contains(key))
                {
                    ordinalKeyList.Add(existingRows.Columns[key].Ordinal);
                }
            }
            RowDictionary dict = null;
            if (ordinalKeyList.Count > 0)
            {
                dict = new RowDictionary(existingRows, ordinalKeyList.ToArray());
            }
            foreach (DataRow newRow in newRows.Rows)
            {
                List<string> newRowKeys = new List<string>();

                foreach (string key in keyList)
                {
                    if (newRows.Columns.Contains(key))
                    {
                        newRowKeys.Add(newRow[key].ToString());
                    }
                }
                string fullKey = MiscUtils.GetKey(newRowKeys.ToArray());
                
                List<DataRow> rowInDict = null;
                DataRow existingRow = null;

                if (dict != null && dict.TryGetValue(fullKey, out rowInDict) && rowInDict.Count > 1)
                {
                    throw new Exception(existingRows.TableName + " key values not unique for " + fullKey);
                }

                // if row does not exist in the existing table
                if (rowInDict == null || rowInDict.Count == 0)
                {
                    existingRow = existingRows.NewRow();

                    //copy values
                    _FillData(existingRow, newRow);
                    
                    //add to existing rows
                    existingRows.Rows.Add(existingRow);
                    if (dict != null)
                    {
                        dict.AddRow(existingRow);
                    }
                }
                else
                {
                    existingRow = rowInDict[0];

                    // copy values
                    _FillData(existingRow, newRow);
                }
            }
        }

        private static void _FillData(DataRow existingRow, DataRow newRow)
        {
            foreach (DataColumn c in newRow.Table.Columns)
            {
                if (existingRow.Table.Columns.Contains(c.ColumnName))
                {
                    if (!String.IsNullOrEmpty(existingRow[c.ColumnName].ToString())
                        || !String.IsNullOrEmpty(newRow[c.ColumnName].ToString()))
                    {
                        // assign only if destination is not empty or source is not empty
                        if (String.IsNullOrEmpty(existingRow[c.ColumnName].ToString())
                            || String.IsNullOrEmpty(newRow[c.ColumnName].ToString()) || !newRow[c.ColumnName].Equals(existingRow[c.ColumnName]))
                        {
                            // do not update is both are equal - prevents triggering of validations that get alerts popped up
                            existingRow[c.ColumnName] = newRow[c.ColumnName];
                        }
                    }
                }
            }
        }

        public static Dictionary<int, decimal?> WeightedAverage(DataTable tbl,
            DateTime from, DateTime to, int dateColumn,
            IEnumerable<int> columnList)
        {
            return _WeightedAverage(new DataView(tbl) { Sort=tbl.Columns[dateColumn].ColumnName },from,to,dateColumn,columnList,false);
        }

        public static Dictionary<int, decimal?> WeightedAverage(DataTable tbl,
            DateTime from, DateTime to, int dateColumn,
            IEnumerable<int> columnList, bool useNullValue)
        {
            return _WeightedAverage(new DataView(tbl) { Sort = tbl.Columns[dateColumn].ColumnName }, from, to, dateColumn, columnList, useNullValue);
        }

        public static Dictionary<int, decimal?> WeightedAverage(DataView view,
            DateTime from, DateTime to, int dateColumn, IEnumerable<int> columnList)
        {
            return _WeightedAverage(view, from, to, dateColumn, columnList,false);
        }

        public static Dictionary<int, decimal?> WeightedAverage(DataView view,
            DateTime from, DateTime to, int dateColumn, IEnumerable<int> columnList, bool useNullValue)
        {
            return _WeightedAverage(view, from, to, dateColumn, columnList, useNullValue);
        }

        private static Dictionary<int, decimal?> _WeightedAverage(DataView view,
            DateTime from, DateTime to, int dateColumn,
            IEnumerable<int> columnList, bool useNullValue)
        {
            int exponent = 2; // one order in time factor is implicit as it is divided by total interval time
            Dictionary<int, decimal?> result = new Dictionary<int, decimal?>();
            Dictionary<int, decimal?> priorValueDict = new Dictionary<int, decimal?>();
            Dictionary<int, DateTime> priorDateDict = new Dictionary<int, DateTime>();
            foreach (int column in columnList)
            {
                result.Add(column, 0);
                priorValueDict.Add(column, null);
                priorDateDict.Add(column, DateTime.MinValue);
            }
            decimal ticksTotal = (decimal)(to.Ticks - from.Ticks);

            decimal? x1 = null;
            decimal? x2 = null;
            foreach (DataRowView row in view)
            {
                DateTime time = ((DateTime)row[dateColumn]);
                if (time > from)
                {
                    foreach (int column in columnList)
                    {
                        decimal? value = row[column] as decimal?;
                        if (value == null && !useNullValue)
                        {
                            continue;
                        }

                        if (priorDateDict[column] == DateTime.MinValue)
                        {
                            throw new ArgumentException(
                                string.Format(
                                    "Invalid start time {0}, no values in dataset before start",
                                    from));
                        }
                        DateTime intervalEndTime = time;
                        if (intervalEndTime > to)
                        {
                            intervalEndTime = to;
                        }
                        DateTime intervalStartTime = priorDateDict[column];
                        if (intervalStartTime < from)
                        {
                            intervalStartTime = from;
                        }
                        decimal t = (decimal)(intervalEndTime.Ticks - intervalStartTime.Ticks) / ticksTotal;
                        if (priorDateDict[column] < from)
                        {
                            x1 = priorValueDict[column] + (value - priorValueDict[column])
                                * (from.Ticks - priorDateDict[column].Ticks)
                                / (time.Ticks - priorDateDict[column].Ticks);
                        }
                        else
                        {
                            x1 = priorValueDict[column];
                        }

                        if (time > to)
                        {
                            x2 = priorValueDict[column] + (value - priorValueDict[column])
                                * (to.Ticks - priorDateDict[column].Ticks)
                                / (time.Ticks - priorDateDict[column].Ticks);
                        }
                        else
                        {
                            x2 = value;
                        }
                        result[column] = result[column] + ((x1 + x2) / exponent) * t;
                        priorValueDict[column] = value;
                        priorDateDict[column] = time;
                    }
                }
                else
                {
                    foreach (int column in columnList)
                    {
                        if (row[column] != DBNull.Value || useNullValue)
                        {
                            priorValueDict[column] = row[column] as decimal?;
                            priorDateDict[column] = time;
                        }
                    }
                }
                if (time >= to)
                {
                    break;
                }
            }
            foreach (int column in columnList)
            {
                if (useNullValue && priorDateDict[column] != DateTime.MinValue && priorDateDict[column] < to)
                {
                    throw new ArgumentException(
                                string.Format(
                                    "Missing sample data between {0} and {1}. Cannot calculate weighted average for {2}",
                                    priorDateDict[column], to, view.Table.Columns[column].ColumnName));
                }
                if (priorDateDict[column] == DateTime.MinValue)
                {
                    result[column] = null;
                }
            }

            return result;
        }

        public static void SetDateTimeModeToUnspecified(DataSet ds)
        {
            foreach (DataTable dt in ds.Tables)
            {
                SetDateTimeModeToUnspecified(dt);
            }
        }

        public static void SetDateTimeModeToUnspecified(DataTable dt)
        {
            if (dt == null)
            {
                return;
            }
            foreach (DataColumn dc in dt.Columns)
            {
                if (dc.DataType == typeof(DateTime) && dc.DateTimeMode == DataSetDateTime.UnspecifiedLocal)
                {
                    dc.DateTimeMode = DataSetDateTime.Unspecified;
                }
            }
        }

        #endregion
    }
}
#endif
