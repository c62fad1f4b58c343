/*
 * Drives the super group info dialog. On SUPERGROUPINFO_CREATE it loads one of two prefabs from
 * the SuperGroup folder, GroupInfo for the master and GroupInfo1 otherwise, and instantiates it.
 * Once the view exists, it fills the member list, and for the master it also clears the cached
 * applications and requests a fresh apply list. Button presses in the view arrive here as events:
 * remove, transfer and leave first show a confirm dialog, and the confirmed callbacks send the
 * SuperGroupMessage requests. Ack events close the view or refresh its red dot.
 */
using UnityEngine;

public class SuperGroupInfoControl : BaseViewControl<SuperGroupInfoView>
{
    private const string ResourceFolder = "Data/DialogPrefabs/SuperGroup";
    private const string ResoucreName1 = "GroupInfo";
    private const string ResoucreName2 = "GroupInfo1";

    protected override void OnInit()
    {
        
    }
	
	protected override void AddEvent()
	{
		AddOpenViewEvent(GameEvent.SUPERGROUPINFO_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.SUPERGROUPINFO_VIEW_CLOSE);

        // OnCreateInfo is the one handler here meant to run before a view exists, so it checks acn
        // for null; the handlers below use acn directly.
        AddCustomerEvent(GameEvent.SUPERGROUPINFO_CREATE, OnCreateInfo);

        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_EXIST_CLICK, OnExistClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_REMOVE_CLICK, OnRemoveClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_TRANSFER_CLICK, OnTransferClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_MOVE_CLICK, OnMoveClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_EXIST_ACK, OnExistAck);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_CHANGE_TITLE_CLICK, OnChangeTitleClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_TRANSFER_ACK, OnTransferAck);
        AddSingleViewEvent(GameEvent.SUPERGROUPAPPLY_REFRESH_LIST, OnRefreshApplyList);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_APPLY_LIST_CLICK, OnApplyListClick);
	}

	protected override void OnInitView(params object[] objs)
	{
        // acn is the view instance this controller drives.
        if (acn != null)
        {
            SuperGroupData data = DataShortcut.M_SuperGroupData;
            acn.InitDataView(data.GetGroupData());

            if (data.IsMaster())
            {
                // For the master, the cached applications are cleared before the new apply list
                // request is sent.
                data.GroupApplyClear();
                SuperGroupMessage.OnSuperGroupApplyListReq();
            }
        }
        else
        {
            LogManager.instance.DebugLogError("SuperGroupInfo View Missing!");
        }
	}
	
	protected override void OnUpdate()
	{
        
	}

    public override void Reset()
    {
        if (acn != null)
        {
            // Uses the same IsMaster choice as OnCreateInfo, so the unloaded name matches the
            // loaded prefab as long as the master state has not changed since.
            AssetManager<GameObject>.instance.Unload(DataShortcut.M_SuperGroupData.IsMaster() ? ResoucreName1 : ResoucreName2, OnLoadFinish);
        }
    }

    private void OnCreateInfo(params object[] objs)
    {
        // Loading is skipped while a view already exists, so repeated create events do not stack
        // copies of the dialog.
        if (acn == null)
        {
            SuperGroupData data = DataShortcut.M_SuperGroupData;
            LoadAsset(data.IsMaster() ? ResoucreName1 : ResoucreName2);
        }
    }

    private void LoadAsset(string resoucreName)
    {
        // The folder is set on the shared AssetManager instance right before each load, since
        // LoadAsset takes only the asset name.
        AssetManager<GameObject>.instance.folder = ResourceFolder;
        AssetManager<GameObject>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, resoucreName, OnLoadFinish);
    }

    private void OnLoadFinish(GameObject asset, params object[] objs)
    {
        // The new instance's Awake raises SUPERGROUPINFO_VIEW_OPEN and passes itself as the
        // argument.
        Object.Instantiate(asset);
    }

    private void OnExistClick(params object[] objs)
    {
        string hint = string.Format(UserMgr.getInstance.languageReader["SUPER_GROUP_INFO_LEAVE"], DataShortcut.M_SuperGroupData.GetMyGroupName());
        // OnExistClick here resolves to the parameterless overload, which sends the request once
        // the dialog is confirmed.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, hint, OnExistClick);
    }

    private void OnRemoveClick(params object[] objs)
    {
        // objs[0] is the view's selected row index. It is stored on the notice system as text and
        // parsed back in OnCallRemoveClick.
        int userIndex = (int)objs[0];
        string hint = string.Format(UserMgr.getInstance.languageReader["SUPER_GROUP_INFO_REMOVE"], DataShortcut.M_SuperGroupData.GetMyUserName(userIndex));
        NoticeSystem sys = SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem();
        sys.PopUpNoticeDlg(string.Empty, hint, OnCallRemoveClick);
        sys.SetParam(objs[0].ToString());
    }

    private void OnTransferClick(params object[] objs)
    {
        int userIndex = (int)objs[0];
        string hint = string.Format(UserMgr.getInstance.languageReader["SUPER_GROUP_INFO_TRANSFER"], DataShortcut.M_SuperGroupData.GetMyUserName(userIndex));
        NoticeSystem sys = SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem();
        sys.PopUpNoticeDlg(string.Empty, hint, OnCallTransferClick);
        sys.SetParam(objs[0].ToString());
    }

    private void OnCallRemoveClick(string what)
    {
        // The row index is mapped through GetMyUserIndex, so the request carries the data's user
        // index rather than the list position.
        SuperGroupMessage.OnSuperGroupRemoveReq(DataShortcut.M_SuperGroupData.GetMyUserIndex(int.Parse(what)));
    }

    private void OnCallTransferClick(string what)
    {
        SuperGroupMessage.OnSuperGroupTransferReq(DataShortcut.M_SuperGroupData.GetMyUserIndex(int.Parse(what)));
    }

    private void OnExistClick()
    {
        SuperGroupMessage.OnSuperGroupExistReq();
    }

    private void OnMoveClick(params object[] objs)
    {
        // objs[0] holds the direction and objs[1] the row index.
        MoveType moveType = (MoveType)(int)objs[0];
        int userIndex = (int)objs[1];
        byte oldSlot = DataShortcut.M_SuperGroupData.GetMyUserSlot(userIndex);

        // Slots are bytes; for example, an oldSlot of 3 becomes 2 for Up and 4 for Down, and any
        // other MoveType leaves it unchanged. Both the old and new slot are sent.
        byte newSlot = oldSlot;
        switch (moveType)
        {
            case MoveType.Up:
                newSlot--;
                break;
            case MoveType.Down:
                newSlot++;
                break;
        }
        SuperGroupMessage.OnSuperGroupMoveReq(oldSlot, newSlot);
    }

    private void OnExistAck(params object[] objs)
    {
        // Shows the confirmation prompt, destroys the view, then raises SUPERGROUP_INIT_ACK for
        // other listeners.
        PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_EXIST_OK, -250f);
        acn.OnGroupInfoClose();
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERGROUP_INIT_ACK);
    }

    private void OnChangeTitleClick(params object[] objs)
    {
        int index = (int)objs[0];
        // The title is an empty string when the view's input was left at its default text.
        string str = (string)objs[1];
        SuperGroupMessage.OnSuperGroupChangeTitleReq(DataShortcut.M_SuperGroupData.GetMyUserIndex(index), str);
    }

    private void OnTransferAck(params object[] objs)
    {
        acn.OnGroupInfoClose();
    }

    private void OnRefreshApplyList(params object[] objs)
    {
        // ShowApplyDot decides from the stored apply data whether the dot is shown.
        acn.RefreshRedDot(DataShortcut.M_SuperGroupData.ShowApplyDot());
    }

    private void OnApplyListClick(params object[] objs)
    {
        // Marks the applications as seen with state 1 and hides the dot before showing the apply
        // panel.
        DataShortcut.M_SuperGroupData.SetApplyDotState(1);
        acn.RefreshRedDot(false);
        acn.ShowApplyActive();
    }
}
