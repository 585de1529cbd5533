/*
 * Serializable record of saved progress. DataManager writes it as indented JSON and reads it back
 * with Newtonsoft. Deserializing starts from a new GameData, so a field that is absent from an
 * older file keeps the initializer value shown here, such as 2 for startStage or true for
 * musicVolume.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Saved progress, written to disk as one JSON file by DataManager. The collections start empty,
/// never null, because GameManager shares them by reference.
/// </summary>
[Serializable]
public class GameData
{
    public int finalStage;
    public int startStage = 2;
    public int score;
    public int tokens;
    public int recordKills;
    public int recordScore;
    public int watchCountContinue = 2;

    public List<string> openedSlots = new List<string>();
    public List<string> finaledStages = new List<string>();
    public Dictionary<string, string> trooperInSlot = new Dictionary<string, string>();
    public List<string> unlockedTypes = new List<string>();
    public Dictionary<string, string> updateSupport = new Dictionary<string, string>();
    public List<string> unlockedSkins = new List<string>();
    public List<string> tutorial = new List<string>();

    public bool armorPurchased;
    public bool supportPurchased;
    public bool newSupport;
    public bool ADS;

    public bool musicVolume = true;
    public bool sfxVolume = true;
    public bool cameraOrto = true;
    public bool hardMode;
    /// <summary>
    /// The serializer has no string enum converter, so this is written as the enum's integer value.
    /// Renumbering GameManager.GameControl would change what existing files mean.
    /// </summary>
    public GameManager.GameControl control;
    public string currentSkin;

    public float damage = 1f;
    public float speed = 1f;
    public float rateOfFire = 1f;
    public float vitality = 1f;

    public int kills;
    public int killsKnife;
    public int support;
    public int firstRush;
    public int fullSquad;
    public int allGuns;
    public int helicopter;
    public int theEnd;
}
