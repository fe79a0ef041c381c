// Stand-in for the Unity engine (not available here): MonoBehaviour — script components run by the player loop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Life-cycle bookkeeping of the player loop.
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;
        internal bool held;          // created while a scene is being built: wakes after the build
        internal System.Reflection.MethodInfo[] frameMethods;

        public MonoBehaviour()
        {
            PlayerLoop.Created(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            PlayerLoop.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvoke(this, methodName);
        }
    }
}
