/*
 * Fulfils the settings manager's per-type module contract for one widget family, but every
 * override either does nothing or returns a fixed value: -1 for numeric reads, an empty string for
 * text reads and null for object lookups. Callers going through this module change no UI element
 * and should read these fixed returns as nothing found rather than real widget state. Two static
 * strings carry the class and compile names tied to the module.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ZalsaTec.SettingsManager;
using ZalsaTec.SettingsManager.ExtraFuncs;
using ZalsaTec.SettingsManager.Type;

/// <summary>
/// Derives from the abstract module, so each abstract member must be overridden here even though
/// none of them touch a widget.
/// </summary>
public class SMTypeMichsky : SettingsManagerTypesAbstractModule
{
  // 'UIManagerHSelector' is from Another Plugin, 'SM_MichskyModernUIPack' is our plugin.
  public static string LookUpClassName = "UIManagerHSelector";
  /// <summary>
  /// Both names are public static and not readonly, so any code can reassign them at runtime, and
  /// every user sees the same value.
  /// </summary>
  public static string LookUpClassCompile = "SM_MichskyModernUIPack";
  
  /////////////////// Compiler Methods
  public override void ManagerCompile()
  {
  }

  //////////////// Dropdown
  public override void DropDownConstruct(SettingsManager Manager, int OptionIndex, string DefaultValue){}
  public override void DropDownSettings(SettingsManager Manager, int OptionIndex){}
  public override void DropDownSetupButtonListener(SettingsManager Manager, int OptionIndex){}
  public override void DropDownSetupDynamic(SettingsManager Manager, int OptionIndex){}
  /// <summary>
  /// Returns an empty name for any option index, including one that is out of range.
  /// </summary>
  public override string DropDownReturnName(SettingsManager Manager, int OptionIndex){return "";}
  public override void DropDownSetName(SettingsManager Manager, int OptionIndex, string name)
  {}
  public override void DropDownEnabledState(SettingsManager Manager, int OptionIndex, bool EnabledState)
  {}
  /// <summary>
  /// Returns a count of -1 rather than 0, so a loop like for (i = 0; i &lt; count; i++) runs zero
  /// times.
  /// </summary>
  public override int DropDownCount(SettingsManager Manager, int OptionIndex){return -1;}
  public override void DropDownSetOptionsValue(SettingsManager Manager, int OptionIndex, int OptionsIndexValue)
  {}
  public override GameObject DropDownGetOptionsGameobject(SettingsManager Manager, int OptionIndex){return null;}
  public override int DropDownReturnValue(SettingsManager Manager, int OptionIndex){return -1;}
  public override void DropDownClearDropDown(SettingsManager Manager, int OptionIndex){}
  public override void DropDownAddOption(SettingsManager Manager, int OptionIndex, string Option){}

  ////////////// Text
  public override void TxtDescriptionSetText(SettingsManager Manager, int OptionIndex){}
  public override GameObject TxtDescriptionGetOptionsGameobject(SettingsManager Manager, int OptionIndex){return null;}
  
  ////////////// Slider
  public override void SliderOptionSetValue(SettingsManager Manager, int OptionIndex, float Value, float Min, float Max){}
  /// <summary>
  /// This read and the SettingsMenuInput overload below both return -1, so a caller cannot tell a
  /// real slider value of -1 from no slider.
  /// </summary>
  public override float SliderOptionReadValue(SettingsManager Manager, int OptionIndex){return -1;}  
  public override float SliderOptionReadMaxValue(SettingsManager Manager, int OptionIndex){return -1;}
  public override float SliderOptionReadMinValue(SettingsManager Manager, int OptionIndex){return -1;}
  public override GameObject SliderGetOptionsGameobject(SettingsManager Manager, int OptionIndex){return null;}
  public override float SliderOptionReadValue(SettingsManager Manager, SettingsMenuInput Option)
  {
    return -1;
  }
  public override void SliderEnabledState(SettingsManager Manager, int OptionIndex, bool outcome)
  {}
  public override void SliderOnValueChanged(SettingsManager Manager, int OptionIndex, string FunctionName)
  {
  }
  
  //////////////// Toggles
  public override int ToggleIson(SettingsManager Manager, int OptionIndex){return -1;}
  public override void ToggleSetEnabled(SettingsManager Manager, int OptionIndex, bool state)
  {}
  public override void ToggleOnValueChanged(SettingsManager Manager, int OptionIndex, string FunctionName){}
  public override GameObject ToggleOnValueGetOptionsGameobject(SettingsManager Manager, int OptionIndex){return null;}
  public override void ToggleSetState(SettingsManager Manager, int OptionIndex, bool State)
  {
  }

  //////////////// InputField
  public override void InputFieldSetupListener(SettingsManager Manager, int OptionIndex){}
  public override void InputFieldOnTextSet(SettingsManager Manager, int OptionIndex){}
  public override string InputFieldRead(SettingsManager Manager, int OptionIndex){return "";}
  public override void InputFieldSetEnabled(SettingsManager Manager, int OptionIndex, bool State)
  {
  }
  public override GameObject InputFieldGetOptionsGameobject(SettingsManager Manager, int OptionIndex){return null;}


  ///////////////////////////// Options read from ObjectSetter

  /// Extra
  public override void GameObjectGetText(SettingsManager Manager, int OptionIndex, GameObject Object){}
  /// <summary>
  /// Ignores LookUpType and LookupObject and returns null for every lookup.
  /// </summary>
  public override UnityEngine.Object GetOptionsTypeObject(SettingsManager Manager, int OptionIndex, string LookUpType, UnityEngine.Object LookupObject)
  {
    return null;
  }
  /// <summary>
  /// Performs no rebuild, so option state stays as it was before the call.
  /// </summary>
  public override void RebuildFromGameobject(SettingsManager Manager, int OptionIndex){}
}
