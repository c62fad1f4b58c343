/*
 * Drives the activity window. On open it binds the activity collection, requests the list from the
 * server and reloads the viewed-activity flags from a local file. The list reply sorts the
 * activities and opens the first one. Clicking an activity records its ID and index, marks it
 * viewed and shows its tasks. Selecting a task asks for diamond confirmation when it has a cost,
 * then sends the claim for the current activity. The claim reply either re-requests the list or
 * refreshes the tasks, then queues each reward for display and for the bag. Reset saves the viewed
 * flags back to the same file.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.IO;
using Random = UnityEngine.Random;

public class ActivityControl : BaseViewControl<ActivityView>
{
    //当前所选活动的活动ID
    private int m_ActivityID;
    //当前选择活动在活动列表里的所在层
    private int m_ActivityIndex;
    //跳转到该参与玩法所属的活动的taskID
    private int m_TaskID;

    public ActivityControl() { }

    protected override void OnInit()
    {
        ReadActivityFile();
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.ACTIVITY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ACTIVITY_VIEW_CLOSE);
        AddCreateViewEvent(GameEvent.ACTIVITY_VIEW_CREATE);

        AddSingleViewEvent(GameEvent.ACTIVITY_GET_LIST_ACK, OnGetListAck);
        AddSingleViewEvent(GameEvent.ACTIVITY_GET_REWARD_ACK, OnGetRewardAck);
        AddSingleViewEvent(GameEvent.ACTIVITY_INFO_ITEM_CLICK, OnInfoItemClick);
        AddSingleViewEvent(GameEvent.ACTIVITY_TASK_ITEM_SELECT, OnTaskItemSelect);
        AddSingleViewEvent(GameEvent.ACTIVITY_SHOW_TIPS, OnShowTips);
        AddSingleViewEvent(GameEvent.ACTIVITY_JUMP_URL, OnUrlBtnClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
        base.OnCreateView(objs);
        // The first create argument must be a boxed int. OnGetListAck later passes it to InfoSort,
        // which ranks the activity with that ID above all others.
        m_TaskID = (int)objs[0];
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.SetDataColletion(DataShortcut.M_ActivityData.GetActivityInfoData());
            // Marks the coming list request as belonging to this window; OnGetListAck ignores list
            // replies while another state is set.
            DataShortcut.M_NewActivityData.SetMSGState(NewActivityData.MSG_STATE.Activity);
            ActivityMessage.OnActivityGetListReq();

            // Reloads the viewed flags each time the view opens, so flags written by Reset are
            // picked up again.
            ReadActivityFile();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Activity View Missing!");
        }
    }

    protected override void OnUpdate() { }

    public override void Reset()
    {
        m_TaskID = 0;

        // Persists the viewed activity IDs as text produced by FileNewFlags; ReadActivityFile
        // hands that same text back to InitNewFlags.
        File.WriteAllText(VersionConfig.GetActivityFileName(), DataShortcut.M_ActivityData.FileNewFlags());
    }

    private void OnGetListAck(params object[] objs)
    {
        if (DataShortcut.M_NewActivityData.GetMSGState() == NewActivityData.MSG_STATE.Activity)
        {
            // Sorting comes before AcceptChanges and the click on index 0, so the activity opened
            // first is the top-ranked one.
            DataShortcut.M_ActivityData.InfoSort(m_TaskID);
            DataShortcut.M_ActivityData.InfoChangeAccept();
            OnInfoItemClick(0);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_REFRESH_NEW_FLAG);
        }
    }

    private void OnGetRewardAck(params object[] objs)
    {
        int actID = (int)objs[0];
        int taskID = (int)objs[1];

        // Activities that have a predecessor entry in ActivityInfoTable re-request the whole list
        // from the server. Others only accept the local changes made by UpdateRewardData and
        // refresh the task view.
        if (Singleton<ActivityInfoTable>.instance.ContainsActId(actID))
        {
            ActivityMessage.OnActivityGetListReq();
        }
        else
        {
            DataShortcut.M_ActivityData.InfoChangeAccept();
            acn.RefreshTaskView();
        }

        ActivityTaskInformation taskInfo = DataShortcut.M_ActivityData.GetActTaskData(taskID);
        // Walks each reward slot built by InsertRewardID. The count text decides whether the
        // reward is permanent, timed by days or counted by uses.
        for (int i = 0; i < taskInfo.GetRewardCount(); i++)
        {
            int itemCode = 0;
            string strCount = string.Empty;
            byte quaily = 0;
            int starFashion = 0;
            taskInfo.GetRewardInfo(i, out itemCode, out strCount, out quaily, out starFashion);

            // strCount takes one of the forms AddReward builds: the permanent text, a number
            // followed by the per-day suffix, or a use count (the count prefix and a number, empty
            // for one). A value of -1 means not applicable, for both count and dayCount.
            int count = -1;
            int dayCount = -1;
            if (strCount == UserMgr.getInstance.languageReader[LanguageKey.ACTIVITY_TASK_INFO_REWRD_TIP2])
            {
                count = -1;
                dayCount = -1;
            }
            else if (strCount.EndsWith(UserMgr.getInstance.languageReader[LanguageKey.ACTIVITY_TASK_INFO_REWRD_TIP1]))
            {
                count = -1;
                // Takes the digits before the per-day suffix: with a suffix S, the text "7S" gives
                // a dayCount of 7.
                dayCount = int.Parse(strCount.Substring(0, strCount.IndexOf(UserMgr.getInstance.languageReader[LanguageKey.ACTIVITY_TASK_INFO_REWRD_TIP1])));
            }
            else
            {
                // ParseItemTimes returns the number after the count prefix, or 1 when there is
                // none.
                count = taskInfo.ParseItemTimes(strCount);
                dayCount = -1;
            }
            ResolveItemInfo resolveInfo = null;
            // Only permanent rewards are checked for a resolve entry. A non-zero resolve itemCode
            // means the reward is shown as that item with its times, and nothing is added to the
            // bag.
            if (count == -1 && dayCount == -1)
            {
                resolveInfo = DataShortcut.M_BagData.GetResolveInfoByItemCode(itemCode);
            }

            if (resolveInfo != null && resolveInfo.itemCode != 0)
            {
                DataShortcut.M_RewardItemData.AddRewardItem(itemCode, -1, -1, resolveInfo.itemCode, resolveInfo.times);
            }
            else
            {
                DataShortcut.M_RewardItemData.AddRewardItem(itemCode, count, dayCount, 0, 0);
                DataShortcut.M_BagData.AddItemToBag(itemCode, count, 0, strCount, 0, 0, 0);
            }
        }

        // Shows every reward queued in the loop at once.
        SingletonBehaviour<GameMainControl>.instance.GetRewardItemSystem().ShowRewardItems(null, false);
    }

    private void OnInfoItemClick(params object[] objs)
    {
        // objs[0] is the list index, not the activity ID; the ID is read from the entry at that
        // index.
        m_ActivityIndex = (int)objs[0];
        ActivityData mActivityData = DataShortcut.M_ActivityData;
        ActivityInformation revTaskInfo = mActivityData.GetActInfoByIndex(m_ActivityIndex);
        if (revTaskInfo != null)
        {
            ActivityInfoData infoData = mActivityData.GetActivityInfoData();
            infoData.selectIndex = m_ActivityIndex;
            m_ActivityID = revTaskInfo.ID;
            // Records the activity as viewed. This clears its new icon and lowers the unviewed
            // count only once per ID.
            mActivityData.AddNewFlags(revTaskInfo.ID);
            mActivityData.InfoChangeAccept();
            acn.ShowTask(revTaskInfo.title, revTaskInfo.timeWord, mActivityData.GetTaskIDs(m_ActivityID), revTaskInfo.description, revTaskInfo.url);
        }

        // Fires even when the index holds no activity, so new-flag indicators are refreshed either
        // way.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_REFRESH_NEW_FLAG);
    }

    //读入保存领取状态的文件并传人数据层
    private void ReadActivityFile()
    {
        string path = VersionConfig.GetActivityFileName();
        if (File.Exists(path))
        {
            DataShortcut.M_ActivityData.InitNewFlags(File.ReadAllText(path));
        }
        else
        {
            // A missing file is still passed on to InitNewFlags, because AddActivityData and
            // HasNewFlags read the list it builds.
            DataShortcut.M_ActivityData.InitNewFlags(string.Empty);
        }
    }

    private void OnTaskItemSelect(params object[] objs)
    {
        int taskID = (int)objs[0];
        // CostDiamond returns -1 when the task has no diamond cost; any other value is put into
        // the confirmation text.
        int diamondCost = Singleton<ActivityTaskTable>.instance[taskID].CostDiamond();
        if (diamondCost != -1)
        {
            // On confirm, the dialog calls GetRewardReq with the task ID given here as text.
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, string.Format(UserMgr.getInstance.languageReader[LanguageKey.ACTIVITY_DIALOG_COST_DIAMOND], diamondCost),
                        GetRewardReq, null, false, taskID.ToString(), string.Empty, string.Empty, null, null, false);
        }
        else
        {
            GetRewardReq(taskID.ToString());
        }
    }

    private void GetRewardReq(string taskId)
    {
        // Parses the task ID back from the dialog's string argument.
        int taskID = int.Parse(taskId);
        // Uses m_ActivityID from the last OnInfoItemClick, so the task must belong to the activity
        // currently shown.
        ActivityMessage.OnActivityGetRewardReq(m_ActivityID, taskID);
    }

    private void OnShowTips(params object[] objs)
    {
        int taskID = (int)objs[0];
        // tag is the reward slot index within the task.
        int tag = (int)objs[1];
        ActivityTaskInformation activityTaskInfo = DataShortcut.M_ActivityData.GetActTaskData(taskID);
        // HasRewardItem checks the slot index before GetRewardItemCode reads it.
        if (activityTaskInfo.HasRewardItem(tag))
        {
            int itemCode = activityTaskInfo.GetRewardItemCode(tag);
            ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
            // Items with bigType 0 are previewed on the player's own role through
            // ActivityRoleShowControl. All others, and unknown item codes, get a plain item tip.
            if (itemInfo != null && itemInfo.bigType == 0)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITYROLESHOW_VIEW_CREATE, itemCode);
                acn.ShowRole();
            }
            else
            {
                SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice", 0f);
            }
        }
    }

    private void OnUrlBtnClick(params object[] objs)
    {
        string url = (string)objs[0];
        // Empty or null URLs are ignored.
        if (!string.IsNullOrEmpty(url))
        {
            Singleton<JumpToCommentClientFile>.instance.JumpNow(url);
        }
    }
}
