/// <summary>
/// Fills and drives the list of players in the current community scene. On open, every non-empty
/// character in the community data is added to the shared list data, which is then sorted and
/// committed; InitData adds without clearing, and Reset empties the collection. Clicking a row
/// requests that player's position only when the local player has no action, or is the origin of a
/// TogetherRide and the row isn't the second rider; otherwise the not-track prompt shows. A
/// find-path click closes the list.
/// </summary>
public class InterActivePlayerListControl : BaseViewControl<InterActivePlayerListView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.INTERACTIVEPLAYERLIST_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.INTERACTIVEPLAYERLIST_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.INTERACTIVEPLAYERLIST_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.INTERACTIVEPLAYERLIST_ON_TRACKBTN_CLICK, OnTrackBtnOnClick);
        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_FINDPATH_CLICK, OnFindPathClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            InitData();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("InterActivePlayerList View Missing!");
        }
    }

    private void InitData()
    {
        acn.SetDataCollection(DataShortcut.M_InterActivePlayerListData.GetPlayerInfoDataCollection());

        System.Collections.Generic.Dictionary<uint, PlayerCharacterInfo> tempDic = DataShortcut.M_InterActiveCommunityData.M_CharacterDic;

        foreach (var value in tempDic)
        {
            if (!value.Value.IsEmpty())
            {
                DataShortcut.M_InterActivePlayerListData.AddPlayerData(value.Key, value.Value.GetUserDetail());
            }
        }

        DataShortcut.M_InterActivePlayerListData.AcceptChanges();
    }

    private void OnTrackBtnOnClick(params object[] arg)
    {
        int dataIndex = (int)arg[0];
        InterActiveCommunityData interActiveData = DataShortcut.M_InterActiveCommunityData;
        PlayerInfo playerInfo = DataShortcut.M_InterActivePlayerListData.GetPlayerInfoDataCollection().GetDataValueAt(dataIndex);

        PlayerActionsInfo actionInfo = interActiveData.GetMyMotion();

        if(actionInfo.M_ActionType == InteractAction.None || (actionInfo.M_ActionType == InteractAction.TogetherRide && actionInfo.M_IsOrigin && playerInfo.M_Uid != actionInfo.M_SecondPlayerId))
        {
            InterActiveCommunityMsg.OnPlayerPosReq(interActiveData.M_ServerId, interActiveData.M_SceneId, playerInfo.M_Uid);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_TRACK, -250);
        }
    }

    private void OnFindPathClick(params object[] objs)
    {
        acn.Close();
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        DataShortcut.M_InterActivePlayerListData.ClearDataCollection();
    }
}
