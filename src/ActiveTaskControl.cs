/*
 * Controls the daily task view through GameEvent handlers. Clicks turn into ActiveTaskMessage
 * requests, and server acks refresh ActiveTaskData and the view through acn. Opening the view
 * binds the task list and asks the server for the task list. The list ack then sets
 * maxActiveValue, which every later slider and reward-marker update divides by. Reward acks show
 * prompts or reward popups and ask for the task red point again.
 */
using System;
using UnityEngine;

public class ActiveTaskControl : BaseViewControl<ActiveTaskView>
{
    /// <summary>
    /// Factor applied to the largest daily reward threshold. With a largest threshold of 100,
    /// maxActiveValue becomes 120, so that reward's marker sits at about 0.83 of the slider rather
    /// than at its end.
    /// </summary>
    private const float valueTemp = 1.2f;
    /// <summary>
    /// Stays 0 until a successful task list or task reward ack sets it. Slider and marker positions
    /// are divided by it.
    /// </summary>
    private float maxActiveValue = 0;

    #region Control
    protected override void OnInit()
    {
        
    }
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ACTIVETASK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ACTIVETASK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ACTIVETASK_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.ACTIVETASK_GO_CLICK, OnTaskListGoClick);
        AddSingleViewEvent(GameEvent.ACTIVETASK_GET_CLICK, OnTaskListGetClick);
        AddSingleViewEvent(GameEvent.ACTIVETASK_DAILYREWARD_CLICK, OnDailyRewardClick);
       
        AddSingleViewEvent(GameEvent.DAILYTASK_GETLIST_ACK, OnTaskGetListAck);
        AddSingleViewEvent(GameEvent.DAILYTASK_GETREWARD_ACK, OnDailyTaskGetRewardAck);

        AddSingleViewEvent(GameEvent.DAILYTASK_ACTREWARD_ACK, OnDailyRewardAck);
        AddSingleViewEvent(GameEvent.DAILYTASK_ENERGYINFO_ACK, OnGetEnergyInfoAck);
        AddSingleViewEvent(GameEvent.DAILYTASK_GETENERGY_ACK, OnGetEnergyAck);

        AddSingleViewEvent(GameEvent.DAILYTASK_CLEANINFO_ACK, OnGetCleanInfoAck);
        AddSingleViewEvent(GameEvent.DAILYTASK_GETCLEAN_ACK, OnGetCleanAck);

        AddSingleViewEvent(GameEvent.LADDER_INTRO_MSG_STARTVIEW, OnLMStartViewAck);

        AddSingleViewEvent(GameEvent.ACTIVETASK_ACTIVEVALUE_CHANGE,OnActiveValueChange);
    }
    protected override void OnCreateView(params object[] objs)
    {
        
    }
    
    /// <summary>
    /// Binds the task collection and refreshes it from the local data before the list request goes
    /// out, so the view shows cached tasks while it waits for the ack.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.SetListDataCollection(DataShortcut.M_ActiveTaskData.M_TaskDataCollection);
            DataShortcut.M_ActiveTaskData.OnDataChanged();
            ActiveTaskMessage.DailyTaskGetListReq();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ActiveTask View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }
    public override void Reset()
    {
        
    }
    #endregion
    /// <summary>
    /// objs[0] is the error code, and 0 means success. The order matters: maxActiveValue is set
    /// before the slider and the daily reward markers are drawn, because both divide by it.
    /// </summary>
    private void OnTaskGetListAck(params object[] objs)
    {
        int errCode = (int)objs[0];

        if (errCode == 0)
        {
            DataShortcut.M_ActiveTaskData.OnDataChanged();
            maxActiveValue = DataShortcut.M_ActiveTaskData.GetDailyRewardMaxValue() * valueTemp;
            RefreshDailyRewardsState();
            OnActiveValueChange();
            acn.RefreshTitle(DataShortcut.M_ActiveRewardData.M_SeasonTitleSprite);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errCode), "Notice");
        }
    }
    /// <summary>
    /// Handles a click on a task's go button, using the task's m_GotoType. For Community,
    /// m_Destination is a community menu key. The player is sent along a path to its coordinate,
    /// and on arrival the building named by the menu parameter is entered. The panel then closes.
    /// For TargetPrefab, m_Destination is "prefab" or "prefab;argument". Other types do nothing.
    /// </summary>
    private void OnTaskListGoClick(params object[] objs)
    {
        int index = (int)objs[0];
        #region Go
        ActiveTaskData.ActiveTaskCellInfo taskInfo = DataShortcut.M_ActiveTaskData.M_TaskDataCollection.GetDataValueAt(index) as ActiveTaskData.ActiveTaskCellInfo;
        ActiveTaskInfo info = taskInfo.M_TaskDetail;
        switch (info.m_GotoType)
        {
            case (byte)ActiveTaskGotoType.Community:
                CommunityMenuInfo menuInfo = DataShortcut.M_CommunityMenuData.GetCommunityMenuInfoByKey(int.Parse(info.m_Destination));
                if (menuInfo == null)
                {
                    Debug.LogError("active_dailytask or community_maps error!!!!");
                    return;
                }
                System.Action openAct = () =>
                {
						Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_ENTER_BUILDING,
                        ((CommunityBuilding)int.Parse(menuInfo.M_Parameter)));
                };
                GameEventControl.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_FINDPATH_CLICK, menuInfo.M_Coordiate,openAct,true);

                acn.ClosePanel();
                break;
            case (byte)ActiveTaskGotoType.TargetPrefab:
                string[] configs = info.m_Destination.Split(new char[] { ';' });
                acn.OpenTaskTargetPrefab(configs[0], configs.Length > 1 ? configs[1] : string.Empty);
                break;
            default:
                break;
        }
        #endregion
    }

    /// <summary>
    /// Task IDs 0 and 1 are handled as the VIP energy and VIP clean rewards and get their own
    /// requests. Every other ID asks for the normal task reward.
    /// </summary>
    private void OnTaskListGetClick(params object[] objs)
    {
        int index = (int)objs[0];
        #region Get
        ActiveTaskData.ActiveTaskCellInfo taskInfo = DataShortcut.M_ActiveTaskData.M_TaskDataCollection.GetDataValueAt(index) as ActiveTaskData.ActiveTaskCellInfo;
        if (taskInfo.M_TaskID == 0)
        {
            ActiveTaskMessage.VipGetEnergyReq();
        }
        else if (taskInfo.M_TaskID == 1)
        {
            ActiveTaskMessage.VipGetCleanReq();
        }
        else
        {
            ActiveTaskMessage.DailyTaskGetRewardReq(taskInfo.M_TaskID);
        }
        #endregion
    }

    /// <summary>
    /// objs[1] is the rewarded task ID, looked up in ActiveTaskModel. Experience and gold are added
    /// to the local player detail. Coins are only added to the reward display list. Every non-zero
    /// reward is listed, and then the reward popup is shown.
    /// </summary>
    private void OnDailyTaskGetRewardAck(params object[] objs)
    {
        int errCode = (int)objs[0];
        
        if (errCode == 0)
        {
            maxActiveValue = DataShortcut.M_ActiveTaskData.GetDailyRewardMaxValue() * valueTemp;
            OnActiveValueChange();
            DataShortcut.M_ActiveTaskData.OnDataChanged();
            int taskId = (int)objs[1];
            ActiveTaskInfo info = Singleton<ActiveTaskModel>.instance[taskId];
            RewardItemData rewards = DataShortcut.M_RewardItemData;
            if (info.m_ActiveCoin > 0)
            {
                rewards.AddRewardItem((int)RewardItemType.RewardItemType_ActiveItem ,info.m_ActiveCoin);
            }
            if (info.m_Exp > 0)
            {
                DataShortcut.GetMyDetail().AddLvExp(info.m_Exp);
                rewards.AddRewardItem((int)RewardItemType.RewardItemType_Exp, info.m_Exp);
            }
            if (info.m_Gold > 0)
            {
                DataShortcut.GetMyDetail().AddGoldCash(info.m_Gold);
                rewards.AddRewardItem((int)RewardItemType.RewardItemType_Money, info.m_Gold);
            }
            SingletonBehaviour<GameMainControl>.instance.GetRewardItemSystem().ShowRewardItems(null,false);

            MenuMessage.RequestTaskRedPoint();
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errCode), "Notice");
        }
    }

    /// <summary>
    /// objs[0] is the daily reward index and objs[1] its item code. If the reward's threshold is
    /// above the current active value, it only shows the item tips. If the threshold is reached and
    /// the reward is not yet accepted, it sends the claim request with the entry's own m_Index. An
    /// already accepted reward does nothing.
    /// </summary>
    private void OnDailyRewardClick(params object[] objs)
    {
        int index = (int)objs[0];
        ActiveTaskData.DailyTaskRewardInfo info = DataShortcut.M_ActiveTaskData.GetDailyRewardInfoByIndex(index);
        if (info.m_ActiveValue > DataShortcut.M_ActiveTaskData.M_ActiveValue)
        {
            int itemCode = (int)objs[1];
            SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice");
        }
        else if (!info.m_IsAccepted)
        {
            ActiveTaskMessage.DailyTaskActRewardReq(DataShortcut.M_ActiveTaskData.GetDailyRewardInfoByIndex(index).m_Index);
        }
    }
    #region 
    /// <summary>
    /// The ack returns the server-side reward index. IndexOf over the daily reward keys turns it
    /// into the view slot to mark as accepted.
    /// </summary>
    private void OnDailyRewardAck(params object[] objs)
    {
        int errCode = (int)objs[0];

        if (errCode == 0)
        {
            byte m_Index = (byte)objs[1];
            int m_ItemCode = (int)objs[2];
            int itemType = (int)objs[3];
            int itemNum = (int)objs[4];

            acn.SetDailyRewardState(DataShortcut.M_ActiveTaskData.GetDailyRewardKeys().IndexOf(m_Index), true);

            PromptDlg.getInstance.initSimple(CommonUtil.GetRewardMessage(m_ItemCode, itemNum, itemType), -250);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errCode), -250);
        }
    }
    #endregion

    /// <summary>
    /// The energy info ack reads its error code as a byte and refreshes the task data only when
    /// that code is non-zero.
    /// </summary>
    private void OnGetEnergyInfoAck(params object[] getEnergy)
    {
        byte errCode = (byte)getEnergy[0];

        if (errCode != 0)
        {
            DataShortcut.M_ActiveTaskData.OnDataChanged();
        }
    }
    private void OnGetEnergyAck(params object[] getEnergy)
    {
        int errCode = (int)getEnergy[0];
        
        if (errCode == 0)
        {
            DataShortcut.M_ActiveTaskData.OnDataChanged();
            PromptDlg.getInstance.initSimple( CommonUtil.GetRewardMessage((int)RewardItemParameterType.RewardItemParameterType_Energy, 0, Singleton<GlobalManager>.instance.vipDailyEnergyReward), -250);
            MenuMessage.RequestTaskRedPoint();
        }
    }

    private void OnGetCleanInfoAck(params object[] getClean)
    {
        byte errCode = (byte)getClean[0];

        if (errCode != 0)
        {
            DataShortcut.M_ActiveTaskData.OnDataChanged();
        }
    }

    /// <summary>
    /// The clean ack refreshes data, shows the reward prompt and asks for the red point only when
    /// the returned state equals CleanState.CanGet.
    /// </summary>
    private void OnGetCleanAck(params object[] getClean)
    {
        byte errCode = (byte)getClean[0];

        if (errCode == (byte)CleanState.CanGet)
        {
            DataShortcut.M_ActiveTaskData.OnDataChanged();
            PromptDlg.getInstance.initSimple( CommonUtil.GetRewardMessage(900015, 0, DataShortcut.M_VipRechargeData.GetRechargeInfo().sweep), -250);
            MenuMessage.RequestTaskRedPoint();
        }
    }

    /// <summary>
    /// Refreshes the task list only when task 3013 is in the local task data.
    /// </summary>
    private void OnLMStartViewAck(params object[] getTask)
    {
        int leftTime = DataShortcut.M_LadderData.M_CurSeasonInfo.GetLeftStartTime();
        ActiveTaskData.ActiveTaskCellInfo taskInfo = DataShortcut.M_ActiveTaskData.GetTaskInfoByID(3013);
        if (taskInfo != null)
        {
            DataShortcut.M_ActiveTaskData.OnDataChanged();
        }
    }

    /// <summary>
    /// Moves the slider to the active value divided by maxActiveValue, so 60 against 120 gives 0.5.
    /// It also redraws the daily reward markers.
    /// </summary>
    private void OnActiveValueChange(params object[] objs)
    {
        acn.SetActiveValue( DataShortcut.M_ActiveTaskData.M_ActiveValue);
        acn.SetSliderValue( DataShortcut.M_ActiveTaskData.M_ActiveValue / maxActiveValue);
        RefreshDailyRewardsState();

    }

    /// <summary>
    /// Passes each reward's first item code, count, threshold, marker position (threshold divided
    /// by maxActiveValue) and accepted flag to the view slot with the same index.
    /// </summary>
    private void RefreshDailyRewardsState()
    {
        int count = DataShortcut.M_ActiveTaskData.GetDailyRewardCount();
        for (int i = 0; i < count; i++)
        {
            ActiveTaskData.DailyTaskRewardInfo info = DataShortcut.M_ActiveTaskData.GetDailyRewardInfoByIndex(i);
            acn.SetDailyReward(i, info.m_ItemCode[0], info.m_RewardCount, info.m_ActiveValue, info.m_ActiveValue / maxActiveValue, info.m_IsAccepted);
        }
    }

    /// <summary>
    /// Sends "StateBabyTree" to "StateBaby" when the user has no baby. Every other scene name is
    /// returned unchanged.
    /// </summary>
    private string SceneChangeValidate(string targetScene)
    {
        if (targetScene.Equals("StateBabyTree") && !DataShortcut.M_UserData.MyHasBaby())
        {
            return "StateBaby";
        }else return targetScene;
    }
}
