// Stand-in for the Unity engine: Instantiate. It copies a hierarchy with its components and their
// serialized fields, and points references inside the original at their copies, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Engine.BeginLoad();
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                Engine.roots.Remove(copy);
                copy.isAsset = true;
                foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy.transform.SetParent(parent, worldPositionStays);
                Engine.SetAsset(copy, false);
                if (parent == null) Engine.roots.Add(copy);
            }
            finally
            {
                Engine.EndSilently();
            }
            Engine.ActiveChanged(copy, false);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component cc = c is Transform && !(c is RectTransform) ? copy.transform : copy.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabledValue;
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed) continue;
                GameObject childCopy = CloneTree(child.gameObject, map);
                Engine.roots.Remove(childCopy);
                childCopy.transform.parentRef = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject) return;
            if (from is Transform t)
            {
                Transform tt = (Transform)to;
                tt.localPosition = t.localPosition;
                tt.localRotation = t.localRotation;
                tt.localScale = t.localScale;
                if (t is RectTransform rt)
                {
                    RectTransform rtt = (RectTransform)tt;
                    rtt.anchoredPosition = rt.anchoredPosition;
                    rtt.sizeDelta = rt.sizeDelta;
                    rtt.anchorMin = rt.anchorMin;
                    rtt.anchorMax = rt.anchorMax;
                    rtt.pivot = rt.pivot;
                }
                return;
            }
            CopySerialized(from, to, from.GetType(), map, 0);
        }

        static void CopySerialized(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type current = type; current != null && current != typeof(Component) && current != typeof(Object) && current != typeof(object); current = current.BaseType)
                foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(field)) field.SetValue(to, CopyValue(field.GetValue(from), map, depth + 1));
        }

        static bool IsSerialized(FieldInfo field)
        {
            if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || field.IsInitOnly) return false;
            bool engineType = field.DeclaringType.Assembly == typeof(Object).Assembly;
            if (!engineType && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) return false;
            Type type = field.FieldType;
            return !typeof(Delegate).IsAssignableFrom(type) && !typeof(IDictionary).IsAssignableFrom(type);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (depth > 8) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(value is IDictionary) && !(value is Delegate))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null) copy = ctor.Invoke(null);
                CopySerialized(value, copy, type, map, depth);
                return copy;
            }
            // Values of a class without [Serializable], and non-generic lists, come back as the
            // same object, so the clone shares them with the original. Unity does not serialize
            // such fields, so its clone keeps whatever its own construction set.
            return value;
        }
    }
}
