// Stand-in for Unity's serialization (JsonUtility, ISerializationCallbackReceiver and the rules of
// which fields are serialized: public or [SerializeField], of serializable types). Parsing is
// handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            JsonNode node = Serialization.Write(obj, obj.GetType());
            return node.ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }

        /// <summary>An empty text gives null.</summary>
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            object obj = Serialization.Create(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            JsonObject node = JsonNode.Parse(json) as JsonObject;
            if (node == null)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            Serialization.Fill(objectToOverwrite, node);
        }
    }

    internal static class Serialization
    {
        internal static object Create(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Serialized arrays, lists and strings are never null: empty until given.</summary>
        internal static void SetDefaults(object target)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType(), true))
            {
                if (field.GetValue(target) != null)
                {
                    continue;
                }
                // Unity also creates an instance for a null field of a [Serializable] class when
                // it deserializes. This stub only fills in null strings, arrays and lists, so such
                // class fields stay null here.
                if (field.FieldType == typeof(string))
                {
                    field.SetValue(target, string.Empty);
                }
                else if (field.FieldType.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
                else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(target, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        /// <summary>Fields Unity would serialize: public or [SerializeField], not static, const,
        /// readonly or [NonSerialized], of a serializable type; base classes first.</summary>
        internal static List<FieldInfo> SerializedFields(Type type, bool withObjects)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    if (IsSerializable(f.FieldType, withObjects))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fields;
        }

        internal static bool IsSerializable(Type type, bool withObjects)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return withObjects;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), withObjects);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0], withObjects);
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
        }

        internal static JsonNode Write(object value, Type type)
        {
            switch (value)
            {
                case null:
                    return typeof(string) == type ? JsonValue.Create(string.Empty) : null;
                case string s:
                    return JsonValue.Create(s);
                case bool b:
                    return JsonValue.Create(b);
                case Enum e:
                    return JsonValue.Create(Convert.ToInt64(e, CultureInfo.InvariantCulture));
                case float f:
                    return JsonValue.Create(f);
                case double d:
                    return JsonValue.Create(d);
                case IConvertible c when type.IsPrimitive:
                    return JsonValue.Create(Convert.ToInt64(c, CultureInfo.InvariantCulture));
                case IList list:
                    JsonArray array = new JsonArray();
                    Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    foreach (object item in list)
                    {
                        array.Add(Write(item, element));
                    }
                    return array;
            }
            if (value is ISerializationCallbackReceiver receiver)
            {
                receiver.OnBeforeSerialize();
            }
            JsonObject obj = new JsonObject();
            foreach (FieldInfo field in SerializedFields(value.GetType(), false))
            {
                obj[field.Name] = Write(field.GetValue(value), field.FieldType);
            }
            return obj;
        }

        internal static void Fill(object target, JsonObject node)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType(), false))
            {
                if (node.TryGetPropertyValue(field.Name, out JsonNode value))
                {
                    field.SetValue(target, Read(value, field.FieldType, field.GetValue(target)));
                }
            }
            if (target is ISerializationCallbackReceiver receiver)
            {
                receiver.OnAfterDeserialize();
            }
        }

        internal static object Read(JsonNode node, Type type, object existing = null)
        {
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return node is JsonValue ? node.GetValue<JsonElement>().ToString() : node.ToJsonString();
            }
            if (type.IsEnum)
            {
                JsonElement e = node.GetValue<JsonElement>();
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt64());
            }
            if (type == typeof(bool))
            {
                JsonElement e = node.GetValue<JsonElement>();
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(node.GetValue<JsonElement>().GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                JsonArray array = (JsonArray)node;
                Type element = type.GetElementType();
                Array result = Array.CreateInstance(element, array.Count);
                for (int i = 0; i < array.Count; i++)
                {
                    result.SetValue(Read(array[i], element), i);
                }
                return result;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList result = (IList)Activator.CreateInstance(type);
                Type element = type.GetGenericArguments()[0];
                foreach (JsonNode item in (JsonArray)node)
                {
                    result.Add(Read(item, element));
                }
                return result;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return existing;
            }
            object obj = existing ?? Create(type);
            Fill(obj, (JsonObject)node);
            return obj;
        }
    }
}
