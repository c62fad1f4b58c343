/*
 * Shows a context menu for one seat in a room and turns each button press into a game event or
 * popup aimed at that seat's player. The caller first passes the target's user index and server
 * code to SetUserIndex, then calls a SetPos overload. SetPos stores the slot, caches that slot's
 * nickname and switches between the player menu and the empty-seat popup. The click handlers read
 * these cached fields, so both calls must come before any click. SetPos also reads roomdata, which
 * is only set in OnEnable, so the view must be enabled before SetPos runs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RoomPlayerInfoMenuView : BaseView
{
    /// <summary>
    /// Set only by SetUserIndex; passed to private chat and to the friend events used for players
    /// on other servers.
    /// </summary>
    private int m_UserIndex;
    /// <summary>
    /// Compared with the local server code to pick between the local and the cross-server friend
    /// events.
    /// </summary>
    private int m_GSCode;

    public GameObject menu;

    [SerializeField]
    private GameObject btnLeave;
    [SerializeField]
    private GameObject btnAddFriend;
    [SerializeField]
    private GameObject m_DeleteFriend;
    [SerializeField]
    private GameObject btnPrivateChat;
    [SerializeField]
    private GameObject btnWatch;
    [SerializeField]
    private GameObject btnSendFlow;
    [SerializeField]
    private GameObject btnReqMarry;
    [SerializeField]
    private GameObject btnKick;
    [SerializeField]
    private GameObject btnFamily;
    [SerializeField]
    private GameObject btnTransfiguration;
    [SerializeField]
    private Popup m_PlayerPopup;
    [SerializeField]
    private Popup m_PopupSendFlower;
    [SerializeField]
    private GameObject m_ChangeModelObj;

    [SerializeField]
    private GameObject m_GiftObj;
    [SerializeField]
    private GameObject m_EmptySlotObj;
    [SerializeField]
    private GameObject m_CloseSlot;
    [SerializeField]
    private GameObject m_OpenSlot;

    private string currentnickname = string.Empty;

    /// <summary>
    /// Holds -1 until a SetPos call. It indexes m_EmptySlotPos and is cast to byte for every slot
    /// event.
    /// </summary>
    private int currentSelectSlot = -1;

    [SerializeField]
    private Vector3[] m_EmptySlotPos; //空位menu的位置

    /// <summary>
    /// Fixed menu positions for slots 0 to 3, used by SetPos(int); any other slot throws
    /// IndexOutOfRangeException.
    /// </summary>
    private Vector3[] playerinfomenuPos = new Vector3[4]
    {
        new Vector3(90f, 0f, -20f),
        new Vector3(-90f, 0f, -20f),
        new Vector3(250f, 0f, -20f),
        new Vector3(-250f, 0f, -20f),
    };

    RoomData roomdata;
    /// <summary>
    /// True when the menu was opened on an empty seat; forwarded with the change-slot click.
    /// </summary>
    bool m_IsEmptySlot = false;

    void Start()
    {

    }

    void OnEnable()
    {
        // Runs on every activation, so the leave button is rebuilt each time HideView is followed
        // by showing the view again.
        roomdata = DataShortcut.M_RoomData;
        if (btnLeave != null)
        {
            // Leave is shown only in a wedding room and only to its room master; every other room
            // type hides it.
            if (roomdata.M_RoomType == ROOM_TYPE.WEDDING)
            {
                if (roomdata.SelfIsRoomMaster())
                    btnLeave.SetActive(true);
                else
                    btnLeave.SetActive(false);
            }
            else
            {
                btnLeave.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {

    }

    public void SetUserIndex(int userIndex, int gsCode)
    {
        this.m_UserIndex = userIndex;
        this.m_GSCode = gsCode;
    }

    /// <summary>
    /// Example: isEmptySlot true and isOpenSlot false hide the player menu and show the empty-seat
    /// popup with m_CloseSlot on and m_OpenSlot off.
    /// </summary>
    public void SetPos(int slot, Vector3 SetPos, bool isEmptySlot = false, bool isOpenSlot = false)
    {
        currentSelectSlot = slot;
        menu.transform.localPosition = SetPos;
        currentnickname = roomdata.GetNickName(slot);
        ShowEmptySlot(isEmptySlot, isOpenSlot);
    }

    void ShowEmptySlot(bool isEmptySlot, bool isOpenSlot)
    {
        m_IsEmptySlot = isEmptySlot;
        if (menu != null)
            menu.SetActive(!isEmptySlot);

        //空位的popup
        if (m_EmptySlotObj != null)
        {
            m_EmptySlotObj.SetActive(isEmptySlot);
            // Runs even for occupied seats, since SetPos(int) also lands here, so m_EmptySlotPos
            // needs an entry for every slot index passed in.
            m_EmptySlotObj.transform.localPosition = m_EmptySlotPos[currentSelectSlot];
            //Off 关闭
            if (m_CloseSlot != null)
                m_CloseSlot.SetActive(!isOpenSlot);
            //On 开启
            if (m_OpenSlot != null)
                m_OpenSlot.SetActive(isOpenSlot);
        }
    }

    /// <summary>
    /// At most one of the two friend buttons is shown; any other state hides both.
    /// </summary>
    public void RefreshMenuWidget(PlayerMenuState state)
    {
        btnAddFriend.SetActive(state == PlayerMenuState.AddFriend);
        m_DeleteFriend.SetActive(state == PlayerMenuState.DeleteFriend);
    }

    /// <summary>
    /// Overload for occupied seats. It takes its position from the fixed table instead of from the
    /// caller.
    /// </summary>
    public void SetPos(int slot)
    {
        currentSelectSlot = slot;
        menu.transform.localPosition = playerinfomenuPos[slot];
        currentnickname = roomdata.GetNickName(slot);
        // Only ever hides the button. A later call for another slot keeps it hidden until OnEnable
        // runs again.
        if (roomdata.isConsort(slot))
            btnLeave.SetActive(false);
        ShowEmptySlot(false, false);
    }

    void HideView()
    {
        // Deactivates the whole view, not just the menu child, so the next activation runs
        // OnEnable again.
        gameObject.SetActive(false);
    }

    void KickToWatchList(GameObject go) //踢出房间
    {
        Singleton<LogManager>.instance.DebugLogError(currentnickname);
        // Identifies the target by nickname alone, not by slot or user index.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_PULLOUT, 99, currentnickname);
        HideView();
    }

    //私聊
    void PrivateChat()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATNEWDIALOG_PRIVATE_CLICK, currentnickname, m_UserIndex, m_GSCode);
        HideView();
    }

    /// <summary>
    /// 添加好友
    /// </summary>
    void AddFriend()
    {
        // Same server: the social event needs only the nickname. Other server: the world event
        // also carries the server code and the user index as UInt32.
        if (m_GSCode == Singleton<ServerManager>.instance.M_MyGSCode)
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, currentnickname);
        else
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLD_FRIEND_ADD_CLICK, m_GSCode, (UInt32)m_UserIndex, currentnickname);
        HideView();
    }
    /// <summary>
    /// 删除好友
    /// </summary>
    void DelFriend()
    {
        if (m_GSCode == Singleton<ServerManager>.instance.M_MyGSCode)
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_DELETEFRIEND, currentnickname);
        else
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLD_FRIEND_DEL_CLICK, (UInt32)m_UserIndex, currentnickname);
        HideView();
    }

    void ShowPlayerInfo()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, currentnickname, m_GSCode);
        m_PlayerPopup.Open();
        HideView();
    }

    void Transfiguration()
    {
        SetGameObjectActive(m_ChangeModelObj, true);
        HideView();
    }

    void ShowFamily()
    {
        // Sends the family invite directly by nickname instead of raising an event.
        FamilyMessage.FAMILY_INVITE_REQ(currentnickname);
        HideView();
    }

    void ReqMarry()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, currentnickname);
        HideView();
    }

    void SendFlower()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_CREATE, currentnickname);
        m_PopupSendFlower.Open();
        HideView();
    }

    void Kick()
    {
        // Slot events send the seat as a byte; handlers identify the target by seat rather than by
        // nickname.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SLOT_REMOVE_PLAYER, (byte)currentSelectSlot);
        HideView();
    }

    void OnTogetherMountClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_TOGETHER_RIDE_CLICK, (byte)currentSelectSlot);
        HideView();
    }

    void OnGiftsClick()
    {
        SetGameObjectActive(m_GiftObj, true);
        HideView();
    }

    void OnChangeSlotClick()
    {
        // Tells the handler whether the chosen seat was empty, as recorded by the last
        // ShowEmptySlot call.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CHANGE_SLOT_CLICK, (byte)currentSelectSlot, m_IsEmptySlot);
        HideView();
    }

    void OnChangeMasterClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CHANGE_MASTER_CLICK, (byte)currentSelectSlot);
        HideView();
    }

    void OnCloseSlotClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICKSLOT_CLOSE, (byte)currentSelectSlot);
        HideView();
    }

    void OnOpenSlotClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICKSLOT_OPEN, (byte)currentSelectSlot);
        HideView();
    }
}
