// Stand-in for the Unity engine (not available here): what a coroutine can yield (WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Waits this many seconds of game time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Resumes after the frame's LateUpdate and OnGUI.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running coroutine; yielding it waits until it has finished.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
    }

    // A scene load in progress (SceneManager.LoadSceneAsync).
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
