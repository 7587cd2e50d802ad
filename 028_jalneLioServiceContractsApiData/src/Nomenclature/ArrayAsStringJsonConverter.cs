using System;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary>
    /// Writes a string property as raw JSON, unquoted: the string holds the text of a JSON array,
    /// or a placeholder such as "Images_7" that the sender replaces with that text afterwards.
    /// Reading is left to the serializer's default handling.
    /// </summary>
    public class ArrayAsStringJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteRawValue((string)value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException("Used default behaviour.");
        }

        public override bool CanRead => false;

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(string);
        }
    }
}
