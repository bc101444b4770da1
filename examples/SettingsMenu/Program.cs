// The host's part for the settings menu: lays out what the scene would hold, runs frames, and
// passes a user's dropdown pick and Apply click the way Unity would.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZalsaTec.SettingsManager;

static class Program
{
    /// <summary>
    /// These are the entry texts for both quality dropdowns. Pick matches entries by exact text, so
    /// a name given on the command line must equal one of these.
    /// </summary>
    static readonly string[] Levels = { "Very Low", "Low", "Medium", "High", "Ultra" };

    static GameObject Dropdown(string name, IEnumerable<string> entries)
    {
        var go = new GameObject(name);
        var dropdown = go.AddComponent<TMP_Dropdown>();
        // Entries are added in order, so an entry's index in options is its position in the given
        // list.
        foreach (var entry in entries) dropdown.options.Add(new TMP_Dropdown.OptionData(entry));
        return go;
    }

    static GameObject Description(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<TextMeshProUGUI>();
        return go;
    }

    static void Layout()
    {
        var menu = new GameObject("Settings Menu");
        var manager = menu.AddComponent<SettingsManager>();
        menu.AddComponent<SMModuleUnityQuality>();
        menu.AddComponent<SMModuleQualityLevel>().IsType = SettingsMenuInput.IsType.DropDown;
        var vsync = menu.AddComponent<SMModuleVerticalSync>();
        vsync.IsType = SettingsMenuInput.IsType.DropDown;
        // The Vertical Sync dropdown below is made with no entries, and these strings are set on
        // the module instead.
        vsync.Strings = new List<string> { "On", "Half", "Off" };

        // The apply menu is used together with the Apply and Reject buttons set below, and Main
        // later clicks only Apply.
        manager.UseApplyMenu = true;
        manager.Options.Add(new SettingsMenuInput { Name = "General Quality Level", ObjectInput = Dropdown("General Quality", Levels), ValueDefault = "Medium",
                                                    TextDescription = Description("General Quality Description") });
        manager.Options.Add(new SettingsMenuInput { Name = "Quality Level", ObjectInput = Dropdown("Quality", Levels), ValueDefault = "Low" });
        manager.Options.Add(new SettingsMenuInput { Name = "Vertical Sync", ObjectInput = Dropdown("Vertical Sync", new string[0]), ValueDefault = "On" });
        manager.ApplySettingsTrue = new GameObject("Apply").AddComponent<Button>();
        manager.ApplySettingsFalse = new GameObject("Reject").AddComponent<Button>();
    }

    static void Print(string when)
    {
        // The description is looked up by the name Layout gave it. If no object has that name,
        // Find returns null and GetComponent throws NullReferenceException.
        Console.WriteLine($"{when}: quality level {QualitySettings.GetQualityLevel()}, soft particles {QualitySettings.softParticles}, " +
                          $"anisotropic {QualitySettings.anisotropicFiltering}, vSyncCount {QualitySettings.vSyncCount}, " +
                          $"description \"{GameObject.Find("General Quality Description").GetComponent<TextMeshProUGUI>().text}\"");
    }

    static void Pick(string dropdown, string entry)
    {
        var control = GameObject.Find(dropdown).GetComponent<TMP_Dropdown>();
        // FindIndex gives -1 when no option has that text, so a mistyped entry sets value to -1.
        control.value = control.options.FindIndex(o => o.text == entry);
        Console.WriteLine($"picked {entry} in {dropdown}");
    }

    static void Main(string[] args)
    {
        // The layout callback must be registered under the scene name before the load that uses
        // it.
        SceneManager.RegisterScene("SettingsMenu", Layout);
        SceneManager.LoadScene("SettingsMenu");
        Engine.Frames(2);
        Print("at start");

        // A first command-line argument, such as "Low", replaces "Ultra" as the General Quality
        // pick.
        Pick("General Quality", args.Length > 0 ? args[0] : "Ultra");
        Pick("Quality", "High");
        Pick("Vertical Sync", "Off");
        Print("before Apply");

        // The click goes to the Apply object's IPointerClickHandler with an empty event, and one
        // more frame runs before the last print.
        GameObject.Find("Apply").GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
        Engine.Frame();
        Print("after Apply");
    }
}
