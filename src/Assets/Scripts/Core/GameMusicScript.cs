using UnityEngine;

/// <summary>
/// Plays the music of a level while music is enabled.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GameMusicScript : MonoBehaviour
{
    public static GameMusicScript instance;
    AudioSource musicSource;

    void Awake()
    {
        if (instance == null)
            instance = this;

        musicSource = GetComponent<AudioSource>();
    }

    public void PlayMusic()
    {
        if (MainScript.instance.musicEnabled && !musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }
}
