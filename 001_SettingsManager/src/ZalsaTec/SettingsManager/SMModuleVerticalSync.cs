using UnityEngine.UI;
using UnityEngine.Audio;
using System.Collections.Generic;
using UnityEngine;
using ZalsaTec.SettingsManager;
using TMPro;
using UnityEngine.Events;

namespace ZalsaTec.SettingsManager {
    public class SMModuleVerticalSync : SettingsManagerOption {
        /// <summary>
        /// Classname
        /// </summary>
        public string OptionName = "Vertical Sync";

        /// <summary>
        /// Explanation showing up on the settings page
        /// </summary>
        public string Explanation = "Vertical Sync";

        /// <summary>
        /// When this option is selected result to the x value
        /// </summary>
        [HideInInspector]
        public SettingsMenuInput OptionSettings;

        /// <summary>
        /// Strings that our programmed option can simply copy over
        /// </summary>
        public List<string> Strings = new List<string>();


        /// <summary>
        /// Which value will show up on the GUI
        /// </summary>
        public SettingsMenuInput.ItemParse ItemParse = SettingsMenuInput.ItemParse.StringValue;


        /// <summary>
        /// How the value will show up on the GUI
        /// </summary>
        public SettingsMenuInput.IsType IsType = SettingsMenuInput.IsType.Disabled;

        public override string ReceiveOption(SettingsMenuInput Option, SettingsManager Manager = null) {
            if (Option.Name == OptionName) {
                ChangeVerticalSync(Option.SelectedValue);
                return OptionName;
            }
            return null;
        }

        public void ChangeVerticalSync(string Quality) {
            // Exact, case-sensitive names. Any other value, including null, leaves vSyncCount
            // unchanged.
            switch (Quality) {
                case "On": {
                    // 1 waits for every vertical blank and 2 for every second one. On a 60 Hz
                    // display that caps the frame rate at 60 and 30 frames per second. 0 turns
                    // syncing off.
                    QualitySettings.vSyncCount = 1;
                    return;
                }
                case "Half": {
                    QualitySettings.vSyncCount = 2;
                    return;
                }
                case "Off": {
                    QualitySettings.vSyncCount = 0;
                    return;
                }
            }
        }

        public override void TransferSettings(SettingsManager Manager) {
            OptionSettings.Name = OptionName;
            OptionSettings.Explanation = Explanation;
            OptionSettings.ValueDescriptor = Explanation;
            OptionSettings.Type = IsType;
            // Both value lists come from Strings, so its entries must be spelled exactly On, Half
            // or Off to have any effect.
            OptionSettings.RealValues = Strings;
            OptionSettings.UserValues = Strings;
            OptionSettings.ParseController = ItemParse;
            Manager.AddCompareOption(OptionSettings);
        }
    }
}
