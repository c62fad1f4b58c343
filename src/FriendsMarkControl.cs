/*
 * Controls the badge panel. Opening it binds the view to the shared badge collection and requests
 * the badge list, and the list reply rebuilds that collection. Detail requests find a badge chain
 * by the view's list index and a step within it by the detail index. A use request sends the
 * chosen step's record id. The reply updates use flags in the badge data and in the player's
 * profile, then refreshes the list and the detail and fires a use-shown event.
 */
using UnityEngine;

public class FriendsMarkControl : BaseViewControl<FriendsMarkView>
{
    public FriendsMarkControl()
    { 
    }

    #region BaseViewControl functions

	protected override void OnInit()
	{
	}
    
	protected override void AddEvent()
	{
		AddCreateViewEvent(GameEvent.FRIENDSMARK_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.FRIENDSMARK_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.FRIENDSMARK_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.FRIENDSMARK_MARKLIST_ACK, onShowItemsViewEvent);
        AddSingleViewEvent(GameEvent.FRIENDSMARK_ONEMARKDETAIL, oneMarkDetailEvent);
        AddSingleViewEvent(GameEvent.FRIENDSMARK_ONEMARKDETAIL_REFRESH, oneMarkDetailRefreshEvent);
        AddSingleViewEvent(GameEvent.FRIENDSMARK_ONEMARKUSE, oneMarkUseEvent);

        AddSingleViewEvent(GameEvent.FRIENDSMARK_ONEMARK_ACK, oneMarkUseAckEvent);
    }

    public void oneMarkUseEvent(params object[] objs)
    {
        // M_oneMarkIndex picks the chain in the displayed list and M_oneMarkDetailIndex picks the
        // step inside it. Both values are held by the view.
        int in_index = acn.M_oneMarkIndex;
        FriendsMarkData dataModel = DataShortcut.M_FriendsMarkData;
        FriendsMarkItemInfo oneItem = dataModel.getMarkByUIIndex(in_index);
        if (oneItem == null)
        {
            Debug.LogError("oneMarkDetailRefreshEvent dataIndex=" + in_index);
            return;
        }

        int dataIndex = acn.M_oneMarkDetailIndex;
        oneItem = oneItem.getMarkByIndex(dataIndex);

        // The record id filled in by setMarkInfo is sent, not the config mark id.
        FriendsBlogMsg.onMarkUseReq(oneItem.id, null);
    }

    public void oneMarkUseAckEvent(params object[] objs)
    {
        int addMarkId = (int)objs[0];
        int subMarkId = (int)objs[1];

        FriendsMarkData dataModel = DataShortcut.M_FriendsMarkData;

        // Ids of 0 or less are skipped, so one reply can set a badge in use, clear one, or do
        // both.
        if (addMarkId > 0)
        {
            dataModel.updateMarkUse(addMarkId, 1);
        }

        if (subMarkId > 0)
        {
            dataModel.updateMarkUse(subMarkId, 0);
        }

        //刷新自身徽章使用数据
        BlogUser myInfo = DataShortcut.M_FriendsBlogUserData.GetMyInfomation();
        // The profile update gets both ids unfiltered, including values of 0 or less.
        myInfo.updateMarkUseData(addMarkId, subMarkId);

        //刷新列表数据
        dataModel.refeshUIShowList();
        //刷新自己显示
        oneMarkDetailRefreshEvent();

        // Fired after the list and detail are refreshed, so listeners see the new state.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.FRIENDSMARK_ONEMARKUSESHOW);
    }

    public void onShowItemsViewEvent(params object[] objs)
    {
        FriendsMarkData dataModel = DataShortcut.M_FriendsMarkData;
        // Rebuilds the same collection instance attached in OnInitView, so the view sees the new
        // cells without reattaching.
        dataModel.initUIListCollection();
    }

    public void oneMarkDetailEvent(params object[] objs)
    {
        int dataIndex = acn.M_oneMarkIndex;
        FriendsMarkData dataModel = DataShortcut.M_FriendsMarkData;
        FriendsMarkItemInfo oneItem = dataModel.getMarkByUIIndex(dataIndex);
        if (oneItem == null)
        {
            Debug.LogError("oneMarkDetailEvent dataIndex=" + dataIndex);
            return;
        }
        // Opening a detail starts at the chain's first step and gives the view the chain's step
        // count.
        acn.M_oneMarkCnt = oneItem.getMarkSize();
        acn.M_oneMarkDetailIndex = 0;

        // The mark config and the item info are both indexed by the same mark id.
        FriendsMarkCfgInfo cfgData = Singleton<FriendsMarkModel>.instance[oneItem.nMarkId];
        ItemInformationManager.ItemInformation itemData =
            Singleton<ItemInformationManager>.instance[oneItem.nMarkId];
        acn.refreshOneMarkDetail(oneItem.nMarkId, itemData.itemName,
            cfgData.tips, oneItem.isUse, oneItem.nGetTime, oneItem.nEndTime);
    }
    public void oneMarkDetailRefreshEvent(params object[] objs)
    {
        int in_index = acn.M_oneMarkIndex;
        FriendsMarkData dataModel = DataShortcut.M_FriendsMarkData;
        FriendsMarkItemInfo oneItem = dataModel.getMarkByUIIndex(in_index);
        if (oneItem == null)
        {
            Debug.LogError("oneMarkDetailRefreshEvent dataIndex=" + in_index);
            return;
        }

        int dataIndex = acn.M_oneMarkDetailIndex;
        // Unlike oneMarkDetailEvent, this keeps the view's current step index and shows that step.
        oneItem = oneItem.getMarkByIndex(dataIndex);

        FriendsMarkCfgInfo cfgData = Singleton<FriendsMarkModel>.instance[oneItem.nMarkId];
        ItemInformationManager.ItemInformation itemData =
            Singleton<ItemInformationManager>.instance[oneItem.nMarkId];
        acn.refreshOneMarkDetail(oneItem.nMarkId, itemData.itemName,
            cfgData.tips, oneItem.isUse, oneItem.nGetTime, oneItem.nEndTime);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object [] objs)
	{
        if (acn != null)
        {
            FriendsMarkData dataModel = DataShortcut.M_FriendsMarkData;
            // Attached before the list request, so the reply's rebuild fills a collection the view
            // already holds.
            acn.attachDataCollection(dataModel.getUIDataCollection());

            FriendsBlogMsg.onMarkListReq(null);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsMark View Missing!");
        }
	}

    protected override void OnUpdate()
    {
		
	}

	public override void Reset()
	{

	}

	#endregion
}
