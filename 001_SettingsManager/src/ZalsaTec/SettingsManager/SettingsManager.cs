/*
 * Builds and runs a settings menu from the option modules on one GameObject. Awake creates the
 * per-type helpers and the two lists of UI-family handlers, which Start then uses. Start lets
 * dynamic modules register their options, lets the other option modules transfer theirs, builds a
 * control for each option, restores stored choices from SettingsManagerStore and runs them, then
 * wires the menu buttons. A control change reaches ExecuteOption through a helper; it saves the
 * value, calls the owning dynamic module and every option module, and refreshes the description.
 * Pending dropdown, toggle and dynamic changes sit in the helpers' lists until ApplySettings runs
 * them or RejectSettings drops them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using ZalsaTec.SettingsManager.DebugSystem;
using ZalsaTec.SettingsManager.ExtraFuncs;
using ZalsaTec.SettingsManager.Type;
using ZalsaTec.SettingsManager.TypeModule;
using ZalsaTec.SettingsManager.UI;

namespace ZalsaTec.SettingsManager {
    /// <summary>
    /// The settings menu. At Start every option module on this GameObject registers its option,
    /// each option's control is built through the type modules, and stored choices come back. A
    /// change of a control runs the modules, at once or, with UseApplyMenu, when Apply is pressed.
    /// </summary>
    [AddComponentMenu("ZalsaTec/SettingsManager/SettingsManager")]
    public class SettingsManager : MonoBehaviour {
        /// <summary>
        /// Options set up beforehand with their controls; modules merge into them by Name.
        /// </summary>
        public List<SettingsMenuInput> Options = new List<SettingsMenuInput>();
        /// <summary>
        /// SliderExecution formats slider values with this culture and BuildOption parses them with
        /// it, so both sides of the stored file agree whatever the system locale is.
        /// </summary>
        public CultureInfo CInfo = CultureInfo.InvariantCulture;
        /// <summary>
        /// Messages are gated at Low, so None silences every log of this manager.
        /// </summary>
        public SettingsManagerDebug.DebugLevel DebugLogLevel = SettingsManagerDebug.DebugLevel.Low;
        public bool UseApplyMenu;

        /// <summary>
        /// Start wires each of these through every AttachedVariables handler to the function name
        /// given in its WireButton call; a null field stays unwired.
        /// </summary>
        public Object ApplySettingsTrue;
        public Object ApplySettingsFalse;
        public Object RestartAccept;
        public Object RestartFalse;
        public Object OpenMenuFolder;

        /// <summary>
        /// Set in Awake and read by Start and by the callbacks, so none of them is usable before
        /// Awake has run; the dropdown, dynamics and slider helpers keep a reference back to this
        /// manager.
        /// </summary>
        public SettingsManagerDropDown DropDownManager { get; private set; }
        public SettingsManagerDynamics DynamicsManager { get; private set; }
        public SettingsManagerSlider SliderManager { get; private set; }
        public SettingsManagerToggle ToggleManager { get; private set; }
        public SettingsManagerInputField InputFieldManager { get; private set; }
        public SettingsManagerRestart RestartManager { get; private set; }
        /// <summary>
        /// The order matters: BuildOption keeps the first control found and ReadDropDown the first
        /// non-negative index, so earlier modules win.
        /// </summary>
        public List<SettingsManagerTypesAbstractModule> TypeModules { get; private set; }
        public List<SettingsManagerAttachedVariables> AttachedVariables { get; private set; }

        /// <summary>
        /// Empty until Start fills it, so an ExecuteOption that runs earlier reaches no option
        /// module.
        /// </summary>
        private SettingsManagerOption[] Modules = new SettingsManagerOption[0];

        private void Awake() {
            DropDownManager = new SettingsManagerDropDown(this);
            DynamicsManager = new SettingsManagerDynamics(this);
            SliderManager = new SettingsManagerSlider(this);
            ToggleManager = new SettingsManagerToggle();
            InputFieldManager = new SettingsManagerInputField();
            RestartManager = new SettingsManagerRestart();
            TypeModules = new List<SettingsManagerTypesAbstractModule> { new SMTypeTMP(), new SMTypeMichsky() };
            AttachedVariables = new List<SettingsManagerAttachedVariables> { new SMAttachVariableTMP(), new SMAttachVariableUnity() };
        }

        /// <summary>
        /// Each type module compiles before any option is built or registered.
        /// </summary>
        private void Start() {
            foreach (var Module in TypeModules) {
                Module.ManagerCompile();
            }
            // Dynamic modules register first, so their options are in place before the others.
            foreach (var Dynamic in GetComponents<SettingsManagerDynamicOption>()) {
                // While Registering is set, AddCompareOption records this module as the owner of
                // every option it adds. It is reset to null afterwards so that the options of
                // later modules are not claimed.
                DynamicsManager.Registering = Dynamic;
                Dynamic.ManagerAssign(this);
                Dynamic.TransferSettings(this);
            }
            DynamicsManager.Registering = null;
            // Kept for ExecuteOption, which hands each run option to all of these modules.
            Modules = GetComponents<SettingsManagerOption>();
            foreach (var Module in Modules) {
                Module.TransferSettings(this);
            }
            // Runs after every module has registered, so the option indices used as keys no longer
            // move.
            foreach (var Owned in DynamicsManager.Owners) {
                Owned.Value.OptionSetup(Owned.Key);
            }

            // A missing file gives an empty dictionary, and then nothing is restored.
            Dictionary<string, string> Stored = SettingsManagerStore.Load();
            for (int i = 0; i < Options.Count; i++) {
                // Every option gets its control and listeners before any of them runs, so a module
                // reacting to one option finds the others already built.
                BuildOption(i, Stored);
            }
            for (int i = 0; i < Options.Count; i++) {
                // Only enabled options with a stored value run. A dropdown goes through
                // DropDownExecution with Stored true, and the others go through ExecuteOption with
                // Save false, so this pass never rewrites the file.
                if (Options[i].Type != SettingsMenuInput.IsType.Disabled && Stored.ContainsKey(Options[i].Name)) {
                    if (Options[i].Type == SettingsMenuInput.IsType.DropDown) {
                        DropDownManager.DropDownExecution(i, true);
                    }
                    else {
                        ExecuteOption(i, false);
                    }
                }
            }

            WireButton(ApplySettingsTrue, "ApplySettings");
            WireButton(ApplySettingsFalse, "RejectSettings");
            WireButton(RestartAccept, "RestartAccept");
            WireButton(RestartFalse, "RestartFalse");
            WireButton(OpenMenuFolder, "OpenFolder");
        }

        /// <summary>
        /// Merges a module's option into the option of the same Name set up beforehand, which keeps
        /// its control, description and platform defaults; an option with a new Name is appended.
        /// </summary>
        public void AddCompareOption(SettingsMenuInput Option) {
            // Matches by exact Name, and only the first match is merged.
            int Index = Options.FindIndex(o => o.Name == Option.Name);
            if (Index < 0) {
                Options.Add(Option);
                Index = Options.Count - 1;
            }
            else {
                SettingsMenuInput Existing = Options[Index];
                Existing.Explanation = Option.Explanation;
                Existing.ValueDescriptor = Option.ValueDescriptor;
                Existing.Type = Option.Type;
                Existing.ParseController = Option.ParseController;
                // An empty list from the module keeps the preset values. For example, a preset
                // holding RealValues "0","1" keeps them when the module sends none.
                if (Option.UserValues.Count > 0) {
                    Existing.UserValues = Option.UserValues;
                }
                if (Option.RealValues.Count > 0) {
                    Existing.RealValues = Option.RealValues;
                }
            }
            // Owners is keyed by position in Options, for both appended and merged options.
            if (DynamicsManager.Registering != null) {
                DynamicsManager.Owners[Index] = DynamicsManager.Registering;
            }
        }

        private void BuildOption(int OptionIndex, Dictionary<string, string> Stored) {
            SettingsMenuInput Option = Options[OptionIndex];
            foreach (var Module in TypeModules) {
                // Every module gets to rebuild, even for a disabled option.
                Module.RebuildFromGameobject(this, OptionIndex);
            }
            // A disabled option has its control turned off in every family and its description
            // hidden. It then returns before any lookup or listener is set up.
            if (Option.Type == SettingsMenuInput.IsType.Disabled) {
                foreach (var Module in TypeModules) {
                    Module.DropDownEnabledState(this, OptionIndex, false);
                    Module.SliderEnabledState(this, OptionIndex, false);
                    Module.ToggleSetEnabled(this, OptionIndex, false);
                    Module.InputFieldSetEnabled(this, OptionIndex, false);
                }
                if (Option.TextDescription != null) {
                    foreach (var Attached in AttachedVariables) {
                        Attached.TextDescriptionEnabledState(this, Option.TextDescription, false);
                    }
                }
                return;
            }

            Object Control = null;
            foreach (var Module in TypeModules) {
                // With ??, once a module returns a control, the later modules are not asked. The
                // type goes in as its enum name, such as "Slider".
                Control = Control ?? Module.GetOptionsTypeObject(this, OptionIndex, Option.Type.ToString(), Option.ObjectInput);
            }
            if (Control == null) {
                if (SettingsManagerDebug.DebugBoolLevel(DebugLogLevel, SettingsManagerDebug.DebugLevel.Low)) {
                    SettingsManagerDebug.DebugLog("No " + Option.Type + " control for option (" + Option.Name + ")", this, this);
                }
                // Without a control the option gets no listeners; it still runs in Start's restore
                // pass if a value is stored.
                return;
            }
            Option.ObjectInput = Control;

            if (Stored.TryGetValue(Option.Name, out string Choice)) {
                Option.SelectedValue = Choice;
                if (Option.Type == SettingsMenuInput.IsType.Toggle) {
                    // The stored text must read "True" to switch the toggle on, which matches what
                    // ToggleExecution writes from bool.ToString.
                    Option.Toggle = Choice == true.ToString();
                }
                if (Option.Type == SettingsMenuInput.IsType.Slider) {
                    // A stored value that CInfo can't parse makes float.Parse throw, which stops
                    // Start.
                    Option.SliderValue = float.Parse(Choice, CInfo);
                }
            }

            foreach (var Module in TypeModules) {
                // A Dynamic option uses the dropdown settings with the dynamic setup instead of a
                // button listener. The slider and toggle modules get the name of the helper method
                // that should handle a change.
                switch (Option.Type) {
                    case SettingsMenuInput.IsType.DropDown:
                        Module.DropDownSettings(this, OptionIndex);
                        Module.DropDownSetupButtonListener(this, OptionIndex);
                        break;
                    case SettingsMenuInput.IsType.Dynamic:
                        Module.DropDownSettings(this, OptionIndex);
                        Module.DropDownSetupDynamic(this, OptionIndex);
                        break;
                    case SettingsMenuInput.IsType.Slider:
                        Module.SliderOptionSetValue(this, OptionIndex, Option.SliderValue, Option.SliderMinValue, Option.SliderMaxValue);
                        Module.SliderOnValueChanged(this, OptionIndex, "SliderExecution");
                        break;
                    case SettingsMenuInput.IsType.Toggle:
                        Module.ToggleOnValueChanged(this, OptionIndex, "ToggleExecution");
                        break;
                    case SettingsMenuInput.IsType.InputField:
                        Module.InputFieldOnTextSet(this, OptionIndex);
                        break;
                }
            }
        }

        private void WireButton(Object Button, string FunctionName) {
            // Unassigned buttons are skipped.
            if (Button == null) {
                return;
            }
            foreach (var Attached in AttachedVariables) {
                Attached.OnClick(this, Button, FunctionName);
            }
        }

        /// <summary>
        /// Runs an option's current SelectedValue: stores it when asked, hands it to every module (a
        /// dynamic option to the module that owns it) and shows its description.
        /// </summary>
        public void ExecuteOption(int OptionIndex, bool Save) {
            SettingsMenuInput Option = Options[OptionIndex];
            if (Save) {
                // Save reloads the whole file and writes it back with this one value replaced.
                SettingsManagerStore.Save(Option.Name, Option.SelectedValue);
            }
            if (DynamicsManager.Owners.TryGetValue(OptionIndex, out SettingsManagerDynamicOption Owner)) {
                // The owning dynamic module runs before the option modules.
                Owner.OptionRun(OptionIndex);
            }
            foreach (var Module in Modules) {
                // A module returns a non-null name only when it handled the option, and that name
                // is what gets logged.
                string Handled = Module.ReceiveOption(Option, this);
                if (Handled != null && SettingsManagerDebug.DebugBoolLevel(DebugLogLevel, SettingsManagerDebug.DebugLevel.Low)) {
                    SettingsManagerDebug.DebugLog(Handled + " set to " + Option.SelectedValue, this);
                }
            }
            SettingsManagerUIState.TxtDropDownDescription(this, OptionIndex);
        }

        /// <summary>
        /// Runs the changes waiting for Apply: the dropdowns picked, the toggles changed and the
        /// dynamic dropdowns picked.
        /// </summary>
        public void ApplySettings() {
            // Distinct makes a dropdown that was picked several times run once, with its current
            // entry. For example, picks on options 3, 3 and 5 run 3 and then 5. The list is copied
            // and cleared before the runs.
            List<int> Picked = DropDownManager.TypesList.Select(t => t.OptionIndex).Distinct().ToList();
            DropDownManager.TypesList.Clear();
            foreach (int OptionIndex in Picked) {
                DropDownManager.DropDownExecution(OptionIndex, false);
            }
            foreach (var Saved in ToggleManager.ToggleSaved) {
                // Only toggles whose control now differs from the option's Toggle run.
                // ToggleExecution then updates Toggle, so a second Apply does not run them again.
                // ToggleSaved is not cleared.
                if (ReadToggle(Saved.OptionIndex) != Options[Saved.OptionIndex].Toggle) {
                    ToggleManager.ToggleExecution(Saved.OptionIndex, this);
                }
            }
            // The loop goes over a copy, so the saved list can be cleared and changed while the
            // runs go on.
            List<SettingsManagerTypes> Dynamics = DynamicsManager.DynamicDropDownSaved.ToList();
            DynamicsManager.DynamicDropDownSaved.Clear();
            foreach (var Saved in Dynamics) {
                DynamicsManager.DynamicExecution(Saved.OptionIndex, Saved.StateValue);
            }
        }

        /// <summary>
        /// Drops the changes waiting for Apply and puts their controls back to the current choices.
        /// </summary>
        public void RejectSettings() {
            // The loop goes over a copy, because putting a dropdown back queues it again in these
            // same lists.
            foreach (var Saved in DropDownManager.TypesList.Concat(DynamicsManager.DynamicDropDownSaved).ToList()) {
                // Finds the entry of the current choice. When SelectedValue is not among
                // RealValues, for example still "", the index is -1 and that control is left as it
                // is.
                int Index = Options[Saved.OptionIndex].RealValues.IndexOf(Options[Saved.OptionIndex].SelectedValue);
                if (Index >= 0) {
                    foreach (var Module in TypeModules) {
                        Module.DropDownSetOptionsValue(this, Saved.OptionIndex, Index);
                    }
                }
            }
            // Putting a dropdown back fires its listener, which queues it again: clear afterwards.
            DropDownManager.TypesList.Clear();
            DynamicsManager.DynamicDropDownSaved.Clear();
            // Every listed toggle goes back to its option's Toggle; ToggleSaved itself is kept.
            foreach (var Saved in ToggleManager.ToggleSaved) {
                foreach (var Module in TypeModules) {
                    Module.ToggleSetState(this, Saved.OptionIndex, Options[Saved.OptionIndex].Toggle);
                }
            }
        }

        /// <summary>
        /// Opens the folder that holds the settings file.
        /// </summary>
        public void ShowExplorer() {
            // persistentDataPath is the folder where SettingsManagerStore writes its file.
            Application.OpenURL("file://" + Application.persistentDataPath);
        }

        public int ReadDropDown(int OptionIndex) {
            // Takes the first module that reports an index of 0 or more, and -1 when none does.
            // For example, -1 from the first module and 2 from the second gives 2.
            return TypeModules.Select(m => m.DropDownReturnValue(this, OptionIndex)).FirstOrDefault(v => v >= 0, -1);
        }

        public bool ReadToggle(int OptionIndex) {
            // A toggle counts as on when any module reports exactly 1.
            return TypeModules.Any(m => m.ToggleIson(this, OptionIndex) == 1);
        }
    }
}
