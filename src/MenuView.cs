/*
 * Holds the menu's per-area red dots, count labels, button effects and flags in parallel 9-slot
 * arrays indexed by MenuType's int value. SetPointAndCount updates one area and remembers its
 * count if the area is flagged in M_AddToTotal. SetTotalCount then sums the remembered counts into
 * slot 0's dot and label. Awake and OnDestroy announce the view with the open and close events so
 * that its controller can reach it.
 */
using UnityEngine;

public class MenuView : BaseView
{


    private const int ARRAYLENGTH = 9;
    public GameObject m_ActivityNew;
    [HideInInspector]
    public bool[] m_IsSendReq = new bool[ARRAYLENGTH];
    [HideInInspector]
    public GameObject[] m_RedPoints = new GameObject[ARRAYLENGTH];
    [HideInInspector]
    public UILabel[] m_RedCounts = new UILabel[ARRAYLENGTH];

    [HideInInspector]
    public ButtonEftRound[] m_EftRound = new ButtonEftRound[ARRAYLENGTH];
    [HideInInspector]
    public bool[] m_AddToTotal = new bool[ARRAYLENGTH];
    /// <summary>
    /// Last count per area, written only for areas flagged in M_AddToTotal. Values are replaced,
    /// not accumulated.
    /// </summary>
    private int[] m_count = new int[ARRAYLENGTH];
    public GameObject m_InterActiveCommunityMailRemind;//交互社区左上角小红点
    public GameObject m_BagPanel;

    public bool[] M_IsSendReq { get { return m_IsSendReq; } set { m_IsSendReq = value; } }

    public GameObject[] M_RedPoint { get { return m_RedPoints; } set { m_RedPoints = value; } }

    public UILabel[] M_RedCounts { get { return m_RedCounts; } set { m_RedCounts = value; } }

    public ButtonEftRound[] M_EftRound { get { return m_EftRound; } set { m_EftRound = value; } }

    public bool[] M_AddToTotal { get { return m_AddToTotal; } set { m_AddToTotal = value; } }

    public GameObject M_ActivityNew
    {
        get { return m_ActivityNew; }
        set { m_ActivityNew = value; }
    }
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MENU_VIEW_OPEN, this);
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MENU_VIEW_CLOSE);
    }

    /// <summary>
    /// 改变菜单显示
    /// </summary>
    /// <param name="count"></param>
    /// <param name="menuType"></param>
    public void SetPointAndCount(int count, MenuType menuType)
    {
        int value = (int)menuType;
         bool isShow =count > 0;

        // An area without a red-dot object is skipped entirely, including its label, effect and
        // stored count.
        if (m_RedPoints[value] == null)
            return;

        m_RedPoints[value].SetActive(isShow);
        // Mail also drives the community reminder dot when that object is assigned.
        if (m_InterActiveCommunityMailRemind != null && menuType == MenuType.Mail)
        {
            m_InterActiveCommunityMailRemind.SetActive(isShow);
           
        }
        if (M_RedCounts[value] != null)
        {
            
            M_RedCounts[value].text = isShow ? count.ToString() : string.Empty;
        }
        if (M_EftRound[value])
        {
            M_EftRound[value].enabled = isShow;
        }

        // Example: Mail set to 3 and Gift set to 2, both flagged, leaves 3 and 2 here for
        // SetTotalCount. Setting Mail to 0 later drops it from the sum.
        if (M_AddToTotal[value])
            m_count[value] = count;
    }

    /// <summary>
    /// 改变NEW红点
    /// </summary>
    /// <param name="show"></param>
    public void ActivityNewFlag(bool show)
    {
        m_ActivityNew.SetActive(show);
    }

    /// <summary>
    /// 设置菜单数字
    /// </summary>
    public void SetTotalCount()
    {
        // Slot 0 holds the summary dot and label, so the sum is shown there. If slot 0 has no dot,
        // nothing is updated.
        int index = 0;

        if (M_RedPoint[index] == null)
        {
            return;
        }
        int totalCount = 0;
        for (int i = 0; i < m_count.Length; i++)
        {
            totalCount += m_count[i];
        }
        M_RedCounts[index].text = totalCount > 0 ? totalCount.ToString() : string.Empty;
        M_RedPoint[index].SetActive(totalCount > 0 ? true : false);
    }

    /// <summary>
    /// 隐藏全部红点
    /// </summary>
    public void HideAllRedPoint()
    {       
            // Clears only the display. m_count keeps its values, so a later SetTotalCount shows
            // the old total again.
            for (int i = 0; i < ARRAYLENGTH; i++)
            {
                if (m_RedPoints[i])
                {
                        m_RedPoints[i].SetActive(false);
                }
                if(m_RedCounts[i])
                {
                    m_RedCounts[i].text = string.Empty;
                }
                if (m_EftRound[i])
                {
                    m_EftRound[i].enabled = false;
                }
            }
    }

    //打开背包
    void OnOpenBagView()
    {
        SetGameObjectActive(m_BagPanel, true);
    }
}
