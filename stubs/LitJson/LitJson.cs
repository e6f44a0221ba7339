// Replacement for LitJson (not served by the package registry): JsonData and JsonMapper with only the members
// the game calls, parsing and writing real JSON on top of System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    /// <summary>A JSON value: an object (string indexer), an array (foreach, Add), or a string, number or boolean.</summary>
    public class JsonData : IEnumerable
    {
        Dictionary<string, JsonData> members;
        List<JsonData> items;
        object scalar;

        public JsonData() { }
        JsonData(object value) { scalar = value; }
        /// <summary>
        /// Only int converts implicitly here, and it is stored as a long. LitJson also converts
        /// bool, double, long and string.
        /// </summary>
        public static implicit operator JsonData(int value) => new JsonData((long)value);

        public JsonData this[string key]
        {
            // Reading a key of a string, number, boolean or array throws NullReferenceException
            // here, because members is null; LitJson throws InvalidOperationException instead.
            get => members[key];
            set { members ??= new Dictionary<string, JsonData>(); members[key] = value; }
        }

        public bool ContainsKey(string key) => members != null && members.ContainsKey(key);
        public ICollection<string> Keys => members?.Keys ?? (ICollection<string>)new string[0];

        /// <summary>Adds an element to an array; a value that is not JsonData is written and read back as JSON.</summary>
        public int Add(object value)
        {
            items ??= new List<JsonData>();
            items.Add(value as JsonData ?? JsonMapper.ToObject(JsonMapper.ToJson(value)));
            return items.Count - 1;
        }

        public IEnumerator GetEnumerator() => (items ?? new List<JsonData>()).GetEnumerator();

        /// <summary>
        /// Here an object or array gives its JSON text, and a value that was never set gives an
        /// empty string. LitJson's ToString gives a fixed label for these three cases instead.
        /// </summary>
        public override string ToString() => scalar switch
        {
            null when members == null && items == null => "",
            null => JsonMapper.ToJson(this),
            string s => s,
            bool b => b ? "True" : "False",
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => scalar.ToString(),
        };

        internal static JsonData From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JsonData { members = new Dictionary<string, JsonData>() };
                    foreach (var p in e.EnumerateObject()) o.members[p.Name] = From(p.Value);
                    return o;
                case JsonValueKind.Array:
                    return new JsonData { items = e.EnumerateArray().Select(From).ToList() };
                case JsonValueKind.String: return new JsonData(e.GetString());
                // Here every integer that fits a long is stored as a long. LitJson reads an
                // integer that fits an int as an int.
                case JsonValueKind.Number: return new JsonData(e.TryGetInt64(out var l) ? l : (object)e.GetDouble());
                case JsonValueKind.True: return new JsonData(true);
                case JsonValueKind.False: return new JsonData(false);
                default: return null;
            }
        }

        internal void Write(Utf8JsonWriter w)
        {
            if (members != null) { w.WriteStartObject(); foreach (var m in members) { w.WritePropertyName(m.Key); JsonMapper.Write(w, m.Value); } w.WriteEndObject(); }
            else if (items != null) { w.WriteStartArray(); foreach (var i in items) JsonMapper.Write(w, i); w.WriteEndArray(); }
            else JsonMapper.Write(w, scalar);
        }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using var doc = JsonDocument.Parse(json);
            return JsonData.From(doc.RootElement);
        }

        /// <summary>Writes the public fields of objects, dictionaries as objects and other collections as arrays.</summary>
        public static string ToJson(object obj)
        {
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        internal static void Write(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); break;
                case JsonData d: d.Write(w); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case int or long or short or byte: w.WriteNumberValue(Convert.ToInt64(v)); break;
                case float or double or decimal: w.WriteNumberValue(Convert.ToDouble(v)); break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry e in dict) { w.WritePropertyName(e.Key.ToString()); Write(w, e.Value); }
                    w.WriteEndObject();
                    break;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (var item in list) Write(w, item);
                    w.WriteEndArray();
                    break;
                default:
                    w.WriteStartObject();
                    // Only public instance fields are written here; LitJson's mapper also writes
                    // public properties.
                    foreach (var f in v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) { w.WritePropertyName(f.Name); Write(w, f.GetValue(v)); }
                    w.WriteEndObject();
                    break;
            }
        }
    }
}
