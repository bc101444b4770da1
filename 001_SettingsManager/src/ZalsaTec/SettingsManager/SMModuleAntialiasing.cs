using UnityEngine.UI;
using UnityEngine.Audio;
using System.Collections.Generic;
using UnityEngine;
using ZalsaTec.SettingsManager;
using TMPro;
using UnityEngine.Events;

namespace ZalsaTec.SettingsManager {
    /// <summary>
    /// Unlike the fixed-name modules, this one takes its list of choices from the Inspector Strings
    /// list.
    /// </summary>
    public class SMModuleAntialiasing : SettingsManagerOption {
        /// <summary>
        /// Classname
        /// </summary>
        public string OptionName = "Antialiasing";

        /// <summary>
        /// Explanation showing up on the settings page
        /// </summary>
        public string Explanation = "Antialiasing";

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
        /// Strings that our programmed option can simply copy over
        /// </summary>
        public List<string> Strings = new List<string>();

        /// <summary>
        /// How the value will show up on the GUI
        /// </summary>
        public SettingsMenuInput.IsType IsType = SettingsMenuInput.IsType.Disabled;

        public override string ReceiveOption(SettingsMenuInput Option, SettingsManager Manager = null) {
            // Exact Name match. Null means another module owns the change.
            if (Option.Name == OptionName) {
                ChangeAntialiasing(Option.SelectedValue);
                return OptionName;
            }
            return null;
        }

        public void ChangeAntialiasing(string Quality) {

        }

        public override void TransferSettings(SettingsManager Manager) {
            OptionSettings.Name = OptionName;
            OptionSettings.Explanation = Explanation;
            OptionSettings.ValueDescriptor = Explanation;
            OptionSettings.Type = IsType;
            OptionSettings.ParseController = ItemParse;
            // RealValues and UserValues both take Strings, so each listed choice is shown to the
            // player and passed to ChangeAntialiasing as the same text. An empty Strings list
            // leaves the option with no values.
            OptionSettings.RealValues = Strings;
            OptionSettings.UserValues = Strings;
            Manager.AddCompareOption(OptionSettings);
        }
    }
}
