/*
 * Turns a DataSet into a JSON object holding its name and an array of its tables, and builds one
 * back from that object. Each table is handed back to the serializer as typeof(DataTable), so the
 * DataTable converter the serializer has registered decides the table's JSON in both directions.
 * Reading walks the object's property names and skips the ones it does not know, so each case must
 * leave the reader on the last token of its member's value.
 */
using System;
using System.Data;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// DataSet as JSON: {"DataSetName": "NewDataSet", "Tables": [TABLE, ...]}, each TABLE as the
    /// serializer's DataTable converter writes it (DataTableConverter or
    /// DataTableExplicitConverter). Relations are not carried.
    /// </summary>
    public class DataSetConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(DataSet).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            DataSet dataSet = (DataSet)value;
            writer.WriteStartObject();
            writer.WritePropertyName("DataSetName");
            writer.WriteValue(dataSet.DataSetName);
            writer.WritePropertyName("Tables");
            writer.WriteStartArray();
            foreach (DataTable table in dataSet.Tables)
            {
                // Passing typeof(DataTable) makes the serializer choose its registered DataTable
                // converter rather than the runtime type's default contract.
                serializer.Serialize(writer, table, typeof(DataTable));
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
            DataSet dataSet = new DataSet();
            // The reader starts on the object's StartObject; this moves it to the first property
            // name, or to EndObject for {}, which gives an empty DataSet.
            reader.Read();
            while (reader.TokenType == JsonToken.PropertyName)
            {
                switch ((string)reader.Value)
                {
                    case "DataSetName":
                        // ReadAsString steps onto the value itself, so the shared Read below moves
                        // on to the next member.
                        dataSet.DataSetName = reader.ReadAsString();
                        break;
                    case "Tables":
                        // The first Read reaches the array's StartArray and the second reaches the
                        // first table's StartObject, or EndArray when there are no tables.
                        reader.Read();
                        reader.Read();
                        while (reader.TokenType != JsonToken.EndArray)
                        {
                            dataSet.Tables.Add((DataTable)serializer.Deserialize(reader, typeof(DataTable)));
                            // Deserialize leaves the reader on the table's EndObject; this moves
                            // it to the next table or to EndArray.
                            reader.Read();
                        }
                        break;
                    default:
                        reader.Skip();
                        break;
                }
                // This steps from the last token of the member just handled to the next property
                // name or to EndObject, which ends the loop.
                reader.Read();
            }
            return dataSet;
        }
    }
}
