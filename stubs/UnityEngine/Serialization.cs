// Stand-in for the Unity engine's serializer and JsonUtility: which fields are serialized, and
// JSON to and from them on System.Text.Json. Written for this project, not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    /// <summary>
    /// Unity's HeaderAttribute keeps the given text in a public header field, but this stub drops
    /// the argument and stores nothing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// The given type is ignored here. In Unity, RequireComponent makes AddComponent add the named
    /// component as well, but nothing here records it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    internal static class Serial
    {
        /// The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (Type x = t; x != null && x != typeof(object) && x != typeof(Object); x = x.BaseType) chain.Insert(0, x);
            foreach (Type x in chain)
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType))
                        yield return f;
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.Namespace == "System" || t.IsInterface || t.IsAbstract) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>) && !t.IsDefined(typeof(SerializableAttribute), false)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine";
        }

        /// Reads a JSON value into a value of type t; refs turns strings into engine objects.
        internal static object Read(Type t, JsonElement e, object old, Func<Type, string, Object> refs)
        {
            if (e.ValueKind == JsonValueKind.Null) return typeof(Object).IsAssignableFrom(t) || !t.IsValueType ? null : old;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble();
                if (t == typeof(long) && e.ValueKind == JsonValueKind.Number && e.TryGetInt64(out long l)) return l;
                return Convert.ChangeType(t == typeof(float) || t == typeof(double) || t == typeof(decimal) ? d : Math.Round(d), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t))
                return e.ValueKind == JsonValueKind.String && refs != null ? refs(t, e.GetString()) : null;
            // A JSON array is read here as a vector or colour, and a Quaternion array is read as
            // Euler angles. Unity's JsonUtility reads these types only from objects with x, y, z
            // (and w, or r, g, b, a) members. For example, [0, 90, 0] here becomes a 90-degree
            // turn about y.
            if (e.ValueKind == JsonValueKind.Array && (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion)))
            {
                float[] v = e.EnumerateArray().Select(x => (float)x.GetDouble()).ToArray();
                if (t == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (t == typeof(Vector3)) return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
                if (t == typeof(Quaternion)) return Quaternion.Euler(v[0], v[1], v[2]);
                return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList oldList = old as IList;
                var items = new List<object>();
                int i = 0;
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement x in e.EnumerateArray())
                    {
                        items.Add(Read(et, x, oldList != null && i < oldList.Count ? oldList[i] : null, refs));
                        i++;
                    }
                return MakeList(t, et, items);
            }
            if (e.ValueKind == JsonValueKind.Array && typeof(Events.UnityEventBase).IsAssignableFrom(t))
            {
                object ev = old ?? Create(t);
                ((Events.UnityEventBase)ev).m_PersistentCalls = (List<Events.PersistentCall>)Read(typeof(List<Events.PersistentCall>), e, null, refs);
                return ev;
            }
            if (e.ValueKind != JsonValueKind.Object) return old;
            object target = old ?? Create(t);
            Overwrite(target, e, refs);
            return target;
        }

        internal static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return c != null ? c.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static object MakeList(Type t, Type et, IList<object> items)
        {
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            IList list = (IList)Activator.CreateInstance(t);
            foreach (object o in items) list.Add(o);
            return list;
        }

        /// Applies a JSON object's members to the fields (or, for engine types, the settable
        /// properties) of the same name; members the object lacks keep their values.
        internal static void Overwrite(object target, JsonElement e, Func<Type, string, Object> refs)
        {
            Type t = target.GetType();
            var fields = Fields(t).ToDictionary(f => f.Name, f => f);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f;
                if (fields.TryGetValue(p.Name, out f)) { f.SetValue(target, Read(f.FieldType, p.Value, f.GetValue(target), refs)); continue; }
                PropertyInfo pi = t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (pi != null && pi.CanWrite && target is Object)
                    pi.SetValue(target, Read(pi.PropertyType, p.Value, pi.CanRead ? pi.GetValue(target) : null, refs));
                else if (refs != null) Debug.LogWarning(t.Name + " has no field " + p.Name);
            }
        }

        internal static void Write(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) { sb.Append(JsonSerializer.Serialize((string)v ?? "")); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (t == typeof(float)) { sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(double)) { sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t.IsPrimitive || t == typeof(decimal)) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (typeof(Object).IsAssignableFrom(t)) { sb.Append("{\"instanceID\":" + (v == null ? 0 : ((Object)v).GetInstanceID()) + "}"); return; }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                bool first = true;
                if (v != null) foreach (object o in (IEnumerable)v) { if (!first) sb.Append(','); first = false; Write(sb, o, et); }
                sb.Append(']');
                return;
            }
            if (v == null) v = Create(t);
            sb.Append('{');
            bool firstField = true;
            foreach (FieldInfo f in Fields(t))
            {
                if (!firstField) sb.Append(',');
                firstField = false;
                sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
                Write(sb, f.GetValue(v), f.FieldType);
            }
            sb.Append('}');
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            StringBuilder sb = new StringBuilder();
            Serial.Write(sb, obj, obj.GetType());
            if (!prettyPrint) return sb.ToString();
            return JsonSerializer.Serialize(JsonDocument.Parse(sb.ToString()).RootElement, new JsonSerializerOptions { WriteIndented = true });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using (JsonDocument doc = Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                object target = Serial.Create(type);
                Serial.Overwrite(target, doc.RootElement, null);
                return target;
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using (JsonDocument doc = Parse(json)) Serial.Overwrite(objectToOverwrite, doc.RootElement, null);
        }

        static JsonDocument Parse(string json)
        {
            return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
        }
    }
}
