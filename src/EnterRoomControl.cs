/// <summary>
/// Controls the number-pad dialog for joining a room by ID or by password. Create-view events
/// supply the mode and target state. The view reports each key as an event carrying its current
/// text; this controller computes the new text and pushes it back through SetRoomValue. On submit,
/// it builds SceneEnterParams and raises ROOM_GOTO.
/// </summary>
public class EnterRoomControl : BaseViewControl<EnterRoomView>
{
    private EnterRoomType roomType;
	private State state;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ENTERROOM_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ENTERROOM_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ENTERROOM_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.ENTERROOM_BY_NUMBER_REQ, OnEnterRoomReq);

        AddSingleViewEvent(GameEvent.ENTERROOM_FORMAT_ROOM_NUMBER, FormatRoomNumber);
        AddSingleViewEvent(GameEvent.ENTERROOM_DELETE_ROOM_NUMBER, OnDeleteRoomNumber);
        AddSingleViewEvent(GameEvent.ENTERROOM_CLEAR_ROOM_NUMBER, OnClearRoomNumer);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // objs[0] and objs[1] are boxed ints converted to the mode and target state.
        roomType = (EnterRoomType)(int)objs[0];
		state = (State)(int)objs[1];
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.ShowView(roomType);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("EnterRoom View Missing!");
        }
    }

    private void OnEnterRoomReq(params object[] objs)
    {
        var roomValue = (string)objs[0];

        // In ID mode, the typed text is parsed as the room ID and the password is sent empty.
        // Otherwise the text is the password for the stored room ID.
        if (roomType == EnterRoomType.RoomId)
        {
            DataShortcut.M_ChaseRoomData.M_RoomID = int.Parse(roomValue);
            roomValue = string.Empty;
        }

        SceneEnterParams entrance = new SceneEnterParams();
        entrance.EnterRoom(DataShortcut.M_ChaseRoomData.M_RoomID , roomValue);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, state, entrance);
    }

    private void FormatRoomNumber(params object[] objs)
    {
        var selectedNum = (int)objs[0];
        var roomValue = (string)objs[1];

        // A digit is appended only below six characters: "12345" plus 7 gives "123457", and
        // "123456" stays as it is.
        roomValue = roomValue.Length >= 6 ? roomValue : roomValue + selectedNum;
        acn.SetRoomValue(roomValue);
    }

    private void OnDeleteRoomNumber(params object[] objs)
    {
        var roomValue = (string)objs[0];

        // Removes the last character: "123" becomes "12". Text of length 0 or 1 becomes empty,
        // which keeps Substring from getting a negative length.
        roomValue = roomValue.Length < 2 ? string.Empty : roomValue.Substring(0, roomValue.Length - 1);
        acn.SetRoomValue(roomValue);
    }

    private void OnClearRoomNumer(params object[] objs)
    {
        acn.SetRoomValue(string.Empty);
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
