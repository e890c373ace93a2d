// Stand-in for the engine's serializer: which fields it keeps (public or [SerializeField]), how
// Instantiate copies them, and how a ScriptableObject is read from a .json asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialized
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Public fields marked [NonSerialized] and readonly fields are kept here, where
            // Unity's serializer skips both.
            for (; type != null && type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && Keeps(field.FieldType))
                        yield return field;
        }

        /// <summary>
        /// Arrays and lists are followed to any depth, so nested lists and arrays of arrays count
        /// as kept, though Unity does not serialize them. A [Serializable] struct outside
        /// UnityEngine is not kept, though Unity serializes one.
        /// </summary>
        static bool Keeps(Type type)
        {
            if (type.IsArray)
                return Keeps(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Keeps(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && type.Namespace == "UnityEngine")
                || (type.IsDefined(typeof(SerializableAttribute), false) && type.IsClass && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type));
        }

        /// <summary>Serialized lists and arrays start empty, never null.</summary>
        internal static void FillEmptyLists(object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
                if (field.GetValue(target) == null && (field.FieldType.IsArray || field.FieldType.IsGenericType))
                    field.SetValue(target, field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : Activator.CreateInstance(field.FieldType));
        }

        /// <summary>Copies the kept fields; references to objects in the copied hierarchy point at
        /// their copies.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(from.GetType()))
                field.SetValue(to, Copy(field.GetValue(from), field.FieldType, map));
        }

        static object Copy(object value, Type type, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (obj != null)
                return map.ContainsKey(obj) ? map[obj] : obj;
            if (value == null || type.IsValueType || value is string)
                return value;
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (element != null)
                return Collection(type, ((IEnumerable)value).Cast<object>().Select(item => Copy(item, element, map)).ToList());
            object copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        static object Collection(Type type, List<object> items)
        {
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                    array.SetValue(items[i], i);
                return array;
            }
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in items)
                list.Add(item);
            return list;
        }

        internal static object FromJson(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null || typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
                return null;
            if (type == typeof(string))
                return json.GetString();
            if (type.IsEnum)
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt32());
            if (type.IsPrimitive)
                return json.Deserialize(type);
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (element != null)
                return Collection(type, json.EnumerateArray().Select(item => FromJson(item, element)).ToList());
            object target = Activator.CreateInstance(type, true);
            foreach (FieldInfo field in Fields(type))
            {
                JsonElement value;
                if (json.TryGetProperty(field.Name, out value))
                    field.SetValue(target, FromJson(value, field.FieldType));
            }
            FillEmptyLists(target);
            return target;
        }
    }
}
