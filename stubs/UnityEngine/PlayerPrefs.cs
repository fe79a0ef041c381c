// Stand-in for the Unity engine (not available here): PlayerPrefs, kept in "playerprefs.json" in
// the data folder (EngineHost.DataPath, Application.persistentDataPath).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string loadedFrom;

        // The values of the current data folder, read again whenever that folder changes.
        private static Dictionary<string, int> Values
        {
            get
            {
                string folder = EngineHost.DataPath;
                if (values == null || loadedFrom != folder)
                {
                    string file = Path.Combine(folder, "playerprefs.json");
                    values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file))
                        : new Dictionary<string, int>();
                    loadedFrom = folder;
                }
                return values;
            }
        }

        // Forgets what was read, so the next call reads the file of the current data folder.
        internal static void Reload()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(loadedFrom);
            File.WriteAllText(Path.Combine(loadedFrom, "playerprefs.json"), JsonSerializer.Serialize(values));
        }
    }
}
