// Stand-in for Unity's Instantiate: copies a GameObject and its children the way Unity's
// serializer does. Serialized fields are copied, references inside the copied hierarchy point at
// the copies, and every other field keeps its initializer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity's Instantiate can also copy other assets, such as a ScriptableObject. This
            // stub accepts only a GameObject or a component and throws ArgumentException for
            // anything else.
            var source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("Only a GameObject or a component can be instantiated");
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Engine.Register(clone);
            foreach (var receiver in map.Values.OfType<ISerializationCallbackReceiver>())
            {
                receiver.OnAfterDeserialize();
            }
            foreach (var c in map.Values.OfType<Component>())
            {
                Engine.Added(c);
            }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var t = source.transform;
            var transform = t is RectTransform rect ? new RectTransform { sizeDelta = rect.sizeDelta } : new Transform();
            transform.localPosition = t.localPosition;
            transform.localRotation = t.localRotation;
            transform.localScale = t.localScale;
            var go = new GameObject(source.name, transform) { tag = source.tag, active = source.activeSelf };
            map[source] = go;
            map[t] = transform;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in t.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.Attach(transform);
                Engine.Register(childCopy);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, Copy(field.GetValue(source), map));
            }
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null field stays null in this stub. Unity's serializer keeps no null for these
                // cases: a null serialized array or List comes back empty, and a null field of a
                // serializable class comes back as a new instance.
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var copy) ? copy : obj;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(Copy(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(Copy(item, map));
                    }
                    return newList;
            }
            var type = value.GetType();
            if (type.IsValueType || type == typeof(string))
            {
                return value;
            }
            var instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, map);
            return instance;
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && IsSerializable(f.FieldType)));
                }
                fieldCache[type] = fields = list.ToArray();
            }
            return fields;
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.Namespace == "UnityEngine" && t.IsValueType)
            {
                return true;
            }
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }
    }
}
