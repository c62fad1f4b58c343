/// <summary>
/// Links the gaming info panel to its data through GameEvent registrations for creating, opening,
/// closing and refreshing the view. When the view is initialised, it binds the shared gaming info
/// collection and then sends a game flow request with the room's server id, room id and own uid;
/// with no view, it only logs an error. The refresh event pushes the accumulated total change
/// score, and Reset clears the data before committing the changes.
/// </summary>
public class MahjongRoomGamingInfoControl : BaseViewControl<MahjongRoomGamingInfoView>
{
    public MahjongRoomGamingInfoControl()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        this.AddCreateViewEvent(GameEvent.MAHJONGROOMGAMINGINFO_VIEW_CREATE);
        this.AddOpenViewEvent(GameEvent.MAHJONGROOMGAMINGINFO_VIEW_OPEN);
        this.AddCloseViewEvent(GameEvent.MAHJONGROOMGAMINGINFO_VIEW_CLOSE);
        this.AddSingleViewEvent(GameEvent.MAHJONGROOMGAMINGINFO_REFRESH_VIEW, RefreshView);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (this.acn != null)
        {
            MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
            MahjongRoomGamingInfoData data = DataShortcut.M_MahjongRoomGamingInfoData;
            this.acn.InitDataView(data.GetDataCollection());

            // 发送消息
            MahjongRoomMsg.OnGameFlowReq(roomData.M_ServerId, roomData.M_RoomId, roomData.M_MyUid);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("MahjongRoomGamingInfo View Missing!");
        }
    }

    private void RefreshView(params object[] objs)
    {
        this.acn.RefreshTotalScore(DataShortcut.M_MahjongRoomGamingInfoData.M_TotalChangeScore);
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        DataShortcut.M_MahjongRoomGamingInfoData.Reset();
        DataShortcut.M_MahjongRoomGamingInfoData.AcceptChanges();
    }
}
