/*
 * Shows the player's money, level and coin labels. Awake announces the view with
 * PROPERTY_VIEW_OPEN, passing itself so the controller can register and fill it, and OnDestroy
 * raises PROPERTY_VIEW_CLOSE. RefreshProperty writes one value into the matching label.
 */
using UnityEngine;

public class PropertyView : BaseView
{
    //金钱
    [SerializeField]
    private UILabel m_GCash;
    //元宝
    [SerializeField]
    private UILabel m_MCash;
    //等级
    [SerializeField]
    private UILabel m_Level;
    /// <summary>
    /// Text placed before the level number; for example, "Lv" and 12 show "Lv12".
    /// </summary>
    [SerializeField]
    private string m_LevelPro;
    [SerializeField]
    private UILabel m_Mahjong;


    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PROPERTY_VIEW_OPEN, this);
    }
    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PROPERTY_VIEW_CLOSE);
    }

    public void RefreshProperty(userProperty property, int value)
    {
        // Unassigned labels are skipped, so a view can show any subset of properties. A property
        // with no case here changes nothing.
        switch (property)
        {
            case userProperty.GCash:
                if (m_GCash != null)
                {
                    m_GCash.text = value.ToString();
                }
                break;
            case userProperty.MCash:
                if (m_MCash != null)
                {
                    m_MCash.text = value.ToString();
                }
                break;
            case userProperty.Level:
                if (m_Level != null)
                {
                    m_Level.text = m_LevelPro+ value.ToString();
                }
                break;
            case userProperty.RelaxationCoin:
                if (m_Mahjong != null)
                {
                    // The coin count goes through CommonUtil.ForMatCoinNumber instead of a plain
                    // ToString.
                    m_Mahjong.text = CommonUtil.ForMatCoinNumber(value).ToString();
                }
                break;
        }
    }
}
