// Stands in for JsonFx (JsonFx.Json: JsonReader.Deserialize<T>, JsonWriter.Serialize), handing on to
// Newtonsoft.Json while keeping JsonFx's shapes: where the target is object (or an untyped
// collection), JSON objects become Dictionary<string, object>, arrays object[], whole numbers int
// (long when too big), other numbers double. Enums are written as their names. Classes are read
// through their public setters and public fields, and written from their public read/write
// properties and public fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        /// <summary>Reads the JSON text as T. Members missing from the JSON keep the values T's default constructor gives them.</summary>
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Settings);
        }
    }

    public static class JsonWriter
    {
        /// <summary>Writes the value as compact JSON.</summary>
        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data, JsonFxSettings.Settings);
        }
    }

    static class JsonFxSettings
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new JsonFxContractResolver(),
            Converters = { new StringEnumConverter(), new UntypedConverter() },
            // Every member is set anew (through its setter), never filled in place.
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            // Date-like strings stay strings in untyped values; DateTime members still parse them.
            DateParseHandling = DateParseHandling.None,
            Formatting = Formatting.None,
        };
    }

    // Public fields and public properties with a public getter and setter; a read-only property is
    // not written (it could not be read back, and a getter may draw random numbers).
    class JsonFxContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            if (member is PropertyInfo info && (info.GetSetMethod() == null || info.GetGetMethod() == null))
                property.Ignored = true;
            return property;
        }
    }

    // Reads values whose declared type says nothing about their content (object, ArrayList,
    // object[], List<object>, Dictionary<string, object>, Hashtable) in JsonFx's shapes.
    class UntypedConverter : JsonConverter
    {
        public override bool CanWrite { get { return false; } }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(object) || objectType == typeof(ArrayList) || objectType == typeof(object[])
                || objectType == typeof(List<object>) || objectType == typeof(Dictionary<string, object>)
                || objectType == typeof(Hashtable);
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            object value = Shape(JToken.ReadFrom(reader));
            if (value == null || objectType == typeof(object))
                return value;
            if (objectType == typeof(Dictionary<string, object>))
                return value as Dictionary<string, object> ?? throw Mismatch(value, objectType);
            if (objectType == typeof(Hashtable))
                return new Hashtable(value as Dictionary<string, object> ?? throw Mismatch(value, objectType));
            object[] items = value as object[] ?? throw Mismatch(value, objectType);
            if (objectType == typeof(ArrayList)) return new ArrayList(items);
            if (objectType == typeof(List<object>)) return new List<object>(items);
            return items;
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        static JsonSerializationException Mismatch(object value, Type type)
        {
            return new JsonSerializationException("JsonFx: cannot read " + value.GetType().Name + " as " + type.Name);
        }

        static object Shape(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties())
                        dict[p.Name] = Shape(p.Value);
                    return dict;
                case JTokenType.Array:
                    JArray array = (JArray)token;
                    object[] items = new object[array.Count];
                    for (int i = 0; i < items.Length; i++)
                        items[i] = Shape(array[i]);
                    return items;
                case JTokenType.Integer:
                    object n = ((JValue)token).Value;
                    if (n is long l)
                        return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
                    return Convert.ToDouble(n, System.Globalization.CultureInfo.InvariantCulture);
                case JTokenType.Float:
                    return Convert.ToDouble(((JValue)token).Value, System.Globalization.CultureInfo.InvariantCulture);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
