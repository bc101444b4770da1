namespace ZalsaTec.SettingsManager.UI {
    public static class SettingsManagerUIState {
        /// <summary>
        /// Writes the option's ValueDescriptor into its description and shows it: the type modules
        /// fill their own text types, the attached-variables handlers theirs.
        /// </summary>
        public static void TxtDropDownDescription(SettingsManager Manager, int OptionIndex) {
            SettingsMenuInput Option = Manager.Options[OptionIndex];
            if (Option.TextDescription == null) {
                return;
            }
            foreach (var Module in Manager.TypeModules) {
                Module.TxtDescriptionSetText(Manager, OptionIndex);
            }
            foreach (var Attached in Manager.AttachedVariables) {
                Attached.TextDescriptionText(Manager, Option.TextDescription, Option.ValueDescriptor);
                Attached.TextDescriptionEnabledState(Manager, Option.TextDescription, true);
            }
        }

        public static void TxtToggleDescription(int OptionIndex, SettingsManager Manager) {
            TxtDropDownDescription(Manager, OptionIndex);
        }
    }
}
