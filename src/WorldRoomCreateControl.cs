/*
 * Controls the room-creation view through game events. When the view initializes, the controller
 * hands it the cell collection from the shared WorldRoomCreateData. Digit and delete events edit
 * the password stored in that data, then push the new text to the view. The clear event clears
 * only the stored password and does not touch the view's label.
 */
using UnityEngine;

/// <summary>
/// 创建房间界面
/// </summary>
public class WorldRoomCreateControl : BaseViewControl<WorldRoomCreateView> {
	WorldRoomCreateView viewComponent { get { return acn; } }
	
	#region constructor
	public WorldRoomCreateControl() {
		
	}
	#endregion
	
	#region implement abstract function in baseclass
	protected override void OnInit() {
	}
	
    protected override void AddEvent() {
		// WorldRoomCreateView raises the open event from Awake and the close event from OnDestroy.
		AddCreateViewEvent(GameEvent.WORLDROOMCREATE_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.WORLDROOMCREATE_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.WORLDROOMCREATE_VIEW_CLOSE);
        
        AddSingleViewEvent(GameEvent.WORLDROOMCREATE_FORMAT_PWD_NUMBER, FormatPWDNumber);
        AddSingleViewEvent(GameEvent.WORLDROOMCREATE_DELETE_PWD_NUMBER, OnDeletePWDNumber);

        AddCustomerEvent(GameEvent.WORLDROOMCREATE_CLEAR_PWD, OnClearPassword);
    }

	protected override void OnCreateView(params object[] objs) {
	}
	
    protected override void OnInitView(params object[] objs)
    {
        if (viewComponent != null)
        {
            WorldRoomCreateData data = DataShortcut.M_WorldRoomCreateData;
            viewComponent.OnRefreshDataView(data.GetCellData());
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("WorldRoomCreate View Missing!");
        }
    }

    private void FormatPWDNumber(params object[] objs)
    {
        WorldRoomCreateData data = DataShortcut.M_WorldRoomCreateData;

        string temp = data.M_Pwd;
        string str = (string) objs[0];

        // Adds the digit only while the password has fewer than 6 characters. Example: "12345"
        // plus "6" gives "123456", and a further digit leaves it at "123456". objs[0] must be a
        // string.
        temp = (temp.Length >= 6) ? temp : temp + str;
        data.SetPassword(temp);
        viewComponent.SetPasswordToUI(temp);
    }

    private void OnDeletePWDNumber(params object[] objs)
    {
        WorldRoomCreateData data = DataShortcut.M_WorldRoomCreateData;

        string temp = data.M_Pwd;
        // Drops the last character, and leaves an empty string when 0 or 1 characters remain.
        // Example: "123" becomes "12", and "1" becomes "".
        temp = (temp.Length >= 2) ? temp.Substring(0, temp.Length - 1) : string.Empty;
        data.SetPassword(temp);
        viewComponent.SetPasswordToUI(temp);
    }

    private void OnClearPassword(params object[] objs)
    {
        WorldRoomCreateData data = DataShortcut.M_WorldRoomCreateData;
        data.ClearPassword();
    }

    protected override void OnUpdate() {
		
	}
    #endregion

    /// <summary>
    /// 重置界面
    /// </summary>
    public override void Reset()
    {
        
    }
}
