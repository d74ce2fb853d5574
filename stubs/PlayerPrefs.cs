// Stand-in for Unity's PlayerPrefs (ints only): key=value lines in the file named by PLAYERPREFS, else playerprefs.txt in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string loadedPath;
        static Dictionary<string, int> values;

        public static bool HasKey(string key) { return Values().ContainsKey(key); }

        public static int GetInt(string key)
        {
            int v;
            return Values().TryGetValue(key, out v) ? v : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in values)
                lines.Add(kv.Key + "=" + kv.Value.ToString(CultureInfo.InvariantCulture));
            // Writes the whole file on every SetInt, unlike Unity, which keeps changes in memory
            // until Save or application quit.
            File.WriteAllLines(loadedPath, lines);
        }

        // Re-reads the file when the path from the environment changed since the last load.
        static Dictionary<string, int> Values()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
            if (path != loadedPath)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int eq = line.IndexOf('=');
                        int v;
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                            values[line.Substring(0, eq)] = v;
                    }
                }
                loadedPath = path;
            }
            return values;
        }
    }
}
