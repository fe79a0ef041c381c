// Stand-in for the Unity engine (not available here): GameObject — a named, taggable object holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool selfActive = true;
        internal bool isAsset;              // root of a registered prefab: never wakes, never ticks
        internal bool dontDestroyOnLoad;

        /// <summary>
        /// This is a plain field that takes any string, whereas Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transformComponent = new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            PlayerLoop.Register(this);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                // A destroyed object reads as inactive here, whereas Unity throws a
                // MissingReferenceException when a destroyed object's properties are read.
                if (destroyed || !selfActive)
                    return false;
                Transform parent = transformComponent.parentTransform;
                return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value)
                return;
            selfActive = value;
            PlayerLoop.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Serialized.AddComponent(this, componentType, 0);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                    found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.selfActive)
                return;
            foreach (Component c in go.components)
            {
                if (c is T)
                    found.Add((T)(object)c);
            }
            foreach (Transform child in go.transformComponent.children)
                CollectInChildren(child.gameObject, includeInactive, found);
        }

        // The first active object with this name (a path with '/' is followed from a root object).
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in PlayerLoop.LiveObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy)
                    continue;
                if (parts.Length == 1)
                    return go;
                if (go.transformComponent.parentTransform != null)
                    continue;
                Transform t = go.transformComponent.Find(name.Trim('/').Substring(parts[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }
    }
}
