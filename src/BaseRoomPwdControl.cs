/// <summary>
/// Controls the room password popup. It keeps the room id passed when the view is created. When the
/// view reports a confirm click with the typed password, the id and password are packed into
/// SceneEnterParams and sent with ROOM_GOTO to enter the room state.
/// </summary>
public class BaseRoomPwdControl : BaseViewControl<BaseRoomPwdView>
{
    int m_RoomId; 
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.BASEROOMPWD_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.BASEROOMPWD_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BASEROOMPWD_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.BASEROOMPWD_CONFIRM_CLICK, OnBaseRoomPwdConfirm);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // objs[0] must be a boxed int; any other type throws InvalidCastException.
        m_RoomId = (int)objs[0];
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("BaseRoomPwd View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {

    }
    void OnBaseRoomPwdConfirm(params object[] objs)
    {
        string input = (string)objs[0];
        SceneEnterParams param = new SceneEnterParams();
        param.EnterRoom(m_RoomId, input);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateRoom, param);
    }
}
