// Replacement for HOTween 1.x (Holoville): one tweened field or property of a target, found by
// reflection, with its start and change held as float components.
using System;
using System.Reflection;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal sealed class PropertyTween
    {
        enum Kind
        {
            Float,
            Int,
            Vector2,
            Vector3,
            Euler,
            Quaternion,
            Color,
            Path,
        }

        /// <summary>
        /// Non-public members are found here too, unlike HOTween, which tweens only public instance
        /// fields and properties.
        /// </summary>
        const BindingFlags AnyDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        readonly object m_target;
        readonly string m_name;
        readonly PropertyInfo m_property;
        readonly FieldInfo m_field;
        readonly Type m_type;
        readonly Kind m_kind;
        readonly float[] m_value;
        readonly bool m_relative;
        readonly PlugVector3Path m_path;
        float[] m_start;
        float[] m_change;
        Quaternion m_startRotation;
        Quaternion m_endRotation;

        PropertyTween(object target, string name, PropertyInfo property, FieldInfo field, Kind kind, object value, bool relative)
        {
            m_target = target;
            m_name = name;
            m_property = property;
            m_field = field;
            m_type = property != null ? property.PropertyType : field.FieldType;
            m_kind = kind;
            m_relative = relative;
            m_path = value as PlugVector3Path;
            if (kind == Kind.Quaternion)
            {
                m_endRotation = (Quaternion)value;
            }
            else if (kind != Kind.Path)
            {
                m_value = ToFloats(value, kind);
            }
        }

        /// <summary>The tween of a named field or property (any access level), or null with a warning
        /// when there is no such member or its type can't be tweened with that value.</summary>
        internal static PropertyTween Create(object target, string name, object value, bool relative)
        {
            if (target == null)
            {
                Debug.LogWarning("HOTween: the target is null, '" + name + "' is not tweened");
                return null;
            }
            PropertyInfo property = null;
            FieldInfo field = null;
            for (Type t = target.GetType(); t != null && property == null && field == null; t = t.BaseType)
            {
                property = t.GetProperty(name, AnyDeclared);
                if (property != null && (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0))
                {
                    property = null;
                }
                if (property == null)
                {
                    field = t.GetField(name, AnyDeclared);
                }
            }
            if (property == null && field == null)
            {
                Debug.LogWarning("HOTween: " + target.GetType().Name + " has no field or property '" + name + "' to tween");
                return null;
            }
            Type type = property != null ? property.PropertyType : field.FieldType;
            Kind kind;
            if (!KindOf(type, value, out kind))
            {
                Debug.LogWarning("HOTween: " + target.GetType().Name + "." + name + " (" + type.Name + ") can't be tweened to "
                    + (value == null ? "null" : value.GetType().Name));
                return null;
            }
            return new PropertyTween(target, name, property, field, kind, value, relative);
        }

        static bool KindOf(Type type, object value, out Kind kind)
        {
            kind = Kind.Float;
            bool number = value is float || value is double || value is int || value is long || value is short || value is byte
                || value is decimal || value is uint;
            if (type == typeof(float) || type == typeof(double))
            {
                kind = Kind.Float;
                return number;
            }
            if (type == typeof(int) || type == typeof(long) || type == typeof(short))
            {
                kind = Kind.Int;
                return number;
            }
            if (type == typeof(Vector2))
            {
                kind = Kind.Vector2;
                return value is Vector2 || value is Vector3;
            }
            if (type == typeof(Vector3))
            {
                kind = value is PlugVector3Path ? Kind.Path : Kind.Vector3;
                return value is Vector2 || value is Vector3 || value is PlugVector3Path;
            }
            if (type == typeof(Quaternion))
            {
                kind = value is Vector3 ? Kind.Euler : Kind.Quaternion;
                return value is Vector3 || value is Quaternion;
            }
            if (type == typeof(Color))
            {
                kind = Kind.Color;
                return value is Color;
            }
            return false;
        }

        static float[] ToFloats(object value, Kind kind)
        {
            switch (kind)
            {
                case Kind.Float:
                case Kind.Int:
                    return new[] { Convert.ToSingle(value) };
                case Kind.Vector2:
                    {
                        Vector2 v = value is Vector3 ? (Vector2)(Vector3)value : (Vector2)value;
                        return new[] { v.x, v.y };
                    }
                case Kind.Vector3:
                case Kind.Euler:
                    {
                        Vector3 v = value is Vector2 ? (Vector3)(Vector2)value : (Vector3)value;
                        return new[] { v.x, v.y, v.z };
                    }
                case Kind.Color:
                    {
                        Color c = (Color)value;
                        return new[] { c.r, c.g, c.b, c.a };
                    }
            }
            return null;
        }

        object FromFloats(float[] v)
        {
            switch (m_kind)
            {
                case Kind.Float:
                    return Convert.ChangeType(v[0], m_type);
                case Kind.Int:
                    return Convert.ChangeType(Math.Round(v[0]), m_type);
                case Kind.Vector2:
                    return new Vector2(v[0], v[1]);
                case Kind.Vector3:
                    return new Vector3(v[0], v[1], v[2]);
                case Kind.Euler:
                    return Quaternion.Euler(new Vector3(v[0], v[1], v[2]));
                case Kind.Color:
                    return new Color(v[0], v[1], v[2], v[3]);
            }
            return null;
        }

        internal object Target { get { return m_target; } }

        object Get() { return m_property != null ? m_property.GetValue(m_target, null) : m_field.GetValue(m_target); }

        void Set(object value)
        {
            if (m_property != null)
            {
                m_property.SetValue(m_target, value, null);
            }
            else
            {
                m_field.SetValue(m_target, value);
            }
        }

        float[] Current()
        {
            object current = Get();
            if (m_kind == Kind.Euler)
            {
                current = ((Quaternion)current).eulerAngles;
            }
            return ToFloats(current, m_kind);
        }

        /// <summary>For To tweens, when they start: from the current value to the given (or current plus given).</summary>
        internal void SetupTo()
        {
            if (m_kind == Kind.Path)
            {
                return;
            }
            if (m_kind == Kind.Quaternion)
            {
                m_startRotation = (Quaternion)Get();
                if (m_relative)
                {
                    m_endRotation = m_startRotation * m_endRotation;
                }
                return;
            }
            m_start = Current();
            m_change = new float[m_start.Length];
            for (int i = 0; i < m_start.Length; i++)
            {
                m_change[i] = m_relative ? m_value[i] : m_value[i] - m_start[i];
            }
        }

        /// <summary>For From tweens, at once: from the given (or current plus given) to the current
        /// value, and the target is put at the start.</summary>
        internal void SetupFrom()
        {
            if (m_kind == Kind.Path)
            {
                return;
            }
            if (m_kind == Kind.Quaternion)
            {
                Quaternion current = (Quaternion)Get();
                m_startRotation = m_relative ? current * m_endRotation : m_endRotation;
                m_endRotation = current;
                return;
            }
            float[] end = Current();
            m_start = new float[end.Length];
            m_change = new float[end.Length];
            for (int i = 0; i < end.Length; i++)
            {
                m_start[i] = m_relative ? end[i] + m_value[i] : m_value[i];
                m_change[i] = end[i] - m_start[i];
            }
        }

        /// <summary>Sets the value at an eased fraction; p_increment loops of change are added first
        /// (Incremental loops).</summary>
        internal void Apply(float p_fraction, int p_increment)
        {
            switch (m_kind)
            {
                case Kind.Path:
                    if (m_path.IsUsable)
                    {
                        Set(m_path.GetPoint(p_fraction));
                        Transform tr = m_target as Transform;
                        if (m_path.m_orient && tr != null)
                        {
                            m_path.Orient(tr, m_name != "position", p_fraction);
                        }
                    }
                    return;
                case Kind.Quaternion:
                    Set(Quaternion.SlerpUnclamped(m_startRotation, m_endRotation, p_fraction));
                    return;
            }
            float f = p_fraction + p_increment;
            float[] v = new float[m_start.Length];
            for (int i = 0; i < v.Length; i++)
            {
                v[i] = m_start[i] + m_change[i] * f;
            }
            Set(FromFloats(v));
        }
    }
}
