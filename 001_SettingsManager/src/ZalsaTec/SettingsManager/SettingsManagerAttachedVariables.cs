using UnityEngine;
using ZalsaTec.SettingsManager.Type;

namespace ZalsaTec.SettingsManager {
    /// <summary>
    /// Wires the menu's buttons and description texts of one UI family to the manager.
    /// </summary>
    public abstract class SettingsManagerAttachedVariables {
        public abstract void OnClick(SettingsManager Manager, Object Object, string FunctionName);
        public abstract void TextDescriptionEnabledState(SettingsManager Manager, Object Object, bool State);
        public abstract void TextDescriptionText(SettingsManager Manager, Object Object, string NewText);

        public static bool TypeCompare(Object Object, System.Type Type) {
            return SettingsManagerTypesHelper.TypeCompare(Object, Type);
        }
    }
}
