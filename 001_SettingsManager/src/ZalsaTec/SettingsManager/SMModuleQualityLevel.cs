using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine;
using ZalsaTec.SettingsManager;
using TMPro;
using UnityEngine.Events;

namespace ZalsaTec.SettingsManager {
    /// <summary>
    /// This module does not switch the Unity quality level. It sets soft vegetation, soft particles
    /// and anisotropic filtering for each preset name. Changing the Unity quality level loads that
    /// level's own values for these settings, so if General Quality Level is applied after this
    /// option, these choices are replaced.
    /// </summary>
    public class SMModuleQualityLevel : SettingsManagerOption {
        /// <summary>
        /// Classname
        /// </summary>
        public string OptionName = "Quality Level";

        /// <summary>
        /// Explanation showing up on the settings page
        /// </summary>
        public string Explanation = "Quality Level";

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
            if (Option.Name == OptionName) {
                ChangeQualityLevel(Option.SelectedValue);
                return OptionName;
            }
            return null;
        }

        public void ChangeQualityLevel(string Quality) {
            // Same five names as General Quality Level. Anything else, including null, changes
            // nothing.
            switch (Quality) {
                case "Very Low": {
                    QualitySettings.softVegetation = false;
                    QualitySettings.softParticles = false;
                    // Disable turns anisotropic filtering off for all textures, Enable uses each
                    // texture's own setting, and ForceEnable applies it to every texture.
                    QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
                    return;
                }
                case "Low": {
                    QualitySettings.softVegetation = false;
                    QualitySettings.softParticles = false;
                    QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
                    return;
                }

                case "Medium": {
                    QualitySettings.softVegetation = true;
                    QualitySettings.softParticles = true;
                    QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
                    return;
                }
                case "High": {
                    QualitySettings.softVegetation = true;
                    QualitySettings.softParticles = true;
                    QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
                    return;
                }
                // Ultra sets the same values as High in this module.
                case "Ultra": {
                    QualitySettings.softVegetation = true;
                    QualitySettings.softParticles = true;
                    QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
                    return;
                }
            }
        }

        public override void TransferSettings(SettingsManager Manager) {
            OptionSettings.Name = OptionName;
            OptionSettings.Explanation = Explanation;
            OptionSettings.ValueDescriptor = Explanation;
            OptionSettings.Type = IsType;
            OptionSettings.ParseController = ItemParse;
            // All fields are filled before the entry is handed to the manager.
            Manager.AddCompareOption(OptionSettings);
        }
    }


    /// <summary>
    /// Registers the Reflections option.
    /// </summary>
    public class SMModuleReflection : SettingsManagerOption {
        /// <summary>
        /// Classname
        /// </summary>
        public string OptionName = "Reflections";

        /// <summary>
        /// Explanation showing up on the settings page
        /// </summary>
        public string Explanation = "Reflections";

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
            if (Option.Name == OptionName) {
                ReflectionQuality(Option.SelectedValue);
                return OptionName;
            }
            return null;
        }
        

        public void ReflectionQuality(string Quality) {

        }

        public override void TransferSettings(SettingsManager Manager) {
            OptionSettings.Name = OptionName;
            OptionSettings.Explanation = Explanation;
            OptionSettings.ValueDescriptor = Explanation;
            OptionSettings.Type = IsType;
            OptionSettings.ParseController = ItemParse;
            Manager.AddCompareOption(OptionSettings);
        }
    }
}
