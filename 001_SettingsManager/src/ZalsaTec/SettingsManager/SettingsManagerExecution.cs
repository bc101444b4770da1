using System.Collections.Generic;
using System.Linq;
using ZalsaTec.SettingsManager.Type;

namespace ZalsaTec.SettingsManager {
    /// <summary>
    /// Dropdown changes: TypesList holds the picks waiting for Apply.
    /// </summary>
    public class SettingsManagerDropDown {
        private readonly SettingsManager Manager;
        public List<SettingsManagerTypes> TypesList = new List<SettingsManagerTypes>();

        public SettingsManagerDropDown(SettingsManager Manager) {
            this.Manager = Manager;
        }

        /// <summary>
        /// Takes the real value of the picked entry as the choice, stores it and runs it. With Stored
        /// the option already holds its stored choice, which runs without being stored again.
        /// </summary>
        public void DropDownExecution(int OptionIndex, bool Stored) {
            if (!Stored) {
                int Picked = Manager.ReadDropDown(OptionIndex);
                if (Picked < 0) {
                    return;
                }
                Manager.Options[OptionIndex].SelectedValue = Manager.Options[OptionIndex].RealValues[Picked];
            }
            Manager.ExecuteOption(OptionIndex, !Stored);
        }
    }

    /// <summary>
    /// Dropdowns whose values a SettingsManagerDynamicOption supplies at run time. Owners maps each
    /// such option to the module that registered it; a change reaches that module's OptionRun.
    /// </summary>
    public class SettingsManagerDynamics {
        public enum State { NewValuePresent }

        private readonly SettingsManager Manager;
        public List<SettingsManagerTypes> DynamicDropDownSaved = new List<SettingsManagerTypes>();
        public Dictionary<int, SettingsManagerDynamicOption> Owners = new Dictionary<int, SettingsManagerDynamicOption>();
        internal SettingsManagerDynamicOption Registering;

        public SettingsManagerDynamics(SettingsManager Manager) {
            this.Manager = Manager;
        }

        public void DynamicExecution(int OptionIndex, State StateValue) {
            if (StateValue == State.NewValuePresent) {
                Manager.DropDownManager.DropDownExecution(OptionIndex, false);
            }
        }
    }

    public class SettingsManagerSlider {
        private readonly SettingsManager Manager;

        public SettingsManagerSlider(SettingsManager Manager) {
            this.Manager = Manager;
        }

        public void SliderExecution(int OptionIndex) {
            SettingsMenuInput Option = Manager.Options[OptionIndex];
            var Module = Manager.TypeModules.FirstOrDefault(m => m.SliderGetOptionsGameobject(Manager, OptionIndex) != null);
            if (Module == null) {
                return;
            }
            Option.SliderValue = Module.SliderOptionReadValue(Manager, OptionIndex);
            Option.SelectedValue = Option.SliderValue.ToString(Manager.CInfo);
            Manager.ExecuteOption(OptionIndex, true);
        }
    }

    /// <summary>
    /// Toggles: with the apply menu, ToggleSaved lists the toggles that Apply reads.
    /// </summary>
    public class SettingsManagerToggle {
        public List<SettingsManagerTypes> ToggleSaved = new List<SettingsManagerTypes>();

        public void ToggleExecution(int OptionIndex, SettingsManager Manager) {
            SettingsMenuInput Option = Manager.Options[OptionIndex];
            Option.Toggle = Manager.ReadToggle(OptionIndex);
            Option.SelectedValue = Option.Toggle.ToString();
            Manager.ExecuteOption(OptionIndex, true);
        }
    }

    public class SettingsManagerInputField {
        public void InputFieldExecution(int OptionIndex, SettingsManager Manager) {
            var Module = Manager.TypeModules.FirstOrDefault(m => m.InputFieldGetOptionsGameobject(Manager, OptionIndex) != null);
            if (Module == null) {
                return;
            }
            Manager.Options[OptionIndex].SelectedValue = Module.InputFieldRead(Manager, OptionIndex);
            Manager.ExecuteOption(OptionIndex, true);
        }
    }
}
