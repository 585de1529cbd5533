/*
 * Dresses a character model to match the weapon its WeaponController holds, then applies a skin
 * texture. Start sorts the current weapon into one TypeGun category and, on a match, calls
 * CurrentType. CurrentType hides every object in each part array, enables a fixed set of indices
 * and remembers the enabled weapon object. When the object is tagged Player, that weapon object is
 * handed to its PlayerController. CurrentSkin runs last and picks the material's texture by
 * matching GameManager.currentSkin against texture names. CurrentType reads weaponController, so
 * Start must assign it before any call.
 */
using UnityEngine;

public class Castomization : MonoBehaviour
{

    /// <summary>
    /// Body-style categories; several weapons share one category, and CurrentType picks the exact
    /// parts inside it.
    /// </summary>
    public enum TypeGun { Handgun, Rifle, Grenade, Heavygun, Bazooka };
    /// <summary>
    /// Set by Start from the current weapon; if no weapon group matches, it keeps its Inspector
    /// value and Start does not call CurrentType.
    /// </summary>
    public TypeGun isType;

    /// <summary>
    /// Each part array is read by fixed positions in CurrentType, so its Inspector order decides
    /// which model appears; for every branch to work, Heads needs at least 15 entries, Bodies 7,
    /// Legs 1, Scarfs 2, Equips 6 and Weapons 21.
    /// </summary>
    public GameObject[] Heads;
    public GameObject[] Bodies;
    public GameObject[] Legs;
    public GameObject[] Scarfs;
    public GameObject[] Equips;
    public GameObject[] Weapons;
    /// <summary>
    /// Changing this material's texture alters every renderer that shares the material asset, not
    /// just this character.
    /// </summary>
    public Material mobMaterial;
    public Texture[] skins;
    /// <summary>
    /// Last weapon object CurrentType enabled; it stays null, or keeps its earlier value, when no
    /// weapon branch inside the chosen case matches.
    /// </summary>
    GameObject weapon;

    WeaponController weaponController;
    PlayerController playerController;

    void Start()
    {
        weaponController = GetComponent<WeaponController>();

        // The checks are separate ifs, but the weapon groups do not overlap, so at most one of
        // them calls CurrentType.
        if (weaponController.currentWeapon == WeaponController.Weapons.Pistol)
        {
            isType = TypeGun.Handgun;
            CurrentType();
        }

        if (weaponController.currentWeapon == WeaponController.Weapons.Automat
            || weaponController.currentWeapon == WeaponController.Weapons.AutomatG36
            || weaponController.currentWeapon == WeaponController.Weapons.RG6
            || weaponController.currentWeapon == WeaponController.Weapons.Shotgun
            || weaponController.currentWeapon == WeaponController.Weapons.SniperRifle
            || weaponController.currentWeapon == WeaponController.Weapons.Submachinegun)
        {
            isType = TypeGun.Rifle;
            CurrentType();
        }

        if (weaponController.currentWeapon == WeaponController.Weapons.MachineGun
            || weaponController.currentWeapon == WeaponController.Weapons.Flamethrower
            || weaponController.currentWeapon == WeaponController.Weapons.Laser)
        {
            isType = TypeGun.Heavygun;
            CurrentType();
        }

        if (weaponController.currentWeapon == WeaponController.Weapons.Granade)
        {
            isType = TypeGun.Grenade;
            CurrentType();
        }

        if (weaponController.currentWeapon == WeaponController.Weapons.Bazooka)
        {
            isType = TypeGun.Bazooka;
            CurrentType();
        }

        // Runs whether or not a weapon group matched, so the skin is applied even when the outfit
        // is left unchanged.
        CurrentSkin();
    }

    /// <summary>
    /// Compares the chosen skin name with the names of skins 0 to 7 in order and uses the first
    /// match; with no match it falls back to skins[0]. Reaching the fallback reads all eight names,
    /// so skins must hold at least eight textures.
    /// </summary>
    public void CurrentSkin()
    {
        if (GameManager.currentSkin == skins[0].name)
        {
            mobMaterial.mainTexture = skins[0];
        }
        else if (GameManager.currentSkin == skins[1].name)
        {
            mobMaterial.mainTexture = skins[1];
        }
        else if (GameManager.currentSkin == skins[2].name)
        {
            mobMaterial.mainTexture = skins[2];
        }
        else if (GameManager.currentSkin == skins[3].name)
        {
            mobMaterial.mainTexture = skins[3];
        }
        else if (GameManager.currentSkin == skins[4].name)
        {
            mobMaterial.mainTexture = skins[4];
        }
        else if (GameManager.currentSkin == skins[5].name)
        {
            mobMaterial.mainTexture = skins[5];
        }
        else if (GameManager.currentSkin == skins[6].name)
        {
            mobMaterial.mainTexture = skins[6];
        }
        else if (GameManager.currentSkin == skins[7].name)
        {
            mobMaterial.mainTexture = skins[7];
        }
        else
        {
            mobMaterial.mainTexture = skins[0];
        }
    }

