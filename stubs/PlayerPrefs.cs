// Stand-in for the game engine (UnityEngine): PlayerPrefs, kept in a JSON file, and JsonUtility, as
// the project's scripts use them. System.Text.Json underneath. Written from the callers, not from the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Int and string values, written to the file named by the environment variable
    /// PLAYERPREFS (default playerprefs.json in the working folder) on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedPath;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
                if (string.IsNullOrEmpty(path)) path = "playerprefs.json";
                if (values == null || path != loadedPath) Load(path);
                return values;
            }
        }

        static void Load(string path)
        {
            loadedPath = path;
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException)
            {
                Debug.Log("PlayerPrefs: " + path + " is unreadable, starting empty (" + e.Message + ")");
            }
        }

        static void Write()
        {
            Dictionary<string, object> all = Values;
            string dir = Path.GetDirectoryName(Path.GetFullPath(loadedPath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(loadedPath, JsonSerializer.Serialize(all, new JsonSerializerOptions
            {
                WriteIndented = true,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            }));
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        /// <summary>
        /// Every Set and DeleteAll writes the file at once here; Unity keeps changes in memory
        /// until Save or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Write(); }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value ?? ""; Write(); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll() { Values.Clear(); Write(); }

        public static void Save() { Write(); }
    }

    /// <summary>Public and [SerializeField] fields only (no properties); enums as numbers; nested
    /// [Serializable] classes, arrays and lists; engine object references are left out.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Write(w, obj, 0);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                // A top-level JSON array is read into an array or list T here; Unity's FromJson
                // accepts only a JSON object at the top and throws for an array.
                object o = Read(doc.RootElement, typeof(T), 0);
                return o == null ? default(T) : (T)o;
            }
        }

        static bool Fits(Type t)
        {
            Type e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : t;
            return !typeof(Object).IsAssignableFrom(e);
        }

        static void Write(Utf8JsonWriter w, object v, int depth)
        {
            if (v == null || depth > 10) { w.WriteNullValue(); return; }
            Type t = v.GetType();
            if (v is string s) w.WriteStringValue(s);
            else if (v is bool b) w.WriteBooleanValue(b);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (v is float f) w.WriteNumberValue(float.IsFinite(f) ? f : 0);
            else if (v is double d) w.WriteNumberValue(double.IsFinite(d) ? d : 0);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToDecimal(v));
            else if (v is IList list)
            {
                w.WriteStartArray();
                foreach (object e in list) Write(w, e, depth + 1);
                w.WriteEndArray();
            }
            else
            {
                w.WriteStartObject();
                foreach (FieldInfo fi in World.SerializedFields(t))
                {
                    if (!Fits(fi.FieldType)) continue;
                    w.WritePropertyName(fi.Name);
                    Write(w, fi.GetValue(v), depth + 1);
                }
                w.WriteEndObject();
            }
        }

        static object Read(JsonElement e, Type t, int depth)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (t.IsEnum) return Enum.ToObject(t, (long)e.GetDouble());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Read(x, et, depth + 1), i++);
                return a;
            }
            if (typeof(IList).IsAssignableFrom(t))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in e.EnumerateArray()) list.Add(Read(x, t.GetGenericArguments()[0], depth + 1));
                return list;
            }
            object o = World.New(t);
            foreach (FieldInfo fi in World.SerializedFields(t))
            {
                JsonElement v;
                if (Fits(fi.FieldType) && e.TryGetProperty(fi.Name, out v)) fi.SetValue(o, Read(v, fi.FieldType, depth + 1));
            }
            return o;
        }
    }
}
