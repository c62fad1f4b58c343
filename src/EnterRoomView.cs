/*
 * Number-pad view that only relays input and never edits its own text. Key, delete, clear and
 * submit actions raise events with the current label text, and EnterRoomControl sends back the new
 * text through SetRoomValue.
 */
using System;
using UnityEngine;

public class EnterRoomView : BaseView
{
    [SerializeField]
    private GameObject m_RoomId;

    [SerializeField]
    private GameObject m_RoomPwd;

    [SerializeField]
    private UILabel m_RoomType;

    [SerializeField]
    private UILabel m_RoomValue;

    [SerializeField]
    private UIEventListener[] m_NumBtn;

    [SerializeField]
    private PopupClose m_PopupClose;

    private void Awake()
    {
        for (int i = 0; i < m_NumBtn.Length; i++)
        {
            // Every digit button shares one handler, which reads its digit from the button's name.
            m_NumBtn[i].onClick = OnNumClick;
        }

        // Passes this view as the event argument so the controller can call ShowView and
        // SetRoomValue on it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ENTERROOM_VIEW_OPEN, new object[] { this });
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ENTERROOM_VIEW_CLOSE);
    }

    public void ShowView(EnterRoomType roomType)
    {
        m_RoomId.SetActive(roomType == EnterRoomType.RoomId);
        m_RoomPwd.SetActive(roomType == EnterRoomType.RoomPwd);

        var roomId = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_471];
        var roomPwd = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_472];
        // The caption text comes from the language table, chosen by mode; the typed value is
        // cleared on each call.
        m_RoomType.text = roomType == EnterRoomType.RoomId ? roomId : roomPwd;
        m_RoomValue.text = string.Empty;
    }

    public void SetRoomValue(string value)
    {
        m_RoomValue.text = value;
    }

    private void OnEnterRoomOkClick()
    {
        // Sends the current text, then closes the popup.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ENTERROOM_BY_NUMBER_REQ, m_RoomValue.text);
        m_PopupClose.Close();
    }

    private void OnNumClick(GameObject obj)
    {
        // The button's object name must parse as an integer, for example "7", or Int32.Parse
        // throws.
        var selectedNum = Int32.Parse(obj.name);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ENTERROOM_FORMAT_ROOM_NUMBER, selectedNum, m_RoomValue.text);
    }

    private void OnClearClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ENTERROOM_CLEAR_ROOM_NUMBER);
    }

    private void OnDeleteClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ENTERROOM_DELETE_ROOM_NUMBER, m_RoomValue.text);
    }
}
