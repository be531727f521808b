/*
 * A singleton MonoBehaviour that survives scene loads and plays audio clips loaded from Resources
 * by path. init must be called before any play or stop method, since it adds the music source, a
 * fixed pool of effect sources and both caches. playEft, playSingleEft and stopEft share one clip
 * cache keyed by name. playSingleEft has its own source per key, so a new clip on that key cuts
 * off the one before. mute works through AudioListener volume, while toggleBgm mutes only the
 * music source.
 */
using UnityEngine;
using System.Collections;

public class SoundMgr : MonoBehaviour
{

    public AudioSource[] eftPlayers;
    AudioSource bgmSource;

    static SoundMgr _instance;
    public static SoundMgr instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        // Clears the static reference, so instance returns null after this object is destroyed.
        _instance = null;
    }

    Hashtable hash;
    Hashtable audioSourceHash;

    void Update()
    {
    }

    public void init(int poolCount = 3)
    {
        bgmSource = gameObject.AddComponent<AudioSource>();
        // The pool size fixes how many effects from playEft can sound at once. The default is
        // three.
        eftPlayers = new AudioSource[poolCount];
        for (int i = 0; i < eftPlayers.Length; i++)
        {
            eftPlayers[i] = gameObject.AddComponent<AudioSource>();
        }
        hash = new Hashtable();
        audioSourceHash = new Hashtable();
    }

    public void toggleBgm()
    {
        bgmSource.mute = !bgmSource.mute;
    }

    /// <summary>
    /// 播放BGM
    /// </summary>
    /// <param name="bgmName">资源路径</param>
    /// <param name="volume">音量</param>
    public void playBgm(string bgmName, bool isLoop = false, float volume = 1.0f)
    {
        AudioClip audioClip = Resources.Load<AudioClip>(bgmName);
        bgmSource.clip = audioClip;
        bgmSource.loop = isLoop;
        bgmSource.volume = volume;
        bgmSource.Play();
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="eftName">资源路径</param>
    /// <param name="volume">音量</param>
    public void playEft(string eftName, bool isLoop = false, float volume = 1.0f, float pitch = 1.0f)
    {
        AudioClip audioClip;
        // If Resources.Load finds nothing, the null clip is cached under the name as well, and
        // later calls reuse it until clearSFXCache runs.
        if (hash.Contains(eftName))
        {
            audioClip = hash[eftName] as AudioClip;
        }
        else
        {
            audioClip = Resources.Load<AudioClip>(eftName);
            hash[eftName] = audioClip;
        }

        // The first idle source in the pool takes the clip. If every source is busy, the effect is
        // skipped: with three sources all playing, a fourth call plays nothing. A looping effect
        // keeps its source until stopEft stops it.
        for (int n = 0; n < eftPlayers.Length; ++n)
        {
            AudioSource player = eftPlayers[n];
            if (!player.isPlaying)
            {
                player.loop = isLoop;
                player.clip = audioClip;
                player.volume = volume;
                player.pitch = pitch;
                player.Play();
                break;
            }
        }
    }
    public void playSingleEft(string eftName, string audioSourceKey = "default")
    {
        AudioClip audioClip;
        if (hash.Contains(eftName))
        {
            audioClip = hash[eftName] as AudioClip;
        }
        else
        {
            audioClip = Resources.Load<AudioClip>(eftName);
            hash[eftName] = audioClip;
        }

        AudioSource audioSource;
        // Each key gets its own source, added on first use and kept for the life of the component.
        // Playing on a key restarts that source with the new clip.
        if (audioSourceHash.Contains(audioSourceKey))
        {
            audioSource = audioSourceHash[audioSourceKey] as AudioSource;
        }
        else
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSourceHash[audioSourceKey] = audioSource;
        }
        audioSource.loop = false;
        audioSource.volume = 0.4f;
        audioSource.clip = audioClip;
        audioSource.Play();
    }

    public void clearSFXCache()
    {
        // Only the clip cache is emptied. Sources keep the clips already assigned to them.
        hash.Clear();
    }

    public void stopBgm(string bgmName = "")
    {
        bgmSource.Stop();
    }

    public void stopEft(string eftName)
    {
        // The clip is found through the cache, so a name that was never played, or one played
        // before clearSFXCache, stops nothing. Sources used by playSingleEft are not checked.
        AudioClip audioClip = hash[eftName] as AudioClip;
        for (int n = 0; n < eftPlayers.Length; ++n)
        {
            if (audioClip != null && eftPlayers[n].clip == audioClip)
            {
                eftPlayers[n].Stop();
            }
        }
    }

    public bool isMute()
    {
        // True only when the listener volume is exactly 0.
        return AudioListener.volume == 0;
    }

    public void mute(bool isMute)
    {
        AudioListener.volume = isMute ? 0 : 1;
    }
}
