// Stand-in for the Unity engine: Instantiate's deep copy (hierarchy, components, serialized fields; references inside the copy point at the copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // the NotSerialized / Serializable flags are what Unity reads too

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool holdActivation = false)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Object copy;
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src != null)
            {
                GameObject root = CloneTree(src, map);
                root.name = src.name + "(Clone)";
                Transform t = root.transform;
                if (parent != null)
                {
                    t.m_Parent = parent;
                    parent.m_Children.Add(t);
                    if (worldPositionStays) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
                }
                else
                {
                    Runtime.roots.Add(root);
                    t.m_LocalPosition = src.transform.position;
                    t.m_LocalRotation = src.transform.rotation;
                }
                copy = (Object)map[original];
            }
            else
            {
                copy = (Object)Resources.CreateBlank(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
            }
            if (!holdActivation) Activate(copy);
            return copy;
        }

        /// <summary>Runs Awake/OnEnable of a new copy if it is active.</summary>
        internal static void Activate(Object copy)
        {
            GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
            if (go != null) Runtime.Refresh(go);
        }

        private static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
        {
            GameObject root = CreateCopies(s, map);
            foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
                if (p.Key is Component) CopyFields(p.Key, p.Value, map);
            return root;
        }

        private static GameObject CreateCopies(GameObject s, Dictionary<object, object> map)
        {
            Transform t = (Transform)Activator.CreateInstance(s.transform.GetType(), true);
            GameObject d = new GameObject(s.name, true, t);
            d.isAsset = false;
            d.m_ActiveSelf = s.m_ActiveSelf;
            d.tag = s.tag;
            d.layer = s.layer;
            map[s] = d;
            map[s.transform] = t;
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = d;
                d.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in s.transform.m_Children)
            {
                if (child.destroyed) continue;
                GameObject dc = CreateCopies(child.gameObject, map);
                dc.transform.m_Parent = t;
                t.m_Children.Add(dc.transform);
            }
            return d;
        }

        /// <summary>Copies the fields Unity would serialize: in engine types all fields, in game types the
        /// public ones and [SerializeField] ones; never [NonSerialized], delegates or non-serializable types
        /// (those keep the copy's own initial value, so copies share no listeners).</summary>
        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (TryCopy(v, map, out object nv)) f.SetValue(dst, nv);
            }
        }

        private static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsLiteral || !Serializable(f.FieldType)) continue;
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    list.Add(f);
                }
            return s_Fields[type] = list.ToArray();
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t == typeof(object)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly) return !t.IsInterface;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface;
        }

        private static bool TryCopy(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            // A null field stays null here, while Unity's serializer fills a null field of a
            // serializable custom class with a new instance.
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) copy = m; return true; }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return true;
            // A plain object shared by several fields stays shared in the copy, and cycles are
            // kept. Unity's serializer instead gives each reference its own copy.
            if (map.TryGetValue(v, out object done)) { copy = done; return true; }
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), map, out object e)) na.SetValue(e, i);
                copy = na;
                return true;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object x in list) nl.Add(TryCopy(x, map, out object e) ? e : null);
                copy = nl;
                return true;
            }
            if (!Serializable(t)) return false;
            object n = Resources.CreateBlank(t);
            map[v] = n;
            CopyFields(v, n, map);
            copy = n;
            return true;
        }
    }
}
