/*
 * Runs the show-leader screen: it binds GameEvents to handlers that either send a request through
 * SuperTeamShowLeaderMsg or, on the matching ACK event, read SuperTeamShowLeaderData and refresh
 * the view. Opening the view asks for player info and the curtain-call list. The player-info reply
 * then fills the music slots, the commit button and the shower row. Two fields carry state between
 * clicks: the shower slot picked when the avatar list opens, which the add request reuses, and the
 * scene index last previewed, which the select click submits. Most replies end by recomputing the
 * commit button through OnChangeCommitStatus.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 舞台引导Control:实现舞台引导界面的具体程序
/// </summary>
public class SuperTeamShowLeaderControl : BaseViewControl<SuperTeamShowLeaderView>
{
    /// <summary>
    /// The view instance from the base class; OnInitView checks it for null, but the other handlers
    /// use it directly.
    /// </summary>
    SuperTeamShowLeaderView m_View { get { return acn; } }
    /// <summary>
    /// Shower position chosen when the avatar list was opened; OnAddShowerClick sends it with the
    /// member and dress slot.
    /// </summary>
    private int m_ShowerSlot;
    /// <summary>
    /// Scene list position last previewed; OnSceneSelectClick submits this scene instead of an
    /// index from its own event.
    /// </summary>
    private int m_selectSceneIndex;

    protected override void OnInit()
    {
    }

    /// <summary>
    /// 添加事件
    /// </summary>
    protected override void AddEvent()
    {

        AddCreateViewEvent(GameEvent.SUPERTEAMSHOWLEADER_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMSHOWLEADER_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMSHOWLEADER_VIEW_CLOSE);

        // Click events below send requests or update the view, and the _ACK events handle the
        // replies to those requests.
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_ADDSHOWER_CLICK, OnAddShowerClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_CURTAINCALL_CLICK, OnCoutainCallClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_SCENEANDMUSIC_CLICK, OnSceneAndMusicClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_SHOWER_CLICK, OnShowShowerClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_SHOWAVATARLIST_CLICK, OnShowAvatarListClick);

        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICTYPE_CLICK, OnMusicTypeClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_SCENEPREVIEW_CLICK, OnPreviewSceneClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_SCENEREMOVE_CLICK, OnRemoveSceneClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_SCENESELECT_CLICK, OnSceneSelectClick);

        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICSELECT_CLICK, OnMuiscSelectClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICSELECT_ACK, OnMuiscSelectAck);

        
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_CURTAINCALLNEXT_CLICK, OnNextCurtainCallClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_SELECTCURTAINCALL_CLICK, OnSelectCurtainCallClick);

        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_PLAYERINFO_ACK, OnPlayerInfoAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_SELECTCURTAINCALL_ACK, OnSelectCurtainCallAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_REMOVECURTAINCALL_CLICK, OnRemoveCurtainCallClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_GETAVATAR_ACK, OnGetAvatarAck);

        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_GETAVATARBYNAME_CLICK, OnGetAvatarByNameClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_ADDSHOWER_ACK, OnAddShowerAck);

        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_COMMIT_CLICK, OnCommitClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_CHANGECOMMITSTATUS, OnChangeCommitStatus);

        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_GETSCENE_ACK, OnGetSceneAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_COMMIT_ACK, OnCommitACK);

        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_LINKRENDERSHOW, LinkRenderShow);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_PLAYMOTIONCLICK, PlayMotionClick);
    }

    /// <summary>
    /// 创建view
    /// </summary>
    /// <param name="objs"></param>
    protected override void OnCreateView(params object[] objs)
    {

    }

    /// <summary>
    /// 初始化view
    /// </summary>
    /// <param name="objs"></param>
    protected override void OnInitView(params object[] objs)
    {
        
        if (m_View != null)
        {
            // The requests go out only when the view exists; each reply arrives later as its own
            // event.
            SuperTeamShowLeaderMsg.OnPlayerInfoReq();
            SuperTeamShowLeaderMsg.OnGetCoutainCallAndSceneReq(SelectReqMode.CurtainCall);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SuperTeamShowLeader View Missing!");
        }
        
    }

    /// <summary>
    /// 提交事件
    /// </summary>
    /// <param name="objs"></param>
    private void OnCommitClick(params object[] objs)
    {
        SuperTeamShowLeaderMsg.OnCommitReq();
    }

    /// <summary>
    /// 查看角色列表
    /// </summary>
    /// <param name="objs"></param>
    private void OnShowAvatarListClick(params object[] objs)
    {
        // objs[0] must be a boxed int; the cast throws for any other type.
        int showerSlot = (int)objs[0];
        m_ShowerSlot = showerSlot;

        SuperTeamShowMsg.OnCommitMemberReq();
        // An empty list clears the shower row on the view.
        m_View.SetShowerData(new List<int>());
        
    }

    

    /// <summary>
    /// 根据名字显示角色
    /// </summary>
    /// <param name="objs"></param>
    private void OnGetAvatarByNameClick(params object[] objs)
    {
        int memberindex = (int)objs[0];
        // Converts a row of the user-name list into a member index through the user info
        // collection.
        int index = DataShortcut.M_SuperTeamShowLeaderData.GetMemberIndex(memberindex);
        // Clears the avatar list before it is refilled.
        m_View.SetAvatarData(new List<int>());

        // avatarReq records members whose avatars were already requested. For those, the cached
        // data is shown by calling the ack handler directly, with the index boxed as its argument,
        // and no new request is sent.
        if (DataShortcut.M_SuperTeamShowLeaderData.ContainAvatarReq(index))
        {
            OnGetAvatarAck(index);
        }
        else
        {
            SuperTeamShowLeaderMsg.OnGetMemberAvatarMotionReq(index);
        }
    }

    /// <summary>
    /// 收到角色信息返回
    /// </summary>
    /// <param name="objs"></param>
    private void OnGetAvatarAck(params object[] objs)
    {
        int memberindex = (int)objs[0];
        GetAvatarListByMemberIndex(memberindex);
    }

    private void GetAvatarListByMemberIndex(int memberidnex)
    {
        // The current member must be set first, because GetCurPlayList and GetCurPlayerInfoByIndex
        // both read it.
        DataShortcut.M_SuperTeamShowLeaderData.SetCurSelectMemberIndex(memberidnex);
        List<int> indexs = DataShortcut.M_SuperTeamShowLeaderData.GetCurPlayList();
        // Dress slots this member has not yet placed in the shower row come first, and ties sort
        // by slot. For example, slots 0, 1 and 2 with slot 1 already shown become 0, 2, 1.
        DataShortcut.M_SuperTeamShowLeaderData.SortPlayList(indexs);
        for (int i = 0; i < indexs.Count; i++)
        {
            SuperTeamAvatarMotionInfo info = DataShortcut.M_SuperTeamShowLeaderData.GetCurPlayerInfoByIndex(indexs[i]);
            if (info != null)
            {
                // Roles are created only for slots that have info, but SetAvatarData still
                // receives every slot.
                m_View.CreateRole(info.M_AvatarInfo, indexs[i]);
            }
        }

        m_View.SetAvatarData(indexs);
    }

    /// <summary>
    /// 点击显示示范队列
    /// </summary>
    /// <param name="objs"></param>
    private void OnShowShowerClick(params object[] objs)
    {
        // GetShowerList returns a new list, so this sort leaves the stored data unchanged.
        List<int> showerslots = DataShortcut.M_SuperTeamShowLeaderData.GetShowerList();
        showerslots.Sort();
        List<int> indexs = new List<int>();
        if (showerslots.Count > 0)
        {
            // The row shows positions 0 up to one past the highest filled position, capped at 7.
            // Filled {0, 2} gives 0 to 3, so the gap at 1 is shown too. A filled 7 gives 0 to 7.
            int lastshower = showerslots[showerslots.Count - 1];
            int maxindex = 7;
            lastshower = lastshower < maxindex ? lastshower + 1 : maxindex;
            for (int i = 0; i <= lastshower; i++)
            {
                indexs.Add(i);
            }
        }
        else
        {
            // With no shower at all, only position 0 is offered.
            indexs.Add(0);
        }

        

        for (int i = 0; i < indexs.Count; i++)
        {
            SuperTeamAvatarMotionInfo info = DataShortcut.M_SuperTeamShowLeaderData.GetInfoByShowerSlot(indexs[i]);
            // Empty positions get no role but still appear in the list passed to SetShowerData.
            if (info != null)
            {
                m_View.CreateRole(info.M_AvatarInfo, indexs[i]);
            }
        }
        m_View.SetShowerData(indexs);
    }

    /// <summary>
    /// 播放动作
    /// </summary>
    /// <param name="objs"></param>
    private void PlayMotionClick(params object[] objs)
    {
        // objs[0] is the avatar slot and objs[1] the motion id, both boxed ints.
        int avatarslot = (int)objs[0];
        int motionid = (int)objs[1];
        m_View.PlayMotion(avatarslot, motionid);
    }

    /// <summary>
    /// 设置RenderTexture
    /// </summary>
    /// <param name="objs"></param>
    private void LinkRenderShow(params object[] objs)
    {
        // The sender passes the render object first and the avatar slot second.
        RenderShow renderobj = (RenderShow)objs[0];
        int avatarslot = (int)objs[1];
       
        m_View.LinkRender(renderobj, avatarslot);
    }

    /// <summary>
    /// 收到用户信息
    /// </summary>
    /// <param name="objs"></param>
    private void OnPlayerInfoAck(params object[] objs)
    {
        // One flag per music slot, true when that slot holds a song.
        bool[] list = DataShortcut.M_SuperTeamShowLeaderData.GetSelectMusicList();
        for(int i =0;i<list.Length;i++)
        {
            m_View.SetMusicOrder(i, list[i]);
        }
        // Refreshes the commit button and then rebuilds the shower row from the newly received
        // data.
        OnChangeCommitStatus();
        OnShowShowerClick();
    }

    /// <summary>
    /// 选择谢幕道具
    /// </summary>
    /// <param name="objs"></param>
    private void OnSelectCurtainCallAck(params object[] objs)
    {
        // Both enums arrive boxed as int, so they are unboxed to int before the enum cast.
        SelectMode mode = (SelectMode)(int)objs[0];
        SelectReqMode reqmode = (SelectReqMode)(int)objs[1];

        if(reqmode == SelectReqMode.CurtainCall)
        {
            // The button shows the chosen state only for an Add reply; any other mode shows it
            // unchosen.
            m_View.SetCurtainCallBtn(mode == SelectMode.Add);
        }
        else if(reqmode == SelectReqMode.Scene)
        {
            m_View.ChangeSceneSelectBtn(mode == SelectMode.Add);
        }

        OnChangeCommitStatus();
    }

    /// <summary>
    /// 添加示范选手
    /// </summary>
    /// <param name="objs"></param>
    private void OnAddShowerClick(params object[] objs)
    {
        // objs[0] is a dress-up slot of the current member and objs[1] the mode.
        int dressupSolt = (int)objs[0];
        SelectMode mode = (SelectMode)(int)objs[1];

        if (mode == SelectMode.Add)
        {
            // Combines the shower position saved by OnShowAvatarListClick with the current member
            // index and this dress slot. The byte casts keep the low 8 bits, so values above 255
            // wrap.
            SuperTeamShowLeaderMsg.OnSelectAvatarAndMotionReq((byte)m_ShowerSlot, DataShortcut.M_SuperTeamShowLeaderData.GetCurSelectMemberIndex(),(byte)dressupSolt);
        }
        else
        {
            // Removal sends the dress-slot value from the event, not m_ShowerSlot.
            SuperTeamShowLeaderMsg.OnRemoveShowerReq((byte)dressupSolt);
        }
    }

    /// <summary>
    /// 接收添加选手返回
    /// </summary>
    /// <param name="objs"></param>
    private void OnAddShowerAck(params object[] objs)
    {
        SelectMode mode = (SelectMode)(int)objs[0];
        if (mode == SelectMode.Add)
        {
            // After an add, the avatar list is reset to the member's unsorted slot list and the
            // panel is hidden.
            m_View.SetAvatarData(DataShortcut.M_SuperTeamShowLeaderData.GetCurPlayList());
            m_View.OnHideAvatarPanel();
        }

        m_View.ShowShower();
        OnChangeCommitStatus();
        // Every reply, add or remove, redraws the shower row and the commit state.
        OnShowShowerClick();
    }

    

    /// <summary>
    /// 点击谢幕
    /// </summary>
    /// <param name="objs"></param>
    private void OnCoutainCallClick(params object[] objs)
    {
        SuperTeamShowLeaderData data = DataShortcut.M_SuperTeamShowLeaderData;
        int itemCode = data.GetSelectCurtainllCall();
        // Pages are one-based. With no curtain call chosen, page 1 shows the default curtain-call
        // item's icon.
        int curIndex = 1;
        string icon = string.Empty;

        if (itemCode != 0)
        {
            // List position plus one, so the third item (index 2) is page 3. An item code missing
            // from the list gives IndexOf -1, which is page 0.
            curIndex = data.GetCurtainIndex(itemCode) + 1;
            icon = Singleton<ItemInformationManager>.instance[itemCode].icon;
        }
        else
        {
            icon = Singleton<ItemInformationManager>.instance[Singleton<GlobalManager>.instance.superTeamDefaultCourtainCall].icon;
        }
        m_View.SetCurtainPage(curIndex, data.GetCurtainCallCnt());
        m_View.SetCurtainPreView(icon);
        m_View.SetCurtainCallBtn(itemCode != 0);
    }

    /// <summary>
    /// 点击背景和音乐
    /// </summary>
    /// <param name="objs"></param>
    private void OnSceneAndMusicClick(params object[] objs)
    {
        DataShortcut.M_SuperTeamShowLeaderData.ClearSceneInfo();
        SuperTeamShowLeaderMsg.OnGetCoutainCallAndSceneReq(SelectReqMode.Scene);
    }

    /// <summary>
    /// 收到场景信息返回
    /// </summary>
    /// <param name="objs"></param>
    private void OnGetSceneAck(params object[] objs)
    {
        
        // 0 means no scene is chosen; the preview then uses the default scene's code.
        int curSelect = DataShortcut.M_SuperTeamShowLeaderData.GetSelectScene();
        string icon = string.Empty;
        m_View.ChangeSceneSelectBtn(curSelect!= 0);
        if (curSelect == 0)
        {
            // The view receives the scene item code as text, not an icon from the item table.
            icon= Singleton<GlobalManager>.instance.superTeamDefaultScene.ToString();

        }
        else
        {
            icon = curSelect.ToString();
        }
        m_View.ChangePreViewScene(icon);
    }

    /// <summary>
    /// 提交返回
    /// </summary>
    /// <param name="objs"></param>
    private void OnCommitACK(params object[] objs)
    {
        // Tells the group screen to refresh its status before this view closes.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_SET_GROUP_STATUS);
        m_View.OnExitBtn();
    }


    /// <summary>
    /// 点击音乐类型
    /// </summary>
    /// <param name="objs"></param>
    private void OnMusicTypeClick(params object[] objs)
    {
        // Clears the music view before switching the filter; GetMusicListByType stores the type
        // and calls AcceptChanges.
        m_View.ResetMusicDataView();
        SONG_TYPE songType = (SONG_TYPE)(int)objs[0];
        DataShortcut.M_SuperTeamShowLeaderData.GetMusicListByType(songType);
    }

    /// <summary>
    /// 点击预览场景
    /// </summary>
    /// <param name="objs"></param>
    private void OnPreviewSceneClick(params object[] objs)
    {
        // Parsing the ToString text accepts either a boxed int or a numeric string.
        int index = int.Parse(objs[0].ToString());
        DataShortcut.M_SuperTeamShowLeaderData.SetSelect(index);
        // After storing the selection, AcceptChanges is called on the scene collection.
        DataShortcut.M_SuperTeamShowLeaderData.GetSceneDataCollection().AcceptChanges();
        SceneInfo info = DataShortcut.M_SuperTeamShowLeaderData.GetSceneDataCollection().GetDataValueAt(index);
        m_View.ChangePreViewScene(info.itemCode.ToString());
        m_selectSceneIndex = index;
        // The select button shows the chosen state when the previewed scene is the one already
        // selected.
        m_View.ChangeSceneSelectBtn(info.itemCode == DataShortcut.M_SuperTeamShowLeaderData.GetSelectScene());
    }

    /// <summary>
    /// 选择场景
    /// </summary>
    /// <param name="objs"></param>
    private void OnSceneSelectClick(params object[] objs)
    {
        // Uses the last previewed index, so before any preview it is 0, the first scene.
        int index = m_selectSceneIndex;
        SceneInfo info = DataShortcut.M_SuperTeamShowLeaderData.GetSceneDataCollection().GetDataValueAt(index);
        SuperTeamShowLeaderMsg.OnSelectCoutainCallAndSceneReq(SelectReqMode.Scene, info.itemCode);
    }

    /// <summary>
    /// 移除场景
    /// </summary>
    /// <param name="objs"></param>
    private void OnRemoveSceneClick(params object[] objs)
    {
        SuperTeamShowLeaderMsg.OnRemoveCoutainCallAndSceneReq(SelectReqMode.Scene);
    }

    /// <summary>
    /// 选择音乐
    /// </summary>
    /// <param name="objs"></param>
    private void OnMuiscSelectClick(params object[] objs)
    {
        int index = (int)objs[0];
        SelectMode mode = (SelectMode)(int)objs[1];
        SuperTeamSongInfo songInfo = DataShortcut.M_SuperTeamShowLeaderData.GetMusicDataCollection().GetDataValueAt(index);
        if(mode == SelectMode.Add)
        {
            // Only a song without a slot is added, and it takes the lowest free slot out of
            // SELECTMUSICNUM. When all four slots are taken, nothing is sent.
            if(songInfo.order == -1)
            {
                for(int i=0;i<SuperTeamShowLeaderData.SELECTMUSICNUM;i++)
                {
                    if(!DataShortcut.M_SuperTeamShowLeaderData.GetSelectMusicStatus(i))
                    {
                        SuperTeamShowLeaderMsg.OnSelectMusicReq(songInfo.songId,(byte)i);
                        break;
                    }
                }
            }
          
        }
        else
        {
            // Only a song that holds a slot can be removed.
            if (songInfo.order != -1)
            {
                SuperTeamShowLeaderMsg.OnRemoveMusicReq(songInfo.songId);
            }
        }
    }

    /// <summary>
    /// 选择音乐返回
    /// </summary>
    /// <param name="objs"></param>
    private void OnMuiscSelectAck(params object[] objs)
    {
        SelectMode mode = (SelectMode)(int)objs[0];
        int songid = (int)objs[1];

        

        SuperTeamShowLeaderData data = DataShortcut.M_SuperTeamShowLeaderData;
        if (mode == SelectMode.Add)
        {
            // The slot arrives as a boxed byte, so it must be unboxed as byte, not int.
            byte slot = (byte)objs[2];
            
            // Both records are updated: the song's order in the music collection and the slot's
            // status flag.
            data.SetSelectMusicOrder(slot, songid);
            data.SetSelectMusicStatus(slot, true);
            m_View.SetMusicOrder(slot, true);
        }
        else
        {
            // The slot is read before the order is reset to -1 below; reversing these steps would
            // lose which slot to clear.
            int order = data.GetMusicDataCollection().GetOrderBySongid(songid);
            data.SetSelectMusicStatus(order, false);
            m_View.SetMusicOrder(order, false);
            data.SetSelectMusicOrder(-1, songid);
        }


        // AcceptChanges is called after both the data and the slot view are updated.
        data.GetMusicDataCollection().AcceptChanges();
        OnChangeCommitStatus();
    }

    /// <summary>
    /// 点击下一谢幕
    /// </summary>
    /// <param name="objs"></param>
    private void OnNextCurtainCallClick(params object[] objs)
    {
        // index is a one-based page number; minus one gives the list position, and a position past
        // the end yields item code 0.
        int index = (int)objs[0];
        SuperTeamShowLeaderData data = DataShortcut.M_SuperTeamShowLeaderData;
        int itemcode = data.GetCurtainCall(index-1);
        m_View.SetCurtainPage(index, data.GetCurtainCallCnt());
        m_View.SetCurtainPreView(itemcode.ToString());
        // Shows the chosen state when this page's item is the one already selected.
        m_View.SetCurtainCallBtn(data.GetSelectCurtainllCall()== itemcode);
    }

    /// <summary>
    /// 选择谢幕
    /// </summary>
    /// <param name="objs"></param>
    private void OnSelectCurtainCallClick(params object[] objs)
    {
        int index = (int)objs[0];
        // Same one-based page to list position conversion as the next-page handler.
        int itemCode = DataShortcut.M_SuperTeamShowLeaderData.GetCurtainCall(index-1);
        SuperTeamShowLeaderMsg.OnSelectCoutainCallAndSceneReq(SelectReqMode.CurtainCall,itemCode);
    }

    /// <summary>
    /// 移除谢幕
    /// </summary>
    /// <param name="objs"></param>
    private void OnRemoveCurtainCallClick(params object[] objs)
    {
        SuperTeamShowLeaderMsg.OnRemoveCoutainCallAndSceneReq(SelectReqMode.CurtainCall);
    }

    /// <summary>
    /// 在收到信息确认后进行刷新提交按钮状态
    /// </summary>
    /// <param name="objs"></param>
    private void OnChangeCommitStatus(params object[] objs)
    {

        // A flag of 1 marks the plan as submitted; any other value enables the button according to
        // CheckCanCommit.
        byte commitflag = DataShortcut.M_SuperTeamShowLeaderData.GetCommitFlag();
        if (commitflag == 1)
        {
            //已提交，按钮不可用
            m_View.IsCommit();
        }
        else
        {
            m_View.SetCommitStatus(DataShortcut.M_SuperTeamShowLeaderData.CheckCanCommit());
        }

    }

    /// <summary>
    /// view的帧更新函数
    /// </summary>
    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        
    }

}
