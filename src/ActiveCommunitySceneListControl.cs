/// <summary>
/// Controls the community scene list view. On init it binds the view to the shared scene list data
/// and requests a fresh list. Event handlers then refresh the list, switch scenes or close the
/// view, and the row index from a change event selects the cell in that same shared list.
/// </summary>
public class ActiveCommunitySceneListControl:BaseViewControl<ActiveCommunitySceneListView>
{
    ActiveCommunitySceneListView thisView { get { return acn; } }
    public ActiveCommunitySceneListControl()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ACTIVECOMMUNITYSCENELIST_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ACTIVECOMMUNITYSCENELIST_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ACTIVECOMMUNITYSCENELIST_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.ACTIVECOMMUNITYSCENELIST_SCENELISTSHOW, onSceneListShow);
        AddSingleViewEvent(GameEvent.ACTIVECOMMUNITYSCENELIST_SCENECHANGE, onSceneChange);
        // The shared popup-close event also closes this view.
        AddSingleViewEvent(GameEvent.DIALOG_POPUP_ClOSE, this.CloseView);
    }

    public void onSendSceneList(params object[] objs)
    {
        InterActiveCommunityMsg.onNewSceneList(NEW_SCENE_ENUM.INTER_ACTIVE_COMMUNITY);
    }

    public void onSceneListShow(params object[] objs)
    {
        DataShortcut.M_ActiveCommunitySceneListData.getSceneList().AcceptChanges();
    }

    /// <summary>
    /// objs[0] must be the row index as a boxed int. Choosing the scene the player is already in
    /// only shows a notice instead of sending a change request.
    /// </summary>
    public void onSceneChange(params object[] objs)
    {
        int index = (int)objs[0];
        CommunitySceneInfoCell info = DataShortcut.M_ActiveCommunitySceneListData.getSceneList().GetDataValueAt(index);
        int curSceneId = DataShortcut.M_InterActiveCommunityData.M_SceneId;
        int toSceneId = info.M_id;
        if (toSceneId == curSceneId)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.COMMUNITY_SCENE_INSCENE], -250.0f);
        }
        else
        {
            InterActiveCommunityMsg.onChangeSceneReq(NEW_SCENE_ENUM.INTER_ACTIVE_COMMUNITY, toSceneId);
        }
    }

    protected override void OnCreateView(params object[] objs)
    { }

    protected override void OnInitView(params object[] objs)
    {
        // Without a view nothing is bound or requested and an error is logged.
        if (thisView != null)
        {
            thisView.attacheDataColletion(DataShortcut.M_ActiveCommunitySceneListData);
            onSendSceneList();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ActiveCommunitySceneList View Missing!");
        }
    }

    private void CloseView(params object[] objs)
    {
        thisView.CloseView();
    }

    protected override void OnUpdate()
    { }

    public override void Reset()
    { }
}
