/*
 * Drives the community hall screen. When the view opens it sends a burst of requests, and replies
 * arriving as game events update the screen through acn. Sign-in and activities follow a chain
 * across classes. OnNewGuildFinish sets the guide manager's isNewGuildFinishSend flag and requests
 * monthly sign data; while that flag is set, the reply raises COMMUNITYHALL_NEW_GUILD_ACK.
 * OnCheckMonthSignAck then clears the flag and either requests the activity list, marking the
 * request as the hall's, or opens the one-year activity. OnGetListAck acts only on list replies
 * carrying that mark.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 社区逻辑控制
/// </summary>
public class CommunityHallControl : BaseViewControl<CommunityHallView>
{

    protected override void OnInit()
    {        
    }

    protected override void AddEvent()
    {
        //添加view的显示并且注册更新
        AddOpenViewEvent(GameEvent.COMMUNITYHALL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.COMMUNITYHALL_VIEW_CLOSE);

        AddCustomerEvent(GameEvent.GET_USER_DETAIL_ACK, UpdateUserDetail);   
        AddCustomerEvent(GameEvent.COMMUNITYHALL_CLOSE_ACTIVITY, OpenSignInWhenActivityClose);   
        AddSingleViewEvent(GameEvent.SHOW_CHANNELNAME,ShowChannelName);
        AddSingleViewEvent(GameEvent.SEVENDAY_GET_INFO_ACK, OnSevenDayGetInfoAck);
        AddSingleViewEvent(GameEvent.SEVENDAYGIFT_VIEW_CLOSE, OnSevenDayGiftPanelClose);
        AddSingleViewEvent(GameEvent.COMMUNITYHALL_NEW_GUILD_FINISH, OnNewGuildFinish);
        AddSingleViewEvent(GameEvent.COMMUNITYHALL_NEW_GUILD_ACK,OnCheckMonthSignAck);
        AddSingleViewEvent(GameEvent.COMMUNITYHALL_CONTROL_OPENACTIVITY, OpenActivityPanel);
        AddSingleViewEvent(GameEvent.ACTIVITY_GET_LIST_ACK, OnGetListAck);
    }

    public void OpenActivityPanel(params object[] objs)
    {
        if (acn != null)
        {
            acn.OpenActivityPanel();
        }
    }
    
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            //socket加锁
            Singleton<ClientSocket>.instance.still = false;

            FamilyMessage.IN_TOP_FAMILY_REQ();
            ShowChannelName();
            Singleton<ClientSocket>.instance.SendMessage(4500, 4);
            SevenDayGiftMessage.SevenDayGetInfoReq();
            // The request is tagged with this control so UpdateUserDetail can ignore replies meant
            // for other requesters.
            UserDetailTaskData taskData = new UserDetailTaskData();
            taskData.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, DataShortcut.GetMyDetail().M_NickName, this, true, false);
            //获取玩家数据
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>
                .instance.TriggerEvent(GameEvent.GET_USER_DETAIL, taskData);

            //白银抢先活动60G状态
            acn.RefreshLadderGSState(DataShortcut.M_UserData.HasLadderGSState());
            acn.RefreshCsTvActive(Singleton<GlobalManager>.instance.CsTvActive);

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);//私人教练和教会升级，需重置部件数据
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);

            SuperGroupMessage.SGGetMatchStatusReq();
        }
    }

    public override void Reset()
    {
    }

    protected override void OnUpdate()
    {
    }

    private void ShowSevenGiftAni(params object[] objs)
    {
        acn.ShowSevenGiftAni();
    }

    /// <summary>
    /// 七天签到界面关闭的时候
    /// </summary>
    /// <param name="objs"></param>
    private void OnSevenDayGiftPanelClose(params object[] objs)
    {
        //判断是否显示标志
        if (DataShortcut.M_SevenGiftRewardData.IsAllSigned())
        {
            //全部领取完，按钮消失
            acn.SevenGiftEnable(false);
        }
        else
        {
            //全部领取完之前一直显示
            acn.SevenGiftEnable(true);
            //如果没有签到的时候，显示动画
            acn.SevenGiftEffectEnable(!DataShortcut.M_SevenGiftRewardData.IsSignedToday());
        }

    }

    private void OnSevenDayGetInfoAck(params object[] objs)
    {
        // The seven-day button is updated by the same rules whether the info reply arrives or the
        // panel closes.
        OnSevenDayGiftPanelClose();
    }

    private void ShowChannelName(params object[] objs)
    {
        acn.RefreshChannel();
    }

    /// <summary>
    /// 获取用户详细信息
    /// </summary>
    /// <param name="objs"></param>
    private void UpdateUserDetail(params object[] objs)
    {
        List<string> userNickNames = (List<string>)objs[0];
        object userData = objs[1];
        // objs[1] is the requester passed to taskData.SetInfo, compared by reference, so replies
        // for any other requester stop here.
        if (this != userData)
        { 
            return;
        }
        // An empty list, or a first nickname other than the local player's, also stops here. The
        // refresh and the offline message requests therefore happen only for the local player's
        // own details.
        if (userNickNames.Count <1 || userNickNames[0] != DataShortcut.M_UserData.M_MyDetail.M_NickName)
        {
            return;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_REFRESH);

        //请求XG离线聊天消息
        Singleton<ChatManager>.instance.OnXGOfflineMessageReq();

        //请求世界离线消息
        Singleton<ChatManager>.instance.OnWorldOfflineReq();
    }

    /// <summary>
    /// 向服务器发送 新手引导签到请求
    /// </summary>
    /// <param name="objs"></param>
    private void OnNewGuildFinish(params object[] objs)
    {
        // The flag must be set before the request so the reply goes to COMMUNITYHALL_NEW_GUILD_ACK
        // instead of GET_MONTH_SING_ACK.
        SingletonBehaviour<NewPlayerGuideManager>.instance.isNewGuildFinishSend = true;
        CommunityHallMessage.MONTH_GIFT_GET_INGO_REQ();
    }

    /// <summary>
    /// 如果没有签到，显示签到界面
    /// </summary>
    /// <param name="objs"></param>
    private void OnCheckMonthSignAck(params object[] objs)
    {
        // Clearing the flag at once sends later monthly sign replies back to the normal event.
        SingletonBehaviour<NewPlayerGuideManager>.instance.isNewGuildFinishSend = false;

        //判断是否获得签到信息，如果没有获得则不处理
        if (!SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().M_isGetSignInfoOnce)
        {
            return;
        }

        // When Activity_Init_Show is false, the list is fetched first and OnGetListAck decides
        // what opens. The MSG state marks the request as coming from the hall.
        if (!Singleton<GlobalManager>.instance.Activity_Init_Show)
        {
            ActivityMessage.OnActivityGetListReq();
            DataShortcut.M_NewActivityData.SetMSGState(NewActivityData.MSG_STATE.CommunityHall);
        }
        else
        {
            //特殊处理，当活动不存在时，也要弹出签到界面
            acn.OpenOneYearActivity();
        }
    }

    protected void OpenSignInWhenActivityClose(params object[] objs)
    {
        if (acn)
        {
            acn.OneYearCloseClicked(); ;
        }
    }

    private void OnGetListAck(params object[] args)
    {
        // List replies requested by other screens leave the state different, so they are ignored
        // here.
        if (DataShortcut.M_NewActivityData.GetMSGState() == NewActivityData.MSG_STATE.CommunityHall)
        {
            foreach (int id in DataShortcut.M_ActivityData.GetActivityInfoData().keys)
            {
                // Only activities whose bigImage is neither empty nor "0" are collected, and the
                // new-activity popup opens only if at least one was collected.
                if (!string.IsNullOrEmpty(Singleton<ActivityInfoTable>.instance[id].bigImage) &&
                    Singleton<ActivityInfoTable>.instance[id].bigImage != "0")
                {
                    DataShortcut.M_NewActivityData.AddCurActivities(id);
                }
            }

            if (DataShortcut.M_NewActivityData.GetCurNewActivities().Count > 0)
            {
                acn.OpenNewActivity();
            }
        }
    }
}
