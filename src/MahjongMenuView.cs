/*
 * Popup menu for a seat's avatar: InitData places it at the given local position and shows either
 * the add-friend or the delete-friend button. Change-master and kick send the stored slot and
 * close the popup themselves, while the friend, watch and chat buttons only raise an event and
 * leave closing to ViewClose, which MahjongMenuControl calls after handling them.
 */
using UnityEngine;

/// <summary>
/// 玩家头像菜单界面
/// </summary>
public class MahjongMenuView : BaseView
{
    [SerializeField] private PopupClose m_PopupClose;
    [SerializeField] private Transform m_Trans;
    [SerializeField] private GameObject m_AddBtn;
    [SerializeField] private GameObject m_DelBtn;
    /// <summary>
    /// Seat of the user this menu is for, sent with the change-master and kick events.
    /// </summary>
    private byte m_Slot;

	private void Awake()
	{
		GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGMENU_VIEW_OPEN, this);
	}

	private void OnDestroy()
    {
        GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGMENU_VIEW_CLOSE);
    }

    public void InitData(byte slot, Vector3 pos, bool isFriend)
    {
        m_Trans.localPosition = pos;
        m_Slot = slot;
        // Exactly one of the two buttons is active: add when the user is not a friend, delete when
        // already one.
        m_AddBtn.SetActive(!isFriend);
        m_DelBtn.SetActive(isFriend);
    }

    private void OnChangeMasterClick()
    {
        GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGROOM_CHANGE_MASTER_CLICK, m_Slot);
        m_PopupClose.Close();
    }

    private void OnKickUserClick()
    {
        GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGROOM_REMOVE_MEMBER_CLICK, m_Slot);
        m_PopupClose.Close();
    }

    private void OnAddFriendClick()
    {
        GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGROOM_ADD_FRIEND_CLICK);
    }

    private void OnDelFriendClick()
    {
        GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGROOM_DEL_FRIEND_CLICK);
    }

    private void OnWatchPlayerClick()
    {
        GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGROOM_WATCH_PLAYER_CLICK);
    }

    private void OnPrivateChatClick()
    {
        GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGROOM_PRIVATE_CHAT_CLICK);
    }

    public void ViewClose()
    {
        m_PopupClose.Close();
    }
}
