/*
 * Turns a paged list of blog entries into a pull-to-refresh view and forwards each cell button
 * message to the global game event bus. Control flows in three steps: OnItemTouch arms dragging,
 * OnCollectionDrag reads the overscroll on each drag update to switch the header indicators, and
 * DragFinish either fires a refresh event or snaps the list back. While a refresh is pending,
 * isLoadingMsg makes drags and releases do nothing until RemoveLoadingCyc is called, either from
 * outside or by OnEnable.
 */
using UnityEngine;

public class FriendsBlogListView : PagingView
{
    [SerializeField]
    Transform m_LoadingCycle;
    [SerializeField]
    GameObject m_xiala;
    [SerializeField]
    GameObject m_Load;
    [SerializeField]
    GameObject m_xiala1;
    [SerializeField]
    Popup m_TouPiao;
    [SerializeField]
    GameObject m_PanelMark;
    [SerializeField]
    Popup m_openOtherMark;

    /// <summary>
    /// Last value from m_DataView.IsDragToHead(); a negative value means the list is pulled past
    /// its head. It is compared with m_dragDownLenth on release and reset to 0 only after a refresh
    /// fires.
    /// </summary>
    float m_dragLength = 0;
    [SerializeField]
    float m_dragDownLenth = -50;
    [SerializeField]
    float m_RestToTopHigh = 20;
    /// <summary>
    /// Set once the loading cycle has been attached to the header during the current drag, so it is
    /// not re-attached on every update. It is cleared at the end of the drag or when ContainsZero
    /// returns false.
    /// </summary>
    bool transIsAdd;
    /// <summary>
    /// Set by a touch on an item and cleared in DragFinish, so only drags that begin on an item
    /// update the header.
    /// </summary>
    private bool m_canDrag = false;
    /// <summary>
    /// Set when a refresh fires and cleared only by RemoveLoadingCyc.
    /// </summary>
    private bool isLoadingMsg = false;

    void Start()
    {
        // These subscriptions are made in Start; of them, only the LinkClicked handler on HtEngine
        // is removed, in OnDestroy.
        m_DataView.DraggablePanel.onDragFinished += DragFinish;
        m_DataView.DraggablePanel.onDrag += OnCollectionDrag;
        HTMLEngine.HtEngine.LinkClicked += LinkClick;
    }

