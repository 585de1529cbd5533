/*
 * Plain data structs with no behaviour: LevelMass groups one level's settings (boss flag and
 * object, a kill count, enemy name arrays, reward strings, token count, material name, enemy cap,
 * save flag), and Achivments holds integer counters.
 */
using UnityEngine;

public struct LevelMass {
    public bool bossON;
    public GameObject bossGameobject;
    public int needKills;
    public string[] enemies;
    public string[] enemiesStatic;
    public string[] enemyVehicles;
    public string reward;
    public string rewardArena;
    public int rewardTokens;
    public string material;    
    public int maxCountEnemies;
    public bool saveStage;
}

public struct Achivments {
    public int kills;
    public int killsKnife;
    public int support;
    public int firstRush;
    public int fullSquad;
    public int allGuns;
    public int helicopter;
    public int theEnd;
}
