/*
 * Drives the upgrade screen from a seeded save. Each test writes a GameData through Boot, reloads,
 * opens the panel and presses its buttons through the panel's methods. Assertions read labels,
 * active flags and sprite names, and re-read the stored save through UpgradeScene.Saved, so both
 * the screen and what it wrote back are checked. Every test finishes by requiring Host.Errors to
 * be empty, so any logged error fails an otherwise passing flow.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : Fresh
{
    // Writes the save as an earlier run left it, then starts the player again.
    UpgradeScene Boot(Action<GameData> seed)
    {
        // The first scene is built before seeding and its instance discarded; the seed writes into
        // DataManager.gameData, which SaveData then stores before Restart.
        new UpgradeScene();
        seed(DataManager.gameData);
        DataManager.SaveData();
        Restart();
        // The returned scene is built after the restart, so the panel under test is opened from
        // the stored save rather than from the seeding scene.
        return new UpgradeScene();
    }

    /// <summary>
    /// Takes the first Text on the component or its children, so a button whose caption sits on a
    /// child still yields its caption.
    /// </summary>
    static string Label(Component c) => c.GetComponentInChildren<Text>().text;

    /// <summary>
    /// A failed lookup counts as not achieved, the same as an achievement that is not set.
    /// </summary>
    static bool Achieved(string id) => Steamworks.SteamUserStats.GetAchievement(id, out bool done) && done;

    [Fact]
    public void UpgradeScreenShowsTheSavedSquadAndGoesToTheArena()
    {
        var scene = Boot(d =>
        {
            (d.tokens, d.score, d.finalStage, d.hardMode, d.newSupport) = (250, 40, 2, true, true);
            // Stage 1-2 is left out, and the Go button is expected to name it: with 1-1 and 1-3
            // opened, it shows "STAGE 1-2".
            d.openedSlots.AddRange(new[] { "STAGE 1-1", "STAGE 1-3" });
            d.trooperInSlot["Slot0"] = "Handgun";
            d.trooperInSlot["Slot1"] = "Shotgun";
        });
        UpgradePanel p = scene.Open();
        Assert.Equal(("250", "40"), (Label(p.tokens), Label(p.skull)));
        // Slot 2 got no trooper in the seed, and its first child is expected hidden.
        Assert.False(p.slots[2].transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(("Handgun", "Shotgun"), (p.slots[0].sprite.name, p.slots[1].sprite.name));
        Assert.True(p.goButton.interactable && p.hardModeText.activeSelf && p.warningImage.gameObject.activeSelf);
        Assert.Equal("STAGE 1-2", Label(p.goButton));
        Assert.False(p.arenaInfo.activeSelf);

        // Slot 3 is locked, so its plus button shows the lock info with the unlocking stage, 1-5,
        // instead of the mercenary store.
        p.MobStorePlus(p.slots[3]);
        Assert.False(p.mobsStore.activeSelf);
        Assert.Equal("Will be unlocked after \n1-5 stage", Label(p.lockMobInfo.transform));

        p.Back();
        Host.Frame();
        Assert.Equal("StartMenu", Host.ActiveScene.name);
        // Reopened in arena mode, Go's caption becomes "Arena" and pressing it loads build index
        // 20.
        p = scene.Open(arena: true);
        Assert.Equal("Arena", Label(p.goButton));
        Assert.True(p.arenaInfo.activeSelf);
        p.GO();
        Host.Frame();
        Assert.Equal(20, Host.ActiveScene.buildIndex);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MercenaryStoreUnlocksTheEleventhTypeAndFillsTheSquad()
    {
        var scene = Boot(d =>
        {
            d.tokens = 150;
            // Skip(1) opens every slot stage but the first, written as "STAGE x" like the other
            // seeds.
            d.openedSlots.AddRange(UpgradeScene.SlotStages.Skip(1).Select(s => "STAGE " + s));
            // Slots 0 to 5 are filled, so slot 6 is the first free one and the store fills it
            // below.
            for (int i = 0; i < 6; i++) d.trooperInSlot["Slot" + i] = "Handgun";
            // Ten types are unlocked here; buying Shotgun makes eleven, which is the allGuns value
            // checked below.
            d.unlockedTypes.AddRange("Handgun Submachinegun Grenade Assaultrifle Sniperrifle Bazooka HeavyMachineGun Flamethrower Laser AssaultrifleG36".Split());
        });
        UpgradePanel p = scene.Open();
        MobStore m = scene.store;
        p.MobStorePlus(p.slots[6]);
        Host.Frame();
        // The store starts on the first type, where the left button is disabled.
        Assert.Equal("Weapon: Pistol", m.nameText.text);
        Assert.False(m.leftButton.GetComponent<Button>().interactable);
        m.Right();
        Assert.Equal("Shotgun_locked", m.types[1].sprite.name);

        m.Unlock();
        Assert.Equal("Unlock this mercenary for 100 tokens?", Label(m.buyPanel.transform));
        Assert.False(Achieved("achievement_09"));
        // Paying 100 of the seeded 150 tokens leaves the 50 shown on the panel.
        m.YesUnlock();
        Assert.True(Achieved("achievement_09"));
        Assert.Equal(("50", "Shotgun"), (Label(p.tokens), m.types[1].sprite.name));
        Assert.Equal("\nIs currently in the squad 0/2", m.descriptionText.text);

        // The next step right reaches the last type, where the right button is disabled.
        m.Right();
        Assert.False(m.rightButton.GetComponent<Button>().interactable);
        // Unlock on this type opens the info panel and not the buy panel.
        m.Unlock();
        Assert.True(m.infoPanel.activeSelf && !m.buyPanel.activeSelf);
        m.CloseInfoPanel();
        m.Left();
        // Adding Shotgun closes the store and puts it in slot 6, the slot whose plus button opened
        // it.
        m.AddInSquad();
        Assert.False(m.gameObject.activeSelf);
        Assert.Equal("Shotgun", p.slots[6].sprite.name);
        Assert.True(Achieved("achievement_05"));
        GameData saved = UpgradeScene.Saved();
        Assert.Equal((50, 11, "Shotgun"), (saved.tokens, saved.allGuns, saved.trooperInSlot["Slot6"]));
        Assert.Contains("Shotgun", saved.unlockedTypes);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArmorAndSupportAreBoughtForTheNextStage()
    {
        // 80 tokens buy armor and support together: both buy buttons are enabled, and afterwards
        // the panel shows 0.
        var scene = Boot(d => (d.tokens, d.updateSupport["Medic"]) = (80, "succes"));
        UpgradePanel p = scene.Open();
        p.ArmorPanel();
        Assert.True(p.buyArmor.interactable);
        p.BuyArmor();
        p.SupportPanel();
        Assert.True(p.buySupport.interactable);
        p.BuySupport();

        Assert.False(p.armorPanel.activeSelf || p.supportBuyPanel.activeSelf);
        Assert.True(GameManager.armor && GameManager.support);
        Assert.True(p.armorON.gameObject.activeSelf && p.supportON.gameObject.activeSelf);
        // After buying, the plus buttons for armor and support are disabled.
        Assert.False(p.armorPlus.interactable || p.supportPlus.interactable);
        Assert.Equal("0", Label(p.tokens));
        GameData saved = UpgradeScene.Saved();
        Assert.True(saved.armorPurchased && saved.supportPurchased && saved.tokens == 0);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NoTrooperOrTooFewTokensDisableGoAndTheBuyButtons()
    {
        // No trooper is seeded, which disables Go; 20 tokens are too few for either buy button,
        // unlike the 80 above.
        UpgradePanel p = Boot(d => (d.tokens, d.updateSupport["Medic"]) = (20, "succes")).Open();
        p.ArmorPanel();
        p.SupportPanel();
        Assert.False(p.goButton.interactable || p.buyArmor.interactable || p.buySupport.interactable);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SupportStoreShowsUnlockStateAndSellsAnUnlockedSupport()
    {
        var scene = Boot(d =>
        {
            d.tokens = 40;
            d.updateSupport["Trooper"] = "succes";
            // Helicopter gets no entry, so it is expected to show its lock image.
            d.updateSupport["Medic"] = d.updateSupport["Robot"] = "unlocked";
        });
        UpgradePanel p = scene.Open();
        SupportStore store = scene.supports;
        SupportInfo trooper = scene.Support("Trooper"), medic = scene.Support("Medic"), heli = scene.Support("Helicopter");
        p.SupportON();
        // A support already marked "succes" has its button disabled and shows the success image.
        Assert.True(!trooper.GetComponent<Button>().enabled && trooper.succesImage.gameObject.activeSelf);
        Assert.True(medic.GetComponent<Button>().interactable && medic.tokensImage.gameObject.activeSelf);
        Assert.True(!medic.lockImage.gameObject.activeSelf && heli.lockImage.gameObject.activeSelf);

        store.OpenInfoLockedPanel(heli.gameObject);
        Assert.Equal("Helicopter.\nThis support will be available after 3-2 stage", store.infoLockedPanelText.text);
        store.OpenBuySupportPanel(medic.gameObject);
        // Buying Medic takes the whole 40 tokens and stores "succes" for it.
        store.YesBuySupport();
        Assert.Equal("0", Label(p.tokens));
        Assert.False(store.buySupportPanel.activeSelf || medic.GetComponent<Button>().enabled);
        Assert.True(medic.succesImage.gameObject.activeSelf && TutorialManager.instance.support.activeSelf);
        Assert.Equal((0, "succes"), (UpgradeScene.Saved().tokens, UpgradeScene.Saved().updateSupport["Medic"]));

        store.OpenBuySupportPanel(scene.Support("Robot").gameObject);
        // With 0 tokens left, buying Robot opens the info panel and its state stays "unlocked".
        store.YesBuySupport();
        Assert.True(store.panelInfo.activeSelf);
        Assert.Equal("unlocked", GameManager.updateSupport["Robot"]);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SavedSkinIsShownAndDressesTheFighterForItsWeapon()
    {
        var scene = Boot(d =>
        {
            d.currentSkin = "yellow";
            d.openedSlots.AddRange(new[] { "STAGE 1-1", "STAGE 1-3" });
            d.trooperInSlot["Slot0"] = "Shotgun";
        });
        Castomization fighter = null;
        // Build index 2 is registered as "STAGE 1-1" with a setup that loads prefabs and builds a
        // fighter for the shotgun, kept in fighter for the checks after Go.
        Host.RegisterScene(2, "STAGE 1-1", () =>
        {
            Prefabs.Loader();
            fighter = UpgradeScene.Fighter(WeaponController.Weapons.Shotgun);
        });
        UpgradePanel p = scene.Open();
        Assert.Equal("yellow", p.skinImage.sprite.name);
        // The skin warning shows until the skin panel is opened, which hides it and adds
        // "WarningImageSkin" to TutorialManager.tutorial.
        Assert.True(p.warningImageSkin.gameObject.activeSelf);
        p.PanelSkinON();
        Assert.True(p.skinPanel.activeSelf && !p.warningImageSkin.gameObject.activeSelf);
        Assert.Contains("WarningImageSkin", TutorialManager.tutorial);

        p.GO();
        Host.Frame();
        Host.Frame();
        Assert.Equal(2, Host.ActiveScene.buildIndex);
        // A shotgun dresses the rifle class: head 2, body 4, scarf 0, gear 1 and weapon model 2.
        var parts = new[] { fighter.Heads, fighter.Bodies, fighter.Scarfs, fighter.Equips, fighter.Weapons };
        Assert.Equal(new[] { 2, 4, 0, 1, 2 }, parts.Select(a => Array.FindIndex(a, g => g.activeSelf)));
        // Exactly one part in each group is active, so no other head, body, scarf, gear or weapon
        // is shown.
        Assert.True(parts.All(a => a.Count(g => g.activeSelf) == 1));
        Assert.Same(fighter.Weapons[2], fighter.GetComponent<PlayerController>().weapon);
        // The yellow skin saved earlier is expected as the texture at index 1.
        Assert.Same(fighter.skins[1], fighter.mobMaterial.mainTexture);
        Assert.Empty(Host.Errors);
    }
}
