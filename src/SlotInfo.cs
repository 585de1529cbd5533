/*
 * Plain per-slot data: unlocked and filled flags plus two strings.
 */
using UnityEngine;

public class SlotInfo : MonoBehaviour
{
    public bool unlocked, filled;

    public string trooper, openedAfterStage;
}
