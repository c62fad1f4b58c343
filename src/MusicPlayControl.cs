/*
 * Plays background music from three sources: built-in clips through the asset manager, player
 * songs already saved to disk, and player songs streamed or downloaded from the music server.
 * Playback handlers registered in AddEvent lead mostly to Play, Play(int), Pause and Stop. Loaders
 * only assign the clip; OnUpdate starts it once its data is loaded and advances to the next track
 * when it ends. _status, _musicIndex and _musicId, which is stored in the shared music play data,
 * hold the playback state. Downloads also keep the play list, PlayerPrefs stamps and the cached
 * song table in step.
 */
using System;
using UnityEngine;
using System.Collections;

public class MusicPlayControl : BaseViewControl<MusicPlayView>
{
    /// <summary>
    /// Loading is the initial status, and it is also the status in which OnUpdate starts a freshly
    /// assigned clip.
    /// </summary>
    public enum MusicPlayStatus
    {
        Playing = 0,
        Pause = 1,
        Stop = 2,
        Loading = 3,
    }
    private AudioSource _audioSource;
    private MusicPlayStatus _status = MusicPlayStatus.Loading;
    /// <summary>
    /// Holds the status saved by PausePlay(true) so PausePlay(false) can restore it; Loading means
    /// nothing is saved.
    /// </summary>
    private MusicPlayStatus _Delaystatus = MusicPlayStatus.Loading;
    /// <summary>
    /// Position in the music data's play list; Play() resolves it to an id through
    /// GetMusicIdByIndex.
    /// </summary>
    private int _musicIndex = 0;
    /// <summary>
    /// Cached song table version, read from PlayerPrefs by GetTableVersion and compared in
    /// OnVersionAck.
    /// </summary>
    private int _version;
    /// <summary>
    /// Kept so that an AudioSource created later by PlayMusic starts at the last volume set.
    /// </summary>
    private float _volume = 1f;
    /// <summary>
    /// Set only by the bundle loaders. UnLoadMusic unloads it when present and otherwise releases
    /// the clip through the asset manager.
    /// </summary>
    private AssetBundle m_assetBundle;

    /// <summary>
    /// The current id lives in the music play data rather than in a field, so other code reading
    /// PlayingMusicId sees it. 0 means nothing is loaded, which UnLoadMusic relies on.
    /// </summary>
    private int _musicId
    {
        get
        {
            return DataShortcut.M_MusicPlayData.PlayingMusicId;
        }
        set
        {
            DataShortcut.M_MusicPlayData.PlayingMusicId = value;
        }
    }

