/// <summary>
/// Handles the location picker. It binds the GPS list to the view when that opens, and on confirm
/// raises the refresh event with the chosen place name and closes the picker.
/// </summary>
public class FriendsBlogGPSControl : BaseViewControl<FriendsBlogGPSView>
{
    FriendsBlogGPSView m_view { get { return acn; } }
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FRIENDSBLOGGPS_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGGPS_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGGPS_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_GPS_CONFIRM_CLICK, OnGPSConfirmClick);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        if (m_view != null)
        {
            m_view.InitGPSDataView(DataShortcut.M_FriendsBlogSendDynamicData.GetGPSDataCollection());
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogGps View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    void OnGPSConfirmClick(params object[] objs)
    {
        int index = (int)objs[0];
        // Index 0 stands for the localized default location text; any other index is looked up by
        // GetGPSName.
        string gpsName = index == 0 ? UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_DYNAMIC_GPS_DEFINE_TEXT] : DataShortcut.M_FriendsBlogSendDynamicData.GetGPSName(index);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGGPS_RFRESH_GPS, gpsName);
        m_view.OnCloseView();
    }
}
