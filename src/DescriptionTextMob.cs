/*
 * Holds the shown data for a mob, trooper or weapon entry, and formats the four weapon stats into
 * a given Text, one per line.
 */
using UnityEngine;
using UnityEngine.UI;

//description for mobs, trooper and weapons
public class DescriptionTextMob : MonoBehaviour
{
    public string nameMob;
    public string openOnLevel;
    public int countMax;
    public int countCurrent;
    public bool unlocked;
    public bool arenaMob;
    public int cost;
    public int kills;
    
    [Header("Weapon text")]
    public float rangeOfFire;
    public float damage;
    public float reloading;
    public float burst;

    public void UpgradeText(Text _text)
    {
        // Only the reloading value carries a unit, a seconds suffix.
        _text.text = "Range of fire: " + rangeOfFire + "\nDamage: " + damage+ "\nReloading: " + reloading + "s\nBurst: " +
                         burst;
    }
}
