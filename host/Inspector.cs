using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What a scene file and the inspector would hold: builders make GameObjects and set the serialized
/// fields of their components by name, through reflection.
/// </summary>
static class Inspector
{
    const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>A new GameObject under parent (or at the root).</summary>
    public static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds a component and sets its fields from name/value pairs.</summary>
    public static T Add<T>(GameObject go, params object[] pairs) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        SetAll(c, pairs);
        return c;
    }

    public static void SetAll(object target, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            Set(target, (string)pairs[i], pairs[i + 1]);
        }
    }

    public static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, AnyInstance | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return f;
            }
        }
        throw new MissingFieldException(type.Name, name);
    }

    public static object Get(object target, string name)
    {
        return Field(target.GetType(), name).GetValue(target);
    }

    /// <summary>Sets a field; an object[] becomes an array or list of the field's element type, and
    /// a string is parsed into the field's type.</summary>
    public static void Set(object target, string name, object value)
    {
        FieldInfo f = Field(target.GetType(), name);
        f.SetValue(target, Convert(value, f.FieldType));
    }

    static object Convert(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
        {
            return value;
        }
        object[] items = value as object[];
        if (items != null && type.IsArray)
        {
            Array array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                array.SetValue(Convert(items[i], type.GetElementType()), i);
            }
            return array;
        }
        if (items != null && typeof(IList).IsAssignableFrom(type))
        {
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in items)
            {
                list.Add(Convert(item, type.GetGenericArguments()[0]));
            }
            return list;
        }
        string text = value as string;
        if (text != null)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(Vector2))
            {
                float[] v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return new Vector2(v[0], v[1]);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>A new element of an array or list field's element type (a [Serializable] config class),
    /// with its fields set from name/value pairs.</summary>
    public static object Elem(object owner, string field, params object[] pairs)
    {
        Type type = Field(owner.GetType(), field).FieldType;
        Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        return New(element, pairs);
    }

    /// <summary>A new instance of a [Serializable] class, its fields set from name/value pairs.</summary>
    public static object New(Type type, params object[] pairs)
    {
        // As the engine deserializes: without running a constructor when there is no parameterless one.
        object o = type.GetConstructor(AnyInstance, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(type, true)
            : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        SetAll(o, pairs);
        return o;
    }

    /// <summary>A nested type of a game class by name (the inspector's config classes are private).</summary>
    public static Type Nested(Type owner, string name)
    {
        return owner.GetNestedType(name, BindingFlags.Public | BindingFlags.NonPublic);
    }

    /// <summary>The host's --set Type.m_field=value: sets the field on every component of that type
    /// in the scene before it wakes.</summary>
    public static void Override(string assignment)
    {
        int dot = assignment.IndexOf('.');
        int eq = assignment.IndexOf('=');
        string typeName = assignment.Substring(0, dot);
        string field = assignment.Substring(dot + 1, eq - dot - 1);
        string value = assignment.Substring(eq + 1);
        foreach (GameObject go in Engine.SceneObjects())
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c.GetType().Name == typeName)
                {
                    Set(c, field, value);
                }
            }
        }
    }
}
