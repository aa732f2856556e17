// Stand-in for the Unity engine: JsonUtility (ToJson, FromJson) with Unity's rules (public and [SerializeField] fields
// of [Serializable] types, lists and arrays of them, ISerializationCallbackReceiver called around
// them; no dictionaries, properties or references to engine objects). Newtonsoft.Json writes and
// reads the JSON text itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : Write(obj).ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json)
        {
            // Any type is built here, engine objects included, while Unity's FromJson throws for
            // MonoBehaviour and ScriptableObject types, which need FromJsonOverwrite.
            object target = Activator.CreateInstance(typeof(T), true);
            Read(JObject.Parse(json), target);
            return (T)target;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Supported(f.FieldType));
        }

        static bool Supported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            // A list or array of lists passes whenever its inner element does, so nested lists are
            // written and read here, while Unity's serializer skips such fields.
            if (IsList(t)) return Supported(Element(t));
            if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return t.IsSerializable && t.Namespace != "System" && t.Namespace?.StartsWith("System.") != true;
        }

        static bool IsList(Type t) { return t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static Type Element(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        static JObject Write(object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            var json = new JObject();
            foreach (FieldInfo f in Fields(obj.GetType())) json[f.Name] = WriteValue(f.GetValue(obj), f.FieldType);
            return json;
        }

        static JToken WriteValue(object value, Type t)
        {
            if (t == typeof(string)) return new JValue((string)value ?? "");
            if (t.IsEnum) return new JValue(Convert.ToInt64(value));
            if (t.IsPrimitive) return new JValue(value);
            if (IsList(t))
                return new JArray(((IEnumerable)value ?? new object[0]).Cast<object>().Select(v => WriteValue(v, Element(t))));
            return Write(value ?? Activator.CreateInstance(t, true));
        }

        static void Read(JObject json, object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (json.TryGetValue(f.Name, out JToken token)) f.SetValue(target, ReadValue(token, f.FieldType, f.GetValue(target)));
            }
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object ReadValue(JToken token, Type t, object existing)
        {
            if (t.IsEnum) return Enum.ToObject(t, token.Value<long>());
            if (t.IsPrimitive || t == typeof(string)) return token.ToObject(t);
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(Element(t)));
                foreach (JToken item in (JArray)token) list.Add(ReadValue(item, Element(t), null));
                if (!t.IsArray) return list;
                Array array = Array.CreateInstance(Element(t), list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object target = existing ?? Activator.CreateInstance(t, true);
            Read((JObject)token, target);
            return target;
        }
    }
}
