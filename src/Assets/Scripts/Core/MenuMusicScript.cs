using UnityEngine;

/// <summary>
/// Plays the music of the menus. It lives on across the menu scenes as "menuMusic",
/// until a level is started.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MenuMusicScript : MonoBehaviour
{
    public static MenuMusicScript instance;
    AudioSource musicSource;

    void Awake()
    {
        instance = this;
        gameObject.name = "menuMusic";
        DontDestroyOnLoad(gameObject);
        musicSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        if (MainMenuScript.instance.musicEnabled)
        {
            PlayMusic();
        }
    }

    public void PlayMusic()
    {
        if (!musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void StopMusicAndDestroy()
    {
        StopMusic();
        Destroy(gameObject);
    }
}
