// Stand-in for the Unity engine (not available here): UnityEngine.Object — names, the "destroyed equals null" rule, Instantiate, Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId = 1;
        string objectName = "";
        int instanceId;
        internal bool destroyed;

        public Object()
        {
            instanceId = nextInstanceId++;
        }

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return this == (other as Object);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serialized.Instantiate(original);
        }

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj)
        {
            PlayerLoop.QueueDestroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            PlayerLoop.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            PlayerLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).gameObject;
            // The flag goes on the hierarchy's root here, whereas Unity accepts only a root object
            // and, for a child, warns and does nothing.
            if (go != null)
                go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in PlayerLoop.LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (go is T)
                    found.Add((T)(Object)go);
                foreach (Component c in go.components)
                {
                    if (c is T)
                        found.Add((T)(Object)c);
                }
            }
            return found.ToArray();
        }
    }
}
