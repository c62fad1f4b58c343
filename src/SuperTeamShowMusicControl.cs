/*
 * Background music player for the team show. A play event supplies a list of song ids and an
 * elapsed time in milliseconds. Ids the music manager does not know are dropped, and four random
 * songs replace an empty list. The control then finds which song and offset match the elapsed
 * time, as if the list had been looping. The clip is loaded through the asset manager and played
 * on an AudioSource created on first use, and OnUpdate moves to the next song whenever the source
 * stops while status is Playing. Reset clears the list so a later play event is accepted again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 超星团体秀后台音乐播放器
/// </summary>
public class SuperTeamShowMusicControl : BaseViewControl<SuperTeamShowMusicView> {
    SuperTeamShowMusicView m_view { get { return acn; } }
    /// <summary>
    /// Loading while a clip is being fetched, Playing once OnLoadMusicFinish has run; OnUpdate
    /// advances songs only in Playing.
    /// </summary>
    private MusicPlayControl.MusicPlayStatus m_status;
    /// <summary>
    /// Id of the clip loaded through Play; 0 means none, which both UnLoadMusic and Play check.
    /// </summary>
    private int m_musicId;
    private AudioSource m_audioSource;
    //播放顺序号
    private int m_index;
    //播放列表
    private List<int> m_musicIds = new List<int>();
    /// <summary>
    /// Set only when a single song remains, making the AudioSource loop it.
    /// </summary>
    private bool m_isLoop;
    /// <summary>
    /// Offset into the first song to start from, taken from the elapsed time.
    /// </summary>
    private float begin;

    protected override void OnInit() {
        SetActive(true);
    }

    protected override void AddEvent() {
        AddCreateViewEvent(GameEvent.SUPERTEAMSHOWMUSIC_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMSHOWMUSIC_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMSHOWMUSIC_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.SUPERTEAMSHOWMUSIC_PLAY_ACK, new EventHandler(OnPlayMusic));
        AddSingleViewEvent(GameEvent.MUSICPLAY_SET_VOLUME, OnSetVolum);
    }

    protected override void OnCreateView(params object[] objs) {

    }

    protected override void OnInitView(params object[] objs) {
        if (m_view != null) {
        }
        else {
            Singleton<LogManager>.instance.DebugLogError("SuperTeamShowMusic View Missing!");
        }
    }

    private void OnPlayMusic(params object[] objs) {
        // A play event is ignored while a list is held; only after Reset empties it will a new
        // list be taken.
        if (m_musicIds != null && m_musicIds.Count > 0) {
            return;
        }
        m_musicIds = (List<int>)objs[0];
        // objs[1] is parsed from its string form and divided by 1000, so 90000 ms becomes 90.
        float time = float.Parse(objs[1].ToString()) / 1000;
        begin = 0;
        //判断是否拥有，生成四首备用曲
        int next = 0;
        // Unknown ids are removed in place; next advances only when an item is kept, so two
        // unknown ids in a row are both removed.
        while (next < m_musicIds.Count) {
            if (!Singleton<MusicInfoManager>.instance.ContainsSongId(m_musicIds[next])) {
                m_musicIds.RemoveAt(next);
            }
            else {
                next++;
            }
        }
        if (m_musicIds.Count == 0) {
            m_musicIds.Add(Singleton<MusicInfoManager>.instance.RandomSong());
            m_musicIds.Add(Singleton<MusicInfoManager>.instance.RandomSong());
            m_musicIds.Add(Singleton<MusicInfoManager>.instance.RandomSong());
            m_musicIds.Add(Singleton<MusicInfoManager>.instance.RandomSong());
        }
        //计算开始进度
        int musicid = m_musicIds[0];
        while (time > 0) {
            foreach (int item in m_musicIds) {
                if (time < GetSongLength(item)) {
                    begin = time;
                    musicid = item;
                    break;
                }
                else {
                    time -= GetSongLength(item);
                }
            }
            if (begin != 0) {
                break;
            }
        }
        if (m_musicIds.Count == 1) {
            m_isLoop = true;
        }
        else if (m_musicIds.Count == 0) {
            return;
        }
        // m_index records the chosen song's position so PlayInOrder continues with the song after
        // it.
        m_index = m_musicIds.IndexOf(musicid);
        Singleton<LogManager>.instance.DebugLogError("musicid:" + musicid + " index " + m_index + ",begin" + begin);
        LoadSystemMusic(musicid);
    }

    private float GetSongLength(int songId) {
        float timeLength = Singleton<MusicInfoManager>.instance.GetSongEndTimeByID(songId);
        return timeLength;
    }


    private void PlayInOrder() {
        // Moves to the next song and wraps to 0 after the last one, so the list repeats.
        if (m_index < (m_musicIds.Count - 1)) {
            m_index++;
        }
        else {
            m_index = 0;
        }
        m_status = MusicPlayControl.MusicPlayStatus.Loading;
        Play(m_musicIds[m_index]);
        // If the next id equals the loaded one, Play does nothing, so the clip already on the
        // source is restarted directly.
        if (m_musicIds[m_index] == m_musicId && m_status == MusicPlayControl.MusicPlayStatus.Loading) {
            OnLoadMusicFinish(m_audioSource.clip);
        }
    }

    private void Play(int musicId) {
        if (musicId != m_musicId) {
            UnLoadMusic();
            m_musicId = musicId;
            LoadSystemMusic(musicId);
        }
    }

    /// <summary>
    /// 加载系统音乐
    /// </summary>
    /// <param name="musicId"></param>
    private void LoadSystemMusic(int musicId) {
        // The shared manager's folder is set to Music before each load, and the asset key is the
        // id as a string.
        Singleton<AssetManager<AudioClip>>.instance.folder = "Music";
        Singleton<AssetManager<AudioClip>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, musicId.ToString(), OnLoadMusicFinish);
    }

    private void OnLoadMusicFinish(UnityEngine.AudioClip audioClip, params object[] objs) {
        PlayMusic(audioClip);
        m_status = MusicPlayControl.MusicPlayStatus.Playing;
    }

    private void UnLoadMusic() {
        if (m_musicId != 0) {
            // Unloading uses the same key and callback as the load, and m_musicId returns to 0.
            Singleton<AssetManager<AudioClip>>.instance.Unload(m_musicId.ToString(), OnLoadMusicFinish);
            m_musicId = 0;
        }
    }

    private void OnSetVolum(params object[] objs) {
        // objs[0] must be a boxed float; any other type makes the unboxing cast throw
        // InvalidCastException.
        float volume = (float)objs[0];
        if (m_audioSource != null) {
            m_audioSource.volume = volume;
        }
    }

    private void PlayMusic(AudioClip audioClip) {
        // The source is created on first play and starts at the saved background volume divided by
        // 100, so 80 gives 0.8.
        if (m_audioSource == null) {
            GameObject go = new GameObject("SuperTeamShowMusic");
            m_audioSource = go.AddComponent<AudioSource>();
            m_audioSource.volume = DataShortcut.M_GetGameSettingData.GetBGVolume() / 100f;
        }
        m_audioSource.clip = audioClip;
        m_audioSource.loop = m_isLoop;
        // begin applies only to the first start and is then cleared, so later songs start at 0.
        m_audioSource.time = begin;
        begin = 0;
        m_audioSource.Play();
    }

    protected override void OnUpdate() {
        if (m_status == MusicPlayControl.MusicPlayStatus.Playing) {
            // A non-looping clip stops at its end, and isPlaying turning false starts the next
            // song; a looping clip never reaches this.
            if (m_audioSource != null && m_audioSource.clip != null && !m_audioSource.isPlaying) {
                PlayInOrder();
            }
        }
    }

    public override void Reset() {
        UnLoadMusic();
        m_musicIds.Clear();
        m_index = 0;
        m_musicId = 0;
        m_isLoop = false;
        // Status goes back to Loading, so OnUpdate stops advancing until a new clip finishes
        // loading.
        m_status = MusicPlayControl.MusicPlayStatus.Loading;
    }

}
