// Stand-in for the Unity engine (not available here): Transform — parent, children and position (world = parent world + local; rotation and scale are kept, not applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Gives the local rotation even under a rotated parent, unlike Unity, where rotation is
        /// the world rotation combined with every parent's.
        /// </summary>
        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                    t = t.parentTransform;
                return t;
            }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null)
                p.children.Add(this);
            // Only the world position is restored here, while Unity with worldPositionStays also
            // keeps the world rotation and scale.
            if (worldPositionStays)
                position = world;
            PlayerLoop.RefreshTree(gameObject);
        }

        // Path of child names joined by '/', inactive children included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }
}
