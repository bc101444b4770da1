using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine;
using ZalsaTec.SettingsManager;
using TMPro;
using UnityEngine.Events;

namespace ZalsaTec.SettingsManager {
    /// <summary>
    /// Registers the Ambient Occlusion option, shown as Disabled unless IsType is changed in the
    /// Inspector.
    /// </summary>
    public class SMModuleAmbientOcclusion : SettingsManagerOption {
        /// <summary>
        /// Classname
        /// </summary>
        public string OptionName = "Ambient Occlusion";

        /// <summary>
        /// Explanation showing up on the settings page
        /// </summary>
        public string Explanation = "Ambient Occlusion";

        /// <summary>
        /// When this option is selected result to the x value
        /// </summary>
        [HideInInspector]
        public SettingsMenuInput OptionSettings;

        /// <summary>
        /// Which value will show up on the GUI
        /// </summary>
        public SettingsMenuInput.ItemParse ItemParse = SettingsMenuInput.ItemParse.StringValue;


        /// <summary>
        /// How the value will show up on the GUI
        /// </summary>
        public SettingsMenuInput.IsType IsType = SettingsMenuInput.IsType.Disabled;

        public override string ReceiveOption(SettingsMenuInput Option, SettingsManager Manager = null) {
            // Matches by exact Name. Returning OptionName tells the manager this module took the
            // change; any other name gets null.
            if (Option.Name == OptionName) {
                AmbientOcclusionQuality(Option.SelectedValue);
                return OptionName;
            }
            return null;
        }
        

        public void AmbientOcclusionQuality(string Quality) {

        }

        public override void TransferSettings(SettingsManager Manager) {
            OptionSettings.Name = OptionName;
            OptionSettings.Explanation = Explanation;
            OptionSettings.ValueDescriptor = Explanation;
            OptionSettings.Type = IsType;
            OptionSettings.ParseController = ItemParse;
            // Every field is set before the entry is handed to the manager, with ValueDescriptor
            // reusing Explanation.
            Manager.AddCompareOption(OptionSettings);
        }
    }
}
