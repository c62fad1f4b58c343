/// <summary>
/// Binds the music-share view to the music play list when the view opens. It registers the create,
/// open and close events and hands the view the list collection. If that list is empty it asks for
/// player data; otherwise it calls AcceptChange on the filled list. A missing view only logs an
/// error.
/// </summary>
public class FriendsBlogMusicShareControl : BaseViewControl<FriendsBlogMusicShareView> {
    protected override void OnInit() {
    }
    protected override void AddEvent() {
        AddCreateViewEvent(GameEvent.FRIENDSBLOGMUSICSHARE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGMUSICSHARE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGMUSICSHARE_VIEW_CLOSE);
    }

    protected override void OnCreateView(params object[] objs) {
    }

    protected override void OnInitView(params object[] objs) {
        if (this.acn != null) {
            this.acn.InitDataView(DataShortcut.M_MusicPlayData.GetListDataCollection());
            if (DataShortcut.M_MusicPlayData.GetListDataCollection().count == 0) {
                DataShortcut.M_MusicPlayData.GetPlayerData();
            } else {
                DataShortcut.M_MusicPlayData.AcceptChange();
            }
        } else {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogMusicShare View Missing!");
        }
    }

    protected override void OnUpdate() { }

    public override void Reset() { }
}
