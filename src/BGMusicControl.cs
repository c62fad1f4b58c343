/*
 * Plays one background track at a time through a single AudioSource, moving between Stop, Loading,
 * Playing and Pause. Play starts a coroutine on AssetUpdate that waits a second, loads the clip
 * and hands it to PlayWhenLoadFinish. The first time, that also loads and instantiates the "music"
 * prefab to get the AudioSource, then calls back in. Tracks do not loop, so OnUpdate sees a
 * finished track, unloads it and starts the next one from MusicInfoManager. BGMusicSystem forwards
 * its calls to the control.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 背景音乐播放状态
/// </summary>
public enum BGMusicState
{
    Playing,
    /// <summary>
    /// Loading spans the one-second delay and the asset load; Stop set meanwhile cancels the load
    /// or discards its result.
    /// </summary>
    Loading,
    Pause,
    Stop
}

/// <summary>
/// 背景音乐控制
/// </summary>
public class BGMusicControl:BaseControl 
{
    private BGMusicState m_MusicState = BGMusicState.Stop;
    /// <summary>
    /// Empty while nothing is loaded; set only after the load delay and cleared by UnLoadMusic.
    /// </summary>
    private string m_MusicID = string.Empty;

    /// <summary>
    /// m_MuteVolume is the level to restore on unmute, on the 0 to 1 scale; m_VolumnCache is the
    /// last requested level, on the 0 to 100 scale.
    /// </summary>
    private float m_MuteVolume;
    private float m_VolumnCache;
    private AudioSource m_AudioSource;

    /// <summary>
    /// 音乐状态
    /// </summary>
    public BGMusicState M_MusicState
    {
        get { return m_MusicState; }
    }

    public delegate void MusicChange();
    public MusicChange m_MusicChange;

    protected override void OnInit()
    {
        this.SetActive(true);
    }


    protected override void AddEvent()
    {
    }


    protected override void OnUpdate()
    {
        // Reached for example when a non-looping track ends; Play then loads whatever BgmSongID
        // gives, which may differ from a track chosen by name.
        if (m_MusicState == BGMusicState.Playing && m_AudioSource != null && !m_AudioSource.isPlaying)
        {
            UnLoadMusic(PlayWhenLoadFinish);
            m_MusicState = BGMusicState.Stop;
            Play();
        }
    }

    public override void Reset()
    {
    }

   

    #region 播放相应功能
    /// <summary>
    /// 重新播放
    /// </summary>
    public void Play()
    {
        // From Stop a fresh track is loaded and from Pause the current one resumes; Playing and
        // Loading are left alone.
        if (m_MusicState == BGMusicState.Stop)
        {
            int id = Singleton<MusicInfoManager>.instance.BgmSongID();
            SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(LoadMusic(id.ToString(), PlayWhenLoadFinish));
        }
        else if (m_MusicState == BGMusicState.Pause)
        {
            EnableListenerAndPlay();
        }
    }

    /// <summary>
    /// 播放某个背景音乐
    /// </summary>
    /// <param name="musicName">音乐名称</param>
    public void Play(string musicName)
    {
        string musicID = Singleton<MusicInfoManager>.instance.GetSongIdByName(musicName).ToString();
        // A track matching m_MusicID is only resumed from Pause; a different one first stops the
        // old track so its clip is released before loading.
        if (m_MusicID != musicID)//播放不同的音乐
        {
            if (!string.IsNullOrEmpty(m_MusicID))
            {
                Stop();
            }
            SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(LoadMusic(musicID, PlayWhenLoadFinish));//从头开始播放
        }
        else if (m_MusicState == BGMusicState.Pause)//播放相同音乐，继续播放
        {
            EnableListenerAndPlay();
        }
    }

    /// <summary>
    /// 暂停播放背景音乐
    /// </summary>
    public void Pause()
    {
        if (m_MusicState == BGMusicState.Playing)
        {
            m_AudioSource.Pause();
            m_MusicState = BGMusicState.Pause;
        }
    }

    /// <summary>
    /// 释放音乐
    /// </summary>
    public void Stop()
    {
        if (m_MusicState != BGMusicState.Stop)
        {
            if (m_AudioSource != null)
            {
                m_AudioSource.Stop();
            }
            UnLoadMusic(PlayWhenLoadFinish);
            m_MusicState = BGMusicState.Stop;
        }
    }

    /// <summary>
    /// 设置背景音乐音量
    /// </summary>
    /// <param name="volume">范围是0~100</param>
    public void SetVolume(float volume)
    {
        if (m_AudioSource != null)
        {
            // Clamped to 0 to 100, then scaled to the 0 to 1 of AudioSource.volume.
            if (volume > 100)
            {
                volume = 100;
            }
            else if (volume < 0)
            {
                volume = 0;
            }
            m_AudioSource.volume = volume / 100f;
        }
        // Stored even without an AudioSource so the level applies once playback starts; in that
        // case it stays unclamped until EnableListenerAndPlay passes it back here.
        m_VolumnCache = volume;
    }

    /// <summary>
    /// 获得背景音乐音量
    /// </summary>
    public float GetVolume()
    {
        if (m_AudioSource != null)
        {
            // On the 0 to 1 scale, unlike the 0 to 100 taken by SetVolume; 0 before any
            // AudioSource exists.
            return m_AudioSource.volume;
        }
        return 0;
    }

    /// <summary>
    /// 获得播放的背景音乐名称
    /// </summary>
    public string GetMusicName()
    {
        if (!string.IsNullOrEmpty(m_MusicID))
        {
            return Singleton<MusicInfoManager>.instance.GetSongTitleByID(int.Parse(m_MusicID));
        }
        return string.Empty;
    }

    /// <summary>
    /// 是否静音
    /// </summary>
    public void Mute(bool mute)
    {
        // Before the first track has loaded there is no AudioSource; the mute goes to the cached
        // volume that playback applies when the source comes.
        if (m_AudioSource == null)
        {
            if (mute && m_VolumnCache > 0)
            {
                m_MuteVolume = m_VolumnCache / 100f;
                m_VolumnCache = 0;
            }
            else if (!mute && m_VolumnCache == 0)
            {
                m_VolumnCache = m_MuteVolume * 100f;
            }
            return;
        }
        // Muting an already silent source does nothing, so the saved level is never overwritten
        // with 0. Example: volume 0.6 muted saves 0.6 and sets 0; unmuting restores 0.6.
        if (mute && m_AudioSource.volume > 0)
        {
            m_MuteVolume = m_AudioSource.volume;
            m_AudioSource.volume = 0;
        }
        else if (!mute && m_AudioSource.volume == 0)
        {
            m_AudioSource.volume = m_MuteVolume;
        }
    }
    #endregion

    /// <summary>
    /// 载入音乐成功
    /// </summary>
    private void PlayWhenLoadFinish(AudioClip audioClip, params object[] objs)
    {
        // Stop was requested during loading, so the freshly loaded clip is released instead of
        // played.
        if (m_MusicState == BGMusicState.Stop)
        {
            UnLoadMusic(PlayWhenLoadFinish);
            return;
        }

        if (m_AudioSource == null)
        {
            Singleton<AssetManager<GameObject>>.instance.folder = "Data";
            // The clip rides along as the extra argument and comes back as objs[0] in
            // OnMusicObjLoadFinish.
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "music", OnMusicObjLoadFinish, audioClip);
        }
        else
        {
            m_AudioSource.clip = audioClip;
            m_AudioSource.loop = false;
            EnableListenerAndPlay();

            if (m_MusicChange != null)
            {
                m_MusicChange();
            }
        }
    }

    private void EnableListenerAndPlay()
    {
        m_AudioSource.Play();
        // Reapplies the cached level each time playback starts, so a volume set before the source
        // existed takes effect.
        SetVolume(m_VolumnCache);
        m_MusicState = BGMusicState.Playing;
    }

    /// <summary>
    /// 加载音乐
    /// </summary>
    private IEnumerator LoadMusic(string musicName, AssetManager<AudioClip>.OnLoadFinish OnMusicLoadFinish)
    {
        m_MusicState = BGMusicState.Loading;

        // If Stop happens during this wait, m_MusicID is never set and nothing is loaded.
        yield return new WaitForSeconds(1);

        if (m_MusicState == BGMusicState.Stop)
        {
            yield break;
        }

        m_MusicID = musicName;
        Singleton<AssetManager<AudioClip>>.instance.folder = "Music";
        Singleton<AssetManager<AudioClip>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, musicName, OnMusicLoadFinish);
    }

    private void UnLoadMusic(AssetManager<AudioClip>.OnLoadFinish OnMusicLoadFinish)
    {
        if (!string.IsNullOrEmpty(m_MusicID))
        {
            Singleton<AssetManager<AudioClip>>.instance.Unload(m_MusicID, OnMusicLoadFinish);
            m_MusicID = string.Empty;
        }
    }

    private void OnMusicObjLoadFinish(GameObject asset, params object[] objs)
    {
        if (m_MusicState == BGMusicState.Stop)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload("music", OnMusicObjLoadFinish);
            return;
        }

        AudioClip audioClip = (AudioClip)objs[0];

        GameObject obj = GameObject.Instantiate(asset) as GameObject;
        // Kept across scene loads so the single AudioSource survives and later tracks reuse it.
        GameObject.DontDestroyOnLoad(obj);
        m_AudioSource = obj.GetComponent<AudioSource>();
        PlayWhenLoadFinish(audioClip);
    }
}

public class BGMusicSystem : BaseSystem<BGMusicControl>
{
    public event BGMusicControl.MusicChange M_MusicChange
    {
        // Subscribers attach straight to the control's delegate, which fires after each new clip
        // starts playing.
        add { control.m_MusicChange += value; }
        remove { control.m_MusicChange -= value; }
    }

    public BGMusicSystem(BGMusicControl musicControl)
        : base(musicControl)
    {
    }

    public void Play()
    {
        control.Play();
    }

    public void Play(string musicName)
    {
        control.Play(musicName);
    }

    public void Pause()
    {
        control.Pause();
    }

    public void Stop()
    {
        control.Stop();
    }

    public string GetMusicName()
    {
        return control.GetMusicName();
    }

    public float GetVolume()
    {
        return control.GetVolume();
    }

    public void SetVolume(float volume)
    {
        control.SetVolume(volume);
    }

    public BGMusicState GetPlayingState()
    {
        return control.M_MusicState;
    }

    public void Mute(bool mute)
    {
        control.Mute(mute);
    }
}
