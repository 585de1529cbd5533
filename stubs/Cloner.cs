// Instantiate's deep copy for the engine stand-in: the hierarchy, every component, and the fields
// the engine serialises (a script's public and [SerializeField] fields; all of an engine
// component's state), with references inside the copied hierarchy pointed at the copies. Like the
// engine, a script's serialised strings, lists, arrays and [Serializable] objects are never null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject;
            if (root == null && original is Component) root = ((Component)(Object)original).gameObject;
            if (root == null)
            {
                var material = original as Material;
                // Only GameObjects, components and Materials can be cloned here; any other object
                // throws, whereas Unity's Instantiate also copies other assets such as
                // ScriptableObjects.
                if (material == null) throw new ArgumentException("Cannot instantiate " + original.GetType().Name);
                return (T)(Object)new Material(material) { name = material.name + "(Clone)" };
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> sources = Engine.Subtree(root);
            var clones = new List<GameObject>();
            foreach (GameObject src in sources)
            {
                var go = new GameObject(src == root ? src.name + "(Clone)" : src.name, false);
                go.m_ActiveSelf = src.m_ActiveSelf;
                go.tag = src.tag;
                go.layer = src.layer;
                map[src] = go;
                map[src.m_Transform] = go.m_Transform;
                clones.Add(go);
            }
            for (int i = 0; i < sources.Count; i++)
            {
                Transform s = sources[i].m_Transform, c = clones[i].m_Transform;
                if (i > 0)
                {
                    c.m_Parent = (Transform)map[s.m_Parent];
                    c.m_Parent.m_Children.Add(c);
                }
                c.localPosition = s.localPosition;
                c.localRotation = s.localRotation;
                c.localScale = s.localScale;
            }
            Transform top = clones[0].m_Transform;
            top.localPosition = position ?? root.m_Transform.position;
            top.localRotation = rotation ?? root.m_Transform.rotation;
            top.localScale = root.m_Transform.lossyScale;

            var pairs = new List<KeyValuePair<Component, Component>>();
            for (int i = 0; i < sources.Count; i++)
            {
                foreach (Component src in sources[i].m_Components)
                {
                    if (src is Transform || src.m_Destroyed) continue;
                    var copy = (Component)Activator.CreateInstance(src.GetType(), true);
                    clones[i].Attach(copy);
                    map[src] = copy;
                    pairs.Add(new KeyValuePair<Component, Component>(src, copy));
                }
            }
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);

            bool holding = Engine.s_Holding;
            Engine.s_Holding = true;
            foreach (var pair in pairs) Engine.ComponentAdded(pair.Value);
            Engine.s_Holding = holding;
            if (!holding && clones[0].IsLive) Engine.Activate(clones[0]);
            return (T)map[original];
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                    BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0) yield return f;
        }

        static bool IsScriptField(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && IsSerializable(f.FieldType);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == s_Engine) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                bool engine = f.DeclaringType.Assembly == s_Engine;
                if (!engine && !IsScriptField(f)) continue;
                f.SetValue(dst, Remap(f.GetValue(src), map, engine));
            }
            if (!(src is Component) || src.GetType().Assembly != s_Engine) InitSerialized(dst);
        }

        static object Remap(object value, Dictionary<Object, Object> map, bool engine)
        {
            if (value == null) return null;
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            var array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map, engine), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(Remap(item, map, engine));
                return list;
            }
            if (engine)
            {
                if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Dictionary<,>) ||
                                        t.GetGenericTypeDefinition() == typeof(HashSet<>)))
                    return Activator.CreateInstance(t, value);
                return value;
            }
            object result = Activator.CreateInstance(t, true);
            CopyFields(value, result, map);
            return result;
        }

        // A script's serialised fields as the engine leaves them: strings, arrays, lists and
        // [Serializable] objects are made empty rather than null.
        internal static void InitSerialized(object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == s_Engine || !IsScriptField(f) || f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (typeof(Object).IsAssignableFrom(t)) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (!t.IsValueType && !t.IsAbstract && !t.IsInterface)
                {
                    object value = Activator.CreateInstance(t, true);
                    if (!(value is IList)) InitSerialized(value);
                    f.SetValue(target, value);
                }
            }
        }
    }
}
