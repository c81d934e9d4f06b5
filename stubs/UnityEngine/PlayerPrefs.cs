// Stand-in for Unity's PlayerPrefs: string preferences kept in a file, one "key<TAB>value" a line.
// The file is PlayerPrefs.filePath: $DRONE_PLAYERPREFS, or PlayerPrefs.txt in the user's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static string filePath = Environment.GetEnvironmentVariable("DRONE_PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DroneController", "PlayerPrefs.txt");

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (!File.Exists(filePath)) return prefs;
            foreach (string line in File.ReadAllLines(filePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
            return prefs;
        }

        public static bool HasKey(string key) { return Read().ContainsKey(key); }

        public static string GetString(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : "";
        }

        /// <summary>
        /// Each SetString rewrites the whole file at once; Unity keeps changes in memory until Save
        /// or the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllLines(filePath, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
