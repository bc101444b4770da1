using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine;
using ZalsaTec.SettingsManager;
using TMPro;
using UnityEngine.Events;

namespace ZalsaTec.SettingsManager {
    [AddComponentMenu("ZalsaTec/SettingsManager/Modules/MadGoatSSAA")]
    public class SMModuleMadGoatSSAA : SettingsManagerOption {
        /// <summary>
        /// Classname
        /// </summary>
        public string OptionName = "SSAA Antialiasing";

        /// <summary>
        /// Explanation showing up on the settings page
        /// </summary>
        public string Explanation = "SSAA Antialiasing";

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
            // Exact, case-sensitive match on Name. OptionName can be edited in the Inspector, so
            // it must stay unique across modules, or every module with that name applies the same
            // change.
            if (Option.Name == OptionName) {
                ChangeAntialiasing(Option.SelectedValue);
                return OptionName;
            }
            return null;
        }

        public override void TransferSettings(SettingsManager Manager) {
            OptionSettings.Name = OptionName;
            OptionSettings.Explanation = Explanation;
            OptionSettings.ValueDescriptor = Explanation;
            OptionSettings.Type = IsType;
            OptionSettings.ParseController = ItemParse;
            // All fields are written before AddCompareOption, so the manager receives a complete
            // entry. ValueDescriptor reuses Explanation.
            Manager.AddCompareOption(OptionSettings);
        }


        public void ChangeAntialiasing(string Quality) {

        }
    }



    /// <summary>
    /// Maps five preset names to Unity quality levels 0 to 4. Unlike the other modules here, it
    /// registers as a DropDown by default.
    /// </summary>
    public class SMModuleUnityQuality : SettingsManagerOption {
        /// <summary>
        /// Classname
        /// </summary>
        public string OptionName = "General Quality Level";

        /// <summary>
        /// Explanation showing up on the settings page
        /// </summary>
        public string Explanation = "General Quality Level";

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
        public SettingsMenuInput.IsType IsType = SettingsMenuInput.IsType.DropDown;

        public override string ReceiveOption(SettingsMenuInput Option, SettingsManager Manager = null) {
            if (Option.Name == OptionName) {
                ChangeUnityQuality(Option.SelectedValue);
                return OptionName;
            }
            return null;
        }

        public void ChangeUnityQuality(string Quality) {
            // Only these five exact strings change anything. Any other value, including null or a
            // differently cased name, falls through and keeps the current level. The numbers are
            // positions in the project's Quality list, so reordering or removing levels there
            // changes what each name selects.
            switch (Quality) {
                case "Very Low": {
                    // The second argument lets Unity also apply expensive changes, such as
                    // antialiasing, right away.
                    QualitySettings.SetQualityLevel(0, true);
                    return;
                }
                case "Low": {
                    QualitySettings.SetQualityLevel(1, true);
                    return;
                }

                case "Medium": {
                    QualitySettings.SetQualityLevel(2, true);
                    return;
                }
                case "High": {
                    QualitySettings.SetQualityLevel(3, true);
                    return;
                }
                case "Ultra": {
                    QualitySettings.SetQualityLevel(4, true);
                    return ;
                }
            }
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
