// Stand-in for the engine's Instantiate: copies a GameObject hierarchy with the serialized fields of
// each component (public or [SerializeField], as the engine serializes them) and points references
// into the copied hierarchy at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate is done in two passes under one build: CopyHierarchy makes each object and a
    /// blank component of each type while mapping originals to copies, then CopyFields fills the
    /// serialized fields, so Awake runs only after every field is set.
    /// </summary>
    static class Cloner
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Engine.BeginBuild();
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Component from = pair.Key as Component;
                    if (from != null && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
            }
            finally
            {
                Engine.EndBuild();
            }
            Engine.Refresh(copy);
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            copy.m_activeSelf = source.m_activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            Transform st = source.transform;
            Transform ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_gameObject = copy;
                copy.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.m_children)
            {
                GameObject childCopy = CopyHierarchy(child.m_gameObject, map);
                childCopy.transform.m_parent = ct;
                ct.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
                    }
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract)
            {
                return false;
            }
            // Any struct counts as serializable here, while Unity needs [Serializable] on a custom
            // struct.
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), type.GetElementType(), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                Type element = type.GetGenericArguments()[0];
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, element, map));
                }
                return copy;
            }
            // A nested serializable class or struct gets all its instance fields copied, private
            // and [NonSerialized] ones included, while Unity copies only the fields it serializes
            // and leaves the rest at the values the constructor gives.
            object clone = type.IsValueType ? value : Activator.CreateInstance(value.GetType(), true);
            if (!type.IsValueType || !value.GetType().IsPrimitive)
            {
                for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(AnyInstance))
                    {
                        if (!f.IsStatic)
                        {
                            f.SetValue(clone, CopyValue(f.GetValue(value), f.FieldType, map));
                        }
                    }
                }
            }
            return clone;
        }
    }
}
