// Stand-in for JsonFx.Json (not served): the settings that JsonReader and JsonWriter share.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JsonFx.Json
{
    internal static class JsonFxSettings
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new PlainObjectConverter() },
            MissingMemberHandling = MissingMemberHandling.Ignore,
            // Text that looks like a date stays the text it is.
            DateParseHandling = DateParseHandling.None,
        };

        /// <summary>
        /// Reads a value whose declared type is object into plain .NET values, so callers can cast
        /// it: objects to Dictionary&lt;string, object&gt;, arrays to typed arrays (object[] when mixed), whole numbers to int
        /// (long when too big), other numbers to double.
        /// </summary>
        private sealed class PlainObjectConverter : JsonConverter
        {
            public override bool CanWrite { get { return false; } }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(object);
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return ReadValue(reader);
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            private static object ReadValue(Newtonsoft.Json.JsonReader reader)
            {
                while (reader.TokenType == JsonToken.Comment)
                    reader.Read();

                switch (reader.TokenType)
                {
                    case JsonToken.StartObject:
                        var dictionary = new Dictionary<string, object>();
                        while (reader.Read() && reader.TokenType != JsonToken.EndObject)
                        {
                            if (reader.TokenType == JsonToken.Comment)
                                continue;
                            string name = (string)reader.Value;
                            reader.Read();
                            dictionary[name] = ReadValue(reader);
                        }
                        return dictionary;
                    case JsonToken.StartArray:
                        var list = new List<object>();
                        while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                        {
                            if (reader.TokenType == JsonToken.Comment)
                                continue;
                            list.Add(ReadValue(reader));
                        }
                        // An array whose items are all of one type comes out typed (int[], string[],
                        // object[][]...), as callers cast it; a mixed or empty one as object[].
                        Type itemType = list.Count > 0 && list[0] != null ? list[0].GetType() : null;
                        if (itemType == null || list.Exists(item => item == null || item.GetType() != itemType))
                            return list.ToArray();
                        Array typed = Array.CreateInstance(itemType, list.Count);
                        for (int i = 0; i < list.Count; i++)
                            typed.SetValue(list[i], i);
                        return typed;
                    case JsonToken.Integer:
                        if (reader.Value is long)
                        {
                            long number = (long)reader.Value;
                            if (number >= int.MinValue && number <= int.MaxValue)
                                return (int)number;
                            return number;
                        }
                        return Convert.ToDouble(reader.Value);
                    case JsonToken.Float:
                        return Convert.ToDouble(reader.Value);
                    case JsonToken.Null:
                    case JsonToken.Undefined:
                        return null;
                    default:
                        // Strings, booleans and dates as the reader gives them.
                        return reader.Value;
                }
            }
        }
    }
}
