// Stand-in for Unity's PlayerPrefs: values kept in memory, written by Save to the file that
// DRIFT_PREFS names (by default .drift-prefs in the user's home folder) and read from it first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string File => Environment.GetEnvironmentVariable("DRIFT_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".drift-prefs");

        static Dictionary<string, object> Prefs => prefs ??= Read();

        /// <summary>Forgets what is in memory, so the next read comes from the file, as at a new start.</summary>
        internal static void Reload() => prefs = null;

        static Dictionary<string, object> Read()
        {
            var read = new Dictionary<string, object>();
            if (!System.IO.File.Exists(File)) return read;
            foreach (var line in System.IO.File.ReadAllLines(File))
            {
                var f = line.Split('\t');
                read[f[1]] = f[0] == "i" ? int.Parse(f[2]) : f[0] == "f" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
            }
            return read;
        }

        public static void Save() => System.IO.File.WriteAllLines(File, Prefs.Select(p =>
            (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));

        public static void DeleteAll() => prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => Prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static string GetString(string key) => Prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;
    }
}
