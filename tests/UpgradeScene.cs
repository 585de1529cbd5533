/*
 * Builds start-menu and upgrade-scene objects for tests. The constructor registers scene 0, where
 * a StartMenu with a Settings child is made, and scene 1, where Build lays out an UpgradePanel
 * with its slots, a MobStore and a SupportStore as child objects; it then runs one frame. Open
 * picks the main or arena game from the menu and steps two frames, returning the panel that scene
 * 1's Build assigned. Support looks up a SupportInfo by child name, and Saved reads gameData.json
 * back from the persistent data path. Fighter builds a standalone player with a weapon, outfit
 * part arrays, skins and a material.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

// The StartMenu and UpgradeScene content as the editor holds them, booted in scene 0.
public class UpgradeScene
{
    // Slot0 is the player's, open from the start; the others open after these stages.
    public static readonly string[] SlotStages = { "", "1-1", "1-3", "1-5", "2-2", "3-1", "3-3" };
    /// <summary>
    /// Each key becomes a SupportInfo child of supports.panel named after the key, which is how
    /// Support finds it again.
    /// </summary>
    static readonly string[] Supports = { "Trooper", "Medic", "PickUpTokens", "AirStrike", "Robot", "Helicopter" };

    /// <summary>
    /// These fields are filled only when the scene callbacks run: menu when scene 0 loads, and
    /// panel, store and supports when scene 1 builds. Until then they are null.
    /// </summary>
    public StartMenu menu;
    public UpgradePanel panel;
    public MobStore store;
    public SupportStore supports;

    public UpgradeScene()
    {
        Prefabs.RegisterScenes();
        Host.RegisterScene(0, "StartMenu", () =>
        {
            Prefabs.Loader();
            menu = new GameObject("StartMenu").AddComponent<StartMenu>();
            menu.settingsPanel = C(menu.gameObject, "Settings");
        });
        Host.RegisterScene(1, "UpgradeScene", () => { Prefabs.Loader(); Build(); });
        Host.LoadScene(0);
        Host.Frame();
    }

    // Picks a mode in the menu and runs the upgrade scene through its Start.
    public UpgradePanel Open(bool arena = false)
    {
        if (arena) menu.ArenaGameStart();
        else menu.MainGameStart();
        Host.Frame();
        Host.Frame();
        return panel;
    }

    /// <summary>
    /// First throws InvalidOperationException when no child has the given name, so an unknown key
    /// fails the test at once.
    /// </summary>
    public SupportInfo Support(string key) =>
        supports.panel.transform.Cast<Transform>().First(t => t.name == key).GetComponent<SupportInfo>();

    /// <summary>
    /// Reads the save file from disk, so it shows what was written rather than the in-memory
    /// DataManager.gameData.
    /// </summary>
    public static GameData Saved() =>
        JsonConvert.DeserializeObject<GameData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "gameData.json")));

    void Build()
    {
        var root = new GameObject("UpgradePanel");
        var p = panel = root.AddComponent<UpgradePanel>();
        p.slots = new List<Image>();
        // Slot i takes SlotStages[i] as its opening stage. Only slot 0 starts unlocked, and only
        // the other slots get a Lock child. Each slot's Image is appended in order, so slot i is
        // p.slots[i].
        for (int i = 0; i < SlotStages.Length; i++)
        {
            var info = A<SlotInfo>(root, "Slot" + i);
            info.openedAfterStage = SlotStages[i];
            info.trooper = "";
            info.unlocked = i == 0;
            if (i > 0) C(info.gameObject, "Lock");
            p.slots.Add(info.gameObject.AddComponent<Image>());
        }
        p.goButton = L<Button>(root, "Go");
        p.tokens = L<Image>(root, "Tokens");
        p.skull = L<Image>(root, "Skull");
        p.lockMobInfo = L<Image>(root, "LockMobInfo", false).gameObject;
        p.arenaInfo = C(root, "ArenaInfo", false);
        p.hardModeText = C(root, "HardMode", false);
        p.armorPanel = C(root, "ArmorPanel", false);
        p.buyArmor = A<Button>(p.armorPanel, "Buy");
        p.armorPlus = A<Button>(root, "ArmorPlus");
        p.armorON = A<Image>(root, "ArmorON", false);
        p.supportBuyPanel = C(root, "SupportBuyPanel", false);
        p.buySupport = A<Button>(p.supportBuyPanel, "Buy");
        p.supportBuyImage = A<Image>(root, "SupportBuy");
        p.supportPlus = A<Button>(root, "SupportPlus");
        p.supportON = A<Image>(root, "SupportON", false);
        (p.costArmor, p.costSupport) = (50, 30);
        // Armor costs 50 tokens and support 30. Each warning image is an Image added beside an
        // Animator on an inactive child.
        p.warningImage = A<Animator>(root, "WarningImage", false).gameObject.AddComponent<Image>();
        p.skinPanel = C(root, "SkinPanel", false);
        p.skinImage = A<Image>(root, "Skin");
        p.skinTextures = new[] { new Sprite { name = "default" }, new Sprite { name = "yellow" } };
        p.warningImageSkin = A<Animator>(root, "WarningImageSkin", false).gameObject.AddComponent<Image>();

        store = A<MobStore>(root, "MobsStore", false);
        GameObject m = p.mobsStore = store.gameObject;
        // Three mob types are arguments of cost and max count: Handgun is free and unlocked with
        // up to 7, Shotgun costs 100 and RG6 costs 300, each with up to 2.
        store.types = new[] { Type(m, "Handgun", 0, 7, true), Type(m, "Shotgun", 100, 2), Type(m, "RG6", 300, 2) };
        store.nameText = A<Text>(m, "Name");
        store.descriptionText = A<Text>(m, "Description");
        store.weaponText = A<Text>(m, "Weapon");
        store.tokensImage = A<Image>(m, "TokensImage");
        store.lockImage = A<Image>(m, "Lock");
        // Each arrow or select field holds an Image added to the object that also carries the
        // Button.
        store.leftButton = A<Button>(m, "Left").gameObject.AddComponent<Image>();
        store.rightButton = A<Button>(m, "Right").gameObject.AddComponent<Image>();
        store.selectButton = A<Button>(m, "Select").gameObject.AddComponent<Image>();
        store.unlockButton = A<Image>(m, "Unlock");
        store.infoPanel = C(m, "InfoPanel", false);
        store.buyPanel = L<Image>(m, "BuyPanel", false).gameObject;
        store.UpgradePanel = root;

        supports = A<SupportStore>(root, "SupportStore", false);
        GameObject s = p.supportPanel = supports.gameObject;
        supports.panel = C(s, "Panel");
        foreach (string key in Supports)
        {
            var info = A<SupportInfo>(supports.panel, key);
            // Every support starts with a non-interactable button, its key as description, opening
            // after 3-2 and costing 40, with a visible lock and hidden tokens and success images.
            info.gameObject.AddComponent<Button>().interactable = false;
            (info.discription, info.openedAfterStage, info.cost) = (key, "3-2", 40);
            info.lockImage = A<Image>(info.gameObject, "Lock");
            info.tokensImage = A<Image>(info.gameObject, "Tokens", false);
            info.succesImage = A<Image>(info.gameObject, "Succes", false);
        }
        supports.panelInfo = C(s, "PanelInfo", false);
        supports.panelUpgrade = root;
        supports.buySupportPanel = C(s, "BuySupport", false);
        supports.buySupportPanelText = A<Text>(supports.buySupportPanel, "Text");
        supports.infoLockedPanel = C(s, "InfoLocked", false);
        supports.infoLockedPanelText = A<Text>(supports.infoLockedPanel, "Text");
    }

    /// <summary>
    /// Adds a DescriptionTextMob child with the given cost, maximum count and unlock flag, and
    /// returns the Image on that child, since store.types holds Images.
    /// </summary>
    static Image Type(GameObject store, string name, int cost, int countMax, bool unlocked = false)
    {
        var d = A<DescriptionTextMob>(store, name);
        (d.cost, d.countMax, d.unlocked) = (cost, countMax, unlocked);
        return d.gameObject.AddComponent<Image>();
    }

    // The player's fighter as a stage holds it, every outfit part shown as authored.
    public static Castomization Fighter(WeaponController.Weapons weapon)
    {
        var go = new GameObject("Player") { tag = "Player" };
        go.AddComponent<AudioSource>();
        go.AddComponent<PlayerController>();
        var wc = go.AddComponent<WeaponController>();
        wc.currentWeapon = weapon;
        // Three gun-fire transforms come first. Then the outfit arrays get 15 heads, 7 bodies, 1
        // leg, 2 scarfs, 6 equips and 21 weapons, every one an active child named Part.
        wc.gunFires = Parts(go, 3).Select(g => g.transform).ToArray();
        var c = go.AddComponent<Castomization>();
        (c.Heads, c.Bodies, c.Legs, c.Scarfs, c.Equips, c.Weapons) = (Parts(go, 15), Parts(go, 7), Parts(go, 1), Parts(go, 2), Parts(go, 6), Parts(go, 21));
        // Eight skin textures are named in this order, with default at index 0 and yellow at index
        // 1.
        c.skins = new[] { "default", "yellow", "grey", "green", "blue", "black", "white", "red" }
            .Select(n => new Texture { name = n }).ToArray();
        c.mobMaterial = new Material(Host.AddShader("Standard"));
        return c;
    }

    /// <summary>
    /// Creates count separate active children, all named Part, on the given object.
    /// </summary>
    static GameObject[] Parts(GameObject go, int count) => Enumerable.Range(0, count).Select(i => C(go, "Part")).ToArray();

    /// <summary>
    /// C and A pass through to Prefabs, and the child is active unless active is given as false.
    /// </summary>
    static GameObject C(GameObject parent, string name, bool active = true) => Prefabs.Child(parent, name, active);

    static T A<T>(GameObject parent, string name, bool active = true) where T : Component => Prefabs.Add<T>(parent, name, active);

    // A component with a Text child, as labelled buttons and panels have.
    static T L<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        // The component's object gets a child named Text carrying a Text component.
        T c = A<T>(parent, name, active);
        A<Text>(c.gameObject, "Text");
        return c;
    }
}