    void OnEnable()
    {
        // Clears any loading state left from the last time the view was shown, before the open
        // event is announced.
        RemoveLoadingCyc();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_VIEW_CLOSE);
    }

    void LinkClick(string content)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_OPEN_URL, content);
    }

    /// <summary>
    /// Maps the message string from a cell button to an event. Most events carry the item index and
    /// this view, so handlers can call back into it, for example RemoveLoadingCyc. Any string that
    /// matches no branch, null included, falls through to the comments click.
    /// </summary>
    protected override void OnItemClick(int cellIndex, int index, string msg)
    {
        if (msg == "Comment")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_BTN_CLICK, index, CommentType.Comment, this);
        }
        else if (msg == "BlogLike")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_BTN_CLICK, index, CommentType.Agree, this);
        }
        else if (msg == "Forward")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_BTN_CLICK, index, CommentType.Forward, this);
        }
        else if(msg == "TakeAttention")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_ATTENTION_CLICK, index, this);
        }
        else if (msg == "Gift")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_BTN_CLICK, index, CommentType.Gift, this);
        }    
        else if(msg == "homepage")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_HOMEPAGE_CLICK, index, this);
        }
        else if (msg == "play")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_MUSIC_CLICK, index, this);
        }
        else if (msg == "pause")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_MUSIC_PAUSE, this);
        }
        else if(msg == "toupiao")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_MUSIC_TOUPIAO, index, this);
            // The vote popup opens here in addition to the event.
            m_TouPiao.Open();
        }
        else if (msg == "photo1")
        {
            // "photo1" to "photo9" map to zero-based slots 0 to 8; for example, "photo3" sends 2.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_PHOTO_SELECT, index, 0, this);
        }
        else if (msg == "photo2")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_PHOTO_SELECT, index, 1, this);
        }
        else if (msg == "photo3")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_PHOTO_SELECT, index, 2, this);
        }
        else if (msg == "photo4")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_PHOTO_SELECT, index, 3, this);
        }
        else if (msg == "photo5")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_PHOTO_SELECT, index, 4, this);
        }
        else if (msg == "photo6")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_PHOTO_SELECT, index, 5, this);
        }
        else if (msg == "photo7")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_PHOTO_SELECT, index, 6, this);
        }
        else if (msg == "photo8")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_PHOTO_SELECT, index, 7, this);
        }
        else if (msg == "photo9")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_PHOTO_SELECT, index, 8, this);
        }
        else if (msg == "srcClick")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_GETCOMMENTS_SRC_CLICK, index, this);
        }
        else if (msg == "Report")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_REPORT_CLICK, index, this);
        }
        else if (msg == "Top")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_TOP_CLICK, index, this);
        }
        else if (msg == "Del")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_DEL_CLICK, index, this);
        }
        else if (msg == "Mark1")
        {
            // The mark branches send the mark number (0 or 1), then true, then the index. This
            // order differs from the other events, and this view is not passed.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDMARKDETAIL_VIEW_CREATE, 0, true, index);
            m_openOtherMark.Open();
        }
        else if (msg == "Mark2")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDMARKDETAIL_VIEW_CREATE, 1, true, index);
            m_openOtherMark.Open();
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_GETCOMMENTS_CLICK, index, this);
        }
    }

    protected override void OnItemTouch(int cellindex, int index, string msg)
    {
        // The base touch handling runs first, then dragging is armed for the drag that follows.
        base.OnItemTouch(cellindex, index, msg);
        m_canDrag = true;
    }


    /// <summary>
    /// Called on each drag update; every path returns true.
    /// </summary>
    bool OnCollectionDrag(Vector3 constraint)
    {
        if (!m_canDrag)
        {
            return true;
        }
        // The MyMessage list never shows the pull header.
        if (DataShortcut.M_FriendsBlogListData.GetFriendListType() == FriendsListType.MyMessage)
        {
            return true;
        }
        if (isLoadingMsg)
        {
            return true;
        }
        m_dragLength = m_DataView.IsDragToHead();
        // When ContainsZero is false, the cycle is detached and parked at 999 on each axis, and
        // transIsAdd is cleared so a later pull can attach it again.
        if (!m_DataView.ContainsZero())
        {
            transIsAdd = false;
            m_LoadingCycle.gameObject.SetActive(false);
            m_LoadingCycle.parent = null;
            m_LoadingCycle.transform.localPosition = new Vector3(999, 999, 999);
        }
        // First update past the head in this drag: reset the three indicators and attach the cycle
        // to the header.
        if (m_dragLength < 0 && !transIsAdd)
        {
            transIsAdd = true;

            m_xiala.SetActive(true);
            m_Load.SetActive(false);
            m_xiala1.SetActive(false);

            m_DataView.UpdateHeader(m_LoadingCycle);
            // Turning the object off and back on makes its components run OnDisable and OnEnable
            // again.
            m_LoadingCycle.gameObject.SetActive(false);
            m_LoadingCycle.gameObject.SetActive(true);
        }
        // A pull beyond the threshold swaps m_xiala for m_xiala1. A shallower negative pull swaps
        // them back, and a drag length of zero or more leaves both as they are.
        if (m_dragLength < m_dragDownLenth)
        {
            m_xiala.SetActive(false);
            m_xiala1.SetActive(true);
        }
        else if (m_dragLength < 0)
        {
            m_xiala.SetActive(true);
            m_xiala1.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// On release, m_canDrag is cleared first, so the next drag must begin with a new item touch.
    /// </summary>
    void DragFinish()
    {
        m_canDrag = false;
        if (DataShortcut.M_FriendsBlogListData.GetFriendListType() == FriendsListType.MyMessage)
        {
            // The MyMessage list always snaps back with no refresh.
            m_DataView.RestToTop(0);
            return;
        }

        if (isLoadingMsg)
        {
            return;
        }
        if (m_dragLength < m_dragDownLenth)
        {
            // Past the threshold, the refresh event carries the current list type. The view then
            // locks with isLoadingMsg, holds the header at m_RestToTopHigh and shows m_Load in
            // place of the pull indicators.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_DROPDOWN_REFRESH_CLICK, DataShortcut.M_FriendsBlogListData.GetFriendListType(), this);
            m_dragLength = 0;
            isLoadingMsg = true;
            m_DataView.RestToTop(m_RestToTopHigh);
            m_xiala1.SetActive(false);
            m_xiala.SetActive(false);
            m_Load.SetActive(true);
        }
        else
        {
            if (!isLoadingMsg)
            {
                // A short pull detaches the cycle and snaps the list back to the top.
                RemoveLoadingCyc();
                m_DataView.RestToTop(0);
            }
        }
        // Cleared on both the refresh path and the short-pull path, so the next drag can attach
        // the cycle again.
        transIsAdd = false;
    }

    /// <summary>
    /// Public hook that ends a pending refresh. It clears isLoadingMsg even when the cycle is not
    /// attached, but parks the cycle and resets the list only when the cycle has a parent.
    /// </summary>
    public void RemoveLoadingCyc()
    {
        isLoadingMsg = false;
        if (m_LoadingCycle.parent != null)
        {
            m_LoadingCycle.gameObject.SetActive(false);
            m_LoadingCycle.parent = null;
            m_LoadingCycle.transform.localPosition = new Vector3(999, 999, 999);
            m_DataView.RestToTop(0);
        }
    }

    public virtual void SetTip(bool show)
    {
    }

    void OnDestroy()
    {
        // Removes the handler from HtEngine.LinkClicked, so a destroyed view is no longer called
        // on link clicks.
        HTMLEngine.HtEngine.LinkClicked -= LinkClick;
    }
    public void ShowPanelMark()
    {
        // m_PanelMark is shown here and hidden by OnMarkClose.
        m_PanelMark.SetActive(true);
    }
    void OnMarkClose()
    {
        m_PanelMark.SetActive(false);
    }
}
