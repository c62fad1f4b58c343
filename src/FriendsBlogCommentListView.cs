/*
 * Relays taps on a paged comment-list panel to the global game event bus, and lets an outside
 * controller drive the panel through Open, CloseView, UpdateZan, ShowLoading and SetLastData.
 * Enabling and disabling the component announce open and close, and the open event carries this
 * instance so a listener gets a reference to it. OnItemClick turns each cell's message string into
 * a typed event, while the four public On...Click methods serve fixed buttons. The dy and mem pair
 * is plain storage that the getters hand back unchanged.
 */
using System;
using UnityEngine;

public class FriendsBlogCommentListView : PagingView
{

    [SerializeField]
    private GameObject m_Loading;

    [SerializeField]
    private Popup m_TouPiao;

    [SerializeField]
    private GameObject m_Center;

    [SerializeField]
    private UISprite m_Zan;

    [SerializeField]
    public bool AutoShow;

    /// <summary>
    /// Both start at -1 and keep that value until SetLastData replaces them; inside this class only
    /// the two getters read them.
    /// </summary>
    private int dy = -1;
    private long mem = -1;

    private void OnEnable()
    {
        // The payload array holds the component itself, so whoever handles the open event receives
        // this exact instance.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_VIEW_OPEN, new object[]
		{
            this
        });
    }

    private void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_VIEW_CLOSE);
        // Hiding the centre object on every disable means a later enable starts with it hidden
        // until Open is called again.
        if (m_Center != null)
        {
            m_Center.SetActive(false);
        }
    }

    public void Open()
    {
        if (m_Center != null)
        {
            m_Center.SetActive(true);
        }
    }

    public void CloseView()
    {
        m_Center.SetActive(false);
    }

    public void UpdateZan(string sprite)
    {
        if(m_Zan != null)
        {
            m_Zan.spriteName = sprite;
        }
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so a string such as "del" or "Photo1" falls through
    /// every branch and nothing is sent. List tabs send a CommentType, row actions send the item
    /// index, and the music controls send no payload.
    /// </summary>
    protected override void OnItemClick(int cellindex, int index, string msg)
    {
        if(msg == "commentList")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_TYPE_CLICK, CommentType.Comment);
        }
        else if(msg == "forwardList")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_TYPE_CLICK, CommentType.Forward);
        }
        else if (msg == "agreeList")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_TYPE_CLICK, CommentType.Agree);
        }
        else if (msg == "giftList")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_TYPE_CLICK, CommentType.Gift);
        }
        else if (msg == "like")
        {
            // Row-level actions pass index, not cellindex, so handlers receive the data item's
            // position rather than the position of the visible cell.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_LIKE_CLICK, index);
        }
        else if (msg == "replyComment")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REPLYCOMMENT_CLICK, index);
        }
        else if (msg == "homepage")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_HOMEPAGE_CLICK, index);
        }
        else if (msg == "play")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_MUSICCLICK);
        }
        else if (msg == "pause")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_MUSICPAUSE);
        }
        else if (msg == "toupiao")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_MUSICTOUPIAO);
            // Unlike the other branches, this one also changes the UI itself by opening m_TouPiao
            // after the event is raised.
            m_TouPiao.Open();
        }
        else if (msg == "TakeAttention")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_ATTENTION_CLICK, index);
        }
        else if (msg == "Del")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_DEL_CLICK, index);
        }
        else if (msg == "Report")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REPORT_CLICK, index);
        }
        else if (msg == "photo1")
        {
            // photoN maps to slot N-1, so handlers get a zero-based position; for example, photo3
            // sends 2.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_PHOTO_SELECT, 0);
        }
        else if (msg == "photo2")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_PHOTO_SELECT, 1);
        }
        else if (msg == "photo3")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_PHOTO_SELECT, 2);
        }
        else if (msg == "photo4")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_PHOTO_SELECT, 3);
        }
        else if (msg == "photo5")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_PHOTO_SELECT, 4);
        }
        else if (msg == "photo6")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_PHOTO_SELECT, 5);
        }
        else if (msg == "photo7")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_PHOTO_SELECT, 6);
        }
        else if (msg == "photo8")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_PHOTO_SELECT, 7);
        }
        else if (msg == "photo9")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_PHOTO_SELECT, 8);
        }
        else if(msg == "MoreGift")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_MOREGIFT_CLICK);
        }
    }

    /// <summary>
    /// The fixed buttons raise BTN_CLICK with the same CommentType values that the list tabs send
    /// as TYPE_CLICK, so listeners can tell a button press from a tab switch by the event alone.
    /// </summary>
    public void OnLikeClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_BTN_CLICK, CommentType.Agree);
    }

    public void OnCommentClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_BTN_CLICK, CommentType.Comment);
    }

    public void OnGiftClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_BTN_CLICK, CommentType.Gift);
    }

    public void OnForwardClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_BTN_CLICK, CommentType.Forward);
    }

    public void ShowLoading(bool show)
    {
        m_Loading.SetActive(show);
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException if m_DataView is not a UIExtendDataView, so
    /// this panel must be set up with that data view type.
    /// </summary>
    public void OnResourceHandler(Func<int, int> hander)
    {
        ((UIExtendDataView)m_DataView).OnResourceHandler = hander;
    }

    /// <summary>
    /// The parameters shadow the fields, so the this. prefix is required; without it the
    /// assignments would only overwrite the arguments and the fields would stay at -1.
    /// </summary>
    public void SetLastData(int dy, long mem)
    {
        this.dy = dy;
        this.mem = mem;
    }

    public int GetDy()
    {
        return dy;
    }

    public long GetMem()
    {
        return mem;
    }

    private void OnDestroy()
    {

    }
}    
