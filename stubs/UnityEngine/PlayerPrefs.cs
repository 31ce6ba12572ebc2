// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file in
// EngineHost.PrefsFolder and written on Save and when the run ends.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps all prefs in one dictionary, read from prefs.json in EngineHost.PrefsFolder on first
    /// use; Save writes it back only if it was read, and Unload drops it so the next access reads
    /// the file again.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(EngineHost.PrefsFolder, "prefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            // A value set this run is an int; one read back from the file is a long.
            return Values.TryGetValue(key, out object v) && (v is int || v is long) ? System.Convert.ToInt32(v) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(EngineHost.PrefsFolder);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }
    }
}
