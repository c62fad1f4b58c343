/*
 * Holds one song row for the music list screens and exposes read-only properties that the UI binds
 * to. Each row has a songId plus flags that name its list: isAll for the player download list,
 * isSelf for the own list, and isSys for system background music. For system rows the properties
 * get song text from MusicInfoManager; for other rows they get it from PlayerMusicInfoModel. Vote,
 * score, rank, loading and playing state come from DataShortcut.M_MusicPlayData.
 * MusicPlayDataCollection keeps an ordered list of these rows, MusicInfo is one entry of the
 * player song table, and MusicServerInfo holds the server figures for one song.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicDataInfo
{
    public int songId = 0;
    public bool isAll = false;  // 玩家下载列表
    public bool isSelf = false; // 自己的列表
    public bool isSys = false;  // 系统列表
    public long downTime = 0; // 下载时间
    /// <summary>
    /// Counts as new only when it equals 1 (see M_IsNew), and it is the first key in
    /// MusicPlayDataCollection.Sort.
    /// </summary>
    public int isNew = 0; // 新歌标记

    /// <summary>
    /// UI专用绑定参数 歌曲信息
    /// </summary>
    public string M_SongInfo
    {
        get
        {
            // System rows take their title from MusicInfoManager; every other row looks its songId
            // up in PlayerMusicInfoModel.
            if (isSys)
            {
                return Singleton<MusicInfoManager>.instance.GetSongTitleByID(songId);
            }
            return Singleton<PlayerMusicInfoModel>.instance[songId].songName;
        }
    }
    /// <summary>
    /// UI专用绑定参数 作者
    /// </summary>
    public string M_Singer
    {
        get
        {
            if (isSys)
            {
                return Singleton<MusicInfoManager>.instance.GetSinger(songId);
            }
            return Singleton<PlayerMusicInfoModel>.instance[songId].singer;
        }
    }

    /// <summary>
    /// UI专用绑定参数 赛季
    /// </summary>
    public string M_Season
    {
        get
        {
            // There are three cases. Download-list rows show the formatted season. Rank rows show
            // their rank number, except ranks 1 to 3, which get an empty string because
            // M_TopSprite names a sprite for them. Own-list rows show their 1-based position in
            // the own collection, so a row at index 0 shows "1".
            if(isAll)
            {
                return string.Format(UserMgr.getInstance.languageReader["MUSICPLAY_INFO7"],
                    Singleton<PlayerMusicInfoModel>.instance[songId].seasonId.ToString());
            }
            if(!isSelf) // 排行列表
            {
                if (M_IsTop)
                {
                    return string.Empty;
                }
                return DataShortcut.M_MusicPlayData.GetMusicTop(songId).ToString();
            }
            return (DataShortcut.M_MusicPlayData.GetMyDataCollection().GetIndex(songId) + 1).ToString();
        }
    }

    /// <summary>
    /// UI专用绑定参数 排行开关
    /// </summary>
    public int M_Switch
    {
        get
        {
            // Returns 0 for system music rows and 1 for every other row.
            if (isSys)
            {
                return 0;
            }
            return 1;
        }
    }

    /// <summary>
    /// UI专用绑定参数 判断自己
    /// </summary>
    public bool M_IsSelf
    {
        get
        {
            // True only for own rows that are not system music.
            return isSelf && !isSys;
        }
    }

    /// <summary>
    /// UI专用绑定参数 判断自己
    /// </summary>
    public bool M_NoSelf
    {
        get
        {
            return !isSelf;
        }
    }


    /// <summary>
    /// UI专用绑定参数 判断非系统
    /// </summary>
    public bool M_NoSys
    {
        get
        {
            return !isSys;
        }
    }


    /// <summary>
    /// UI专用绑定参数 score1
    /// </summary>
    public float M_score1
    {
        get
        {
            // M_score1 to M_score5 split M_Score into five fill fractions, one per slot. Slot n is
            // 1 once the score reaches n, 0 when the score is at most n-1, and otherwise the
            // fractional part. For a stored score of 3400, M_Score is 3.4, so slots 1 to 3 give 1,
            // slot 4 gives about 0.4 and slot 5 gives 0.
            if (M_Score >= 1)
            {
                return 1;
            }
            else if (M_Score == 0)
            {
                return 0;
            }
            return M_Score - (int)(M_Score);
        }
    }

    /// <summary>
    /// UI专用绑定参数 score2
    /// </summary>
    public float M_score2
    {
        get
        {
            if (M_Score >= 2)
            {
                return 1;
            }
            else if (M_Score <= 1)
            {
                return 0;
            }
            return M_Score - (int)(M_Score);
        }
    }

    /// <summary>
    /// UI专用绑定参数 score3
    /// </summary>
    public float M_score3
    {
        get
        {
            if (M_Score >= 3)
            {
                return 1;
            }
            else if (M_Score <= 2)
            {
                return 0;
            }
            return M_Score - (int)(M_Score);
        }
    }

    /// <summary>
    /// UI专用绑定参数 score4
    /// </summary>
    public float M_score4
    {
        get
        {
            if (M_Score >= 4)
            {
                return 1;
            }
            else if (M_Score <= 3)
            {
                return 0;
            }
            return M_Score - (int)M_Score;
        }
    }

    /// <summary>
    /// UI专用绑定参数 score5
    /// </summary>
    public float M_score5
    {
        get
        {
            if (M_Score >= 5)
            {
                return 1;
            }
            else if (M_Score <= 4)
            {
                return 0;
            }
            return M_Score - (int)M_Score;
        }
    }

    public string M_TopSprite
    {
        get
        {
            // Only rank rows can get a rank sprite. Download rows, own rows and any rank outside 1
            // to 3 give "Empty"; that includes 0, which is what songs with no server data return.
            if(isAll || isSelf)
            {
                return "Empty";
            }
            int top = DataShortcut.M_MusicPlayData.GetMusicTop(songId);
            if(top == 1)
            {
                return "Guanjun";
            }
            else if (top == 2)
            {
                return "Yajun";
            }
            else if (top == 3)
            {
                return "Jijun";
            }
            return "Empty";
        }
    }
    /// <summary>
    /// UI专用绑定参数 下载中
    /// </summary>
    public bool M_Loading
    {
        get
        {
            // Own non-system rows never report loading or downloaded state.
            return !M_IsSelf && DataShortcut.M_MusicPlayData.IsLoading(songId);
        }
    }
    /// <summary>
    /// UI专用绑定参数 已下载
    /// </summary>
    public bool M_Loaded
    {
        get
        {
            return !M_IsSelf && DataShortcut.M_MusicPlayData.IsPlayerMusicDown(songId);
        }
    }

    /// <summary>
    /// UI专用绑定参数 可下载
    /// </summary>
    public bool M_Load
    {
        get
        {
            // A row is downloadable when it is not an own non-system row, is not the song now
            // playing and is not already downloading.
            return !M_IsSelf && M_NoPlaying && !M_Loading;
        }
    }

    public float M_Score
    {
        get
        {
            // Server scores are in thousandths, so 4500 becomes 4.5; a song with no server entry
            // gives 0.
            return DataShortcut.M_MusicPlayData.GetMusicScore(songId)/1000f;
        }
    }

    public bool M_NoPlaying
    {
        get
        {
            return !(DataShortcut.M_MusicPlayData.PlayingMusicId == songId);
        }
    }

    public bool M_Playing
    {
        get
        {
            return DataShortcut.M_MusicPlayData.PlayingMusicId == songId;
        }
    }

    public bool M_IsTop
    {
        get
        {
            int top = DataShortcut.M_MusicPlayData.GetMusicTop(songId);
            // Ranks 1 to 3 count as top; 0 means the song has no server entry or no rank set.
            return top > 0 && top < 4;
        }
    }

    public bool M_IsNew
    {
        get
        {
            return isNew == 1;
        }
    }

    public int M_Vote
    {
        get
        {
            return DataShortcut.M_MusicPlayData.GetMusicVote(songId);
        }
    }
}

public class MusicInfo
{
    public int songId;
    public string songName;
    public string singer;
    public int isOn;
    public int isNew;
    public int seasonId;
    public string content;
    public string shareExternalPic;
    public string shareExternalUrl;
}

/// <summary>
/// 音乐数据组
/// </summary>
public class MusicPlayDataCollection : DataCollection<MusicDataInfo>
{
    /// <summary>
    /// The backing list keeps insertion order until Sort is called.
    /// </summary>
    private List<MusicDataInfo> _musicInfos = new List<MusicDataInfo>();

    public int GetIndex(int songid)
    {
        return _musicInfos.FindIndex(s=>s.songId == songid);
    }

    public override MusicDataInfo GetDataValueAt(int index)
    {
        // Returns null for an index at or past the end. A negative index still reaches the List
        // indexer and throws ArgumentOutOfRangeException.
        return _musicInfos.Count > index ? _musicInfos[index] : null;
    }

    public void InsertInformation(int index, MusicDataInfo info)
    {
        _musicInfos.Insert(index, info);
    }

    public void InsertInformation(MusicDataInfo info)
    {
        // Puts the row at the front of the list.
        _musicInfos.Insert(0, info);
    }

    public void AddInformation(MusicDataInfo info)
    {
        _musicInfos.Add(info);
    }

    public void RemoveInformation(int index)
    {
        _musicInfos.RemoveAt(index);
    }

    public void Sort()
    {
        // Orders rows by isNew descending, then by songId descending. With equal isNew, song 12
        // comes before song 7.
        _musicInfos.Sort((a, b) => 
        {
            if(b.isNew - a.isNew == 0)
            {
                return b.songId - a.songId;
            }
            return b.isNew - a.isNew; });
    }

    public override int count
    {
        get
        {
            return _musicInfos.Count;
        }
    }

    public void Clear()
    {
        _musicInfos.Clear();
    }
}


public class MusicServerInfo
{
    public int vote = 0;
    public int score = 0;
    /// <summary>
    /// Rank position, set from the entry's place in the rank message.
    /// </summary>
    public int top = 0;
    /// <summary>
    /// Earlier rank, set from the paged list message.
    /// </summary>
    public int lastTop = 0;
}
