/*
 * Animates the rank menu and reports the chosen entry. Awake registers the view and hooks the exit
 * button, the rank buttons and every m_Tween finish to Tweenfinish. A rank click is accepted once
 * three tweens have finished. It plays the chosen button's particles and reverses the other
 * buttons' tweens. When the finish count reaches five, Tweenfinish raises the event for the chosen
 * type.
 */
using UnityEngine;

public class RankEntryView : BaseView
{
    /// <summary>
    /// Values follow the order of m_RankListBtn: index 0 is star, 1 is week and 2 is total.
    /// </summary>
    public enum RankEntryType
    {
        StarRank = 0,
        WeekRank = 1,
        TotalRank = 2,
    };

    [SerializeField]
    private GameObject m_BtnExit;
    [SerializeField]
    private GameObject[] m_RankListBtn;

    [SerializeField]
    private TweenPosition[] m_Tween;
    [SerializeField]
    private TweenPosition[] m_Tween2;
    [SerializeField]
    private ParticleSystem[] m_Particles;
    [SerializeField]
    private ParticleSystem[] m_Particles2;
    [SerializeField]
    private GameObject[] m_Particles3;

    /// <summary>
    /// Counts finished m_Tween tweens; only m_Tween is hooked, not m_Tween2.
    /// </summary>
    private int m_Cnt;
    private bool isClick;
    private RankEntryType m_EntryType;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_VIEW_OPEN,this);

        UIEventListener.Get(m_BtnExit).onClick = OnExitBtnClick;
        foreach (GameObject item in m_RankListBtn)
        {
            UIEventListener.Get(item).onClick = OnRankBtnClick;
        }
        
        foreach (TweenPosition item in m_Tween)
        {
            item.onFinished = Tweenfinish;
        }
            
        m_Cnt = 0;
    }

    void OnRankBtnClick(GameObject btn)
    {
        // Clicks are ignored before three tweens have finished and after the first accepted click.
        if (m_Cnt < 3 || isClick) return;
        isClick = true;
        for (int i = 0; i < m_RankListBtn.Length; i++)
        {
            if (btn == m_RankListBtn[i])
            {
                m_Particles[i].Play(true);
                m_Particles2[i].Play(true);
                m_EntryType = (RankEntryType)i;
            }
            else
            {
                // Each reversed m_Tween adds one to m_Cnt when it finishes. With three buttons,
                // the two unchosen ones bring the count from 3 to 5.
                m_Tween[i].Play(false);
                m_Tween2[i].Play(false);
                m_Particles3[i].SetActive(false);
            }
        }
    }

    void Tweenfinish(UITweener tween)
    {
        m_Cnt++;
        // For example, pressing button 2 records TotalRank, and the fifth finish raises
        // RANKENTRY_TOTALRANK_CLICK.
        if (m_Cnt >= 5)
        {
            if (m_EntryType == RankEntryType.TotalRank)
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_TOTALRANK_CLICK);
            else if (m_EntryType == RankEntryType.WeekRank)
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_WEEKRANK_CLICK);
            else if (m_EntryType == RankEntryType.StarRank)
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_STARRANK_CLICK);
        }
    }

    void OnExitBtnClick(GameObject btn)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_EXIST_CLICK);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_VIEW_CLOSE);
    }
}
