/*
 * Rename dialog view. Awake raises BABYCHANGENAME_VIEW_OPEN with itself, so the controller fills
 * the labels through OnRefreshCostMoney. OnDestroy raises the close event, so each pair fires once
 * per instance, not per enable.
 */
using UnityEngine;
/// <summary>
/// 宝贝改名界面
/// </summary>
public class BabyChangeNameView : BaseView
{
    #region Property
    [SerializeField]
    private UILabel m_CurNameLabel;
    [SerializeField]
    private UIInput m_Input;
    [SerializeField]
    private UILabel m_CostMoney;
    [SerializeField]
    private UISprite m_CashSprite;
    [SerializeField]
    private PopupClose m_Close;
    #endregion

    #region Unity Message
    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYCHANGENAME_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYCHANGENAME_VIEW_CLOSE);
    }
    #endregion

    #region Public
    public void OnRefreshCostMoney(string curName, string cost, float alpha)
    {
        m_CurNameLabel.text = curName;
        m_CostMoney.text = cost;
        m_CashSprite.alpha = alpha;
    }

    private void OnClickChangeBabyName()
    {
        // Sends the typed text and the displayed current name, which the controller compares to
        // reject an unchanged name.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYCHANGENAME_CLICK, m_Input.text, m_CurNameLabel.text);
    }

    public void CloseView()
    {
        m_Close.Close();
    }
    #endregion
}
