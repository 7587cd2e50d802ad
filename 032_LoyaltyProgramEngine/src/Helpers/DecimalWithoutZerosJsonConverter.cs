/*
 * Json.NET converter for decimal values: whole numbers are written as JSON integers, and other
 * values are written as their invariant-culture text. Reading is left to the default deserializer
 * because CanRead is false.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Helpers
{
    public class DecimalWithoutZerosJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var ci = CultureInfo.InvariantCulture;
            var v = (decimal) value;
            var str = v.ToString(ci);
            // NumberStyles.Number allows a fraction made only of zeros, so 5.00m is written as the
            // number 5. A value such as 5.50m, or one outside the int range, fails here and is
            // written as a string.
            if (int.TryParse(str, NumberStyles.Number, ci, out var intValue))
            {
                writer.WriteValue(intValue);
                return;
            }

            writer.WriteValue(str);
        }
                     
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException("Used default behavour.");
        }

        public override bool CanRead => false;
         
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal);
        }   
    }
}
