/*
 * Reads nullable DateTime values from JSON without throwing on bad input. Null tokens, blank or
 * unparseable strings and any other token type all become null, while native date tokens and
 * parseable strings become a DateTime. Writing emits either the value or a JSON null.
 */
using Newtonsoft.Json;
using System;

namespace PacketParser.Performance
{
    public class SafeDateTimeConverter : JsonConverter<DateTime?>
    {
        public override DateTime? ReadJson(JsonReader reader, Type objectType, DateTime? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            if (reader.TokenType == JsonToken.Date)
                return (DateTime)reader.Value;

            if (reader.TokenType == JsonToken.String)
            {
                var s = (reader.Value?.ToString() ?? "").Trim();
                if (string.IsNullOrEmpty(s))
                    return null;

                // TryParse uses the current culture, so the formats it accepts follow the thread's
                // culture settings.
                if (DateTime.TryParse(s, out var dt))
                    return dt;

                return null;
            }

            return null;
        }

        public override void WriteJson(JsonWriter writer, DateTime? value, JsonSerializer serializer)
        {
            if (value.HasValue)
                writer.WriteValue(value.Value);
            else
                writer.WriteNull();
        }
    }
}
