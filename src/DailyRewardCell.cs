/*
 * Shows one daily reward marker: a threshold label tinted by position, the item icon, a count
 * label, an accepted mark and a glow when the reward can be claimed. Init sets everything at once;
 * SetRewardState later updates only the accepted state. A click raises an event carrying the
 * cell's index and item code.
 */
using UnityEngine;

public class DailyRewardCell : MonoBehaviour
{
    /// <summary>
    /// Label tint endpoints per channel, on a 0–255 scale. colorLerp 0 gives (34,140,255), 1 gives
    /// (255,0,29) and 0.5 gives about (144.5,70,142), before each value is divided by 255.
    /// </summary>
    const int colorRMin = 34;
    const int colorRMax = 255;
    const int colorGMin = 140;
    const int colorGMax = 0;
    const int colorBMin = 255;
    const int colorBMax = 29;

    [SerializeField]
    UILabel m_LabelActiveValue;
    [SerializeField]
    GameObject m_ObjAccepted;
    [SerializeField]
    ResourceLoad m_ResLoadIcon;
    [SerializeField]
    UIEventListener m_ButtonReward;
    [SerializeField]
    UILabel m_LabelCount;
    [SerializeField]
    GameObject m_EffectCanAccept;

    /// <summary>
    /// Stays -1 until Init runs; GetDailyRewardCellByID in the view matches cells on this value.
    /// </summary>
    int m_Index = -1;
    int m_ItemCode = -1;

    void Awake()
    {        
        m_ButtonReward.onClick += OnRewardClick;
    }

    void OnDestroy()
    {
        m_ButtonReward.onClick -= OnRewardClick;
    }

    public int M_Index
    {
        get
        {
            return m_Index;
        }
    }

    public void Init(int index, int itemCode, int count, int activeValue, float colorLerp, bool canAccept, bool accepted = false)
    {
        m_Index = index;
        m_ItemCode = itemCode;
        m_LabelActiveValue.text = activeValue.ToString();
        m_LabelActiveValue.color = new Color((colorRMin + colorLerp * (colorRMax - colorRMin)) / 255.0f, (colorGMin + colorLerp * (colorGMax - colorGMin)) / 255.0f, (colorBMin + colorLerp * (colorBMax - colorBMin)) / 255.0f);
        m_LabelActiveValue.effectColor = m_LabelActiveValue.color;
        m_ResLoadIcon.resourceName = itemCode.ToString();

        SetRewardState(accepted);        
        // A count above 1 shows the localized prefix followed by the number; a count of 1 or less
        // leaves the label empty.
        m_LabelCount.text = count > 1 ? UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_X] + count.ToString() : string.Empty;
        // The glow shows only when the threshold is reached and the reward has not been taken yet.
        SetRewardEffectState(canAccept && !accepted);       
    }

    public void SetRewardState(bool accepted)
    {
        m_ObjAccepted.SetActive(accepted);
        // Marking the reward accepted also turns off the glow and shrinks the cell. Passing false
        // does not bring the glow back.
        if (accepted)
        {
            SetRewardEffectState(false);
        }
    }

    void SetRewardEffectState(bool state)
    {        
        // A claimable cell is shown at full scale; every other cell is shrunk to 0.8.
        gameObject.transform.localScale = state ? Vector3.one : new Vector3(0.8f, 0.8f, 0.8f);
        m_EffectCanAccept.SetActive(state);
    }

    void OnRewardClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVETASK_DAILYREWARD_CLICK, m_Index, m_ItemCode);
    }
}
