// Stand-in for the Unity engine (not available here): Resources and TextAsset — text from <EngineHost.ResourcesPath>/<path>.json (or .txt),
// prefabs that the host registered, and blank placeholders for art and sound that is not here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Load looks up registered prefabs first, then text files read as TextAssets, and otherwise
    /// hands out one cached blank asset for each art or sound type and path.
    /// </summary>
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab))
                return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
            {
                foreach (string extension in new string[] { ".json", ".txt" })
                {
                    string file = Path.Combine(EngineHost.ResourcesPath, path + extension);
                    if (File.Exists(file))
                        return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            // Sound that is only a blank .wav placeholder in the Resources folder loads as a blank clip.
            if (systemTypeInstance == typeof(Object) && File.Exists(Path.Combine(EngineHost.ResourcesPath, path + ".wav")))
                systemTypeInstance = typeof(AudioClip);
            // A blank asset is made here for any path, even when no file stands behind it, whereas
            // Unity gives null for a path without an asset.
            if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(AudioClip)
                || systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
            {
                string key = systemTypeInstance.Name + ":" + path;
                Object placeholder;
                if (!placeholders.TryGetValue(key, out placeholder))
                {
                    placeholder = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Texture) ? typeof(Texture2D) : systemTypeInstance);
                    placeholder.name = Path.GetFileName(path);
                    placeholders[key] = placeholder;
                }
                return placeholder;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.isDone = true;
            op.progress = 1f;
            return op;
        }

        /// <summary>
        /// Does nothing in this stub; Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        internal static void Reset()
        {
            foreach (GameObject prefab in prefabs.Values)
                prefab.destroyed = true;
            prefabs.Clear();
            placeholders.Clear();
        }
    }
}
