// Stand-in for Unity's engine (not Unity's code): what Unity's serialiser does to a script's fields,
// the defaults it gives them and the deep copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Serializer
    {
        const int MaxDepth = 7;

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsSerializable && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System")) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
            // Arrays and Lists whose elements are arrays or Lists pass this check here, for
            // example int[][] or List<List<int>>. Unity's serialiser skips such nested containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            return IsSerializableClass(t);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Only public fields are taken. Unity also serialises non-public fields marked
            // [SerializeField], which this stub never fills with defaults or copies.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
                    if (!f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType)) yield return f;
        }

        // A null string becomes "", an array an empty array, a List a new list, a [Serializable]
        // class a new instance.
        internal static void Defaults(object target, int depth = 0)
        {
            if (target is Component && !(target is MonoBehaviour)) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (v == null) f.SetValue(target, v = Blank(t, depth));
                if (v == null) continue;
                if (IsSerializableClass(t)) Defaults(v, depth + 1);
                else if (t.IsArray && IsSerializableClass(t.GetElementType()) && depth < MaxDepth)
                {
                    Array a = (Array)v;
                    for (int i = 0; i < a.Length; i++)
                    {
                        if (a.GetValue(i) == null) a.SetValue(Activator.CreateInstance(t.GetElementType()), i);
                        Defaults(a.GetValue(i), depth + 1);
                    }
                }
            }
        }

        static object Blank(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (IsSerializableClass(t) && depth < MaxDepth) return Activator.CreateInstance(t);
            return null;
        }

        internal static void Copy(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is MonoBehaviour)
            {
                foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Value(f.GetValue(src), map, 0));
                ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
                Defaults(dst);
                return;
            }
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(dst, Value(f.GetValue(src), map, MaxDepth));
        }

        static object Value(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || depth >= MaxDepth) return v;
            if (t.IsArray)
            {
                Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (IsList(t))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) l.Add(Value(item, map, depth + 1));
                return l;
            }
            object copy = Activator.CreateInstance(t);
            foreach (FieldInfo f in Fields(t)) f.SetValue(copy, Value(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
