/*
 * Mutes music while this object is active, restoring the music volume on disable.
 */
using UnityEngine;

public class MuteMusic : MonoBehaviour
{
    private void OnEnable()
    {
        SoundManager.instance.MuteMusic();
    }

    private void OnDisable()
    {
        SoundManager.instance.CurrentMusicVolume();
    }
}
