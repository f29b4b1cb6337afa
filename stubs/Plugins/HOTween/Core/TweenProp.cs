// Stand-in for the HOTween plug-in: one field or property of a tween's target (float, Vector3, Quaternion or Color), found by name.
using System;
using System.Reflection;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal sealed class TweenProp
    {
        readonly object value;
        readonly bool isRelative;
        readonly ABSTweenPlugin plugin;
        readonly PropertyInfo property;
        readonly FieldInfo field;
        readonly Type type;
        bool euler;             // a Vector3 of angles tweened on a Quaternion member
        object start, end;

        TweenProp(object value, bool isRelative, ABSTweenPlugin plugin, PropertyInfo property, FieldInfo field)
        {
            this.value = value;
            this.isRelative = isRelative;
            this.plugin = plugin == null ? null : plugin.Copy();
            this.property = property;
            this.field = field;
            type = property != null ? property.PropertyType : field.FieldType;
        }

        /// <summary>The member of that name (public or not, on the target's class or a base); null, with a warning, if there is none.</summary>
        internal static TweenProp Find(object target, TweenParms.PropParms parms)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target == null ? null : target.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(parms.name, flags);
                if (p != null && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                    return new TweenProp(parms.value, parms.isRelative, parms.plugin, p, null);
                FieldInfo f = t.GetField(parms.name, flags);
                if (f != null)
                    return new TweenProp(parms.value, parms.isRelative, parms.plugin, null, f);
            }
            Debug.LogWarning("HOTween: " + (target == null ? "null" : target.GetType().Name) + " has no field or property \"" + parms.name + "\" to tween");
            return null;
        }

        object Get(object target) { return property != null ? property.GetValue(target, null) : field.GetValue(target); }

        void Set(object target, object v)
        {
            if (property != null) property.SetValue(target, v, null);
            else field.SetValue(target, v);
        }

        /// <summary>Takes the start and end values; a From tween swaps them.</summary>
        internal void Startup(object target, bool isFrom)
        {
            object current = Get(target);
            if (plugin != null)
            {
                plugin.Startup(current);
                return;
            }
            object v = ConvertTo(value, type);
            if (current is Quaternion q && v is Vector3)
            {
                euler = true;
                current = q.eulerAngles;
            }
            object other = isRelative ? Add(current, v) : v;
            start = isFrom ? other : current;
            end = isFrom ? current : other;
        }

        internal void Apply(object target, float t)
        {
            object v = plugin != null ? plugin.Evaluate(Get(target), t) : Lerp(start, end, t);
            Set(target, euler ? Quaternion.Euler((Vector3)v) : v);
        }

        /// <summary>How far the value goes (degrees for a rotation), for a speed-based tween.</summary>
        internal float Distance()
        {
            switch (start)
            {
                case float f: return Math.Abs((float)end - f);
                case Vector3 v: return ((Vector3)end - v).magnitude;
                case Quaternion q: return Angle(q, (Quaternion)end);
            }
            return 1;
        }

        static object ConvertTo(object v, Type type)
        {
            if (v == null || v.GetType() == type) return v;
            if (type == typeof(float) && v is IConvertible) return Convert.ToSingle(v);
            if (type == typeof(Vector3) && v is Vector2 v2) return (Vector3)v2;
            return v;
        }

        static object Add(object a, object b)
        {
            switch (a)
            {
                case float f: return f + (float)b;
                case Vector3 v: return v + (Vector3)b;
                case Quaternion q: return q * (Quaternion)b;
            }
            // In this stub, a relative value of any other type replaces the member's value instead
            // of being added to it. HOTween's own plug-ins add relative values for types such as
            // int and Vector2 members.
            return b;
        }

        // t may leave 0..1 (back and elastic eases), so nothing here clamps.
        static object Lerp(object a, object b, float t)
        {
            switch (a)
            {
                case float f: return f + ((float)b - f) * t;
                case Vector3 v: return v + ((Vector3)b - v) * t;
                case Quaternion q: return Slerp(q, (Quaternion)b, t);
                case Color c:
                    Color e = (Color)b;
                    return new Color(c.r + (e.r - c.r) * t, c.g + (e.g - c.g) * t, c.b + (e.b - c.b) * t, c.a + (e.a - c.a) * t);
            }
            // In this stub, any other member type, such as int, Vector2 or Rect, keeps its start
            // value and jumps to the end value only once t reaches 1. HOTween tweens such types
            // smoothly through its plug-ins.
            return t < 1 ? a : b;
        }

        static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        static float Angle(Quaternion a, Quaternion b)
        {
            return 2 * MathF.Acos(Math.Min(Math.Abs(Dot(a, b)), 1f)) * 180 / MathF.PI;
        }

        // Spherical interpolation the short way round, not clamped.
        static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float dot = Dot(a, b);
            if (dot < 0)
            {
                dot = -dot;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            float wa = 1 - t, wb = t;
            if (dot < 0.9995f)
            {
                float angle = MathF.Acos(dot), sin = MathF.Sin(angle);
                wa = MathF.Sin((1 - t) * angle) / sin;
                wb = MathF.Sin(t * angle) / sin;
            }
            float x = wa * a.x + wb * b.x, y = wa * a.y + wb * b.y, z = wa * a.z + wb * b.z, w = wa * a.w + wb * b.w;
            float n = MathF.Sqrt(x * x + y * y + z * z + w * w);
            return n > 0 ? new Quaternion(x / n, y / n, z / n, w / n) : b;
        }
    }
}
