/*
 * Shows the list of room spectators with a popup menu for the chosen entry, and translates clicks
 * into room events. Selecting a row stores its data index, which maps to a slot number, and raises
 * ROOM_CLICK_WACTH_SLOT. OnClickWacthPlayer toggles the menu, placing it beside the selected row
 * when it opens. The player-info and remove actions work on the stored selection, and UserLeave
 * clears it when the user in that slot leaves.
 */
using System;
using UnityEngine;

public class RoomLookOnListView : BaseView
{
    #region DataMember
    [SerializeField]
    private UILabel m_StateLabel;

    [SerializeField]
    private UIDataView m_Dataview;

    [SerializeField]
    private GameObject m_PopupMenu;

    [SerializeField]
    private Popup m_PopupPlayer;

    private Vector3 m_PopupMenuVec = new Vector3();
    /// <summary>
    /// -1 means no selection; both menu actions do nothing in that state.
    /// </summary>
    private int m_SelectIndex = -1;
    #endregion

    /// <summary>
    /// Spectator slots start at 4, so data index 0 is slot 4 and index 2 is slot 6; with no
    /// selection it yields 3.
    /// </summary>
    private byte m_SelectSlot
    {
        get { return (byte)(m_SelectIndex + 4); }
    }
    #region UnityMethod
    private void Awake()
    {
        m_Dataview.ItemClicked += OnDataViewButtonClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_WACTH_VIEW_OPEN, this);
        // Stores the menu's starting position as the anchor for row offsets.
        m_PopupMenuVec = m_PopupMenu.transform.localPosition;
        RefreshStateLabel();
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_WACTH_VIEW_CLOSE, this);
    }
    #endregion

    #region SelfDefinedMethod
    private void RefreshStateLabel()
    {
        if (DataShortcut.M_RoomData.SelfIsLootOn())
        {
            m_StateLabel.text = UserMgr.getInstance.languageReader[LanguageKey.SCENE_FAMILY_MAIN_ENTER_ENTER];
        }
        else
        {
            m_StateLabel.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_LOOK_ON_LIST_SWITCH_LOOK_ON];
        }
    }
    #endregion

    #region ButtonCallBack
    private void OnLookOnConfirmClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICK_WACTH_IN_OUT);
    }

    private void OnDataViewButtonClick(int cellIndex, int dataIndex, string msg)
    {
        // Hides any open menu before the selection changes, so it never stays open under the
        // previous row.
        WatchMenu(false);
        m_SelectIndex = dataIndex;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICK_WACTH_SLOT, m_SelectSlot);
    }

    private void WatchMenu(bool active)
    {
        if (active)
        {
            // Each row moves the menu 30 units down, so index 2 places it 60 below the anchor.
            m_PopupMenu.transform.localPosition = new Vector3(m_PopupMenuVec.x, m_PopupMenuVec.y - (m_SelectIndex * 30f), m_PopupMenuVec.z);
        }
        m_PopupMenu.SetActive(active);
    }

    private void OnPlayerInfo()
    {
        if (m_SelectIndex != -1)
        {
            RoomData roomData = DataShortcut.M_RoomData;
            WacthPlayerInfo info = Singleton<WacthDataCollection>.instance.GetDataValueAt(m_SelectIndex);
            if (roomData.isWorldRoom())
            {
                // In world rooms, the text before the first dot is taken as the nickname, and the
                // server code comes from the user detail at that slot.
                string nickname = info.m_SlotContent.Split('.')[0];
                int gsCode = roomData.GetUserDetail((byte)info.m_Slot).M_GSCode;
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, nickname, gsCode);
            }
            else
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, info.m_SlotContent);
            }
            m_PopupPlayer.Open();
            WatchMenu(false);
        }
    }

    private void OnRemovePlayer()
    {
        if (m_SelectIndex != -1)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SLOT_REMOVE_PLAYER, m_SelectSlot);
        }
    }
    #endregion

    #region PublicMethod
    public void RefreshLookData()
    {
        RefreshStateLabel();
        Singleton<WacthDataCollection>.instance.AcceptChanges();
    }
    public void UserLeave(byte slot)
    {
        // Only the departure of the selected slot resets the selection and hides the menu; the
        // list is refreshed either way.
        if (slot == m_SelectSlot)
        {
            m_SelectIndex = -1;
            WatchMenu(false);
        }
        Singleton<WacthDataCollection>.instance.AcceptChanges();
    }
    public void OnClickWacthPlayer()
    {
        WatchMenu(!m_PopupMenu.activeSelf);
    }
    #endregion
}
