using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZalsaTec.SettingsManager.ExtraFuncs {
    public class SettingsManagerRestart {
        /// <summary>
        /// Loads the active scene again; its manager then starts from the stored choices.
        /// </summary>
        public void RestartGame() {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        public void CancelRestart(SettingsManager Manager) {
            Manager.RejectSettings();
        }
    }

    /// <summary>
    /// The chosen values, one "Name=Value" line per option, in a plain file of the
    /// persistent data folder.
    /// </summary>
    public static class SettingsManagerStore {
        public static string FilePath => Path.Combine(Application.persistentDataPath, "SettingsManager.txt");

        public static Dictionary<string, string> Load() {
            var Stored = new Dictionary<string, string>();
            if (File.Exists(FilePath)) {
                foreach (string Line in File.ReadAllLines(FilePath)) {
                    int Split = Line.IndexOf('=');
                    if (Split > 0) {
                        Stored[Line.Substring(0, Split)] = Line.Substring(Split + 1);
                    }
                }
            }
            return Stored;
        }

        public static void Save(string Name, string Value) {
            Dictionary<string, string> Stored = Load();
            Stored[Name] = Value;
            var Lines = new List<string>();
            foreach (var Pair in Stored) {
                Lines.Add(Pair.Key + "=" + Pair.Value);
            }
            File.WriteAllLines(FilePath, Lines);
        }
    }
}
