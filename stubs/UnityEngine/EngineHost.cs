// Stand-in for the Unity engine (not available here): EngineHost — what the host (the start, the tests) uses to do Unity's part:
// scenes and prefabs built in code, the player loop's frames, input, application messages.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
        internal static bool quitRequested;
        internal static List<string> openedURLs = new List<string>();

        // Folder of Application.persistentDataPath and of the PlayerPrefs file.
        public static string DataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        // Folder that Resources.Load reads TextAssets from.
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        // Folder of the server's files: WWW answers an http(s) URL with the file named as its last path part.
        public static string ServerDataPath { get; set; }

        // The file of ServerDataPath that answers the URL: the one named as the URL's last path part, query
        // left out (null: no folder or no name).
        public static string ServerFile(string url)
        {
            string name = url;
            int query = name.IndexOf('?');
            if (query >= 0)
                name = name.Substring(0, query);
            name = name.Substring(name.LastIndexOf('/') + 1);
            if (ServerDataPath == null || name.Length == 0)
                return null;
            return Path.Combine(ServerDataPath, name);
        }

        // Index = order of registration; build runs when the scene is loaded, and its objects wake after it returns.
        public static void RegisterScene(string name, Action build)
        {
            SceneManager.names.Add(name);
            SceneManager.builds.Add(build);
        }

        // The asset root (named after the last part of the path) never wakes; Resources.Load(path) returns it.
        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            GameObject root = null;
            PlayerLoop.Build(() =>
            {
                root = new GameObject(Path.GetFileName(path));
                root.isAsset = true;
                build(root);
            });
            Resources.prefabs[path] = root;
        }

        public static void Reset()
        {
            PlayerLoop.Clear();
            Resources.Reset();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Application.targetFrameRate = -1;
            PressedGuiLabel = null;
            quitRequested = false;
            openedURLs.Clear();
        }

        public static void Tick()
        {
            PlayerLoop.Tick();
        }

        public static void SetPointer(Vector3 screenPosition, bool down, bool up)
        {
            Input.SetPointer(screenPosition, down, up);
        }

        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        // GUI.Button(label) is true for it in the next frame.
        public static string PressedGuiLabel { get; set; }

        public static void SendPause(bool paused)
        {
            PlayerLoop.SendToAll("OnApplicationPause", paused);
            PlayerLoop.SendToAll("OnApplicationFocus", !paused);
        }

        public static void SendQuit()
        {
            PlayerLoop.SendToAll("OnApplicationQuit");
        }

        public static bool QuitRequested
        {
            get { return quitRequested; }
        }

        public static List<string> OpenedURLs
        {
            get { return openedURLs; }
        }

        // The root objects of the loaded scene(s) and DontDestroyOnLoad, in creation order.
        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                foreach (GameObject go in PlayerLoop.LiveObjects())
                {
                    if (go.transform.parentTransform == null)
                        yield return go;
                }
            }
        }
    }
}
