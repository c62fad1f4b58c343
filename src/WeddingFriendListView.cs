/*
 * Lists the friends passed to RefreshFriends in a UIDataView. A row click that carries the message
 * "invite" sends a room invitation with that friend's nickName and the current room number.
 * OnEnable subscribes to clicks and raises the open event that the controller is bound to, and
 * OnDisable undoes both.
 */
using UnityEngine;

/// <summary>
/// The player's friends, to invite into the wedding room: a row's "invite" button sends the
/// room invitation to that friend.
/// </summary>
public class WeddingFriendListView : BaseView
{
    [SerializeField]
    private UIDataView m_DataView;
    [SerializeField]
    private PopupClose m_PopupClose;

    private SocialDataCollection m_Friends;

    private void OnEnable()
    {
        m_DataView.ItemClicked += new System.Action<int, int, string>(OnItemClick);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGFRIEDNVIEW_OPEN, this);
    }

    private void OnDisable()
    {
        m_DataView.ItemClicked -= new System.Action<int, int, string>(OnItemClick);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGFRIEDNVIEW_CLOSE);
    }

    public void RefreshFriends(SocialDataCollection friends)
    {
        m_Friends = friends;
        m_DataView.DataCollection = friends;
    }

    private void OnItemClick(int index, int cellIndex, string msg)
    {
        if (msg == "invite" && m_Friends != null)
        {
            // The row is taken from cellIndex, not index. Until RefreshFriends runs, m_Friends is
            // null and the check above ignores every click.
            SocialInformation friend = m_Friends.GetDataValueAt(cellIndex);
            RoomMessage.XG_INVITE_REQ(friend.nickName, DataShortcut.M_RoomData.GetRoomNum());
        }
    }

    public void CloseView()
    {
        m_PopupClose.Close();
    }
}
