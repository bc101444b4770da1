using UnityEngine;
using TMPro;
using ZalsaTec.SettingsManager;

// This version supports TMPro

//  This section helps the compiler compile this script, for when it does not have TMProComponents
#if TMProComponents
public class SMAttachVariableTMP : SettingsManagerAttachedVariables
{
  public override void OnClick(SettingsManager Manager, Object Object, string FunctionName)
  {
    if(TypeCompare(Object,typeof(TMP_Dropdown)) == true)
    {
      if(FunctionName == "ApplySettings")
      {
        ((TMP_Dropdown)Manager.ApplySettingsTrue).onValueChanged.AddListener(s => {Manager.ApplySettings();});return;
      }
      if(FunctionName == "RejectSettings")
      {
        ((TMP_Dropdown)Manager.ApplySettingsFalse).onValueChanged.AddListener(s => {Manager.RejectSettings();});return;
      }
      if(FunctionName == "RestartAccept")
      {
        ((TMP_Dropdown)Manager.RestartAccept).onValueChanged.AddListener(s => {Manager.RestartManager.RestartGame();});return;
      }
      if(FunctionName == "RestartFalse")
      {
        ((TMP_Dropdown)Manager.RestartFalse).onValueChanged.AddListener(s => {Manager.RestartManager.CancelRestart(Manager);});return;
      }
      if(FunctionName == "OpenFolder")
      {
        ((TMP_Dropdown)Manager.OpenMenuFolder).onValueChanged.AddListener(s => {Manager.ShowExplorer();});
      }
    }
    //  There is no SetupEventForMouseDown and MouseUp as there is not supported by this UGUI Verison
  }
  public override void TextDescriptionEnabledState(SettingsManager Manager, Object Object, bool State)
  {
    if(TypeCompare(Object,typeof(TextMeshProUGUI)) == true)
    {
      ((TextMeshProUGUI)Object).enabled = State;
    }
  }
  public override void TextDescriptionText(SettingsManager Manager, Object Object, string NewText)
  {
    if(TypeCompare(Object,typeof(TextMeshProUGUI)) == true)
    {
      ((TextMeshProUGUI)Object).text = NewText;
    }
  }
}
#else
public class SMAttachVariableTMP : SettingsManagerAttachedVariables
{
  public override void OnClick(SettingsManager Manager, Object Object, string FunctionName)
  {
  }
  public override void TextDescriptionEnabledState(SettingsManager Manager, Object Object, bool State)
  {
  }
  public override void TextDescriptionText(SettingsManager Manager, Object Object, string NewText)
  {
  }
}
#endif
