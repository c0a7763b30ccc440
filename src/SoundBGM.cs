using UnityEngine;

/// <summary>
/// The lobby music on a source of its own, following Config SOUND_BGM and OPTION_VOLUME.
/// </summary>
public class SoundBGM : MonoBehaviour
{
    public static SoundBGM Instance;

    AudioSource bgmSource;

    void Awake()
    {
        Instance = this;

        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        bgmSource.playOnAwake = false;
        bgmSource.clip = (AudioClip)Resources.Load("Sound/L_bgm");
        SetVolume();
    }

    /// <summary>
    /// Plays only while the music is switched on, and does not restart music that is playing.
    /// </summary>
    public void PlayBGM()
    {
        if ( Config.getInt(CONFIGIDX.SOUND_BGM) != 1 || bgmSource.isPlaying )
        {
            return;
        }
        bgmSource.Play();
    }

    public void StopBGM()
    {
        bgmSource.Stop();
    }

    public void SetVolume()
    {
        bgmSource.volume = Config.getInt(CONFIGIDX.OPTION_VOLUME) / 1000.0f;
    }

    public AudioSource GetBGMAudioSource()
    {
        return bgmSource;
    }
}
