/*
 * Central store for the music feature, reached as DataShortcut.M_MusicPlayData. It keeps three row
 * collections (own list, rank list and player download list), a per-song table of server figures
 * filled by the MusicPlayMsg acks, a set of songs being downloaded, and an int list that fixes the
 * playback order. The playback list is built only when an index lookup finds it empty: system
 * background music first, then downloaded online player songs, and then the whole list is
 * shuffled. A song counts as downloaded only if its asset file exists on disk, and its download
 * time is read from PlayerPrefs under that same path.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class MusicPlayData : BaseData
{
    /// <summary>
    /// Rows for the own list, rebuilt by GetMyMusicData. MusicDataInfo.M_Season reads row positions
    /// from this collection.
    /// </summary>
    private MusicPlayDataCollection _musicMyDataCollection = new MusicPlayDataCollection();
    /// <summary>
    /// Rank rows, cleared and refilled by the rank ack.
    /// </summary>
    private MusicPlayDataCollection _musicRankDataCollection = new MusicPlayDataCollection();
    private MusicPlayDataCollection _musicListCollection = new MusicPlayDataCollection();

    /// <summary>
    /// Votes the player has left. OnVoteACK lowers this by one after each accepted vote.
    /// </summary>
    private int m_voteNums = 0;
    private int m_curSeasonId = 0;
    // 记录MusicServerInfo
    private Dictionary<int, MusicServerInfo> _MusicDic = new Dictionary<int, MusicServerInfo>();
    // 记录正在加载的信息
    private Dictionary<int, bool> _MusicLoadingDic = new Dictionary<int, bool>();
    // 记录玩家下载列表
    private List<int> _MusicList = new List<int>();
    // 当前播放音乐ID
    public int PlayingMusicId = 0;
    // 当前正在下载音乐ID
    public int LoadMusicId = 0;

    #region 路径 Funtion
    public string GetBasePath(int songid)
    {
        // Local asset path for a song: song 25 maps to the player music folder plus "25.unity3d".
        // IsPlayerMusicDown and the PlayerPrefs download-time key both use this path.
        return VersionConfig.GetPlayerMusic() + songid + ".unity3d";
    }

    public string GetServerBasePath(int songid)
    {
        // The remote path is built under an Android folder below the music server URL.
        return Singleton<GlobalManager>.instance.M_MusicServerUrl + "Android/" + songid + ".unity3d";
    }
    #endregion

    #region 下载中的歌曲状态
    public void AddLoadingList(int musicId)
    {
        // Dictionary.Add throws ArgumentException if the id is already marked as loading, so each
        // add must be matched by RemoveLoadingList before the same id is added again.
        _MusicLoadingDic.Add(musicId, true);
    }

    public void RemoveLoadingList(int musicId)
    {
        // Removing an id that is not marked does nothing.
        _MusicLoadingDic.Remove(musicId);
    }

    public bool IsLoading(int musicId)
    {
        return _MusicLoadingDic.ContainsKey(musicId);
    }
    #endregion

    #region 每次投票数量
    public void SetVoteNums(int vote)
    {
        m_voteNums = vote;
    }

    public int GetVoteNums()
    {
        return m_voteNums;
    }
    #endregion

    #region 当前赛季ID
    public void SetCurSeasonId(int season)
    {
        m_curSeasonId = season;
    }

    public int GetCurSeasonId()
    {
        return m_curSeasonId;
    }
    #endregion

    #region 是否已下载音乐
    public bool IsPlayerMusicDown(int musicId)
    {
        return File.Exists(GetBasePath(musicId));
    }

    #endregion

    #region 音乐服务器信息
    public void AddMusicInfo(int songid, MusicServerInfo info)
    {
        // Replaces the whole entry, so any field the new object leaves at 0 overwrites the earlier
        // value. The rank ack leaves lastTop at 0, and the list ack leaves top at 0.
        _MusicDic[songid] = info;
    }

    public int GetLastTop(int songid)
    {
        // This getter and the other getters below return 0 when the song has no server entry.
        return _MusicDic.ContainsKey(songid) ? _MusicDic[songid].lastTop : 0;
    }

    public int GetMusicVote(int songid)
    {
        return _MusicDic.ContainsKey(songid) ? _MusicDic[songid].vote : 0;
    }

    public int GetMusicScore(int songid)
    {
        return _MusicDic.ContainsKey(songid) ? _MusicDic[songid].score : 0;
    }

    public void AddMusicVote(int songid, int cnt)
    {
        // The vote and score setters do nothing for a song with no server entry.
        if(_MusicDic.ContainsKey(songid))
        {
            _MusicDic[songid].vote += cnt;
        }
    }

    public void SetMusicVote(int songid, int cnt)
    {
        if(_MusicDic.ContainsKey(songid))
        {
            _MusicDic[songid].vote = cnt;
        }
    }

    public void SetMusicMark(int songid, int cnt)
    {
        if (_MusicDic.ContainsKey(songid))
        {
            _MusicDic[songid].score = cnt;
        }
    }

    public int GetMusicTop(int songid)
    {
        return _MusicDic.ContainsKey(songid) ? _MusicDic[songid].top : 0;
    }

    public bool ContainMusicServerData(int songid)
    {
        return _MusicDic.ContainsKey(songid);
    }
    #endregion

    #region 玩家下载列表操作
    public int GetMusicCount()
    {
        return _MusicList.Count;
    }

    /// <summary>
    /// 打乱的顺序
    /// </summary>
    public void RandomSort()
    {
        // Random.Range with int bounds excludes the upper bound, so each swap picks an index
        // from 0 to i.
        for (int i = _MusicList.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int tmp = _MusicList[i];
            _MusicList[i] = _MusicList[j];
            _MusicList[j] = tmp;
        }
    }


    public void InsertMusicList(int musicId, int index)
    {
        _MusicList.Insert(index, musicId);
    }

    public void AddMusicList(int musicId)
    {
        _MusicList.Add(musicId);
    }

    public void RemovePlayerMusic(int musicId)
    {
        // List.Remove drops only the first occurrence of the id.
        _MusicList.Remove(musicId);
    }

    public int GetPlayMuiscIndex(int musicId)
    {
        // An empty list triggers the build, so the first lookup can also read and decode the
        // player song file.
        if (_MusicList.Count == 0)
        {
            AddMusicList();
        }
        return _MusicList.IndexOf(musicId);
    }

    private void AddMusicList()
    {
        // 加载系统背景音乐
        SortedDictionary<int, int> bgmInfos = Singleton<MusicInfoManager>.instance.GetBgmInfos();
        foreach (KeyValuePair<int, int> bgmInfo in bgmInfos)
        {
            // The values of the background music map become song ids, in key order.
            _MusicList.Add(bgmInfo.Value);
        }
        // 加载玩家下载音乐
        string playeSongdInfoPath = VersionConfig.GetPlayerMusic() + "songinfo";
        // The bytes passed to ConfigFileDecoder.decode are then given to the model's streamReader,
        // and only while PlayerMusicInfoModel is empty.
        if(File.Exists(playeSongdInfoPath) && Singleton<PlayerMusicInfoModel>.instance.count == 0) // 只读一次文件
        {
            byte[] bytes = FileCacheUtil.ReadBytes(playeSongdInfoPath);
            ConfigFileDecoder.decode(bytes);
            Singleton<PlayerMusicInfoModel>.instance.Clear();
            Singleton<PlayerMusicInfoModel>.instance.streamReader = bytes;
        }
        foreach (int key in Singleton<PlayerMusicInfoModel>.instance.keys)
        {
            // Skips songs that are switched off (isOn 0) and songs with no local file.
            if (Singleton<PlayerMusicInfoModel>.instance[key].isOn == 0)
            {
                continue;
            }
            if (IsPlayerMusicDown(key))
            {
                AddMusicList(key);
            }
        }
        // 随机化
        RandomSort();
    }

    public int GetMusicIdByIndex(int index)
    {
        if(_MusicList.Count == 0)
        {
            AddMusicList();
        }
        // The index must lie inside the list; a value out of range throws from the List indexer.
        return _MusicList[index];
    }

    #endregion

    #region 音乐数据
    public void AddListMusicDataInfo(MusicDataInfo info)
    {
        _musicListCollection.AddInformation(info);
    }

    public void AddRankMusicDataInfo(MusicDataInfo info)
    {
        _musicRankDataCollection.AddInformation(info);
    }

    public void InsertMyMusicDataInfo(MusicDataInfo info)
    {
        _musicMyDataCollection.InsertInformation(0, info);
    }

    public void RemoveMyMusicDataInfo(int index)
    {
        _musicMyDataCollection.RemoveInformation(index);
    }

    public int GetMyMusicSongIdByIndex(int index)
    {
        // GetDataValueAt returns null past the end, so these lookups throw NullReferenceException
        // for an index at or beyond the count.
        return _musicMyDataCollection.GetDataValueAt(index).songId;
    }

    public int GetListMusicSongIdByIndex(int index)
    {
        return _musicListCollection.GetDataValueAt(index).songId;
    }

    public int GetRankMusicSongIdByIndex(int index)
    {
        return _musicRankDataCollection.GetDataValueAt(index).songId;
    }

    public MusicDataInfo GetListMusicSongInfo(int index)
    {
        return _musicListCollection.GetDataValueAt(index);
    }

    /// <summary>
    /// 玩家下载列表
    /// </summary>
    public void GetPlayerData()
    {
        // Rebuilds the download list. Each online song becomes an isAll row, then the rows are
        // ordered new songs first and by descending id.
        _musicListCollection.Clear();
        foreach (int key in Singleton<PlayerMusicInfoModel>.instance.keys)
        {
            if (Singleton<PlayerMusicInfoModel>.instance[key].isOn == 0) // 不上线
            {
                continue;
            }
            MusicDataInfo dataInfo = new MusicDataInfo();
            dataInfo.songId = Singleton<PlayerMusicInfoModel>.instance[key].songId;
            dataInfo.isNew = Singleton<PlayerMusicInfoModel>.instance[key].isNew;
            dataInfo.isAll = true;
            _musicListCollection.AddInformation(dataInfo);
        }
        _musicListCollection.Sort();
        _musicListCollection.AcceptChanges();
    }
    /// <summary>
    /// 我的列表
    /// </summary>
    public void GetMyMusicData()
    {
        _musicMyDataCollection.Clear();
        List<MusicDataInfo> musicDataInfoList = new List<MusicDataInfo>();
        foreach (int key in Singleton<PlayerMusicInfoModel>.instance.keys)
        {
            // Any song in the model that has a local file is included, whatever its isOn value.
            if (IsPlayerMusicDown(Singleton<PlayerMusicInfoModel>.instance[key].songId))
            {
                MusicDataInfo dataInfo = new MusicDataInfo();
                dataInfo.songId = key;
                dataInfo.isSelf = true;
                // The download time comes from PlayerPrefs under the local path. A missing or
                // unparsable value leaves 0, which sorts last.
                long.TryParse(PlayerPrefs.GetString(GetBasePath(dataInfo.songId)), out dataInfo.downTime);
                musicDataInfoList.Add(dataInfo);
            }
        }
        musicDataInfoList.Sort((a, b) =>
        {
            // Newest download first.
            return (int)(b.downTime - a.downTime);
        });
        foreach (MusicDataInfo musicDataInfo in musicDataInfoList)
        {
            _musicMyDataCollection.AddInformation(musicDataInfo);
        }
        SortedDictionary<int, int> bgmInfos = Singleton<MusicInfoManager>.instance.GetBgmInfos();
        foreach(KeyValuePair<int, int> bgmInfo in bgmInfos)
        {
            MusicDataInfo dataInfo = new MusicDataInfo();
            // System rows use the background music map keys as song ids and are added after all
            // downloaded songs.
            dataInfo.songId = bgmInfo.Key;
            dataInfo.isSelf = true;
            dataInfo.isSys = true;
            _musicMyDataCollection.AddInformation(dataInfo);
        }
        _musicMyDataCollection.AcceptChanges();
    }
    #endregion

    public MusicPlayDataCollection GetMyDataCollection()
    {
        return _musicMyDataCollection;
    }

    public MusicPlayDataCollection GetRankDataCollection()
    {
        return _musicRankDataCollection;
    }

    public MusicPlayDataCollection GetListDataCollection()
    {
        return _musicListCollection;
    }

    public void AcceptChange()
    {
        _musicMyDataCollection.AcceptChanges();
        _musicRankDataCollection.AcceptChanges();
        _musicListCollection.AcceptChanges();

    }

    /// <summary>
    /// Clears only the three row collections. Server figures, loading marks, the playback list and
    /// the playing id are kept.
    /// </summary>
    public void Reset()
    {
        _musicListCollection.Clear();
        _musicMyDataCollection.Clear();
        _musicRankDataCollection.Clear();
    }
}
