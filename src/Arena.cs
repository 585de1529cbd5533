/*
 * Holds an arena's current wave number and a map from integers to reward strings.
 */
using System.Collections.Generic;

public struct Arena {
    public int currentWave;
    public Dictionary<int, string> rewardsArena;
}
