using ZalsaTec.SettingsManager;
using UnityEngine;
using UnityEngine.UI;

//  This section is to help the compiler with compiling if it does not HAVE TMPro while using this script
#if UnityModern
public class SMAttachVariableUnity : SettingsManagerAttachedVariables
{
  public override void OnClick(SettingsManager Manager, Object Object, string FunctionName)
  {
    if(TypeCompare(Object,typeof(Button)) == true)
    {
      if(FunctionName == "ApplySettings")
      {
        ((Button)Manager.ApplySettingsTrue).onClick.AddListener(Manager.ApplySettings);return;
      }
      if(FunctionName == "RejectSettings")
      {
        ((Button)Manager.ApplySettingsFalse).onClick.AddListener(Manager.RejectSettings);return;
      }
      if(FunctionName == "RestartAccept")
      {
        ((Button)Manager.RestartAccept).onClick.AddListener(Manager.RestartManager.RestartGame);return;
      }
      if(FunctionName == "RestartFalse")
      {
        ((Button)Manager.RestartFalse).onClick.AddListener(()=>Manager.RestartManager.CancelRestart(Manager));return;
      }
      if(FunctionName == "OpenFolder")
      {
        ((Button)Manager.OpenMenuFolder).onClick.AddListener(()=>Manager.ShowExplorer());
      }
    }
    //  There is no SetupEventForMouseDown and MouseUp as there is not supported by this UGUI Verison
  }
  public override void TextDescriptionEnabledState(SettingsManager Manager, Object Object, bool State)
  {
    if(TypeCompare(Object,typeof(Text)) == true)
    {
      ((Text)Object).enabled = State;
    }
  }
  public override void TextDescriptionText(SettingsManager Manager, Object Object, string NewText)
  {
    if(TypeCompare(Object,typeof(Text)) == true)
    {
      ((Text)Object).text = NewText;
    }
  }
}
#else
public class SMAttachVariableUnity : SettingsManagerAttachedVariables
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
