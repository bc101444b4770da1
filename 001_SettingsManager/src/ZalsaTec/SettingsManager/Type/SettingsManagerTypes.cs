/*
 * Declares the pending-change record, a type test and the abstract contract for one UI family
 * module. The manager keeps one module per family in TypeModules and calls each method on every
 * module in turn. It combines the answers by taking the first non-null control, the first index
 * that is not negative, or any toggle reporting 1.
 */
using UnityEngine;

namespace ZalsaTec.SettingsManager.Type {
    /// <summary>
    /// A pending change: the option it belongs to and, for dynamic dropdowns, its state.
    /// </summary>
    public class SettingsManagerTypes {
        /// <summary>
        /// A position in Manager.Options, not a name. The same index can be queued more than once,
        /// and ApplySettings removes the repeats.
        /// </summary>
        public int OptionIndex;
        /// <summary>
        /// NewValuePresent is the enum's only member and its default, so a new entry carries it
        /// unless set otherwise.
        /// </summary>
        public SettingsManagerDynamics.State StateValue;
    }

    public static class SettingsManagerTypesHelper {
        /// <summary>
        /// True when the object is there and is of the type or derives from it.
        /// </summary>
        public static bool TypeCompare(Object Object, System.Type Type) {
            // The null test uses UnityEngine.Object's equality, so a destroyed object also gives
            // false. An instance of a derived type gives true.
            return Object != null && Type.IsInstanceOfType(Object);
        }
    }

    /// <summary>
    /// A type module drives one family of UI controls. Every method first checks that the option's
    /// control belongs to its family and does nothing otherwise, so the manager calls each module in
    /// turn.
    /// </summary>
    public abstract class SettingsManagerTypesAbstractModule {
        /// <summary>
        /// Start calls this once per module, before any option is registered or built.
        /// </summary>
        public abstract void ManagerCompile();

        public abstract void DropDownConstruct(SettingsManager Manager, int OptionIndex, string DefaultValue);
        public abstract void DropDownSettings(SettingsManager Manager, int OptionIndex);
        public abstract void DropDownSetupButtonListener(SettingsManager Manager, int OptionIndex);
        public abstract void DropDownSetupDynamic(SettingsManager Manager, int OptionIndex);
        public abstract string DropDownReturnName(SettingsManager Manager, int OptionIndex);
        public abstract void DropDownSetName(SettingsManager Manager, int OptionIndex, string name);
        public abstract void DropDownEnabledState(SettingsManager Manager, int OptionIndex, bool EnabledState);
        public abstract int DropDownCount(SettingsManager Manager, int OptionIndex);
        /// <summary>
        /// The entry index follows the order of RealValues; RejectSettings uses it to put a
        /// dropdown back.
        /// </summary>
        public abstract void DropDownSetOptionsValue(SettingsManager Manager, int OptionIndex, int OptionsIndexValue);
        public abstract GameObject DropDownGetOptionsGameobject(SettingsManager Manager, int OptionIndex);
        /// <summary>
        /// ReadDropDown keeps the first result of 0 or more, so a module that doesn't own the
        /// control must return a negative value.
        /// </summary>
        public abstract int DropDownReturnValue(SettingsManager Manager, int OptionIndex);
        public abstract void DropDownClearDropDown(SettingsManager Manager, int OptionIndex);
        public abstract void DropDownAddOption(SettingsManager Manager, int OptionIndex, string Option);

        public abstract void TxtDescriptionSetText(SettingsManager Manager, int OptionIndex);
        public abstract GameObject TxtDescriptionGetOptionsGameobject(SettingsManager Manager, int OptionIndex);

        public abstract void SliderOptionSetValue(SettingsManager Manager, int OptionIndex, float Value, float Min, float Max);
        public abstract float SliderOptionReadValue(SettingsManager Manager, int OptionIndex);
        public abstract float SliderOptionReadMaxValue(SettingsManager Manager, int OptionIndex);
        public abstract float SliderOptionReadMinValue(SettingsManager Manager, int OptionIndex);
        /// <summary>
        /// SliderExecution reads the value from the first module that returns a non-null GameObject
        /// here.
        /// </summary>
        public abstract GameObject SliderGetOptionsGameobject(SettingsManager Manager, int OptionIndex);
        public abstract float SliderOptionReadValue(SettingsManager Manager, SettingsMenuInput Option);
        public abstract void SliderEnabledState(SettingsManager Manager, int OptionIndex, bool outcome);
        public abstract void SliderOnValueChanged(SettingsManager Manager, int OptionIndex, string FunctionName);

        /// <summary>
        /// Only a result of 1 counts as on in ReadToggle; every other value means off.
        /// </summary>
        public abstract int ToggleIson(SettingsManager Manager, int OptionIndex);
        public abstract void ToggleSetEnabled(SettingsManager Manager, int OptionIndex, bool state);
        public abstract void ToggleOnValueChanged(SettingsManager Manager, int OptionIndex, string FunctionName);
        public abstract GameObject ToggleOnValueGetOptionsGameobject(SettingsManager Manager, int OptionIndex);
        public abstract void ToggleSetState(SettingsManager Manager, int OptionIndex, bool State);

        public abstract void InputFieldSetupListener(SettingsManager Manager, int OptionIndex);
        public abstract void InputFieldOnTextSet(SettingsManager Manager, int OptionIndex);
        public abstract string InputFieldRead(SettingsManager Manager, int OptionIndex);
        public abstract void InputFieldSetEnabled(SettingsManager Manager, int OptionIndex, bool State);
        /// <summary>
        /// InputFieldExecution reads the text from the first module that returns a non-null
        /// GameObject here.
        /// </summary>
        public abstract GameObject InputFieldGetOptionsGameobject(SettingsManager Manager, int OptionIndex);

        public abstract void GameObjectGetText(SettingsManager Manager, int OptionIndex, GameObject Object);
        /// <summary>
        /// LookUpType is the IsType name, such as "DropDown". BuildOption keeps the first non-null
        /// result, so a module must return null for a control from another family.
        /// </summary>
        public abstract Object GetOptionsTypeObject(SettingsManager Manager, int OptionIndex, string LookUpType, Object LookupObject = null);
        /// <summary>
        /// Called for every option at build time, before the disabled check.
        /// </summary>
        public abstract void RebuildFromGameobject(SettingsManager Manager, int OptionIndex);
    }
}
