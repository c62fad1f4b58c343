/*
 * Shows a list of marks and a detail panel for one mark, and reports user actions only as game
 * events. Awake subscribes to the list's item clicks and announces the view. A click stores the
 * chosen data index and raises a detail event, and the panel is then filled through
 * refreshOneMarkDetail. The left and right arrows step m_oneMarkDetailIndex within m_oneMarkCnt
 * before raising a refresh event. The index and count are public properties, so event handlers can
 * read the selection and set the page count.
 */
using UnityEngine;

public class FriendsMarkView : BaseView
{
    [SerializeField]
    private UIExtendDataView m_dataView;

    [SerializeField]
    private GameObject m_oneMarkDetail;

    [SerializeField]
    private UILabel m_oneMarkDetailGetText;

    [SerializeField]
    private UILabel m_oneMarkDetailUnGetText;

    [SerializeField]
    private GameObject m_oneMarkDetailUseBotton;

    [SerializeField]
    private GameObject m_oneMarkDetailUnUseBotton;

    [SerializeField]
    private UILabel m_oneMarkDetailTips;

    [SerializeField]
    private UILabel m_oneMarkDetailName;

    [SerializeField]
    private ResourceLoad m_oneMarkDetailIcon;

    [SerializeField]
    private GameObject m_preRight;

    [SerializeField]
    private GameObject m_preLeft;


    /// <summary>
    /// Data index of the mark cell last clicked in the list, set by markCellClicked.
    /// </summary>
    private int m_oneMarkIndex = 0;
    public int M_oneMarkIndex
    {
        get { return m_oneMarkIndex; }
        set { m_oneMarkIndex = value; }
    }

    /// <summary>
    /// Position within the current mark's detail pages: reset to 0 on each cell click, moved by the
    /// arrow handlers, and kept in 0..m_oneMarkCnt-1 by their guards.
    /// </summary>
    private int m_oneMarkDetailIndex = 0;
    public int M_oneMarkDetailIndex
    {
        get { return m_oneMarkDetailIndex; }
        set { m_oneMarkDetailIndex = value; }
    }

    /// <summary>
    /// Number of detail pages for the current mark. Each click zeroes it, so the arrows stay hidden
    /// and inert until something sets M_oneMarkCnt.
    /// </summary>
    private int m_oneMarkCnt = 0;
    public int M_oneMarkCnt
    {
        get { return m_oneMarkCnt; }
        set { m_oneMarkCnt = value; }
    }

    void Awake()
    {
        // Subscribed once per instance; OnDestroy removes the same handler.
        m_dataView.ItemClicked += new System.Action<int, int, string>(markCellClicked);
        // Sends this view along with the open event so listeners get a reference to it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSMARK_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        // Empties the list view whenever the component is disabled, then makes sure the whole
        // object is inactive.
        m_dataView.ViewClear();
        base.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // A new delegate over the same method and instance compares equal, so this removes the
        // handler added in Awake.
        m_dataView.ItemClicked -= new System.Action<int, int, string>(markCellClicked);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSMARK_VIEW_CLOSE);
    }

    public void attachDataCollection(FriendsMarkUIListCollection dataList)
    {
        // Hands the collection to the list view, which draws its cells from it.
        m_dataView.DataCollection = dataList;
    }

    public void refreshOneMarkDetail(int markId, string name, string tips,
        bool isUse, int getTime, int endTime)
    {
        SetGameObjectActive(m_oneMarkDetail, true);
        m_oneMarkDetailTips.text = tips;
        m_oneMarkDetailName.text = name;
        m_oneMarkDetailIcon.resourceName = markId.ToString();

        // A getTime of -1 marks a mark not yet obtained: only the not-obtained text shows, and
        // neither the use nor the unuse button is offered.
        if (getTime == -1)
        {
            m_oneMarkDetailGetText.alpha = 0;
            m_oneMarkDetailUnGetText.alpha = 1;
            m_oneMarkDetailUseBotton.SetActive(false);
            m_oneMarkDetailUnUseBotton.SetActive(false);
        }
        else
        {
            m_oneMarkDetailGetText.alpha = 1;
            m_oneMarkDetailUnGetText.alpha = 0;
            string getTimeStr = "";
            // For an obtained mark, an endTime of -1 shows the obtained date from getTime; any
            // other endTime shows the expiry text with that date instead.
            if (endTime == -1)
            {
                getTimeStr = string.Format(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_MARK_GETTIME],
                    CommonUtil.GetTimeStringYYYMMDD(getTime));
            }
            else
            {
                getTimeStr = string.Format(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_MARK_GETTIMEOUT],
                    CommonUtil.GetTimeStringYYYMMDD(endTime));
            }
            m_oneMarkDetailGetText.text = getTimeStr;
            // While the mark is in use only the unuse button shows; otherwise only the use button
            // shows.
            if (isUse)
            {
                m_oneMarkDetailUseBotton.SetActive(false);
                m_oneMarkDetailUnUseBotton.SetActive(true);
            }
            else
            {
                m_oneMarkDetailUseBotton.SetActive(true);
                m_oneMarkDetailUnUseBotton.SetActive(false);
            }
        }

        // Arrows show only when there is somewhere to go. With 3 pages and index 2, the right
        // arrow hides and the left shows; with 1 or 0 pages both hide.
        if (M_oneMarkCnt > 1)
        {
            if (m_oneMarkDetailIndex >= m_oneMarkCnt-1)
            {
                m_preRight.SetActive(false);
            }
            else
            {
                m_preRight.SetActive(true);
            }

            if(m_oneMarkDetailIndex == 0 )
            {
                m_preLeft.SetActive(false);
            }
            else
            {
                m_preLeft.SetActive(true);
            }
        }
        else
        {
            m_preLeft.SetActive(false);
            m_preRight.SetActive(false);
        }
    }

    void markCellClicked(int cellIndex, int dataIndex, string message)
    {
        m_oneMarkIndex = dataIndex;
        // Paging is reset for the newly chosen mark before the detail event is raised, so the
        // handler starts from page 0 with a count of 0.
        m_oneMarkDetailIndex = 0;
        m_oneMarkCnt = 0;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSMARK_ONEMARKDETAIL);
    }

    void onOneMarkDetailReturnClicked()
    {
        SetGameObjectActive(m_oneMarkDetail, false);
    }

    void onOneMarkUseClicked()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSMARK_ONEMARKUSE);
    }

    void onOneMarkUnUseClicked()
    {
        // Raises the same event as onOneMarkUseClicked.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSMARK_ONEMARKUSE);
    }

    void onOneMarkDetailLeftClicked()
    {
        // Steps back only from index 1 or higher, then asks for the panel to be refreshed at the
        // new index.
        if (m_oneMarkCnt > 0 && m_oneMarkDetailIndex > 0)
        {
            m_oneMarkDetailIndex--;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSMARK_ONEMARKDETAIL_REFRESH);
        }
    }

    void onOneMarkDetailRightClicked()
    {
        // Steps forward only while below the last page; with 3 pages that means only from index 0
        // or 1.
        if (m_oneMarkCnt > 0 && m_oneMarkDetailIndex < m_oneMarkCnt-1)
        {
            m_oneMarkDetailIndex++;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSMARK_ONEMARKDETAIL_REFRESH);
        }
    }


}
