using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the music on the AudioSource of its own object, which is tagged SoundManager so the sound
/// setting leaves its volume alone. The music volume follows GameManager.globalMusic.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource musicSource;
    public AudioClip music;
    public AudioClip bossMusic;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);

        musicSource = GetComponent<AudioSource>();
        music = Resources.Load<AudioClip>("Sounds/music");
        bossMusic = Resources.Load<AudioClip>("Sounds/boss_music");
    }

    void Start()
    {
        StartCoroutine(StartMusic());
    }

    public IEnumerator StartMusic()
    {
        musicSource.clip = music;
        musicSource.loop = true;
        musicSource.volume = GameManager.globalMusic;
        musicSource.Play();
        yield break;
    }

    public void StartBossMusic()
    {
        musicSource.clip = bossMusic;
        musicSource.volume = GameManager.globalMusic;
        musicSource.Play();
    }

    public void MuteMusic()
    {
        musicSource.volume = 0f;
    }

    public void CurrentMusicVolume()
    {
        musicSource.volume = GameManager.globalMusic;
    }
}
