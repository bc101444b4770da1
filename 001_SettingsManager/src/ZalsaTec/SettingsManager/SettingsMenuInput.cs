using System.Collections.Generic;
using UnityEngine;

namespace ZalsaTec.SettingsManager {
    /// <summary>
    /// One option of the menu: its name and texts, the control that shows it, the values it offers
    /// (UserValues shown, RealValues handed to the modules, in the same order) and its current choice.
    /// </summary>
    [System.Serializable]
    public class SettingsMenuInput {
        public enum IsType { Disabled, DropDown, Dynamic, Slider, Toggle, InputField }
        public enum ItemParse { StringValue, ToInt32 }
        public enum GraphicsVendor { ALL, NVIDIA, AMD, Intel }

        /// <summary>
        /// A default chosen on a platform, for one graphics vendor or for ALL of them.
        /// </summary>
        [System.Serializable]
        public class PlatFormDefault {
            public RuntimePlatform Platform;
            public GraphicsVendor GraphicsVendor;
            public string Value = "";
        }

        public string Name = "";
        public string Explanation = "";
        public string ValueDescriptor = "";
        public IsType Type;
        public ItemParse ParseController;
        public Object ObjectInput;
        public Object TextDescription;
        public List<string> UserValues = new List<string>();
        public List<string> RealValues = new List<string>();
        public List<PlatFormDefault> PlatFormDefaultDropDowns = new List<PlatFormDefault>();
        public string ValueDefault = "";
        public string SelectedValue = "";
        public bool IgnoreApplyButton;
        public bool Toggle;
        public float SliderValue;
        public float SliderMinValue;
        public float SliderMaxValue;
    }
}
