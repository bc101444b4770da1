using System;
using ZalsaTec.SettingsManager;
using UnityEngine;

/// <summary>
/// A DynamicOption is an extension of an Option, but it allows for new options to be grabbed from the module
/// Example being there are multiple resolutions that arn't known by the developer, the dynamic option can determin and grab new instances of itself
/// Then give to the SettignsMenuInput dynamically IE new changes dynamically referred to
/// Because these Dynamic options can be initialized and well set up outside of the Editor Function
/// They have to be initialized outside the editor function too
/// This is done in UnityStart, when the module is first setup
/// </summary>
namespace ZalsaTec.SettingsManager {
    /// <summary>
    /// This base does not derive from SettingsManagerOption, so a dynamic module is never reached
    /// through ReceiveOption and registers through its own TransferSettings and ManagerAssign. Each
    /// generated option is addressed by an OptionIndex, so every index passed to OptionRun or
    /// OptionSetup must refer to one of the options this module generates.
    /// </summary>
    [SerializeField]
    public abstract class SettingsManagerDynamicOption : MonoBehaviour{
        /// <summary>
        /// This is generally the override of the settingsMenuInput Settings.
        /// Since we most likely didnt know the values and had to load them at runtime, we can actuall write the override functions for settingsMenuInput
        /// To keep with ZalsaTec standard the arguments will need to be:
        /// 
        /// the Option index refers to the dynamic option that we need to setup and declare, since there can be many being generated.
        /// </summary>
        [SerializeField]
        public abstract string OptionRun(int OptionIndex);

        /// <summary>
        /// This should transfer settings, since the option setup was called in the UnityStart function
        /// the option has already been already sent to the Settings Manager and should already be in the lists
        /// so it can already be added to the datatype GUI and Option interface Array under a index
        /// see TransferOptionsToGUIs function
        /// </summary>
        [SerializeField]
        public abstract void OptionSetup(int OptionIndex);

        /// <summary>
        /// This is what allows the Dynamic Option to keep track of the settings manager and add itself
        /// This is called on UnityStart, when we transfer all the settings of the module we will determin how many options and declare.
        /// We transfer our own settings BEFORE anything else
        /// Then we setup each option into the settings and add
        /// Add new OptionSettings
        /// Because we transfer and add all our settings before we transfer the settings of all other modules, we can determine the Dynamic option positions without it interferring with other modules 
        /// </summary>
        [SerializeField]
        public abstract void ManagerAssign(SettingsManager manager);

        /// <summary>
        /// used to transfer settings of dynamic modules 
        /// </summary>
        [SerializeField]
        public abstract void TransferSettings(SettingsManager manager);
    }



    /// <summary>
    /// Every module shown here registers one fixed option. The manager tells modules apart only by
    /// the string ReceiveOption returns: the module's own option name when the incoming Name
    /// matches, and null otherwise. A non-null return therefore always means this module handled
    /// the change.
    /// </summary>
    public abstract class SettingsManagerOption : MonoBehaviour{

        /// <summary>
        /// When a option update is given from the main SettingsManager it will forward the input to each module
        /// 
        /// If the module finds the option it will change it in the module, and return its name as a string
        /// name will be returned and will be added to a class of options changed this frame.
        /// 
        /// If its not the right module, simply return null
        /// </summary>
        public abstract string ReceiveOption(SettingsMenuInput Option,SettingsManager Manager = null);


        /// <summary>
        /// Transfer settings will be called at the start of unity, needed to access the SettingsManager class
        /// to transfer options and settings to the SettignsManagers. IE which values are allowed and the Options relating to the module
        /// </summary>
        public abstract void TransferSettings(SettingsManager Manager);
    }
}
