// Stand-in for the Unity engine (not available here): SceneManager — loads the scenes that the host registered, by name or index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads are queued by registered name or build index and carried out by RunPendingLoad, which,
    /// once activation is allowed, destroys root objects not kept by DontDestroyOnLoad and then
    /// builds the scene.
    /// </summary>
    public static class SceneManager
    {
        internal static List<string> names = new List<string>();
        internal static List<Action> builds = new List<Action>();
        static AsyncOperation pending;

        // Done at the start of the next frame, as Unity does.
        public static void LoadScene(int sceneBuildIndex)
        {
            Queue(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = names.IndexOf(sceneName);
            if (index < 0)
            {
                // Written to the console here, whereas Unity logs it as an error.
                Console.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return Queue(index);
        }

        static AsyncOperation Queue(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= builds.Count)
            {
                Console.WriteLine("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pending = new AsyncOperation();
            pending.sceneIndex = sceneBuildIndex;
            return pending;
        }

        // Every root object not kept by DontDestroyOnLoad is destroyed, then the scene is built.
        internal static void RunPendingLoad()
        {
            AsyncOperation op = pending;
            if (op == null)
                return;
            if (!op.allowSceneActivation)
            {
                op.progress = 0.9f;
                return;
            }
            pending = null;
            foreach (GameObject go in new List<GameObject>(PlayerLoop.LiveObjects()))
            {
                if (go.transform.parentTransform == null && !go.dontDestroyOnLoad)
                    PlayerLoop.DestroyNow(go);
            }
            PlayerLoop.Build(builds[op.sceneIndex]);
            op.progress = 1f;
            op.isDone = true;
        }

        internal static void Reset()
        {
            names.Clear();
            builds.Clear();
            pending = null;
        }
    }
}
