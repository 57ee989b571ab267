/*
 * Writes a DataTable as JSON with its columns, primary key and rows, and rebuilds it with the same
 * column types and row states. Writing puts out the columns, then the key, then the rows; reading
 * walks the table object's members and builds columns with _ReadColumn and rows with _ReadRow, and
 * both row layouts go through _ReadValues into an object[] in column order. ValuesByName is the
 * only difference between the compact and explicit layouts when writing; the reader accepts both.
 * Columns must come before PrimaryKey and Rows, because both look up columns of the table being
 * built.
 */
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// DataTable as JSON, keeping column types, row states and the original values of changed
    /// rows. Members come in this order (Columns before Rows):
    /// {"TableName": "T",
    ///  "Columns": [{"ColumnName": "ROW_ID", "DataType": "System.String"},
    ///              {"ColumnName": "START_DATETIME", "DataType": "System.DateTime", "DateTimeMode": "UnspecifiedLocal"},
    ///              {"ColumnName": "X", "DataType": "System.Decimal", "ExtendedProperties": {"OriginalColumnName": "T_X"}}],
    ///  "PrimaryKey": ["ROW_ID"],
    ///  "Rows": [["r1", "2024-03-05T00:00:00", 1.5],
    ///           {"RowState": "Modified", "Values": [...], "OriginalValues": [...]}]}
    /// This compact layout writes an Unchanged row as the array of its values in column order;
    /// other rows are objects: Added with Values, Modified with Values and OriginalValues, Deleted
    /// with OriginalValues. DataTableExplicitConverter writes every row as such an object (with
    /// RowState left out when Unchanged) and its values by column name:
    /// {"Values": {"ROW_ID": "r1", ...}}. Both read both layouts. DateTimeMode is written for
    /// DateTime columns only; PrimaryKey and ExtendedProperties (as strings) only when there
    /// are some. null is DBNull; a value of an object column is written as
    /// AvocetObjectMemberConverter writes object-typed values.
    /// </summary>
    public class DataTableConverter : JsonConverter
    {
        /// <summary>
        /// Whether row values are written by column name rather than in column order.
        /// </summary>
        protected virtual bool ValuesByName
        {
            // false gives the compact layout: Unchanged rows become bare arrays and values are
            // written positionally.
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            // Subclasses of DataTable also pass this check, though ReadJson always builds a plain
            // DataTable.
            return typeof(DataTable).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            DataTable table = (DataTable)value;
            writer.WriteStartObject();
            writer.WritePropertyName("TableName");
            writer.WriteValue(table.TableName);

            writer.WritePropertyName("Columns");
            writer.WriteStartArray();
            foreach (DataColumn column in table.Columns)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("ColumnName");
                writer.WriteValue(column.ColumnName);
                writer.WritePropertyName("DataType");
                // The name is one Type.GetType can read back in _ReadColumn, e.g. "System.Decimal"
                // for a core type.
                writer.WriteValue(AvocetObjectMemberConverter.GetTypeName(column.DataType));
                // Other columns carry no DateTimeMode, so on reading they keep DataColumn's
                // default mode.
                if (column.DataType == typeof(DateTime))
                {
                    writer.WritePropertyName("DateTimeMode");
                    writer.WriteValue(column.DateTimeMode.ToString());
                }
                if (column.ExtendedProperties.Count > 0)
                {
                    writer.WritePropertyName("ExtendedProperties");
                    writer.WriteStartObject();
                    foreach (var key in column.ExtendedProperties.Keys)
                    {
                        writer.WritePropertyName(key.ToString());
                        // Every extended property is written as a string, so reading gives strings
                        // back whatever type it held before.
                        writer.WriteValue(Convert.ToString(column.ExtendedProperties[key]));
                    }
                    writer.WriteEndObject();
                }
                writer.WriteEndObject();
            }
            writer.WriteEndArray();

            if (table.PrimaryKey.Length > 0)
            {
                writer.WritePropertyName("PrimaryKey");
                // The key is written as column names; reading resolves them against the columns
                // already added.
                serializer.Serialize(writer, table.PrimaryKey.Select(c => c.ColumnName).ToArray());
            }

            writer.WritePropertyName("Rows");
            writer.WriteStartArray();
            foreach (DataRow row in table.Rows)
            {
                // The reader tells this bare array apart from a row object by its StartArray token
                // and marks the row Unchanged.
                if (row.RowState == DataRowState.Unchanged && !ValuesByName)
                {
                    _WriteValues(writer, row, DataRowVersion.Current, serializer);
                    continue;
                }
                writer.WriteStartObject();
                // In the explicit layout an Unchanged row leaves RowState out, and the reader then
                // defaults it to Unchanged.
                if (row.RowState != DataRowState.Unchanged)
                {
                    writer.WritePropertyName("RowState");
                    writer.WriteValue(row.RowState.ToString());
                }
                // A Deleted row has no Current version to read, so only its original values are
                // written.
                if (row.RowState != DataRowState.Deleted)
                {
                    writer.WritePropertyName("Values");
                    _WriteValues(writer, row, DataRowVersion.Current, serializer);
                }
                // Only Modified and Deleted rows hold an Original version; an Added row has none.
                if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Deleted)
                {
                    writer.WritePropertyName("OriginalValues");
                    _WriteValues(writer, row, DataRowVersion.Original, serializer);
                }
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            DataTable table = new DataTable();
            // This moves from StartObject to the first property name.
            reader.Read();
            while (reader.TokenType == JsonToken.PropertyName)
            {
                switch ((string)reader.Value)
                {
                    case "TableName":
                        table.TableName = reader.ReadAsString();
                        break;
                    case "Columns":
                        reader.Read();
                        // Two Reads pass StartArray and land on the first column's StartObject, or
                        // on EndArray when there are no columns.
                        reader.Read();
                        while (reader.TokenType != JsonToken.EndArray)
                        {
                            _ReadColumn(reader, table);
                            reader.Read();
                        }
                        break;
                    case "PrimaryKey":
                        reader.Read();
                        // Each name is looked up in table.Columns, so the columns must already
                        // have been read.
                        table.PrimaryKey = serializer.Deserialize<string[]>(reader).Select(name => table.Columns[name]).ToArray();
                        break;
                    case "Rows":
                        reader.Read();
                        reader.Read();
                        // BeginLoadData turns off notifications, index maintenance and constraints
                        // while rows are added; EndLoadData turns them back on and checks the
                        // loaded rows.
                        table.BeginLoadData();
                        while (reader.TokenType != JsonToken.EndArray)
                        {
                            _ReadRow(reader, table, serializer);
                            reader.Read();
                        }
                        table.EndLoadData();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
                // This steps past the member's last token to the next property name or to
                // EndObject.
                reader.Read();
            }
            return table;
        }

        private void _WriteValues(JsonWriter writer, DataRow row, DataRowVersion version, JsonSerializer serializer)
        {
            if (ValuesByName)
            {
                writer.WriteStartObject();
            }
            else
            {
                writer.WriteStartArray();
            }
            foreach (DataColumn column in row.Table.Columns)
            {
                if (ValuesByName)
                {
                    writer.WritePropertyName(column.ColumnName);
                }
                // row[column, version] reads the given version, so Modified rows give different
                // Current and Original arrays.
                object value = row[column, version];
                // DBNull is written as null, and _ReadValues turns null back into DBNull.
                if (value == DBNull.Value)
                {
                    writer.WriteNull();
                }
                else if (column.DataType == typeof(object))
                {
                    // Object columns get the {"$type", "$value"} wrapper so each value's own type
                    // survives the round trip.
                    AvocetObjectMemberConverter.WriteTyped(writer, value, serializer);
                }
                else
                {
                    serializer.Serialize(writer, value, column.DataType);
                }
            }
            if (ValuesByName)
            {
                writer.WriteEndObject();
            }
            else
            {
                writer.WriteEndArray();
            }
        }

        private static void _ReadColumn(JsonReader reader, DataTable table)
        {
            // The reader starts on the column's StartObject and ends on its EndObject.
            DataColumn column = new DataColumn();
            reader.Read();
            while (reader.TokenType == JsonToken.PropertyName)
            {
                switch ((string)reader.Value)
                {
                    case "ColumnName":
                        column.ColumnName = reader.ReadAsString();
                        break;
                    case "DataType":
                        // With throwOnError true, a type name that cannot be resolved throws
                        // rather than leaving the column typed as null.
                        column.DataType = Type.GetType(reader.ReadAsString(), true);
                        break;
                    case "DateTimeMode":
                        // This parses the name written by ToString, e.g. "UnspecifiedLocal".
                        column.DateTimeMode = (DataSetDateTime)Enum.Parse(typeof(DataSetDateTime), reader.ReadAsString());
                        break;
                    case "ExtendedProperties":
                        reader.Read();
                        // Two Reads pass the property's StartObject and land on the first key, or
                        // on EndObject when it is empty.
                        reader.Read();
                        while (reader.TokenType == JsonToken.PropertyName)
                        {
                            string key = (string)reader.Value;
                            // ReadAsString steps onto the value, and the Read below moves to the
                            // next key; the loop stops on EndObject.
                            column.ExtendedProperties[key] = reader.ReadAsString();
                            reader.Read();
                        }
                        break;
                    default:
                        reader.Skip();
                        break;
                }
                reader.Read();
            }
            // The column joins the table only after all its members are set, so it gets its final
            // name and type when it is added.
            table.Columns.Add(column);
        }

        private static void _ReadRow(JsonReader reader, DataTable table, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartArray)
            {
                // The values are added and then accepted, so the row is Unchanged.
                table.Rows.Add(_ReadValues(reader, table, serializer)).AcceptChanges();
                return;
            }
            // When RowState is absent the row is Unchanged.
            DataRowState state = DataRowState.Unchanged;
            object[] values = null;
            object[] originalValues = null;
            reader.Read();
            while (reader.TokenType == JsonToken.PropertyName)
            {
                switch ((string)reader.Value)
                {
                    case "RowState":
                        state = (DataRowState)Enum.Parse(typeof(DataRowState), reader.ReadAsString());
                        break;
                    case "Values":
                        reader.Read();
                        values = _ReadValues(reader, table, serializer);
                        break;
                    case "OriginalValues":
                        reader.Read();
                        originalValues = _ReadValues(reader, table, serializer);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
                reader.Read();
            }

            DataRow row;
            switch (state)
            {
                case DataRowState.Added:
                    // Without AcceptChanges the row stays Added and has no original values.
                    table.Rows.Add(values);
                    break;
                case DataRowState.Modified:
                    // The row is added with its original values and accepted, so those become its
                    // Original version; the current values are then assigned over them.
                    row = table.Rows.Add(originalValues);
                    row.AcceptChanges();
                    row.ItemArray = values;
                    if (row.RowState == DataRowState.Unchanged)
                    {
                        // SetModified marks the row Modified even when assigning the values left
                        // it Unchanged.
                        row.SetModified();
                    }
                    break;
                case DataRowState.Deleted:
                    // The row is added with its original values, accepted and then deleted, so it
                    // is Deleted and its Original version is kept.
                    row = table.Rows.Add(originalValues);
                    row.AcceptChanges();
                    row.Delete();
                    break;
                default:
                    // Unchanged rows, and any other state name, are added with their values and
                    // accepted.
                    table.Rows.Add(values).AcceptChanges();
                    break;
            }
        }

        /// <summary>
        /// The reader is on the start of the values (array or object) and ends on their end.
        /// </summary>
        private static object[] _ReadValues(JsonReader reader, DataTable table, JsonSerializer serializer)
        {
            // Every slot starts as DBNull, so a column that the by-name layout leaves out reads as
            // null.
            object[] values = Enumerable.Repeat((object)DBNull.Value, table.Columns.Count).ToArray();
            if (reader.TokenType == JsonToken.StartArray)
            {
                // Exactly one value is read per column, so the array must hold as many values as
                // the table has columns; ReadValue steps onto each value itself.
                for (int i = 0; i < values.Length; i++)
                {
                    // ReadValue gives null for a JSON null, which is stored as DBNull.
                    values[i] = AvocetObjectMemberConverter.ReadValue(reader, table.Columns[i].DataType, serializer) ?? DBNull.Value;
                }
                // This moves from the last value onto EndArray.
                reader.Read();
            }
            else
            {
                reader.Read();
                while (reader.TokenType == JsonToken.PropertyName)
                {
                    // The name must match a column already added, or no column is found for it.
                    DataColumn column = table.Columns[(string)reader.Value];
                    values[column.Ordinal] = AvocetObjectMemberConverter.ReadValue(reader, column.DataType, serializer) ?? DBNull.Value;
                    reader.Read();
                }
            }
            return values;
        }
    }

    /// <summary>
    /// The explicit layout of DataTableConverter: every row an object, values by column name.
    /// </summary>
    public class DataTableExplicitConverter : DataTableConverter
    {
        protected override bool ValuesByName
        {
            // true gives the explicit layout: every row is an object and its values are keyed by
            // column name.
            get { return true; }
        }
    }
}
