/*
 * Connects the settings manager's option list to TextMeshPro dropdowns and text, and to uGUI
 * Slider, Toggle and InputField components. Each method indexes Manager.Options by OptionIndex and
 * checks that the option's ObjectInput (or TextDescription) has the expected component type. Only
 * then does it cast and read values, write values or wire listeners. When the type does not match,
 * getters return a marker (-1, -1f, "" or null) and setters do nothing. Listener setup either runs
 * the manager's execution method right away or, with the apply menu on, queues the option index
 * for later. RebuildFromGameobject and GetOptionsTypeObject turn scene objects into components and
 * seed option values from them.
 */
using System.Collections.Generic;
using ZalsaTec.SettingsManager.DebugSystem;
using ZalsaTec.SettingsManager.Type;
using ZalsaTec.SettingsManager.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZalsaTec.SettingsManager.TypeModule {
	public class SMTypeTMP : SettingsManagerTypesAbstractModule {
		/// <summary>
		/// Shared scratch reference that every dropdown method reassigns from the option before
		/// using it. It holds whichever dropdown was touched last, not one dropdown per option, so
		/// nothing should rely on its value between calls.
		/// </summary>
		private TMP_Dropdown TMPDropDown;

		/// <summary>
		/// Rebuilds the dropdown's entries from UserValues, then selects the first entry whose text
		/// equals DefaultValue. For example, with UserValues ["Low","Medium","High"] and
		/// DefaultValue "Medium", the value becomes 1 and the caption becomes "Medium". If nothing
		/// matches, the entries are replaced but the selected index is left as it was.
		/// </summary>
		public override void DropDownConstruct(SettingsManager Manager, int OptionIndex, string DefaultValue) {
			if (Manager.Options[OptionIndex].ObjectInput != null) {
				// This is an exact type match, so a dropdown of a derived type is skipped without
				// a log. Only a null ObjectInput reaches the debug message below.
				if (Manager.Options[OptionIndex].ObjectInput.GetType() == typeof (TMP_Dropdown)) {
					TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;

					TMPDropDown.ClearOptions();

					for (int i = 0; i < Manager.Options[OptionIndex].UserValues.Count; i++) {
						TMPDropDown.options.Add(new TMP_Dropdown.OptionData(Manager.Options[OptionIndex].UserValues[i]));
					}
					for (int i2 = 0; i2 < Manager.Options[OptionIndex].UserValues.Count; i2++) {
						// On a string, ToString(IFormatProvider) returns the same text, so this is
						// a plain ordinal string comparison.
						if (DefaultValue == Manager.Options[OptionIndex].UserValues[i2].ToString(Manager.CInfo)) {
							TMPDropDown.value = i2;
							// The caption is written directly and then refreshed so the display
							// shows the matched entry even before any change event.
							TMPDropDown.captionText.text = Manager.Options[OptionIndex].UserValues[i2];
							TMPDropDown.RefreshShownValue();
							Manager.Options[OptionIndex].SelectedValue = Manager.Options[OptionIndex].ValueDefault;

							if (Manager.Options[OptionIndex].TextDescription) {
								TxtDescriptionSetText(Manager, OptionIndex);
							}
							// Returning here stops at the first match, so with duplicate labels
							// the earliest one wins.
							return;
						}
					}
				}
			}
			else
			{
                if (SettingsManagerDebug.DebugBoolLevel(Manager.DebugLogLevel, SettingsManagerDebug.DebugLevel.Low))
                {
                    SettingsManagerDebug.DebugLog("Drop Down missing", Manager);
                }
            }
		}

		/// <summary>
		/// Fills the dropdown from UserValues and selects an entry by matching RealValues at the
		/// same index. RealValues must therefore have at least as many entries as UserValues, and
		/// the two lists must line up. An empty SelectedValue means no choice has been stored yet,
		/// so a platform default is resolved first.
		/// </summary>
		public override void DropDownSettings(SettingsManager Manager, int OptionIndex) {
			if (Manager.Options[OptionIndex].ObjectInput != null) {
				if (Manager.Options[OptionIndex].ObjectInput.GetType() == typeof (TMP_Dropdown)) {
					TMPDropDown = (TMP_Dropdown)Manager.Options[OptionIndex].ObjectInput;

					TMPDropDown.ClearOptions();

					for (int i = 0; i < Manager.Options[OptionIndex].UserValues.Count; i++) {
						TMPDropDown.options.Add(new TMP_Dropdown.OptionData(Manager.Options[OptionIndex].UserValues[i]));
					}
					TMPDropDown.RefreshShownValue();

					if (Manager.Options[OptionIndex].SelectedValue == "") {
						for (int i = 0; i < Manager.Options[OptionIndex].UserValues.Count; i++) {
							// Every entry for the running platform is applied in list order, so
							// the last matching entry wins. For example, with Windows entries
							// {NVIDIA, "High"} then {ALL, "Medium"} on an NVIDIA machine, "High"
							// is set first and "Medium" then overwrites it.
							for (int PDDI = 0; PDDI < Manager.Options[OptionIndex].PlatFormDefaultDropDowns.Count; PDDI++) {
								if (Manager.Options[OptionIndex].PlatFormDefaultDropDowns[PDDI].Platform == Application.platform) {
									// The device's vendor string is tested for containing the
									// option's vendor enum name, so "NVIDIA Corporation" matches
									// NVIDIA.
									if (SystemInfo.graphicsDeviceVendor.ToString(Manager.CInfo).Contains(Manager.Options[OptionIndex].PlatFormDefaultDropDowns[PDDI].GraphicsVendor.ToString())) {
										Manager.Options[OptionIndex].ValueDefault = Manager.Options[OptionIndex].PlatFormDefaultDropDowns[PDDI].Value;
										Manager.Options[OptionIndex].SelectedValue = Manager.Options[OptionIndex].PlatFormDefaultDropDowns[PDDI].Value;
									}
									// An ALL entry applies whatever the graphics vendor is.
									if (Manager.Options[OptionIndex].PlatFormDefaultDropDowns[PDDI].GraphicsVendor == SettingsMenuInput.GraphicsVendor.ALL) {
										Manager.Options[OptionIndex].ValueDefault = Manager.Options[OptionIndex].PlatFormDefaultDropDowns[PDDI].Value;
										Manager.Options[OptionIndex].SelectedValue = Manager.Options[OptionIndex].PlatFormDefaultDropDowns[PDDI].Value;
									}
								}
							}

							// Matches on the stored real value, while the dropdown shows the
							// user-facing label at the same index.
							if (Manager.Options[OptionIndex].ValueDefault == Manager.Options[OptionIndex].RealValues[i].ToString(Manager.CInfo)) {
								TMPDropDown.value = i;
								TMPDropDown.RefreshShownValue();
								Manager.Options[OptionIndex].SelectedValue = Manager.Options[OptionIndex].RealValues[i];
								SettingsManagerUIState.TxtDropDownDescription(Manager, OptionIndex);
							}
						}
					}
					else {
						// A choice is already stored, so the dropdown is set to the index whose
						// real value equals it. The loop does not break, so with duplicate real
						// values the last match is the one shown.
						for (int i = 0; i < Manager.Options[OptionIndex].UserValues.Count; i++) {
							if (Manager.Options[OptionIndex].SelectedValue == Manager.Options[OptionIndex].RealValues[i].ToString(Manager.CInfo)) {
								TMPDropDown.value = i;
								TMPDropDown.RefreshShownValue();
								SettingsManagerUIState.TxtDropDownDescription(Manager, OptionIndex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Connects dropdown changes to the manager. Whether a change is queued or executed is
		/// decided here, at setup, from UseApplyMenu and IgnoreApplyButton; the setting is not read
		/// again when the event fires.
		/// </summary>
		public override void DropDownSetupButtonListener(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (TMP_Dropdown))) {
                TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;
				// Unity's overloaded null check also treats a destroyed component as null.
				if (TMPDropDown != null) {
					if (Manager.UseApplyMenu && !Manager.Options[OptionIndex].IgnoreApplyButton) {
						// Old listeners are removed first, so calling setup more than once does
						// not stack callbacks.
						TMPDropDown.onValueChanged.RemoveAllListeners();
						TMPDropDown.onValueChanged.AddListener(delegate {
																   // Each change appends a new entry, so several
																   // changes before applying leave several entries for
																   // the same OptionIndex.
																   Manager.DropDownManager.TypesList.Add(new SettingsManagerTypes() {OptionIndex = OptionIndex});
															   });
					}
					else {
						TMPDropDown.onValueChanged.RemoveAllListeners();
						// Without the apply menu, or for options that ignore it, the change runs
						// at once.
						TMPDropDown.onValueChanged.AddListener(delegate { Manager.DropDownManager.DropDownExecution(OptionIndex, false); });
					}
				}
				else {
                    if (SettingsManagerDebug.DebugBoolLevel(Manager.DebugLogLevel, SettingsManagerDebug.DebugLevel.Low)) {
                        SettingsManagerDebug.DebugLog("Dropdown missing (" + Manager.Options[OptionIndex].Name + ")", Manager, Manager);
					}
				}
			}
		}

		/// <summary>
		/// Unlike DropDownSetupButtonListener, this reads UseApplyMenu inside the callback, so the
		/// choice between queueing and executing follows the manager's setting at the time of each
		/// change.
		/// </summary>
		public override void DropDownSetupDynamic(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (TMP_Dropdown))) {
				TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;

                TMPDropDown.onValueChanged.RemoveAllListeners();
				TMPDropDown.onValueChanged.AddListener(delegate {
														   if (Manager.UseApplyMenu) {
															   Manager.DynamicsManager.DynamicDropDownSaved.Add(new SettingsManagerTypes() {OptionIndex = OptionIndex, StateValue = SettingsManagerDynamics.State.NewValuePresent});
														   }
														   else {
															   Manager.DynamicsManager.DynamicExecution(OptionIndex, SettingsManagerDynamics.State.NewValuePresent);
														   }
													   });
			}
		}

		/// <summary>
		/// Returns the dropdown object's name, or an empty string when the input is not a
		/// TMP_Dropdown.
		/// </summary>
		public override string DropDownReturnName(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (TMP_Dropdown))) {
				TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;

				return TMPDropDown.name;
			}
			return "";
		}

		public override void DropDownSetName(SettingsManager Manager, int OptionIndex, string name) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (TMP_Dropdown))) {
				// Setting a component's name renames its GameObject.
				Manager.Options[OptionIndex].ObjectInput.name = name;
			}
		}

		public override void DropDownEnabledState(SettingsManager Manager, int OptionIndex, bool EnabledState) {
			if(SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof(TMP_Dropdown))) {
				TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;

				// Only the component is disabled; the GameObject stays active.
				TMPDropDown.enabled = EnabledState;
			}
		}

		/// <summary>
		/// Returns -1 for a type mismatch, which lets callers tell it apart from an empty dropdown
		/// (0).
		/// </summary>
		public override int DropDownCount(SettingsManager Manager, int OptionIndex) {
			if(SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof(TMP_Dropdown))) {
				TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;

				return TMPDropDown.options.Count;
			}
			return -1;
		}

		/// <summary>
		/// OptionsIndexValue must be a valid index into UserValues, or the caption lookup throws.
		/// The caption comes from UserValues rather than from the dropdown's own entries.
		/// </summary>
		public override void DropDownSetOptionsValue(SettingsManager Manager, int OptionIndex, int OptionsIndexValue) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (TMP_Dropdown))) {
				TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;
				TMPDropDown.value = OptionsIndexValue;

				TMPDropDown.captionText.text = Manager.Options[OptionIndex].UserValues[OptionsIndexValue];
				TMPDropDown.RefreshShownValue();
			}
		}

		public override GameObject DropDownGetOptionsGameobject(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (TMP_Dropdown))) {
				TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;
				return TMPDropDown.gameObject;
			}
			return null;
		}

		public override int DropDownReturnValue(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (TMP_Dropdown))) {
				TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;
				return TMPDropDown.value;
			}
			return -1;
		}

		public override void DropDownClearDropDown(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (TMP_Dropdown))) {
				TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;
				// Clears the list directly; this method does not refresh the shown caption.
				TMPDropDown.options.Clear();
			}
		}

		public override void DropDownAddOption(SettingsManager Manager, int OptionIndex, string Option) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (TMP_Dropdown))) {
				TMPDropDown = (TMP_Dropdown) Manager.Options[OptionIndex].ObjectInput;
				// Appends without refreshing the display; callers adding several entries can
				// refresh once afterwards.
				TMPDropDown.options.Add(new TMP_Dropdown.OptionData(Option));
			}
		}

		/// <summary>
		/// Writes the option's ValueDescriptor into its description label, but only when that label
		/// is a TextMeshProUGUI.
		/// </summary>
		public override void TxtDescriptionSetText(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].TextDescription, typeof (TextMeshProUGUI))) {
				TextMeshProUGUI TMPText = (TextMeshProUGUI)Manager.Options[OptionIndex].TextDescription;
			    // Unity's bool conversion skips a destroyed label.
			    if (TMPText) {
			        TMPText.text = Manager.Options[OptionIndex].ValueDescriptor;
			    }
			}
		}

		public override GameObject TxtDescriptionGetOptionsGameobject(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].TextDescription, typeof (TextMeshProUGUI))) {
				return ((TextMeshProUGUI) Manager.Options[OptionIndex].TextDescription).gameObject;
			}
			return null;
		}

		/// <summary>
		/// The range is set before the value because a Slider clamps its value to the current
		/// range. For example, going from 0–1 to 0–100 with Value 50 would clamp to 1 if the value
		/// were set first.
		/// </summary>
		public override void SliderOptionSetValue(SettingsManager Manager, int OptionIndex, float Value, float Min, float Max) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Slider))) {
				Slider sliderObject = (Slider)Manager.Options[OptionIndex].ObjectInput;
				sliderObject.minValue = Min;
				sliderObject.maxValue = Max;
				sliderObject.value = Value;
			}
		}

		/// <summary>
		/// Returns -1f when the input is not a Slider.
		/// </summary>
		public override float SliderOptionReadValue(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Slider))) {
				return ((Slider) Manager.Options[OptionIndex].ObjectInput).value;
			}
			return -1f;
		}

		public override float SliderOptionReadMaxValue(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Slider))) {
				return ((Slider) Manager.Options[OptionIndex].ObjectInput).maxValue;
			}
			return -1f;
		}

		public override float SliderOptionReadMinValue(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Slider))) {
				return ((Slider) Manager.Options[OptionIndex].ObjectInput).minValue;
			}
			return -1f;
		}

		public override GameObject SliderGetOptionsGameobject(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Slider))) {
				return ((Slider) Manager.Options[OptionIndex].ObjectInput).gameObject;
			}
			return null;
		}

		/// <summary>
		/// Same read as the index overload, but it takes the option directly.
		/// </summary>
		public override float SliderOptionReadValue(SettingsManager Manager, SettingsMenuInput Option) {
			if (SettingsManagerTypesHelper.TypeCompare(Option.ObjectInput, typeof (Slider))) {
				return ((Slider) Option.ObjectInput).value;
			}
			return -1f;
		}

		public override void SliderEnabledState(SettingsManager Manager, int OptionIndex, bool outcome) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Slider))) {
				((Slider) Manager.Options[OptionIndex].ObjectInput).enabled = outcome;
			}
		}

		/// <summary>
		/// Does nothing unless FunctionName is "SliderExecution".
		/// </summary>
		public override void SliderOnValueChanged(SettingsManager Manager, int OptionIndex, string FunctionName) {
			if (SettingsManagerAttachedVariables.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Slider))) {
				if (FunctionName == "SliderExecution") {
					Slider sliderAsset = (Slider) Manager.Options[OptionIndex].ObjectInput;
					// Clearing first keeps repeated setup from adding duplicate callbacks.
					sliderAsset.onValueChanged.RemoveAllListeners();
					sliderAsset.onValueChanged.AddListener(delegate { Manager.SliderManager.SliderExecution(OptionIndex); });
					// Integer-parsed options make the slider snap to whole numbers; every other
					// parse mode allows fractions.
					if (Manager.Options[OptionIndex].ParseController == SettingsMenuInput.ItemParse.ToInt32) {
						sliderAsset.wholeNumbers = true;
					}
					else {
						sliderAsset.wholeNumbers = false;
					}
				}
			}
		}

		/// <summary>
		/// Returns 1 for on, 0 for off, and -1 for a type mismatch.
		/// </summary>
		public override int ToggleIson(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Toggle))) {
				return System.Convert.ToInt32(((Toggle) Manager.Options[OptionIndex].ObjectInput).isOn);
			}
			return -1;
		}

		/// <summary>
		/// Acts only for FunctionName "ToggleExecution".
		/// </summary>
		public override void ToggleOnValueChanged(SettingsManager Manager, int OptionIndex, string FunctionName) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Toggle))) {
				if (FunctionName == "ToggleExecution") {
					Toggle toggleAsset = (Toggle) Manager.Options[OptionIndex].ObjectInput;
					toggleAsset.onValueChanged.RemoveAllListeners();
					// isOn is set after the listeners are removed and before any new one is added,
					// so this assignment does not trigger ToggleExecution.
					toggleAsset.isOn = Manager.Options[OptionIndex].Toggle;
					SettingsManagerUIState.TxtToggleDescription(OptionIndex, Manager);
					// With the apply menu, no change listener is attached. Instead, one entry is
					// queued at setup time.
					if (Manager.UseApplyMenu) {
						Manager.ToggleManager.ToggleSaved.Add(new SettingsManagerTypes() {OptionIndex = OptionIndex});
					}
					else {
						toggleAsset.onValueChanged.AddListener(delegate { Manager.ToggleManager.ToggleExecution(OptionIndex, Manager); });
					}
				}
			}
		}

		public override GameObject ToggleOnValueGetOptionsGameobject(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Toggle))) {
				return ((Toggle) Manager.Options[OptionIndex].ObjectInput).gameObject;
			}
			return null;
		}

		/// <summary>
		/// Writes the stored SelectedValue into the field and then attaches the change listener.
		/// Because the text is assigned while no listener is attached, that assignment does not
		/// call InputFieldExecution.
		/// </summary>
		public override void InputFieldOnTextSet(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (InputField))) {
				InputField inputAsset = (InputField) Manager.Options[OptionIndex].ObjectInput;
				inputAsset.onValueChanged.RemoveAllListeners();
				inputAsset.text = Manager.Options[OptionIndex].SelectedValue;
				SettingsManagerUIState.TxtToggleDescription(OptionIndex, Manager);
				inputAsset.onValueChanged.AddListener(delegate { Manager.InputFieldManager.InputFieldExecution(OptionIndex, Manager); });
			}
		}

		public override void ToggleSetEnabled(SettingsManager Manager, int OptionIndex, bool State) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Toggle))) {
				((Toggle) Manager.Options[OptionIndex].ObjectInput).enabled = State;
			}
		}

		/// <summary>
		/// Setting isOn on a Toggle raises onValueChanged, so any listener attached by
		/// ToggleOnValueChanged runs.
		/// </summary>
		public override void ToggleSetState(SettingsManager Manager, int OptionIndex, bool State) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (Toggle))) {
				((Toggle) Manager.Options[OptionIndex].ObjectInput).isOn = State;
			}
		}

		/// <summary>
		/// Returns an empty string on a type mismatch, which callers cannot tell apart from an
		/// empty field.
		/// </summary>
		public override string InputFieldRead(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (InputField))) {
				return ((InputField) Manager.Options[OptionIndex].ObjectInput).text;
			}
			return "";
		}

		/// <summary>
		/// Same wiring as InputFieldOnTextSet, but the field's current text is left untouched.
		/// </summary>
		public override void InputFieldSetupListener(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (InputField))) {
				InputField inputFieldAsset = (InputField) Manager.Options[OptionIndex].ObjectInput;
				if (inputFieldAsset != null) {
					inputFieldAsset.onValueChanged.RemoveAllListeners();
					inputFieldAsset.onValueChanged.AddListener(delegate { Manager.InputFieldManager.InputFieldExecution(OptionIndex, Manager); });
				}
				else {
                    // Unity's null check catches a destroyed field.
                    if (SettingsManagerDebug.DebugBoolLevel(Manager.DebugLogLevel, SettingsManagerDebug.DebugLevel.Low)) {
                        SettingsManagerDebug.DebugLog("InputField missing (" + Manager.Options[OptionIndex].Name + ")", Manager, Manager);
					}
				}
			}
		}

		public override void InputFieldSetEnabled(SettingsManager Manager, int OptionIndex, bool State) {
			if(SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof(InputField)))
				((InputField) Manager.Options[OptionIndex].ObjectInput).enabled = State;
		}

		public override GameObject InputFieldGetOptionsGameobject(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (InputField))) {
				return ((InputField) Manager.Options[OptionIndex].ObjectInput).gameObject;
			}
			return null;
		}

		/// <summary>
		/// Copies ValueDescriptor into both the label text and the object's name. Nothing happens
		/// for a null object or one without a TextMeshProUGUI.
		/// </summary>
		public override void GameObjectGetText(SettingsManager Manager, int OptionIndex, GameObject Object) {
			if (Object != null && Object.GetComponent<TextMeshProUGUI>()) {
				TextMeshProUGUI TMPText = Object.GetComponent<TextMeshProUGUI>();
				TMPText.text = Manager.Options[OptionIndex].ValueDescriptor;
				TMPText.name = Manager.Options[OptionIndex].ValueDescriptor;
			}
		}

		/// <summary>
		/// LookUpType picks the expected component and is compared case-sensitively, so "text" must
		/// be lower case. An unknown type or a mismatched object returns null. A matching object is
		/// returned after its values are copied into the option.
		/// </summary>
		public override UnityEngine.Object GetOptionsTypeObject(SettingsManager Manager, int OptionIndex, string LookUpType, UnityEngine.Object LookupObject = null) {
			switch (LookUpType) {
			case "Dynamic":
				if (SettingsManagerTypesHelper.TypeCompare(LookupObject, typeof (TMP_Dropdown))) {
					TMP_Dropdown DropDownAsset = (TMP_Dropdown) LookupObject;
					// The dropdown's entries seed the option only when both value lists are empty.
					// The same texts go into UserValues and RealValues, so labels and stored
					// values match one to one. For example, entries "A","B" produce ["A","B"] in
					// each list; if either list is non-empty, both are left as they are.
					if (Manager.Options[OptionIndex].UserValues.Count == 0 && Manager.Options[OptionIndex].RealValues.Count == 0) {
						if (DropDownAsset.options != null) {
							List<string> dropValues = new List<string>();
							for (int i = 0; i < DropDownAsset.options.Count; i++) {
								dropValues.Add(DropDownAsset.options[i].text);
							}
							Manager.Options[OptionIndex].UserValues.AddRange(dropValues);
							Manager.Options[OptionIndex].RealValues.AddRange(dropValues);
						}
					}
					return DropDownAsset;
				}
				break;
			// Handled the same way as "Dynamic".
			case "DropDown":
				if (SettingsManagerTypesHelper.TypeCompare(LookupObject, typeof (TMP_Dropdown))) {
					TMP_Dropdown DropDownAsset = (TMP_Dropdown) LookupObject;
					if ((Manager.Options[OptionIndex].UserValues.Count == 0) && (Manager.Options[OptionIndex].RealValues.Count == 0)) {
						if (DropDownAsset.options != null) {
							List<string> dropValues = new List<string>();
							for (int i = 0; i < DropDownAsset.options.Count; i++) {
								dropValues.Add(DropDownAsset.options[i].text);
							}
							Manager.Options[OptionIndex].UserValues.AddRange(dropValues);
							Manager.Options[OptionIndex].RealValues.AddRange(dropValues);
						}
					}
					return DropDownAsset;
				}
				break;
			case "Toggle":
				if (SettingsManagerTypesHelper.TypeCompare(LookupObject, typeof (Toggle))) {
					Toggle toggleAsset = (Toggle) LookupObject;
					// The toggle's current state becomes the option's stored state.
					Manager.Options[OptionIndex].Toggle = toggleAsset.isOn;
					return toggleAsset;
				}
				break;
			case "text":
				if (SettingsManagerTypesHelper.TypeCompare(LookupObject, typeof (TextMeshProUGUI))) {
					TextMeshProUGUI TMPText = (TextMeshProUGUI) LookupObject;
					// The label's text becomes both the default and the current selection.
					Manager.Options[OptionIndex].ValueDefault = TMPText.text;
					Manager.Options[OptionIndex].SelectedValue = TMPText.text;
					return TMPText;
				}
				break;
			case "Slider":
				if (SettingsManagerTypesHelper.TypeCompare(LookupObject, typeof (Slider))) {
					Slider sliderAsset = (Slider) LookupObject;
					// For integer parsing, the casts truncate toward zero. For example, a value of
					// 2.7 becomes 2 and -0.5 becomes 0.
					if (Manager.Options[OptionIndex].ParseController == SettingsMenuInput.ItemParse.ToInt32) {
						Manager.Options[OptionIndex].SliderMinValue = (int) sliderAsset.minValue;
						Manager.Options[OptionIndex].SliderMaxValue = (int) sliderAsset.maxValue;
						Manager.Options[OptionIndex].SliderValue = (int) sliderAsset.value;
					}
					else {
						Manager.Options[OptionIndex].SliderMaxValue = sliderAsset.maxValue;
						Manager.Options[OptionIndex].SliderMinValue = sliderAsset.minValue;
						Manager.Options[OptionIndex].SliderValue = sliderAsset.value;
					}
					return sliderAsset;
				}
				break;
			case "InputField":
				if (SettingsManagerTypesHelper.TypeCompare(LookupObject, typeof (InputField))) {
					InputField inputField = (InputField) LookupObject;
					// The field's current text becomes both the current selection and the default.
					Manager.Options[OptionIndex].SelectedValue = inputField.text;
					Manager.Options[OptionIndex].ValueDefault = inputField.text;
					return inputField;
				}
				break;
			}
			return null;
		}

		public override void ManagerCompile() {
		}
		
		/// <summary>
		/// Replaces a GameObject stored as the input with its first matching component, checked in
		/// the order Slider, InputField, Toggle, TMP_Dropdown, TextMeshProUGUI. Only components on
		/// that same object count. If none of these is present, ObjectInput stays the GameObject.
		/// </summary>
		public override void RebuildFromGameobject(SettingsManager Manager, int OptionIndex) {
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].ObjectInput, typeof (GameObject))) {
				GameObject BuildRef = (GameObject)Manager.Options[OptionIndex].ObjectInput;
				if (BuildRef.GetComponent<Slider>()) {
					Manager.Options[OptionIndex].ObjectInput = BuildRef.GetComponent<Slider>();
				}
				else if (BuildRef.GetComponent<InputField>()) {
					Manager.Options[OptionIndex].ObjectInput = BuildRef.GetComponent<InputField>();
				}
				else if (BuildRef.GetComponent<Toggle>()) {
					Manager.Options[OptionIndex].ObjectInput = BuildRef.GetComponent<Toggle>();
				}
				else if (BuildRef.GetComponent<TMP_Dropdown>()) {
					Manager.Options[OptionIndex].ObjectInput = BuildRef.GetComponent<TMP_Dropdown>();
				}
				else if (BuildRef.GetComponent<TextMeshProUGUI>()) {
					Manager.Options[OptionIndex].ObjectInput = BuildRef.GetComponent<TextMeshProUGUI>();
				}
			}

			// TextDescription is converted in the same call.
			if (SettingsManagerTypesHelper.TypeCompare(Manager.Options[OptionIndex].TextDescription, typeof (GameObject))) {
				// Only a TextMeshProUGUI is accepted for the description; otherwise
				// TextDescription stays a GameObject.
				GameObject BuildRef = (GameObject)Manager.Options[OptionIndex].TextDescription;
				if (BuildRef.GetComponent<TextMeshProUGUI>()) {
					Manager.Options[OptionIndex].TextDescription = BuildRef.GetComponent<TextMeshProUGUI>();
					return;
				}
			}
		}
	}
}
