/*
 * Lets the player pick a dance mode, optionally enter a numeric password, and create a room. Awake
 * passes the view to the controller with the open event, and OnDestroy raises the close event.
 * Keypad presses become events that the controller turns into password edits, and the controller
 * writes the result back through SetPasswordToUI. Confirming reads the selected cell's mode and
 * the stored password and asks to go to the world room state.
 */
using UnityEngine;

/// <summary>
/// 创建房间界面
/// </summary>
public class WorldRoomCreateView : BaseView {


    [SerializeField]
    private UIBaseDataView m_DataView;

    [SerializeField]
    private UILabel PawText;
    [SerializeField]
    private UICheckbox UsePaw;

    /// <summary>
    /// Screen position given to the number input dialog.
    /// </summary>
    private Vector3 m_CreateRoomPos = new Vector3(0, 60f, -120f);

    void Awake()
    {
        m_DataView.ItemClicked += OnItemClick;
        // Passes itself so the controller can bind to this view.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOMCREATE_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        m_DataView.ItemClicked -= OnItemClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOMCREATE_VIEW_CLOSE);
    }

    public void OnRefreshDataView(WorldRoomCreateCellCollection cell)
    {
        m_DataView.DataCollection = cell;       
    }

    private void OnItemClick(int cellIndex, int dataIndex, string message)
    {
        
    }

    /// <summary>
    /// “确定创建房间”
    /// </summary>
    public void OnConfirmClick()
    {
        WorldRoomCreateData data = DataShortcut.M_WorldRoomCreateData;

        int selectIndex = data.GetCellData().selectIndex;
        // selectIndex must point inside the cell collection. The mode is cast to byte for
        // CreateWorldRoom.
        DANCE_MODE danceMode = data.GetCellData().GetDataValueAt(selectIndex).M_DanceMode;

        SceneEnterParams param = new SceneEnterParams();
        // M_Pwd is an empty string when no digits were entered.
        param.CreateWorldRoom((byte)danceMode, data.M_Pwd);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateWorldRoom, param);
    }

    public void OnUsePassword(bool isUse)
    {
        // Turning the checkbox on opens the keypad. Turning it off shows the localized text in the
        // label. In both cases the stored password is cleared afterwards.
        if (isUse)
        {           
            PopNumberInputDlg();
        }
        else
        {
            PawText.text = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_472];
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOMCREATE_CLEAR_PWD);
    }


    public void PopNumberInputDlg()
    {
        // Ticks the checkbox when the dialog is opened by some other route, so the checkbox
        // matches the dialog.
        if (UsePaw.isChecked == false)
            UsePaw.isChecked = true;
        SingletonBehaviour<GameMainControl>.instance.GetNumberInputDlg().PopNumberInputDlg(m_CreateRoomPos, "Notice", OnBtnOkClick, OnBtnDeleteClick, OnBtnNumberClick);
    }


    private void OnBtnNumberClick(string str)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOMCREATE_FORMAT_PWD_NUMBER, str);
    }

    private void OnBtnOkClick()
    {
        
    }

    private void OnBtnDeleteClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOMCREATE_DELETE_PWD_NUMBER);
    }

    public void SetPasswordToUI(string password)
    {
        PawText.text = password;
    }
}
