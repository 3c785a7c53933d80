/*
 * Plays one looping music track and short effect clips through two AudioSource components on a
 * single object that persists across scenes, and keeps the on/off switches and volumes in
 * PlayerPrefs. The first read of Instance creates that object. Its Awake adds the sources, loads
 * the click clip, reads the saved settings and starts the "GameBg" track. The integer switches
 * isMusicPlay and isEffectPlay gate every play call. The Close and Set methods change a switch or
 * volume and then write all four settings back together. Each effect briefly lowers the music
 * through the ResumeMisic coroutine.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {
    #region constant

    /// <summary>
    /// Joined after defaultPath, this gives the resource path "Audio/button" for the default click
    /// clip.
    /// </summary>
    public const string pathClick = "button";
    /// <summary>
    /// Every clip name passed to PlayMusic or PlayEffect gets this prefix, so "GameBg" loads
    /// "Audio/GameBg".
    /// </summary>
    public const string defaultPath = "Audio/";

    #endregion
    #region properties

    private AudioSource sourceMusic;
    /// <summary>
    /// InitSource sets this one to play once and never start on its own, while sourceMusic loops.
    /// </summary>
    private AudioSource sourceEffect;

    private AudioClip clickClip;
    #endregion

    #region property

    private bool musicFlag;
    private bool effectFlag;
    /// <summary>
    /// Kept as an int so it maps straight onto PlayerPrefs.SetInt. 0 means off, any other value
    /// means on, and it is 1 when nothing is saved.
    /// </summary>
    private int isMusicPlay;
    private int isEffectPlay;
    /// <summary>
    /// Kept apart from sourceMusic.volume so ResumeMisic can restore it after lowering the music to
    /// 0.05.
    /// </summary>
    private float musicVolume;
    private float effectVolume;

    #endregion

    #region singleton
    private static AudioManager _instance;
    public static AudioManager Instance
    {
        get
        {
            // Unity's overloaded null check is true both before first use and after the object has
            // been destroyed, so either case builds a fresh AudioManager.
            if (null == _instance)
            {
                // AddComponent runs Awake at once, so the sources exist and the saved settings are
                // loaded before Instance returns.
                _instance = new GameObject("AudioManager").AddComponent<AudioManager>();

                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }
    #endregion

    public void StartGame()
    {
    }

    #region get code

    /// <summary>
    /// get music flag
    /// </summary>
    public bool MusicFlag
    {
        get
        {
            // Recomputed from isMusicPlay on every read, so any nonzero value, not only 1, reports
            // true.
            if (isMusicPlay == 0)
                musicFlag = false;
            else
                musicFlag = true;
            return musicFlag;
        }
    }
    
    /// <summary>
    /// get sound flag
    /// </summary>
    public bool EffectFlag
    {
        get
        {
            if (isEffectPlay == 0)
                effectFlag = false;
            else
                effectFlag = true;
            return effectFlag;
        }
    }

    #endregion

    private void Awake()
    {
        InitSource();
    }

    /// <summary>
    /// initialization audio source
    /// </summary>
    void InitSource()
    {
        sourceMusic = gameObject.AddComponent<AudioSource>();
        sourceMusic.loop = true;
        sourceEffect = gameObject.AddComponent<AudioSource>();
        sourceEffect.playOnAwake = false;
        sourceEffect.loop = false;

        clickClip = ResourceManager.Instance.LoadResource<AudioClip>(defaultPath + pathClick);
        // GetData has to come after the AddComponent calls because it writes the saved volumes
        // into both sources. Then PlayMusic sees the saved switch, so a player who turned music
        // off hears nothing at start.
        GetData();
        PlayMusic("GameBg");
    }

    /// <summary>
    /// play the music
    /// </summary>
    /// <param name="path"></param>
    public void PlayMusic(string path)
    {
        // With music off, the new clip is not loaded; the source is stopped and keeps its previous
        // clip.
        if (isMusicPlay != 0)
        {
            sourceMusic.clip = ResourceManager.Instance.LoadResource<AudioClip>(defaultPath + path);
            sourceMusic.Play();
        }
        else
        {
            sourceMusic.Stop();
        }
    }

    /// <summary>
    /// close the music
    /// </summary>
    /// <param name="isOn"></param>
    public void CloseMusic(bool isOn)
    {
        if (!isOn)
        {
            isMusicPlay = 0;
            sourceMusic.Stop();
        }
        else
        {
            // Turning music on always restarts "GameBg", whatever track was set before.
            isMusicPlay = 1;
            PlayMusic("GameBg");
        }
        SaveData();
    }
    
    /// <summary>
    /// pause the music 
    /// </summary>
    public void PauseMusic()
    {
        // Stop is used when the source is not playing, so a track that was already paused is
        // stopped rather than left paused.
        if (sourceMusic.isPlaying)
        {
            sourceMusic.Pause();
        }
        else
        {
            sourceMusic.Stop();
        }
    }

    /// <summary>
    /// set the music volume
    /// </summary>
    /// <param name="volume">volume</param>
    public void SetMusicVolume(float volume)
    {
        sourceMusic.volume = volume;
        // Storing the value here means the next ResumeMisic restores this volume and not an older
        // one.
        musicVolume = volume;
        SaveData();
    }

    /// <summary>
    /// play the effect audio
    /// </summary>
    /// <param name="path">audio path</param>
    public void PlayEffect(string path)
    {
        if (isEffectPlay != 0)
        {
            // A null or empty path plays nothing and raises no error.
            if (!string.IsNullOrEmpty(path))
            {
                AudioClip clip = ResourceManager.Instance.LoadResource<AudioClip>(defaultPath + path, true);
                if (sourceEffect.isPlaying)
                {
                    sourceEffect.Stop();
                }
                // effectVolume is a scale on top of sourceEffect.volume, and both hold the same
                // value, so a saved 0.8 sounds at 0.8 × 0.8 = 0.64.
                sourceEffect.PlayOneShot(clip, effectVolume);//播放音效出现音乐停止后又播放音乐的现象，暂停并延时设置音量值,解决
                StartCoroutine(ResumeMisic());
            }
        }
    }

    /// <summary>
    /// control music volume if play effect audio
    /// </summary>
    /// <returns></returns>
    public IEnumerator ResumeMisic()
    {
        // The music is lowered only if it is playing. It drops to 0.05 for 0.1 seconds of scaled
        // game time and then returns to musicVolume.
        if (sourceMusic.isPlaying)
        {
            sourceMusic.volume = 0.05f;
            yield return new WaitForSeconds(0.1f);
            sourceMusic.volume = musicVolume;
        }
    }
    
    /// <summary>
    /// close the sound
    /// </summary>
    /// <param name="isOn"></param>
    public void CloseEffect(bool isOn)
    {
        if (!isOn)
        {
            // Only the switch changes; an effect that is already sounding is not stopped.
            isEffectPlay = 0;
        }
        else
        {
            isEffectPlay = 1;
        }
        SaveData();
    }

    /// <summary>
    /// set the sound volume
    /// </summary>
    /// <param name="volume"></param>
    public void SetEffectVolume(float volume)
    {
        sourceEffect.volume = volume;
        effectVolume = volume;
        SaveData();
    }

    /// <summary>
    /// play the click audio
    /// </summary>
    public void PlayClick(AudioClip clip = null)
    {
        // With effects off, clicks are silent too, whatever clip is passed.
        if (isEffectPlay != 0)
        {
            if (null != clip)
                sourceEffect.clip = clip;
            else
                sourceEffect.clip = clickClip;

            // While the effect source is still playing, the click is not started.
            if (!sourceEffect.isPlaying)
            {
                sourceEffect.Play();
                StartCoroutine(ResumeMisic());
            }
        }
    }

    /// <summary>
    /// save data to local
    /// </summary>
    public void SaveData()
    {
        // These key names must match the ones read in GetData.
        PlayerPrefs.SetInt("isMusicPlay", isMusicPlay); //save music
        PlayerPrefs.SetInt("isEffectPlay", isEffectPlay);//save sound
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        PlayerPrefs.SetFloat("effectVolume", effectVolume);
        // Writes the preferences to storage now instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// get data from local
    /// </summary>
    public void GetData()
    {
        // These are the first-launch defaults: music and effects on, music volume 0.4, effect
        // volume 0.8.
        isMusicPlay = PlayerPrefs.GetInt("isMusicPlay", 1);
        isEffectPlay = PlayerPrefs.GetInt("isEffectPlay", 1);
        musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.4f);
        effectVolume = PlayerPrefs.GetFloat("effectVolume", 0.8f);
        // Needs both sources to exist, so it only works once InitSource's AddComponent calls have
        // run.
        sourceMusic.volume = musicVolume;
        sourceEffect.volume = effectVolume;
    }
}
