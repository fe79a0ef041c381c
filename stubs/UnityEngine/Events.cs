// Stand-in for the Unity engine (not available here): UnityEngine.Events, UnityAction and UnityEvent.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        // Calls the listeners in the order they were added (those added meanwhile wait for the next Invoke).
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}