    /// <summary>
    /// When the view comes up it receives the current song name and button state, since playback
    /// can already be running.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            ShowCurSongName();
            acn.SetPlayBtnStatus(_status);
        }
    }

    /// <summary>
    /// Acts only when the song file exists. It deletes the file, drops the id from the play list
    /// and removes the save stamp written by SaveMusicData. It then removes the row at index from
    /// the player's list and accepts changes.
    /// </summary>
    void DeletePlayerMusic(int musicId, int index)
    {
        string path = DataShortcut.M_MusicPlayData.GetBasePath(musicId);
        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);

            DataShortcut.M_MusicPlayData.RemovePlayerMusic(musicId);
            PlayerPrefs.DeleteKey(path);
            DataShortcut.M_MusicPlayData.RemoveMyMusicDataInfo(index);          

            DataShortcut.M_MusicPlayData.AcceptChange();
        }
    }

    /// <summary>
    /// The id stays in the loading list for the whole request, and OnDownClick and Listen check it
    /// through IsLoading to avoid duplicate downloads. It is removed whether the request succeeds
    /// or fails.
    /// </summary>
    void DownMusic(string url, int musicId)
    {
        DataShortcut.M_MusicPlayData.AddLoadingList(musicId);
        DataShortcut.M_MusicPlayData.AcceptChange();

        WebRequestUtil.RequestFile(url, (HTTPTaskBase task) =>
            {
                // 200 and 206 (partial content) both count as success.
                if (task.ResponseCode == 200 || task.ResponseCode == 206)
                {
                    if (task.Data != null)
                    {
                        var bys = task.Data;
                        SaveMusicData(bys,musicId);
                    }
                    else
                    {
                        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MUSIC_DOWN_ERROR"], -250);
                    }
                }
                else
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MUSIC_DOWN_ERROR"], -250);
                }
                DataShortcut.M_MusicPlayData.RemoveLoadingList(musicId);
                DataShortcut.M_MusicPlayData.AcceptChange();
            });
    }
    /// <summary>
    /// The PlayerPrefs key is the file path itself and the value is the save time in ticks;
    /// DeletePlayerMusic removes that key. The song is then added to the play list and to the
    /// player's own list as a non-system, self-owned entry.
    /// </summary>
    void SaveMusicData(byte[] bys, int musicId)
    {
        string path = DataShortcut.M_MusicPlayData.GetBasePath(musicId);
        PlayerPrefs.SetString(path, System.DateTime.Now.Ticks.ToString());

        FileCacheUtil.WriteBytes(path, bys);
        DataShortcut.M_MusicPlayData.AddMusicList(musicId);

        MusicDataInfo info = new MusicDataInfo();
        info.songId = musicId;
        info.isSys = false;
        info.isSelf = true;
        DataShortcut.M_MusicPlayData.InsertMyMusicDataInfo(info);
    }
    /// <summary>
    /// Works like DownMusic, but first announces the fetch and plays the song as soon as it has
    /// been saved.
    /// </summary>
    void ListenRemoteMusic(string url, int musicId)
    {
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MUSICPLAY_TIP_INFO9"], -250);
        DataShortcut.M_MusicPlayData.AddLoadingList(musicId);
        WebRequestUtil.RequestFile(url, (HTTPTaskBase task) =>
        {

            if (task.ResponseCode == 200 || task.ResponseCode == 206)
            {
                if (task.Data != null)
                {
                    byte[] bys = task.Data;
                    SaveMusicData(bys,musicId);
                    Play(musicId);
                }
                else
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MUSIC_DOWN_ERROR"], -250);
                }
            }
            else
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MUSIC_DOWN_ERROR"], -250);
            }
            DataShortcut.M_MusicPlayData.RemoveLoadingList(musicId);
        });
    }

    /// <summary>
    /// The first yield waits one frame after marking Loading. The asset inside the bundle is named
    /// by the song id. The bundle is kept in m_assetBundle for UnLoadMusic, and the downloaded
    /// bytes are saved so the song is also stored locally.
    /// </summary>
    IEnumerator LoadStreamMusic(string url, int musicId)
    {
        _status = MusicPlayStatus.Loading;
        yield return 1;

        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                AssetBundleRequest asc = www.assetBundle.LoadAssetAsync(musicId.ToString(), typeof(AudioClip));
                yield return asc;
                m_assetBundle = www.assetBundle;
                PlayMusic(asc.asset as AudioClip);
                SaveMusicData(www.bytes,musicId);
            }

        }
    }

    IEnumerator LoadLocalStreamMusic(int musicId)
    {
        _status = MusicPlayStatus.Loading;
        using (WWW www = new WWW("file:///" + DataShortcut.M_MusicPlayData.GetBasePath(musicId)))
        {
            yield return www;
            if (www.isDone)
            {
                AssetBundleRequest asc = www.assetBundle.LoadAssetAsync(musicId.ToString(), typeof(AudioClip));
                yield return asc;
                m_assetBundle = www.assetBundle;
                PlayMusic(asc.asset as AudioClip);
            }
        }
    }

    /// <summary>
    /// Does nothing until PlayMusic has created the AudioSource. Otherwise the Pause status makes a
    /// later Play() resume instead of reloading.
    /// </summary>
    public void Pause()
    {
        if (_audioSource != null)
        {
            _audioSource.Pause();
            _status = MusicPlayStatus.Pause;

            acn.SetPlayBtnStatus(_status);
        }
    }

    /// <summary>
    /// OnLoadMusicFinish checks for Stop status, so a built-in clip that finishes loading after a
    /// stop is unloaded rather than played.
    /// </summary>
    public void Stop()
    {
        if (_audioSource != null)
        {
            _audioSource.Stop();

            UnLoadMusic();
            _status = MusicPlayStatus.Stop;
        }
    }
    /// <summary>
    /// Wraps around the play list: with 5 songs, index 0 goes to 4, and PlayeNext likewise sends 4
    /// to 0. Loading status makes Play() reload rather than resume.
    /// </summary>
    public void PlayPre()
    {
        if (_musicIndex > 0)
        {
            _musicIndex--;

        }
        else
        {
            _musicIndex = (DataShortcut.M_MusicPlayData.GetMusicCount() - 1);
        }
        _status = MusicPlayStatus.Loading;
        Play();
    }
    public void PlayeNext()
    {
        if (_musicIndex < DataShortcut.M_MusicPlayData.GetMusicCount() - 1)
        {
            _musicIndex++;
        }
        else
        {
            _musicIndex = 0;
        }
        _status = MusicPlayStatus.Loading;
        Play();
    }

    /// <summary>
    /// Inserts id 5000 just after the current position and plays it. PlayMusic turns looping on for
    /// that id, so OnUpdate never sees it finish.
    /// </summary>
    public void PlayMahjongBgm()
    {
        _musicIndex++;
        DataShortcut.M_MusicPlayData.InsertMusicList(5000, _musicIndex);
        _status = MusicPlayStatus.Loading;
        Play();
    }


    /// <summary>
    /// From Pause it only resumes the existing clip. Otherwise it unloads the current song and
    /// loads the id at _musicIndex: player songs from disk if downloaded or streamed from the
    /// server if not, and any other id as a built-in clip. Coroutines run on the AssetUpdate
    /// singleton.
    /// </summary>
    public void Play()
    {
        if (_status == MusicPlayStatus.Pause)
        {
            _audioSource.Play();
            acn.SetPlayBtnStatus(_status = MusicPlayStatus.Playing);

            return;
        }
        else
        {
            UnLoadMusic();
        }
        _musicId = DataShortcut.M_MusicPlayData.GetMusicIdByIndex(_musicIndex);
        ShowCurSongName();
        if (Singleton<PlayerMusicInfoModel>.instance.ContainsKey(_musicId))
        {
            if (DataShortcut.M_MusicPlayData.IsPlayerMusicDown(_musicId))
            {
                SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(LoadLocalStreamMusic(_musicId));
            }
            else
            {
                SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(LoadStreamMusic(DataShortcut.M_MusicPlayData.GetServerBasePath(_musicId), _musicId));
            }
        }
        else
        {
            LoadSystemMusic(_musicId);
        }
    }

    /// <summary>
    /// Does nothing when musicId is already current. A player song that has not been downloaded
    /// only shows a prompt and returns before any state changes.
    /// </summary>
    public void Play(int musicId)
    {
        if (_musicId != musicId)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAYBEGIN, musicId);
            MusicPlayData musicMgr = DataShortcut.M_MusicPlayData;
            if (Singleton<PlayerMusicInfoModel>.instance.ContainsKey(musicId))
            {
                if (musicMgr.IsPlayerMusicDown(musicId))
                {
                    if (musicId != 0)
                    {
                        UnLoadMusic();
                    }
                    SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(LoadLocalStreamMusic(musicId));

                    Singleton<LogManager>.instance.DebugLog("down local mp3 :" + musicId);
                }
                else
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MUSICPLAY_INFO6"], -250);
                    return;
                }
            }
            else
            {
                if (musicId != 0)
                {
                    UnLoadMusic();
                }
                LoadSystemMusic(musicId);
            }

            _musicId = musicId;
            // The song is placed at the current position or one after it. With _musicIndex 3, a
            // song found at index 1 is reinserted at 3, and one found at 5 is reinserted at 4.
            _musicIndex = musicMgr.GetPlayMuiscIndex(musicId) < _musicIndex ? _musicIndex : _musicIndex + 1;
            musicMgr.RemovePlayerMusic(musicId);
            musicMgr.InsertMusicList(musicId, _musicIndex);

            ShowCurSongName();

            DataShortcut.M_MusicPlayData.AcceptChange();
        }

    }

    /// <summary>
    /// The asset manager is a singleton whose folder is shared state, so the folder is set to Music
    /// before every load.
    /// </summary>
    private void LoadSystemMusic(int musicId)
    {
        _musicId = musicId;
        _status = MusicPlayStatus.Loading;
        Singleton<AssetManager<AudioClip>>.instance.folder = "Music";
        Singleton<AssetManager<AudioClip>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, musicId.ToString(), OnLoadMusicFinish);
    }
    /// <summary>
    /// A stop that arrived while the clip was loading wins: the clip is released instead of played.
    /// </summary>
    private void OnLoadMusicFinish(AudioClip audioClip, params object[] objs)
    {
        if (_status == MusicPlayStatus.Stop)
        {
            UnLoadMusic();
            return;
        }
        PlayMusic(audioClip);
    }

    /// <summary>
    /// Bundle-loaded songs are unloaded together with their assets; built-in clips are released by
    /// name through the asset manager.
    /// </summary>
    private void UnLoadMusic()
    {
        if (_musicId != 0)
        {
            if (m_assetBundle != null)
            {
                m_assetBundle.Unload(true);
                m_assetBundle = null;
            }
            else
            {
                Singleton<AssetManager<AudioClip>>.instance.Unload(_musicId.ToString(), OnLoadMusicFinish);
            }
            _musicId = 0;
        }
    }
    /// <summary>
    /// The AudioSource is created once, on a GameObject that survives scene loads. This method only
    /// assigns the clip; OnUpdate starts it once its data has loaded and the status is still
    /// Loading.
    /// </summary>
    private void PlayMusic(AudioClip audioClip)
    {
        if (_audioSource == null)
        {
            GameObject go = new GameObject("music");
            GameObject.DontDestroyOnLoad(go);
            _audioSource = go.AddComponent<AudioSource>();
            _audioSource.volume = _volume;
            _audioSource.playOnAwake = false;
        }
        // Loop is set for each clip, so it follows the id playing at that moment.
        _audioSource.loop = _musicId == 5000;

        _audioSource.clip = audioClip;

    }

    /// <summary>
    /// Applies only to an existing source; OnSetVolum also keeps the value in _volume for a source
    /// created later.
    /// </summary>
    public void SetVolum(float volum)
    {
        if (_audioSource != null)
        {
            _audioSource.volume = volum;
        }
    }


    /// <summary>
    /// Names come from the player song table for player songs and from MusicInfoManager otherwise.
    /// With a singer the label reads title-singer, so title A and singer B show as A-B.
    /// </summary>
    public void ShowCurSongName()
    {
        string title = string.Empty;
        string singer = string.Empty;
        if (Singleton<PlayerMusicInfoModel>.instance.ContainsKey(_musicId))
        {
            title = Singleton<PlayerMusicInfoModel>.instance[_musicId].songName;
            singer = Singleton<PlayerMusicInfoModel>.instance[_musicId].singer;
        }
        else
        {
            title = Singleton<MusicInfoManager>.instance.GetSongTitleById(_musicId);
            singer = Singleton<MusicInfoManager>.instance.GetSinger(_musicId);
        }

        if (acn != null)
        {
            title = string.IsNullOrEmpty(singer) ? title : title + "-" + singer;
            acn.SetSongName(title);
        }
    }


    /// <summary>
    /// The stored version is used only while the table file exists; otherwise _version keeps its
    /// current value.
    /// </summary>
    void GetTableVersion()
    {
        if (System.IO.File.Exists(VersionConfig.GetPlayerMusic() + "songinfo"))
        {
            _version = PlayerPrefs.GetInt("songinfo");
        }
    }

    /// <summary>
    /// On success the directory is created if needed, and the raw bytes are cached before decode
    /// runs on the buffer that the model then reads. DOWNTABLE_ACK is raised whether the download
    /// succeeded or failed.
    /// </summary>
    void DownTable(int version, string fileName)
    {
        string url = Singleton<GlobalManager>.instance.M_MusicServerUrl + fileName;

        WebRequestUtil.RequestFile(url, (HTTPTaskBase task) =>
        {
            if (task.ResponseCode == 200 || task.ResponseCode == 206)
            {
                if (task.Data != null)
                {
                    var dir = new System.IO.DirectoryInfo(VersionConfig.GetPlayerMusic());
                    if (!dir.Exists)
                    {
                        dir.Create();
                    }
                    FileCacheUtil.WriteBytes(VersionConfig.GetPlayerMusic() + "songinfo", task.Data);
                    byte[] bys = task.Data;
                    ConfigFileDecoder.decode(bys);
                    Singleton<PlayerMusicInfoModel>.instance.Clear();
                    Singleton<PlayerMusicInfoModel>.instance.streamReader = bys;
                    _version = version;
                    PlayerPrefs.SetInt("songinfo", version);
                }
                else
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MUSIC_DOWN_ERROR"], -250);
                }
            }
            else
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MUSIC_DOWN_ERROR"], -250);
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_DOWNTABLE_ACK);
        });
    }


    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.MUSICPLAY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MUSICPLAY_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, OnPlayClick);
        AddCustomerEvent(GameEvent.MUSICPLAY_STOP_CLICK, OnStopClick);
        AddCustomerEvent(GameEvent.MUSICPLAY_PAUSE_CLICK, OnPauseClick);
        AddSingleViewEvent(GameEvent.MUSICPLAY_DOWN_CLICK, OnDownClick);
        AddCustomerEvent(GameEvent.MUSICPLAY_SET_VOLUME, OnSetVolum);
        AddSingleViewEvent(GameEvent.MUSICPLAY_DEL_CLICK, OnDelClick);
        AddSingleViewEvent(GameEvent.MUSICPLAY_SHARE_CLICK, OnShareClick);
        AddCustomerEvent(GameEvent.MUSICPLAY_VERSION_ACK, OnVersionAck);
        AddCustomerEvent(GameEvent.MUSICPLAY_LISTEN, TryListen);
    }

    /// <summary>
    /// objs holds a download flag, the server table version and the file name. Only flag 0 is
    /// handled. A matching version with the file on disk reuses the cache, reading it only if the
    /// model is empty; any other case downloads the table.
    /// </summary>
    void OnVersionAck(params object[] objs)
    {
        int ifdown = (int)objs[0];
        int version = (int)objs[1];
        string filename = objs[2].ToString();
        string musicTableFile = VersionConfig.GetPlayerMusic() + "songinfo";
        if (ifdown == 0)
        {
            if (version == _version && System.IO.File.Exists(musicTableFile))
            {
                if (Singleton<PlayerMusicInfoModel>.instance.count == 0)
                {
                    byte[] bys = FileCacheUtil.ReadBytes(musicTableFile);
                    ConfigFileDecoder.decode(bys);
                    Singleton<PlayerMusicInfoModel>.instance.Clear();
                    Singleton<PlayerMusicInfoModel>.instance.streamReader = bys;
                }

                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_DOWNTABLE_ACK);

            }
            else
            {
                DownTable(version, filename);
            }
        }
    }

    /// <summary>
    /// objs[0] is parsed from its string form, so both numbers and numeric strings are accepted.
    /// </summary>
    void OnSetVolum(params object[] objs)
    {
        _volume = float.Parse(objs[0].ToString());

        SetVolum(_volume);
    }

    void OnPauseClick(params object[] objs)
    {
        Pause();
    }

    void OnShareClick(params object[] objs)
    {
    }

    void OnStopClick(params object[] objs)
    {
        Stop();
    }

    /// <summary>
    /// Pausing saves the previous status. Resuming plays again only if that status was Playing;
    /// otherwise it calls Pause again. The saved status is reset to Loading after each resume.
    /// </summary>
    void PausePlay(bool isPause)
    {
        if (isPause)
        {
            _Delaystatus = _status;
            Pause();
        }
        else
        {
            if (_status != MusicPlayStatus.Playing)
            {
                if (_Delaystatus == MusicPlayStatus.Playing)
                {
                    Play();
                }
                else
                {
                    this.Pause();
                }
            }
            _Delaystatus = MusicPlayStatus.Loading;
        }

        
    }
    /// <summary>
    /// objs[0] selects the action: -1 previous, 0 play (the id in objs[1], or the current index), 1
    /// next, 2 the 5000 track, 3 hold, 4 release. Other values do nothing.
    /// </summary>
    void OnPlayClick(params object[] objs)
    {
        int playType = int.Parse(objs[0].ToString());
        if (playType == -1)
        {
            PlayPre();
        }
        else if (playType == 0)
        {
            if (objs.Length > 1)
            {
                int musicId = (int)objs[1];
                Play(musicId);
            }
            else
            {
                Play();
            }
        }
        else if (playType == 1)
        {
            PlayeNext();
        }else if (playType == 2)
        {
            PlayMahjongBgm();
        }else if(playType == 3)
        {
            PausePlay(true);
        }
        else if(playType == 4)
        {
            PausePlay(false);
        }

    }


    /// <summary>
    /// An id equal to the current one goes through Play(), which resumes from Pause. A player song
    /// not yet downloaded asks for confirmation on a carrier data network; other ids load as
    /// built-in clips.
    /// </summary>
    void TryListen(params object[] objs)
    {
        int musicId = (int)objs[0];
        if (_musicId == musicId)
        {
            Play();
            return;
        }

        if (Singleton<PlayerMusicInfoModel>.instance.ContainsKey(musicId))
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork && !DataShortcut.M_MusicPlayData.IsPlayerMusicDown(musicId))
            {
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["MUSICPLAY_TIP_INFO2"], delegate()
                {
                    Listen(musicId);
                }, null);
            }
            else
            {
                Listen(musicId);
            }
        }
        else
        {
            LoadSystemMusic(musicId);
        }

        ShowCurSongName();
    }
    /// <summary>
    /// A download already in progress is left alone, so repeated taps do not start a second
    /// request.
    /// </summary>
    void Listen(int musicId)
    {
        if (!DataShortcut.M_MusicPlayData.IsPlayerMusicDown(musicId))
        {
            if (!DataShortcut.M_MusicPlayData.IsLoading(musicId))
            {
                ListenRemoteMusic(DataShortcut.M_MusicPlayData.GetServerBasePath(musicId), musicId);
            }
        }
        else
        {
            Play(musicId);
        }
    }

    /// <summary>
    /// Skipped when the song is already saved or loading.
    /// </summary>
    void OnDownClick(params object[] objs)
    {
        int musicId = (int)objs[0];
        if (!DataShortcut.M_MusicPlayData.IsPlayerMusicDown(musicId) && !DataShortcut.M_MusicPlayData.IsLoading(musicId))
        {
            DownMusic(DataShortcut.M_MusicPlayData.GetServerBasePath(musicId), musicId);

            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MUSICPLAY_TIP_INFO9"], -250);
        }
    }
    /// <summary>
    /// Deletion runs only after the player confirms in the choice dialog.
    /// </summary>
    void OnDelClick(params object[] objs)
    {
        int musicId = (int)objs[0];
        int index = (int)objs[1];
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["MUSICPLAY_TIP_INFO8"], NoticeDlgState.STATE_CHOOSE, delegate()
        {
            DeletePlayerMusic(musicId, index);
        });

    }

    /// <summary>
    /// Reads the cached table version at start so that OnVersionAck can compare it.
    /// </summary>
    protected override void OnInit()
    {
        SetActive(true);
        GetTableVersion();
    }

    /// <summary>
    /// Runs only when a loaded clip exists and is not playing. Status Playing then means the track
    /// ended: it is marked Stop, PLAYOVER is raised and the next track starts. Status Loading means
    /// a new clip is ready and playback begins. Pause and Stop leave it idle.
    /// </summary>
    protected override void OnUpdate()
    {
        if (_audioSource == null || _audioSource.clip == null || _audioSource.isPlaying || _audioSource.clip.loadState != AudioDataLoadState.Loaded)
        {
            return;
        }
        if (_status == MusicPlayStatus.Playing)
        {
            _status = MusicPlayStatus.Stop;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAYOVER, _musicId);
            PlayeNext();
        }
        else if (_status == MusicPlayStatus.Loading)
        {
            _status = MusicPlayStatus.Playing;
            acn.SetPlayBtnStatus(_status);
            _audioSource.Play();
        }
    }

    public override void Reset()
    {
    }
}
