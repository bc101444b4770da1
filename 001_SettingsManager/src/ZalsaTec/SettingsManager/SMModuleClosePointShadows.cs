using ZalsaTec.SettingsManager;
using System;
using UnityEngine;


namespace ZalsaTec.SettingsManager {
    /// <summary>
    /// Registers the option named Contact Shadows. The class name differs from that name, so search
    /// by OptionName when tracing a change from the menu.
    /// </summary>
    public class SMModuleClosePointShadows : SettingsManagerOption {
        /// <summary>
        /// Classname
        /// </summary>
        public string OptionName = "Contact Shadows";

        /// <summary>
        /// Explanation showing up on the settings page
        /// </summary>
        public string Explanation = "Contact Shadows";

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
            // Matches by exact Name. A non-null return marks the change as handled by this module.
            if (Option.Name == OptionName) {
                ChangeClosePointQuality(Option.SelectedValue);
                return OptionName;
            }
            return null;
        }

        public void ChangeClosePointQuality(string Quality) {

        }

        public override void TransferSettings(SettingsManager Manager) {
            OptionSettings.Name = OptionName;
            OptionSettings.Explanation = Explanation;
            OptionSettings.ValueDescriptor = Explanation;
            OptionSettings.Type = IsType;
            OptionSettings.ParseController = ItemParse;
            // Hand over only after every field is filled. ValueDescriptor reuses Explanation.
            Manager.AddCompareOption(OptionSettings);
        }
    }
}
