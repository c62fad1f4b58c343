/*
 * Holds the show-leader state shared by the controller and its message handlers: the chosen scene
 * and curtain-call item codes, four music slot flags, the commit flag, per-member avatar motion
 * data and the shower row. An item code of 0 means nothing is chosen. The shower row maps a shower
 * position to a member index and one of that member's dress slots, and GetInfoByShowerSlot follows
 * that pair into the per-member motion dictionary. A music choice is kept in two places, a slot
 * flag here and the song's order in the music collection, and callers update both. CheckCanCommit
 * combines all of these.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 舞台引导Data:维护、管理舞台引导界面会使用到数据的程序
/// </summary>
public class SuperTeamShowLeaderData : BaseData
{

    /// <summary>
    /// Number of music slots; sizes selectMusicStatus and bounds the controller's free-slot search.
    /// </summary>
    public const int SELECTMUSICNUM = 4;

    #region rg

    /// <summary>
    /// One shower position: the member shown and which of that member's dress slots is used.
    /// </summary>
    private class ShowerInfo
    {
        public int memberindex;
        public int slot;
    }

    #endregion

    #region field
    /// <summary>
    /// The controller treats 1 as already submitted.
    /// </summary>
    private byte m_CommitFlag;

    private SuperTeamMusicDataCollection m_musicDataCollection = new SuperTeamMusicDataCollection();

    private SuperTeamSceneDataCollection m_sceneDataCollection = new SuperTeamSceneDataCollection();

    

    private SuperGroupUserInfoColletion m_UserInfoColletion = new SuperGroupUserInfoColletion();

    private int m_SelectScene;

    private int m_SelectCurtainCall;

    /// <summary>
    /// One flag per music slot, true when the slot holds a song.
    /// </summary>
    private bool[] selectMusicStatus = new bool[SELECTMUSICNUM];

    /// <summary>
    /// Used as a set of member indexes whose avatars were requested; the bool value is not read.
    /// AddAvatarReq throws if a member is added twice.
    /// </summary>
    private Dictionary<int, bool> avatarReq = new Dictionary<int, bool>(); 

    /// <summary>
    /// Member index to dress slot to motion info.
    /// </summary>
    private Dictionary<int, Dictionary<int,SuperTeamAvatarMotionInfo>> m_playerDic = new Dictionary<int, Dictionary<int, SuperTeamAvatarMotionInfo>>();

    /// <summary>
    /// Shower position to member and dress slot; the controller uses positions 0 to 7.
    /// </summary>
    private Dictionary<int, ShowerInfo> m_ShowerDic = new Dictionary<int, ShowerInfo>();

    /// <summary>
    /// Curtain-call item codes in arrival order; page n on the screen shows entry n - 1.
    /// </summary>
    private List<int> curtainCallList = new List<int>();

    /// <summary>
    /// The member the Cur* methods read from.
    /// </summary>
    private int selectCurMemberIndex;
    #endregion

    #region functions

    /// <summary>
    /// 能否提交核查
    /// </summary>
    /// <returns></returns>
    public bool CheckCanCommit()
    {
        // All four are required: a scene and a curtain call chosen (non-zero), exactly 8 shower
        // positions filled, and at least one music slot taken.
        if(m_SelectScene != 0 && m_SelectCurtainCall != 0 && GetShowerList().Count == 8 && HaveMusic())
        {
            return true;
        }
        return false;
    }

    private bool HaveMusic()
    {
        for (int i = 0; i < SELECTMUSICNUM; i++)
        {
            if (selectMusicStatus[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 设置是否提交标志
    /// </summary>
    /// <param name="flag"></param>
    public void SetCommitFlag(byte flag)
    {
        m_CommitFlag = flag;
    }

    /// <summary>
    /// 获取提交标志
    /// </summary>
    public byte GetCommitFlag()
    {
        return m_CommitFlag;
    }

    /// <summary>
    /// 设置已选场景
    /// </summary>
    /// <param name="itemCode"></param>
    public void SetSelectScene(int itemCode)
    {
        m_SelectScene = itemCode;
    }

    /// <summary>
    /// 获取已选场景
    /// </summary>
    public int GetSelectScene()
    {
        
        return m_SelectScene;
    }

    /// <summary>
    /// 设置已选谢幕
    /// </summary>
    public void SetSelectCurtainCall(int itemCode)
    {
        m_SelectCurtainCall = itemCode;
    }

    /// <summary>
    /// 获取已选谢幕
    /// </summary>
    public int GetSelectCurtainllCall()
    {
       
        return m_SelectCurtainCall;
    }

    /// <summary>
    /// 向showlearder中增加谢幕道具
    /// </summary>
    /// <param name="itemcode"></param>
    public void AddCurtainCall(int itemcode)
    {
        curtainCallList.Add(itemcode);
    }

    /// <summary>
    /// 根据顺序获取谢幕道具
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetCurtainCall(int index)
    {
        return  curtainCallList.Count > index ? curtainCallList[index] : 0;
    }

    /// <summary>
    /// 根据itemcode获取该谢幕道具index
    /// </summary>
    /// <param name="itemCode"></param>
    /// <returns></returns>
    public int GetCurtainIndex(int itemCode)
    {
        return curtainCallList.IndexOf(itemCode);
    }

    /// <summary>
    /// 获取谢幕列表大小
    /// </summary>
    /// <returns></returns>
    public int GetCurtainCallCnt()
    {
        return curtainCallList.Count;
    }
    /// <summary>
    /// 设置已选音乐排序
    /// </summary>
    /// <param name="order"></param>
    /// <param name="songid"></param>
    public void SetSelectMusicOrder(int order,int songid)
    {
         // The parameters are swapped on the way through: order comes first here, songid first in
         // UpdateSolt. An order of -1 clears the song's slot.
         m_musicDataCollection.UpdateSolt(songid,order);
    }

    public void SetSelectMusicStatus(int index, bool have)
    {
        // index must be 0 to 3, or the array access throws.
        selectMusicStatus[index] = have;
    }

    public bool GetSelectMusicStatus(int index)
    {
        return selectMusicStatus[index];
    }


    public bool[] GetSelectMusicList()
    {
        // Returns the live array, so changes by the caller affect the stored flags.
        return selectMusicStatus;
    }


    public bool ContainAvatarReq(int memberindex)
    {
        return avatarReq.ContainsKey(memberindex);
    }

    public void AddAvatarReq(int memberindex)
    {
        avatarReq.Add(memberindex,true);
    }

    public bool FindShower(int memberindex,int dressSlot)
    {
        // Searches for a shower showing this member's dress slot; a returned pair with a null
        // value counts as no match.
        KeyValuePair<int, ShowerInfo> infoPair = m_ShowerDic.Find(info => info.Value.memberindex == memberindex && info.Value.slot == dressSlot);
        return infoPair.Value != null;
    }


    public List<int> GetShowerList()
    {
        // A copy of the keys, so callers can sort or change it freely.
        return new List<int>(m_ShowerDic.Keys);
    }

    public void SortPlayList(List<int> m_indexs)
    {
        m_indexs.Sort((int a,int b)=>{
            // 1 when this dress slot of the current member is already in the shower row, so used
            // slots sort after unused ones.
            int af = FindShower(selectCurMemberIndex, a)?1:0;
            int bf = FindShower(selectCurMemberIndex, b)?1:0;

            if(af == bf)
                return a - b;
            return af - bf;

        });
    }
    /// <summary>
    /// 获取角色列表
    /// </summary>
    /// <returns></returns>
    public List<int> GetCurPlayList()
    {
        // Throws when the current member has no entry, so that member's avatar data must be loaded
        // first.
        return new List<int>(m_playerDic[selectCurMemberIndex].Keys);
    }

    public List<int> GetPlayerList(int memberindex)
    {
        return new List<int>(m_playerDic[memberindex].Keys);
    }

    public void SetCurSelectMemberIndex(int memberindex)
    {
        selectCurMemberIndex = memberindex;
    }
    public int GetCurSelectMemberIndex()
    {
        return selectCurMemberIndex;
    }

    /// <summary>
    /// 根据位置获取数据
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public SuperTeamAvatarMotionInfo GetCurPlayerInfoByIndex(int slot)
    {
        return GetMotionByPlayerIndex(selectCurMemberIndex, slot);
    }

    /// <summary>
    /// 获取示范队列角色信息
    /// </summary>
    /// <returns></returns>
    public int GetShowMemberidBySlot(int slot)
    {
        // Throws KeyNotFoundException when no shower occupies the slot.
        return m_ShowerDic[slot].memberindex;
    }

    /// <summary>
    /// 添加某个角色信息
    /// </summary>
    /// <param name="memberIndex"></param>
    /// <param name="dressupSolt"></param>
    /// <param name="info"></param>
    public void AddPlayerInfo(int memberIndex,int dressupSolt, SuperTeamAvatarMotionInfo info)
    {
        if(!m_playerDic.ContainsKey(memberIndex))
        {
            // Creates the member's map and a placeholder for the slot as needed; the placeholder
            // is replaced at once, so the net effect is add or replace.
            m_playerDic.Add(memberIndex,new Dictionary<int,SuperTeamAvatarMotionInfo>()); 
        }
        if(!m_playerDic[memberIndex].ContainsKey(dressupSolt))
        {
            m_playerDic[memberIndex].Add(dressupSolt, new SuperTeamAvatarMotionInfo());
        }

        m_playerDic[memberIndex][dressupSolt] = info;
    }

    public void AddPlayerInfo(int memberIndex, Dictionary<int, SuperTeamAvatarMotionInfo> list)
    {
        // Replaces the member's whole dress-slot map with the caller's dictionary object.
        m_playerDic[memberIndex] = list;
    }
    /// <summary>
    /// 获取玩家动作
    /// </summary>
    /// <param name="memberindex"></param>
    /// <param name="slot"></param>
    /// <returns></returns>
    public SuperTeamAvatarMotionInfo GetMotionByPlayerIndex(int memberindex,int slot)
    {
        // Throws when either the member or the slot is missing.
        return m_playerDic[memberindex][slot];
    }

    public void AddShower(int slot, int memberindex,int avatarSlot)
    {
        ShowerInfo info = new ShowerInfo();
        info.memberindex = memberindex;
        info.slot = avatarSlot;
        // The indexer replaces any shower already at this position.
        m_ShowerDic[slot]= info;
    }

    /// <summary>
    /// 根据showerslot获取对应角色的详情
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public SuperTeamAvatarMotionInfo GetInfoByShowerSlot(int slot)
    {
        // Null when the position is empty or the member has no data; a member with data but
        // without that dress slot still throws.
        if(m_ShowerDic.ContainsKey(slot))
        {
            if(m_playerDic.ContainsKey(m_ShowerDic[slot].memberindex))
            {
                return m_playerDic[m_ShowerDic[slot].memberindex][m_ShowerDic[slot].slot];
            }
            return null;
        }
        else{
            return null;
        }
    }

    /// <summary>
    /// 移除示范选手
    /// </summary>
    /// <param name="slot"></param>
    public void RemoveShower(int slot)
    {
        m_ShowerDic.Remove(slot);
    }

    /// <summary>
    /// Only stores the filter and calls AcceptChanges; the music collection's count builds the
    /// lists when needed.
    /// </summary>
    public void GetMusicListByType(SONG_TYPE songType)
    {
        m_musicDataCollection.SetSongType(songType);
        m_musicDataCollection.AcceptChanges();
    }
    public void SetSelect(int index)
    {
        m_sceneDataCollection.selectIndex = index;
    }
    public int GetSelect()
    {
        return m_sceneDataCollection.selectIndex;
    }
    public void AddSceneInformation(SceneInfo info)
    {
        m_sceneDataCollection.AddInformation(info);
    }
    public void ClearSceneInfo()
    {
        // The selected scene index is kept; only the list empties.
        m_sceneDataCollection.Clear();
    }
    public void ClearCurtainList()
    {
        curtainCallList.Clear();
    }

    public void ClearUserInfo()
    {
        m_UserInfoColletion.Clear();
    }

    public void AddUserName(int memberindex)
    {
        // Stores the group's user slot for this member, so the list row order follows the order of
        // these calls.
        m_UserInfoColletion.AddInformation(DataShortcut.M_SuperGroupData.GetUserSlot(memberindex));
    }

    public int GetMemberIndex(int index)
    {
        // Converts a row of the user-name list back into a member index.
        return m_UserInfoColletion.GetDataValueAt(index).GetUserIndex();
    }
    public void SetUserNameSelect(int select)
    {
        m_UserInfoColletion.selectIndex = select;
    }

    public SuperGroupUserInfoColletion GetUserNameDataCollection()
    {
        return m_UserInfoColletion;
    }
    /// <summary>
    ///  获取音乐列表
    /// </summary>
    /// <returns></returns>
    public SuperTeamMusicDataCollection GetMusicDataCollection()
    {
        return m_musicDataCollection;
    }
    /// <summary>
    /// 获取场景列表
    /// </summary>
    /// <returns></returns>
    public SuperTeamSceneDataCollection GetSceneDataCollection()
    {
        return m_sceneDataCollection;
    }

    public void Reset()
    {
        // Rebuilds the song lists, which clears every song's order, and forgets avatar requests so
        // they are sent again. The slot flags, shower row, scene and curtain-call choices are
        // kept.
        m_musicDataCollection.InitData();
        avatarReq.Clear();
    }
    #endregion
}