    /// <summary>
    /// Each case first hides every object in a part array and then enables the chosen indices, so
    /// only the selected parts stay visible whatever was active before; enabling first would let
    /// the hiding loop switch the chosen part back off.
    /// </summary>
    public void CurrentType()
    {
        switch (isType)
        {
            // Grenade uses head 13, body 6, legs 0, equips 3 and 4 and no scarf; the weapon is set
            // only when the current weapon is Granade.
            case TypeGun.Grenade:
                foreach (GameObject item in Heads)
                {
                    item.SetActive(false);
                }
                Heads[13].SetActive(true);

                foreach (GameObject item in Bodies)
                {
                    item.SetActive(false);
                }
                Bodies[6].SetActive(true);

                foreach (GameObject item in Legs)
                {
                    item.SetActive(false);
                }
                Legs[0].SetActive(true);

                foreach (GameObject item in Scarfs)
                {
                    item.SetActive(false);
                }

                foreach (GameObject item in Equips)
                {
                    item.SetActive(false);
                }
                Equips[3].SetActive(true);
                Equips[4].SetActive(true);

                foreach (GameObject item in Weapons)
                {
                    item.SetActive(false);
                }

                if (weaponController.currentWeapon == WeaponController.Weapons.Granade)
                {
                    Weapons[8].SetActive(true);
                    weapon = Weapons[8];
                }
                break;
            // Heavygun leaves every head off until the weapon checks below, because the head
            // depends on which heavy weapon is held; if none of the three matches, no head is
            // shown.
            case TypeGun.Heavygun:
                foreach (GameObject item in Heads)
                {
                    item.SetActive(false);
                }

                foreach (GameObject item in Bodies)
                {
                    item.SetActive(false);
                }
                Bodies[3].SetActive(true);

                foreach (GameObject item in Legs)
                {
                    item.SetActive(false);
                }
                Legs[0].SetActive(true);

                foreach (GameObject item in Scarfs)
                {
                    item.SetActive(false);
                }

                foreach (GameObject item in Equips)
                {
                    item.SetActive(false);
                }
                Equips[0].SetActive(true);

                foreach (GameObject item in Weapons)
                {
                    item.SetActive(false);
                }

                // MachineGun and Laser share head 4 and equip 4 and differ only in weapon model,
                // while Flamethrower uses head 14 and equip 5; equip 0 from above stays on for all
                // three.
                if (weaponController.currentWeapon == WeaponController.Weapons.MachineGun)
                {
                    Heads[4].SetActive(true);

                    Weapons[1].SetActive(true);
                    weapon = Weapons[1];

                    Equips[4].SetActive(true);
                }

                if (weaponController.currentWeapon == WeaponController.Weapons.Flamethrower)
                {
                    Heads[14].SetActive(true);

                    Weapons[19].SetActive(true);
                    weapon = Weapons[19];

                    Equips[5].SetActive(true);
                }

                if (weaponController.currentWeapon == WeaponController.Weapons.Laser)
                {
                    Heads[4].SetActive(true);

                    Weapons[18].SetActive(true);
                    weapon = Weapons[18];

                    Equips[4].SetActive(true);
                }

                break;
            // Bazooka uses head 13, body 1, legs 0, equips 0 and 4 and no scarf.
            case TypeGun.Bazooka:
                foreach (GameObject item in Heads)
                {
                    item.SetActive(false);
                }
                Heads[13].SetActive(true);

                foreach (GameObject item in Bodies)
                {
                    item.SetActive(false);
                }
                Bodies[1].SetActive(true);

                foreach (GameObject item in Legs)
                {
                    item.SetActive(false);
                }
                Legs[0].SetActive(true);

                foreach (GameObject item in Scarfs)
                {
                    item.SetActive(false);
                }

                foreach (GameObject item in Equips)
                {
                    item.SetActive(false);
                }
                Equips[0].SetActive(true);
                Equips[4].SetActive(true);


                foreach (GameObject item in Weapons)
                {
                    item.SetActive(false);
                }

                if (weaponController.currentWeapon == WeaponController.Weapons.Bazooka)
                {
                    Weapons[0].SetActive(true);
                    weapon = Weapons[0];
                }

                break;
            // Handgun uses head 0, body 2, legs 0, scarf 0 and equip 0, with weapon 17 for the
            // Pistol.
            case TypeGun.Handgun:
                foreach (GameObject item in Heads)
                {
                    item.SetActive(false);
                }
                Heads[0].SetActive(true);

                foreach (GameObject item in Bodies)
                {
                    item.SetActive(false);
                }
                Bodies[2].SetActive(true);

                foreach (GameObject item in Legs)
                {
                    item.SetActive(false);
                }
                Legs[0].SetActive(true);

                foreach (GameObject item in Scarfs)
                {
                    item.SetActive(false);
                }
                Scarfs[0].SetActive(true);

                foreach (GameObject item in Equips)
                {
                    item.SetActive(false);
                }
                Equips[0].SetActive(true);

                foreach (GameObject item in Weapons)
                {
                    item.SetActive(false);
                }

                if (weaponController.currentWeapon == WeaponController.Weapons.Pistol)
                {
                    Weapons[17].SetActive(true);
                    weapon = Weapons[17];
                }

                break;
            // Rifle only fixes legs here; head and body come from the per-weapon checks below, so
            // a Rifle weapon with no matching branch shows neither.
            case TypeGun.Rifle:
                foreach (GameObject item in Heads)
                {
                    item.SetActive(false);
                }

                foreach (GameObject item in Bodies)
                {
                    item.SetActive(false);
                }

                foreach (GameObject item in Legs)
                {
                    item.SetActive(false);
                }
                Legs[0].SetActive(true);

                foreach (GameObject item in Scarfs)
                {
                    item.SetActive(false);
                }
                // RG6 takes scarf 1 and no rifle equip; every other rifle gets scarf 0 and equip
                // 1.
                if (weaponController.currentWeapon == WeaponController.Weapons.RG6)
                {
                    Scarfs[1].SetActive(true);
                }
                else
                {
                    Scarfs[0].SetActive(true);
                }

                foreach (GameObject item in Equips)
                {
                    item.SetActive(false);
                }
                if (weaponController.currentWeapon != WeaponController.Weapons.RG6)
                {
                    Equips[1].SetActive(true);
                }

                foreach (GameObject item in Weapons)
                {
                    item.SetActive(false);
                }


                // Shotgun and Submachinegun share body 4 and head 2, and Automat and SniperRifle
                // share body 1, so within each pair the weapon model sets them apart.
                if (weaponController.currentWeapon == WeaponController.Weapons.Automat)
                {
                    Bodies[1].SetActive(true);
                    Heads[7].SetActive(true);
                    Weapons[10].SetActive(true);
                    weapon = Weapons[10];
                }

                if (weaponController.currentWeapon == WeaponController.Weapons.AutomatG36)
                {
                    Bodies[2].SetActive(true);
                    Heads[5].SetActive(true);
                    Weapons[7].SetActive(true);
                    weapon = Weapons[7];
                }

                if (weaponController.currentWeapon == WeaponController.Weapons.Shotgun)
                {
                    Bodies[4].SetActive(true);
                    Heads[2].SetActive(true);
                    Weapons[2].SetActive(true);
                    weapon = Weapons[2];
                }

                if (weaponController.currentWeapon == WeaponController.Weapons.SniperRifle)
                {
                    Bodies[1].SetActive(true);
                    Heads[6].SetActive(true);
                    Weapons[12].SetActive(true);
                    weapon = Weapons[12];
                }

                if (weaponController.currentWeapon == WeaponController.Weapons.Submachinegun)
                {
                    Bodies[4].SetActive(true);
                    Heads[2].SetActive(true);
                    Weapons[9].SetActive(true);
                    weapon = Weapons[9];
                }

                // RG6 uses the same body 3 and head 4 as MachineGun and Laser, with weapon 20.
                if (weaponController.currentWeapon == WeaponController.Weapons.RG6)
                {
                    Bodies[3].SetActive(true);
                    Heads[4].SetActive(true);
                    Weapons[20].SetActive(true);
                    weapon = Weapons[20];
                }

                break;
            // Every TypeGun value has its own case, so this prints only for a value outside the
            // enum, leaving all parts as they were and weapon unchanged.
            default:
                print("default state");
                break;
        }

        // This runs after the switch, so the Player-tagged object receives this call's weapon
        // choice, or the earlier value of weapon if no branch set it; playerController is only
        // fetched here.
        if (gameObject.CompareTag("Player"))
        {
            playerController = GetComponent<PlayerController>();
            playerController.weapon = weapon;
        }
    }
}
