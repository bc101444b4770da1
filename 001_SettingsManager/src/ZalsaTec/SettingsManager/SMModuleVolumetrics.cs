using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine;
using ZalsaTec.SettingsManager;
using TMPro;
using UnityEngine.Events;

namespace ZalsaTec.SettingsManager {
    /// <summary>
    /// Registers the Volumetric Quality option, shown as Disabled unless IsType is changed in the
    /// Inspector.
    /// </summary>
    public class SMModuleVolumetrics : SettingsManagerOption {
        /// <summary>
        /// Classname
        /// </summary>
        public string OptionName = "Volumetric Quality";

        /// <summary>
        /// Explanation showing up on the settings page
        /// </summary>
        public string Explanation = "Volumetric Quality";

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
            // Exact Name match. Returning OptionName reports the change as handled; null tells the
            // manager this module does not own it.
            if (Option.Name == OptionName) {
                ChangeVolumetricQuality(Option.SelectedValue);
                return OptionName;
            }
            return null;
        }

        public void ChangeVolumetricQuality(string Quality) {
            
        }

        public override void TransferSettings(SettingsManager Manager) {
            OptionSettings.Name = OptionName;
            OptionSettings.Explanation = Explanation;
            OptionSettings.ValueDescriptor = Explanation;
            OptionSettings.Type = IsType;
            OptionSettings.ParseController = ItemParse;
            // Every field is set before the hand-over. ValueDescriptor reuses Explanation, so both
            // texts read the same.
            Manager.AddCompareOption(OptionSettings);
        }
    }
}
