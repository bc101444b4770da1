using UnityEngine;

namespace ZalsaTec.SettingsManager.DebugSystem {
    public static class SettingsManagerDebug {
        public enum DebugLevel { None, Low }

        /// <summary>
        /// True when the manager's level reaches the level a message needs; None is never logged.
        /// </summary>
        public static bool DebugBoolLevel(DebugLevel ManagerLevel, DebugLevel MessageLevel) {
            return MessageLevel != DebugLevel.None && ManagerLevel >= MessageLevel;
        }

        public static void DebugLog(string Message, SettingsManager Manager, Object Context = null) {
            Debug.Log("[" + Manager.name + "] " + Message, Context);
        }
    }
}
