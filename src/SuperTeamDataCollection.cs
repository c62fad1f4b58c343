/*
 * Supplies the list data for the show-leader screen's song and scene pickers.
 * SuperTeamMusicDataCollection reads every song id from MusicInfoManager, builds one id list per
 * SONG_TYPE filter and one shared SuperTeamSongInfo per id, and serves the current filter's songs
 * by position. A song's order holds its chosen music slot, or -1 when it has none.
 * SuperTeamSceneDataCollection keeps scenes in the order they are added and stamps each with its
 * position. SceneInfo compares that position with the selection held in the leader data to report
 * whether it is selected.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 歌曲收集器
/// </summary>
public class SuperTeamSongInfo
{
    public int songId;
    public string picName;
    public string songName;

    /// <summary>
    /// -1 means the song holds no music slot; otherwise this is the zero-based slot index stored
    /// through UpdateSolt.
    /// </summary>
    public int order = -1;

    public string M_SelectSprite
    {
        get
        {
            // Shows the slot one-based, so order 0 displays "1"; a song without a slot shows a
            // single space.
            if (order != -1)
            {
                return (order + 1).ToString();
            }
            else
            {
                return " ";
            }
        }
    }

    public bool canDel
    {
        get
        {
            // Removable only when the song holds a slot and the group status is DressUpStart.
            return haveOrder && DataShortcut.M_SuperGroupData.GetTeamStatus() == SuperTeamMatchStatus.DressUpStart;
        }
    }


    public bool haveOrder
    {
        get
        {
            return !(order == -1);
        }
    }

    public string M_CD
    {
        get
        {
            return Singleton<MusicInfoManager>.instance.GetSongCDByID(songId);
        }
        
    }
}


public class SuperTeamMusicDataCollection : DataCollection<SuperTeamSongInfo>
{

    /// <summary>
    /// Keyed by filter; the ALL entry is the manager's key list itself, while the other entries are
    /// new lists made by FindAll.
    /// </summary>
    private Dictionary<SONG_TYPE, List<int>> m_songTypeDic = new Dictionary<SONG_TYPE, List<int>>();
    /// <summary>
    /// Song id to info. All filter lists share these objects, so an order set while one filter is
    /// shown also appears under the others.
    /// </summary>
    private Dictionary<int, SuperTeamSongInfo> m_songinfoList = new Dictionary<int, SuperTeamSongInfo>();
    private SONG_TYPE m_songType = SONG_TYPE.ALL;
    public void SetSongType(SONG_TYPE songType)
    {
        m_songType = songType;
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        // Clearing first lets InitData run again, as Reset does, without Add failing on existing
        // keys; it also drops every stored order, because fresh infos with order -1 replace the
        // old ones.
        m_songTypeDic.Clear();
        m_songinfoList.Clear();
        List<int> songs = Singleton<MusicInfoManager>.instance.keys;
        m_songTypeDic.Add(SONG_TYPE.ALL,songs);
        // Difficulty 4 and above goes to DIFF and below 4 to EASY, so together the two lists cover
        // ALL; a song of difficulty 4 is DIFF.
        m_songTypeDic.Add(SONG_TYPE.DIFF,songs.FindAll((int o)=>{return Singleton<MusicInfoManager>.instance.GetSongDiffByID(o) >= 4;}));
        m_songTypeDic.Add(SONG_TYPE.EASY,songs.FindAll((int o)=>{return Singleton<MusicInfoManager>.instance.GetSongDiffByID(o) < 4;}));
        // NEW keeps the songs whose new/hot text contains "new".
        m_songTypeDic.Add(SONG_TYPE.NEW,songs.FindAll((int o)=>{return Singleton<MusicInfoManager>.instance.GetSongNewHotByID(o).Contains("new");}));
        
        for(int i =0;i<songs.Count;i++)
        {
            SuperTeamSongInfo info = new SuperTeamSongInfo();
            info.songId = songs[i];
            info.songName = Singleton<MusicInfoManager>.instance.GetSongTitleById(songs[i]);
            // Song ids must be distinct, since Dictionary.Add throws on a repeated key.
            m_songinfoList.Add(songs[i], info);
        }

        
    }

    public override int count
    {
        get
        {
            // Builds the lists on first use. After InitData all four filter keys exist, so this
            // runs again only if the lists were never built.
            if(!m_songTypeDic.ContainsKey(m_songType))
            {
                InitData();
            }
                      
            return m_songTypeDic[m_songType].Count;
        }
    }

    public override int capacity
    {
        get
        {
            return base.capacity;
        }
    }

    public override SuperTeamSongInfo GetDataValueAt(int index)
    {
        // Maps the position to a song id in the current filter, then to the shared info; positions
        // at or past the end give null.
        return index < m_songTypeDic[m_songType].Count ? m_songinfoList[m_songTypeDic[m_songType][index]] : null;
    }

    public void UpdateSolt(int songid,int order)
    {
        // Builds the data on demand so an order can be stored before the list was ever shown; an
        // id not in the manager's keys throws from the indexer.
        if(m_songinfoList.Count == 0)
        {
            InitData();
        }
        m_songinfoList[songid].order = order;
    }

    public int GetOrderBySongid(int songid)
    {
        // Throws KeyNotFoundException for a song id that was not loaded.
        return m_songinfoList[songid].order;
    }
}

/// <summary>
/// 场景收集器
/// </summary>
public class SceneInfo
{
    public int index;
    public int itemCode;
    public string sceneName;
    public string icon;



    public bool M_isSelect
    {
        get
        {
            // Selected when its position equals the scene collection's selectIndex, which the
            // leader data exposes through GetSelect.
            return index == DataShortcut.M_SuperTeamShowLeaderData.GetSelect();

        }
    }
}

public class SuperTeamSceneDataCollection : DataCollection<SceneInfo>
{
    /// <summary>
    /// Backing field for selectIndex, written through SuperTeamShowLeaderData.SetSelect.
    /// </summary>
    private int select;
    
    private List<SceneInfo> m_sceneInfo = new List<SceneInfo>();

    public override int selectIndex
    {
        get
        {
            return select;
        }
        set
        {
            select = value;
        }
    }

    public override int count
    {
        get
        {
            return m_sceneInfo.Count;
        }
    }

    public int FindIndex(int itemcode)
    {
        // Returns the list position of the first scene with that item code, or -1 when none
        // matches.
        return m_sceneInfo.FindIndex( (SceneInfo scene) => { return scene.itemCode == itemcode; } );
    }

    public void AddInformation(SceneInfo info)
    {
        // The index is the count before the add, so the first scene gets 0; this keeps index equal
        // to the position GetDataValueAt uses.
        info.index = m_sceneInfo.Count;
        m_sceneInfo.Add(info);
    }

    public override SceneInfo GetDataValueAt(int index)
    {
        return index < m_sceneInfo.Count ? m_sceneInfo[index] : null;
    }

    public void Clear()
    {
        // Removes the scenes but leaves the selected index unchanged.
        m_sceneInfo.Clear();
    }
}
