/*
 * Tests a settings menu component that binds preset options and option modules to UI controls. The
 * component runs the modules when a control changes and stores the choices in a text file. Each
 * test builds a manager with Menu, adds options and module components, then calls Engine.Frame so
 * that the manager's start runs over everything added so far. RecordingModule logs the values it
 * is handed, and ResolutionOption fills its choice lists at setup, as a game's own modules would.
 * The constructor fixes the quality level at 2 (Medium), vsync at 1, soft particles off and the
 * platform as Linux, and the assertions start from these values. With UseApplyMenu set, changes
 * wait in per-control pending lists until ApplySettings or RejectSettings is called.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZalsaTec.SettingsManager;
using ZalsaTec.SettingsManager.TypeModule;
using IsType = ZalsaTec.SettingsManager.SettingsMenuInput.IsType;

/// <summary>A module as a game would write one: it records the values it receives.</summary>
public class RecordingModule : SettingsManagerOption
{
    /// <summary>
    /// OptionName is the only option this module answers; Description is passed on as the value
    /// descriptor that the description text shows.
    /// </summary>
    public string OptionName, Description = "";
    public IsType IsType;
    public SettingsMenuInput.ItemParse Parse;
    /// <summary>
    /// One entry per run, in order, each holding the option's SelectedValue as a string.
    /// </summary>
    public List<string> Received = new List<string>();

    public override string ReceiveOption(SettingsMenuInput Option, SettingsManager Manager = null)
    {
        // Runs for other options return null and record nothing, so several of these modules can
        // share one manager.
        if (Option.Name != OptionName) return null;
        Received.Add(Option.SelectedValue);
        return OptionName;
    }

    /// <summary>
    /// The option is registered by name: a preset option with the same name is merged with it, and
    /// otherwise it is appended, as the merge test shows.
    /// </summary>
    public override void TransferSettings(SettingsManager Manager) =>
        Manager.AddCompareOption(new SettingsMenuInput { Name = OptionName, Type = IsType, ParseController = Parse, ValueDescriptor = Description });
}

/// <summary>A dynamic option whose values are known only at run time, as screen resolutions are.</summary>
public class ResolutionOption : SettingsManagerDynamicOption
{
    /// <summary>
    /// Set by ManagerAssign; OptionSetup and OptionRun both index Manager.Options, so they depend
    /// on it being assigned first.
    /// </summary>
    public SettingsManager Manager;
    public List<int> SetUp = new List<int>();
    public List<string> Ran = new List<string>();

    public override void ManagerAssign(SettingsManager manager) => Manager = manager;
    public override void TransferSettings(SettingsManager manager) => manager.AddCompareOption(new SettingsMenuInput { Name = "Resolution", Type = IsType.Dynamic });

    /// <summary>
    /// Labels and real values are added at matching positions, so picking the label "1920 x 1080"
    /// yields the real value "1920x1080".
    /// </summary>
    public override void OptionSetup(int OptionIndex)
    {
        SetUp.Add(OptionIndex);
        Manager.Options[OptionIndex].UserValues.AddRange(new[] { "1280 x 720", "1920 x 1080" });
        Manager.Options[OptionIndex].RealValues.AddRange(new[] { "1280x720", "1920x1080" });
    }

    public override string OptionRun(int OptionIndex)
    {
        // SelectedValue is the real value here, not the label, as the dynamic dropdown test
        // checks.
        Ran.Add(Manager.Options[OptionIndex].SelectedValue);
        return "Resolution";
    }
}

public class SettingsMenuTests : EngineTest
{
    /// <summary>
    /// The names are in quality level order, so a name's index equals its level: "Medium" is 2 and
    /// "Ultra" is 4.
    /// </summary>
    static readonly string[] Levels = { "Very Low", "Low", "Medium", "High", "Ultra" };
    SettingsManager manager;
    TMP_Dropdown general;

    public SettingsMenuTests()
    {
        QualitySettings.SetQualityLevel(2);
        QualitySettings.vSyncCount = 1;
        QualitySettings.softParticles = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
        SystemInfo.graphicsDeviceVendor = "Stand-in";
    }

    /// <summary>
    /// Only creates the component; nothing is bound until Engine.Frame runs its start.
    /// </summary>
    void Menu(bool applyMenu = false)
    {
        manager = new GameObject("Menu").AddComponent<SettingsManager>();
        manager.UseApplyMenu = applyMenu;
    }

    static TMP_Dropdown Dropdown(params string[] entries)
    {
        var dropdown = new GameObject("Dropdown").AddComponent<TMP_Dropdown>();
        dropdown.options.AddRange(entries.Select(e => new TMP_Dropdown.OptionData(e)));
        return dropdown;
    }

    static Button Button(string name) => new GameObject(name).AddComponent<Button>();
    static void Click(Button button) => button.OnPointerClick(new PointerEventData());
    /// <summary>
    /// Setting value fires the dropdown's change event at once; an unknown entry gives index -1.
    /// </summary>
    static void Pick(TMP_Dropdown dropdown, string entry) => dropdown.value = dropdown.options.FindIndex(o => o.text == entry);

    /// <summary>
    /// ObjectInput may be a GameObject or the control itself, and start resolves it to the control.
    /// </summary>
    SettingsMenuInput Option(string name, Object control, string valueDefault = "")
    {
        var option = new SettingsMenuInput { Name = name, ObjectInput = control, ValueDefault = valueDefault };
        manager.Options.Add(option);
        return option;
    }

    /// <summary>
    /// IsType is set by reflection, so T must declare a public field of that name; otherwise
    /// GetField returns null and SetValue throws.
    /// </summary>
    T Module<T>(IsType type) where T : SettingsManagerOption
    {
        var module = manager.gameObject.AddComponent<T>();
        typeof(T).GetField("IsType").SetValue(module, type);
        return module;
    }

    RecordingModule Record(string name, IsType type, SettingsMenuInput.ItemParse parse = default, string description = "")
    {
        var module = manager.gameObject.AddComponent<RecordingModule>();
        (module.OptionName, module.IsType, module.Parse, module.Description) = (name, type, parse, description);
        return module;
    }

    void QualityMenu(bool applyMenu)
    {
        Menu(applyMenu);
        general = Dropdown(Levels);
        // "Medium" is the entry the dropdown starts on when nothing is stored.
        Option("General Quality Level", general.gameObject, "Medium");
        Module<SMModuleUnityQuality>(IsType.DropDown);
    }

    [Fact]
    public void Start_RegistersModulesAndBuildsEachControl()
    {
        Menu();
        var quality = Dropdown(Levels);
        var description = new GameObject("Description").AddComponent<TextMeshProUGUI>();
        var generalOption = Option("General Quality Level", quality.gameObject, "Medium");
        generalOption.TextDescription = description;
        var vsync = Dropdown("On", "Off");
        var vsyncText = new GameObject("Vertical Sync Text").AddComponent<Text>();
        Option("Vertical Sync", vsync).TextDescription = vsyncText;
        Module<SMModuleUnityQuality>(IsType.DropDown);
        Module<SMModuleVerticalSync>(IsType.Disabled);
        Module<SMModuleAntialiasing>(IsType.Disabled);

        // Start lists the options in order: the two presets, then Antialiasing, which is appended
        // because no preset has its name.
        Engine.Frame();

        Assert.Equal(new[] { "General Quality Level", "Vertical Sync", "Antialiasing" }, manager.Options.Select(o => o.Name));
        Assert.Same(quality, generalOption.ObjectInput);
        Assert.Equal(Levels, generalOption.RealValues);
        // The "Medium" default selects index 2, and the real values become the dropdown's own
        // entries.
        Assert.Equal(2, quality.value);
        Assert.Equal("Medium", quality.captionText.text);
        Assert.Equal("Medium", generalOption.SelectedValue);
        // With no descriptor, the description text shows the option name.
        Assert.Equal("General Quality Level", description.text);
        // A Disabled type turns off both the control and its description text.
        Assert.False(vsync.enabled);
        Assert.False(vsyncText.enabled);
    }

    [Fact]
    public void DropdownChange_RunsTheModules()
    {
        Menu();
        var level = Dropdown(Levels);
        var vsync = Dropdown();
        general = Dropdown(Levels);
        Option("General Quality Level", general);
        Option("Quality Level", level);
        Option("Vertical Sync", vsync);
        Module<SMModuleUnityQuality>(IsType.DropDown);
        Module<SMModuleQualityLevel>(IsType.DropDown);
        // The module's strings fill the empty vsync dropdown, and "Half" maps to vSyncCount 2.
        Module<SMModuleVerticalSync>(IsType.DropDown).Strings.AddRange(new[] { "On", "Half", "Off" });
        Engine.Frame();

        // Without an apply menu, each pick runs its module before the next pick.
        Pick(general, "Ultra");
        Pick(level, "High");
        Pick(vsync, "Half");

        Assert.Equal("Ultra", manager.Options[0].SelectedValue);
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.True(QualitySettings.softParticles);
        Assert.Equal(AnisotropicFiltering.ForceEnable, QualitySettings.anisotropicFiltering);
        Assert.Equal(2, QualitySettings.vSyncCount);
    }

    [Fact]
    public void SliderToggleAndInputFieldChanges_RunTheModules()
    {
        Menu();
        var slider = new GameObject("Volume").AddComponent<Slider>();
        slider.maxValue = 10;
        slider.value = 4;
        var toggle = new GameObject("Shadows").AddComponent<Toggle>();
        var input = new GameObject("Vertical Sync").AddComponent<InputField>();
        Option("Volume", slider.gameObject);
        Option("Shadows", toggle);
        Option("Vertical Sync", input);
        var volume = Record("Volume", IsType.Slider, SettingsMenuInput.ItemParse.ToInt32);
        var shadows = Record("Shadows", IsType.Toggle);
        Module<SMModuleVerticalSync>(IsType.InputField);
        Engine.Frame();

        // ToInt32 rounds 7.6 to "8"; the value of 4 set before start is not reported, only changes
        // made after start.
        slider.value = 7.6f;
        toggle.isOn = true;
        input.text = "Half";

        Assert.Equal(new[] { "8" }, volume.Received);
        Assert.Equal(new[] { "True" }, shadows.Received);
        // The input field text "Half" sets vSyncCount to 2, just as the dropdown does.
        Assert.Equal(2, QualitySettings.vSyncCount);
    }

    [Fact]
    public void ApplyMenu_HoldsChangesUntilApplyAndRejectPutsControlsBack()
    {
        QualityMenu(applyMenu: true);
        Engine.Frame();

        // With the apply menu the pick is only queued: quality stays at 2 and one entry waits.
        Pick(general, "Ultra");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Single(manager.DropDownManager.TypesList);

        // Apply runs the queued change and empties the list.
        manager.ApplySettings();
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.Empty(manager.DropDownManager.TypesList);

        Pick(general, "Low");
        // Reject drops the pending "Low" and puts the dropdown back on the last applied "Ultra".
        manager.RejectSettings();
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.Equal("Ultra", general.captionText.text);
        Assert.Empty(manager.DropDownManager.TypesList);
    }

    [Fact]
    public void Buttons_AreWiredAtStart()
    {
        Button apply = null, restart = null, folder = null;
        TMP_Dropdown reject = null, cancel = null;
        // The menu is built in a scene builder so that the restart button can reload it.
        SceneManager.RegisterScene("Menu", () =>
        {
            QualityMenu(applyMenu: true);
            manager.ApplySettingsTrue = apply = Button("Apply");
            manager.ApplySettingsFalse = reject = Dropdown("Reject", "Reject");
            manager.RestartAccept = restart = Button("Restart");
            manager.RestartFalse = cancel = Dropdown("Later", "Later");
            manager.OpenMenuFolder = folder = Button("Open folder");
        });
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        var first = manager;

        Pick(general, "Ultra");
        Click(apply);
        Assert.Equal(4, QualitySettings.GetQualityLevel());

        Pick(general, "Low");
        // The reject control and RestartFalse are dropdowns, so setting their value to 1 fires the
        // change event that triggers them; each time the quality dropdown returns to the applied
        // index 4.
        reject.value = 1;
        Assert.Equal(4, general.value);

        Pick(general, "Low");
        cancel.value = 1;
        Assert.Equal(4, general.value);
        Assert.Empty(manager.DropDownManager.TypesList);

        Click(folder);
        // The folder button opens the data folder as a file URL.
        Assert.Equal("file://" + DataPath, Application.lastOpenedURL);

        Click(restart);
        Engine.Frame();
        // Unity's overloaded == treats a destroyed object as null, so this shows that the restart
        // reloaded the scene and destroyed the first manager; the new manager reads "Ultra" back
        // from storage.
        Assert.True(first == null);
        Assert.Equal("Ultra", manager.Options[0].SelectedValue);
    }

    [Fact]
    public void Choices_AreStoredAndRestoredAtTheNextStart()
    {
        SceneManager.RegisterScene("Menu", () => QualityMenu(applyMenu: false));
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        Pick(general, "High");
        // Without an apply menu each pick is written at once as a Name=Value line.
        Assert.Contains("General Quality Level=High", File.ReadAllLines(Path.Combine(DataPath, "SettingsManager.txt")));

        // Quality is changed without going through the menu; the reload restores "High" from the
        // file and applies level 3 again.
        QualitySettings.SetQualityLevel(0);
        SceneManager.LoadScene("Menu");
        Engine.Frame();

        Assert.Equal(3, general.value);
        Assert.Equal("High", manager.Options[0].SelectedValue);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void DynamicDropdown_ReachesItsOwner()
    {
        Menu();
        var resolution = Dropdown();
        // The quality option comes first, so the resolution option sits at index 1.
        Option("Quality Level", Dropdown(Levels));
        Option("Resolution", resolution);
        Module<SMModuleQualityLevel>(IsType.DropDown);
        // Added directly rather than through Module, since it declares no IsType field.
        var owner = manager.gameObject.AddComponent<ResolutionOption>();
        Engine.Frame();

        Pick(resolution, "1920 x 1080");

        // OptionSetup runs once, at start, for index 1.
        Assert.Equal(new[] { 1 }, owner.SetUp);
        Assert.Equal(new[] { "1920x1080" }, owner.Ran);
    }

    [Fact]
    public void Description_IsSetAndShown()
    {
        Menu();
        var text = new GameObject("Description").AddComponent<TextMeshProUGUI>();
        // The description text starts hidden, and a pick on the dropdown shows it with the
        // module's descriptor.
        text.enabled = false;
        var shadows = Dropdown("On", "Off");
        Option("Shadows", shadows.gameObject).TextDescription = text.gameObject;
        Record("Shadows", IsType.DropDown, description: "Soft shadows");
        var fogText = new GameObject("Fog Description").AddComponent<TextMeshProUGUI>();
        Option("Fog", new GameObject("Fog").AddComponent<Slider>().gameObject).TextDescription = fogText.gameObject;
        // The Disabled fog option hides its own description text.
        Record("Fog", IsType.Disabled);

        Engine.Frame();
        Pick(shadows, "Off");

        Assert.Equal("Soft shadows", text.text);
        Assert.True(text.enabled);
        Assert.False(fogText.enabled);
        var label = new GameObject("Label").AddComponent<TextMeshProUGUI>();
        // GameObjectGetText writes option 0's descriptor into any TextMeshPro label passed to it.
        manager.TypeModules.OfType<SMTypeTMP>().Single().GameObjectGetText(manager, 0, label.gameObject);
        Assert.Equal("Soft shadows", label.text);
    }

    [Fact]
    public void DropdownDefault_FollowsPlatformAndVendor()
    {
        SystemInfo.graphicsDeviceVendor = "NVIDIA Corporation";
        Menu();
        var vendor = Dropdown(Levels);
        var laterAll = Dropdown(Levels);
        var none = Dropdown(Levels);
        // Each row is matched against the running platform and the graphics vendor.
        void Defaults(SettingsMenuInput option, params (RuntimePlatform, SettingsMenuInput.GraphicsVendor, string)[] rows)
        {
            option.Type = IsType.DropDown;
            option.PlatFormDefaultDropDowns.AddRange(rows.Select(r => new SettingsMenuInput.PlatFormDefault { Platform = r.Item1, GraphicsVendor = r.Item2, Value = r.Item3 }));
        }
        // The Linux and NVIDIA row matches, so "High" replaces the "Medium" default.
        Defaults(Option("A", vendor, "Medium"), (RuntimePlatform.LinuxPlayer, SettingsMenuInput.GraphicsVendor.NVIDIA, "High"),
                 (RuntimePlatform.WindowsPlayer, SettingsMenuInput.GraphicsVendor.ALL, "Low"));
        // Both rows match, and the later ALL row wins with "Ultra".
        Defaults(Option("B", laterAll, "Medium"), (RuntimePlatform.LinuxPlayer, SettingsMenuInput.GraphicsVendor.NVIDIA, "High"),
                 (RuntimePlatform.LinuxPlayer, SettingsMenuInput.GraphicsVendor.ALL, "Ultra"));
        // No row matches, so the ValueDefault "Medium" stays.
        Defaults(Option("C", none, "Medium"), (RuntimePlatform.LinuxPlayer, SettingsMenuInput.GraphicsVendor.AMD, "Low"));

        Engine.Frame();

        Assert.Equal("High", vendor.captionText.text);
        Assert.Equal("Ultra", laterAll.captionText.text);
        Assert.Equal("Medium", none.captionText.text);
    }

    [Fact]
    public void ApplyMenu_PendingLists()
    {
        Menu(applyMenu: true);
        var picks = Dropdown("A", "B", "C");
        var instant = Dropdown("On", "Off");
        var toggle = new GameObject("Toggle").AddComponent<Toggle>();
        Option("Picks", picks);
        // IgnoreApplyButton makes this dropdown run its module at once, even with the apply menu
        // on.
        Option("Instant", instant).IgnoreApplyButton = true;
        Option("Toggle", toggle);
        var picked = Record("Picks", IsType.DropDown);
        var instantModule = Record("Instant", IsType.DropDown);
        var toggled = Record("Toggle", IsType.Toggle);
        Engine.Frame();
        // Start saves one toggle state, and applying a toggle change later still leaves a single
        // entry.
        Assert.Single(manager.ToggleManager.ToggleSaved);

        // Each pick queues an entry, three in all, but apply sends only the last value, "A".
        Pick(picks, "B");
        Pick(picks, "C");
        Pick(picks, "A");
        Pick(instant, "Off");
        Assert.Equal(3, manager.DropDownManager.TypesList.Count);
        Assert.Empty(picked.Received);
        Assert.Equal(new[] { "Off" }, instantModule.Received);

        manager.ApplySettings();
        Assert.Equal(new[] { "A" }, picked.Received);
        Assert.Empty(toggled.Received);

        // The toggle change also waits for apply.
        toggle.isOn = true;
        Assert.Empty(toggled.Received);
        manager.ApplySettings();
        Assert.Equal(new[] { "True" }, toggled.Received);
        Assert.Single(manager.ToggleManager.ToggleSaved);
    }

    [Fact]
    public void ModuleOption_MergesByNameElseIsAppended()
    {
        Menu();
        var control = Dropdown("A", "B");
        var preset = Option("Antialiasing", control);
        // The preset Antialiasing is merged: it keeps its object and control, takes the module's
        // DropDown type, and the module's strings replace the control's entries "A" and "B".
        Module<SMModuleAntialiasing>(IsType.DropDown).Strings.AddRange(new[] { "FXAA", "TAA" });
        // Volumetrics has no preset, so it is appended as "Volumetric Quality".
        Module<SMModuleVolumetrics>(IsType.Disabled);

        Engine.Frame();

        Assert.Equal(2, manager.Options.Count);
        Assert.Same(preset, manager.Options[0]);
        Assert.Same(control, preset.ObjectInput);
        Assert.Equal(IsType.DropDown, preset.Type);
        Assert.Equal(new[] { "FXAA", "TAA" }, control.options.Select(o => o.text));
        Assert.Equal("Volumetric Quality", manager.Options[1].Name);
    }

    [Fact]
    public void MissingControl_IsLogged()
    {
        Menu();
        // An option with no control is reported in the log, prefixed with the manager's object
        // name.
        manager.Options.Add(new SettingsMenuInput { Name = "Shadows", Type = IsType.DropDown });

        Engine.Frame();

        Assert.Contains("[Menu] No DropDown control for option (Shadows)", Log.ToString());
    }
}
