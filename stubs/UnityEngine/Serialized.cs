// Stand-in for the Unity engine (not available here): serialized fields — what a new component's fields get from a scene, and Instantiate's copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// New components get empty strings, lists and arrays in their null serialized fields. While a
    /// scene is being built, they also get blank child objects for object and component fields,
    /// down to MaxDepth levels. Instantiate copies a whole object tree inside one build and maps
    /// each original object to its copy. It then copies the game's serialized fields and all fields
    /// of engine components, pointing references inside the tree at their copies.
    /// </summary>
    internal static class Serialized
    {
        // How deep blank child objects are made for component fields of components made that way.
        const int MaxDepth = 3;

        static bool IsCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(GameObject);
        }

        static bool IsEngine(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        // A field the scene file would hold: public or [SerializeField], not static, readonly, [NonSerialized] or a delegate.
        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static IEnumerable<FieldInfo> DeclaredFields(Type type, bool engineTypes)
        {
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
            {
                if (IsEngine(t) != engineTypes)
                    continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
            }
        }

        internal static Component AddComponent(GameObject go, Type type, int depth)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            Fill(c, depth);
            if (c is MonoBehaviour)
                PlayerLoop.Refresh((MonoBehaviour)c);
            return c;
        }

        // Null serialized fields of the game's classes get what a scene gives them; a component added
        // while the game runs gets only empty strings, lists and arrays, as in Unity.
        static void Fill(Component c, int depth)
        {
            // Outside PlayerLoop.Building, depth is raised to MaxDepth, so no blank children are
            // made. In a scene, Unity leaves an unset object or component field null, but here
            // such a field gets a new blank child object.
            if (!PlayerLoop.Building)
                depth = MaxDepth;
            foreach (FieldInfo f in DeclaredFields(c.GetType(), false))
            {
                if (!IsSerialized(f) || f.GetValue(c) != null)
                    continue;
                Type ft = f.FieldType;
                object value = null;
                if (ft == typeof(string))
                    value = "";
                else if (ft.IsArray && ft.GetArrayRank() == 1)
                    value = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    value = Activator.CreateInstance(ft);
                else if (depth < MaxDepth && ft == typeof(GameObject))
                    value = BlankChild(c, f.Name);
                else if (depth < MaxDepth && ft == typeof(Transform))
                    value = BlankChild(c, f.Name).transform;
                else if (depth < MaxDepth && typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !IsCore(ft))
                    value = AddComponent(BlankChild(c, f.Name), ft, depth + 1);
                if (value != null)
                    f.SetValue(c, value);
            }
        }

        static GameObject BlankChild(Component c, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(c.transform, false);
            return child;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject copy = null;
            PlayerLoop.Build(() =>
            {
                copy = CopyTree(source, map, sources);
                copy.name = source.name + "(Clone)";
                copy.transform.localPosition = source.transform.position;
                foreach (Component from in sources)
                    CopyFields(from, (Component)map[from], map);
            });
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.selfActive = source.selfActive;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.owner = copy;
                copy.components.Add(nc);
                if (c is Behaviour)
                    ((Behaviour)nc).isEnabled = ((Behaviour)c).isEnabled;
                map[c] = nc;
                sources.Add(c);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, sources);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        // The game's serialized fields and all fields of engine components; other fields keep what the constructor gave them.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in DeclaredFields(from.GetType(), false))
            {
                if (IsSerialized(f))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            }
            foreach (FieldInfo f in DeclaredFields(from.GetType(), true))
                f.SetValue(to, Remap(f.GetValue(from), map));
        }

        // Objects of the copied tree become their copies; arrays and lists are new (their items mapped the same way).
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(Remap(source.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // A [Serializable] class of the game's is stored inside the object, so the copy gets its own.
            if (type.IsClass && !IsEngine(type) && type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f))
                        f.SetValue(copy, Remap(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
