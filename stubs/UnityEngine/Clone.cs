// Stand-in for what Unity's Object.Instantiate does (engine not available here): copies an object the
// way Unity's serializer would. A GameObject (or a component's GameObject) is copied with its whole
// tree: new GameObjects and Transforms, each component made anew (its constructor and field
// initializers run) and its serialized fields copied: in the game's own classes the public and
// [SerializeField] fields that are not readonly or [NonSerialized]; in stand-in classes (engine, UI,
// SDKs) every field, as they stand for the engine's own serialized state. Values copied: primitives,
// enums, strings, structs, [Serializable] classes, arrays and List<T> of those (each copied anew),
// references to engine objects (remapped to the clone when they point into the copied tree, kept
// otherwise) and, in stand-in classes, delegates (rebound to the clone when their target is in the
// tree, as persistent UnityEvent listeners are). Other fields keep the new object's initial value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// A new instance of type: through its parameterless constructor (public or not) when it
        /// has one, else uninitialized.
        internal static object New(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // The game instantiates GameObjects and components only.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject root;
            Engine.suspend++;
            try
            {
                var pairs = new List<KeyValuePair<Component, Component>>();
                root = CopyTree(source, map, pairs);
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map, 0);
                root.objName = source.name + "(Clone)";
                Transform rt = root.transform, st = source.transform;
                if (parent is null)
                {
                    rt.position = st.position;
                    rt.localScale = st.lossyScale;
                    rt.eulerAngles = st.eulerAngles;
                }
                else rt.SetParent(parent, false);
            }
            finally { Engine.suspend--; }
            Engine.Refresh(root);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name) { selfActive = src.selfActive, tag = src.tag };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)New(c.GetType());
                copy.go = go;
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) Engine.behaviours.Add(mb);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.children)
            {
                Transform ct = CopyTree(child.gameObject, map, pairs).transform;
                ct.parentT = go.transform;
                go.transform.children.Add(ct);
            }
            return go;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), map, depth));
        }

        private static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Delegate d: return Rebind(d, map);
                case Array a:
                {
                    var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth), i);
                    return copy;
                }
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Copy(item, map, depth));
                return list;
            }
            if (type.IsValueType)
            {
                // value is already a boxed copy: only its reference fields need copying.
                foreach (FieldInfo f in Fields(type))
                    if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum) f.SetValue(value, Copy(f.GetValue(value), map, depth));
                return value;
            }
            if (depth >= 10) return null;   // Unity's serialization depth limit
            object obj = New(type);
            CopyFields(value, obj, map, depth + 1);
            return obj;
        }

        private static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] calls = d.GetInvocationList();
            if (calls.Length > 1)
            {
                Delegate all = null;
                foreach (Delegate call in calls) all = Delegate.Combine(all, Rebind(call, map));
                return all;
            }
            if (d.Target is Object target && map.TryGetValue(target, out object clone))
                return Delegate.CreateDelegate(d.GetType(), clone, d.Method, false) ?? d;
            return d;
        }

        /// The fields Instantiate copies for an object of this type (see the top of the file).
        private static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && !IsCore(t); t = t.BaseType)
                {
                    bool standIn = Engine.IsStandIn(t);
                    foreach (FieldInfo f in t.GetFields(Declared))
                    {
                        if (!Copyable(f.FieldType, standIn)) continue;
                        if (!standIn && (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))) continue;
                        list.Add(f);
                    }
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        private static bool IsCore(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(GameObject);

        private static bool Copyable(Type t, bool standIn)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return standIn;
            if (t.IsArray) return t.GetArrayRank() == 1 && Copyable(t.GetElementType(), standIn);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0], standIn);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
        }
    }
}
