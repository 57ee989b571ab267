using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// ISO 8601 dates in local time: UTC values are written as local time with its offset, and
    /// dates are read back as local time (a date without an offset is taken as local).
    /// </summary>
    public class LocalIsoDateTimeConverter : IsoDateTimeConverter
    {
        public LocalIsoDateTimeConverter()
        {
            DateTimeStyles = DateTimeStyles.AssumeLocal;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is DateTime dateTime && dateTime.Kind == DateTimeKind.Utc)
            {
                value = dateTime.ToLocalTime();
            }
            base.WriteJson(writer, value, serializer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            object value = base.ReadJson(reader, objectType, existingValue, serializer);
            if (value is DateTime dateTime && dateTime.Kind == DateTimeKind.Utc)
            {
                return dateTime.ToLocalTime();
            }
            return value;
        }
    }
}
