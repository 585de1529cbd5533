using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0 as the build holds it: the Loader, then the main menu with its settings panel, whose
/// toggles call the settings handlers from onValueChanged as the scene wires them.
/// </summary>
public static class MenuScene
{
    // Registers the build (scene 0 with the menu when asked) and boots it; returns the menu or null.
    public static StartMenu Boot(bool menu = false)
    {
        StartMenu start = null;
        Prefabs.RegisterScenes();
        if (menu) Host.RegisterScene(0, "StartMenu", () => { Prefabs.Loader(); start = Menu(); });
        Host.LoadScene(0);
        Host.Frame();
        return start;
    }

    static StartMenu Menu()
    {
        var root = new GameObject("Menu");
        var menu = root.AddComponent<StartMenu>();
        menu.warningPanel = Prefabs.Child(root, "Warning", false);
        menu.warningArenaPanel = Prefabs.Child(root, "WarningArena", false);
        GameObject panel = menu.settingsPanel = Prefabs.Child(root, "Settings", false);
        var s = panel.AddComponent<StartMenuSettings>();
        s.score = Prefabs.Add<Text>(panel, "Score");
        s.maxKills = Prefabs.Add<Text>(panel, "MaxKills");
        s.sound = Toggle(panel, "Sound", _ => s.ChangeValueSfx());
        s.music = Toggle(panel, "Music", _ => s.ChangeValueMusic());
        s.mainCamera = Toggle(panel, "Camera", _ => s.ChangeCamera());
        s.hardMode = Toggle(panel, "HardMode", _ => s.ChangeMode());
        s.resetPanel = Prefabs.Child(panel, "ResetPanel", false);
        s.controlPanel = Prefabs.Child(panel, "ControlPanel", false);
        s.controls = new GameObject[3];
        string[] names = { "Swipe", "PadLeft", "PadRight" };
        for (int i = 0; i < 3; i++)
        {
            GameObject go = null;
            go = s.controls[i] = Toggle(s.controlPanel, names[i], on => s.ControlChange(go));
        }
        return menu;
    }

    static GameObject Toggle(GameObject parent, string name, Action<bool> onChange)
    {
        var toggle = Prefabs.Add<Toggle>(parent, name);
        toggle.onValueChanged.AddListener(on => onChange(on));
        return toggle.gameObject;
    }
}
