// Stand-in for the Unity engine (not available here): Component — a part of a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>(false);
        }
    }
}
