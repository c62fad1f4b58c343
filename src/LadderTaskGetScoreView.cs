/*
 * Dialog opened from a task box. Awake and OnDestroy raise the open and close events that attach
 * it to and detach it from LadderTaskGetScoreControl. Its three GetScore methods raise click
 * events carrying indexes 0, 1 and 2. SetVal fills the two shown options from the task model's
 * lists, and CloseView hands closing to the attached PopupClose.
 */
using UnityEngine;

/// <summary>
/// 点击宝箱显示的界面
/// </summary>
public class LadderTaskGetScoreView : BaseView
{
    [SerializeField]
    private UILabel m_Demond1;
    [SerializeField]
    private UISprite m_mulity1;
    [SerializeField]
    private UISprite m_mulity2;
    [SerializeField]
    private UILabel m_Demond2;
    [SerializeField]
    private PopupClose m_PopupClose;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASKGETSCORE_VIEW_OPEN, new object[] { this });
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASKGETSCORE_VIEW_CLOSE, new object[] { });
    }

    /// <summary>
    /// 设置显示
    /// </summary>
    /// <param name="sDouble"></param>
    /// <param name="ssPend"></param>
    public void SetVal(string[] sDouble, string[] ssPend)
    {
        // Entries 1 and 2 of the split lists fill the two displayed options, and entry 0 gets no
        // sprite or cost here. Each array therefore needs at least three entries, or this throws.
        m_mulity1.spriteName = sDouble[1];
        m_mulity2.spriteName = sDouble[2];
        m_Demond1.text = "X" + ssPend[1];
        m_Demond2.text = "X" + ssPend[2];
    }

    /// <summary>
    /// 领取
    /// </summary>
    private void GetScore1()
    {
        // Each GetScore method sends its own button index, starting at 0 here, which the control
        // uses to index M_Double.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASKGETSCORE_BTN_CLICK, new object[] { 0 });
    }

    /// <summary>
    /// 领取
    /// </summary>
    private void GetScore2()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASKGETSCORE_BTN_CLICK, new object[] { 1 });
    }

    /// <summary>
    /// 领取
    /// </summary>
    private void GetScore3()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASKGETSCORE_BTN_CLICK, new object[] { 2 });
    }

    /// <summary>
    /// 点击右上角关闭按钮
    /// </summary>
    private void OnCloseViewClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASKGETSCORE_CLOSEBTN_CLICK, new object[] { });
    }

    /// <summary>
    /// 关闭当前界面
    /// </summary>
    public void CloseView()
    {
        m_PopupClose.Close();
    }
}
