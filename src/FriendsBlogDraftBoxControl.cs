/// <summary>
/// Connects the draft-box view to its data through game events. The view announces itself on open,
/// and the control then binds the draft collection and starts the coroutine that reloads drafts
/// from disk. Item, delete, edit and save clicks arrive as events carrying the data index and are
/// turned into calls on the draft-box data.
/// </summary>
public class FriendsBlogDraftBoxControl : BaseViewControl<FriendsBlogDraftBoxView>
{
    FriendsBlogDraftBoxView m_view { get { return acn; } }
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FRIENDSBLOGDRAFTBOX_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGDRAFTBOX_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGDRAFTBOX_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGDRAFTBOX_ITEM_CLICK, OnItemClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGDRAFTBOX_DEL_CLICK, OnDelClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGDRAFTBOX_EDIT_CLICK, OnEditClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGDRAFTBOX_SAVE_CLICK, OnSaveClick);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        if (m_view != null)
        {
            m_view.InitDataView(DataShortcut.M_FriendsBlogDraftBoxData.GetDraftBoxDataCollection());
            // The collection is bound first and filled later: ReadText refills it asynchronously,
            // and AcceptChanges is only called after the load finishes. If the file is missing the
            // callback never runs.
            m_view.StartCoroutine(DataShortcut.M_FriendsBlogDraftBoxData.ReadText(()=> {
                DataShortcut.M_FriendsBlogDraftBoxData.GetDraftBoxDataCollection().AcceptChanges();
            }));
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogDraftBox View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    /// <summary>
    /// Reopening a draft copies its text, song id and photos into the send-dynamic data, then
    /// closes the box and raises the refresh event. The draft is removed last, which also deletes
    /// its photo files and rewrites the file, so the draft is used up once it is opened.
    /// </summary>
    void OnItemClick(params object[] objs)
    {
        int index = (int)objs[0];
        FriendsBlogDraftBoxInfo info = DataShortcut.M_FriendsBlogDraftBoxData.GetInfo(index);

        var dynamicData = DataShortcut.M_FriendsBlogSendDynamicData;
        dynamicData.M_SendDynamicInputContent = info.M_Content;
        dynamicData.SetSongId(info.M_SongId);
        dynamicData.SetSendDynamicData(info.GetPhotos());

        m_view.OnCloseView();

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGDRAFTBOX_REFRESH);

        DataShortcut.M_FriendsBlogDraftBoxData.Remove(index);
    }

    void OnDelClick(params object[] objs)
    {
        int index = (int)objs[0];
        DataShortcut.M_FriendsBlogDraftBoxData.Remove(index);
    }

    /// <summary>
    /// Edit and save only switch every draft's edit flag on or off.
    /// </summary>
    void OnEditClick(params object[] objs)
    {
        DataShortcut.M_FriendsBlogDraftBoxData.SetEditState(true);
    }

    void OnSaveClick(params object[] objs)
    {
        DataShortcut.M_FriendsBlogDraftBoxData.SetEditState(false);
    }
}
