/*
 * NGUI defeat popup with label references assigned in the inspector. It announces itself on Awake
 * and OnDestroy so the controller can bind and unbind it. Button clicks are passed on as game
 * events, and recharge goes through a confirm dialog before its request event is raised.
 */
using UnityEngine;

public class MahjongDefeatView : BaseView {

    #region Field

    [SerializeField]
    UILabel m_TiltleContinue;
    [SerializeField]
    UILabel m_Count;
    [SerializeField]
    UILabel m_Recharge;
    [SerializeField]
    UILabel m_Defeat;
    [SerializeField]
    UILabel m_RechargeTitle;
    [SerializeField]
    GameObject m_RechargeDlg;
    [SerializeField]
    PopupClose m_PopClose;
    [SerializeField]
    UISprite m_Icon;
    [SerializeField]
    UILabel m_Time;
    #endregion

    private void Awake()
    {
        // Sends itself with the open event so the controller can use this instance as its view.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGDEFEAT_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGDEFEAT_VIEW_CLOSE);
    }

    /// <summary>
    /// The order matters: title, icon sprite name, count, defeat text, recharge text and recharge
    /// dialog title, as passed by the controller.
    /// </summary>
    public void SetDefeatView(string label1,string label2,string label3,string label4,string label5, string label6)
    {
        m_TiltleContinue.text = label1;
        m_Icon.spriteName = label2;
        m_Count.text = label3;
        m_Defeat.text = label4;
        m_Recharge.text = label5;
        m_RechargeTitle.text = label6;
    }

    public void Refresh()
    { 
        
    }

    public void OnDefeatClick()
    {
        Singleton<LogManager>.instance.DebugLogError("your had defeated");
        // Raises the give-up request before closing so the controller still handles it. The
        // countdown coroutine also calls this method.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGDEFEAT_DEFEAT_REQ);
        m_PopClose.Close();
    }

    void OnRechargeClick()
    {
        Singleton<LogManager>.instance.DebugLogError("Continue to recharge");
        // Only shows the confirm dialog. The request is sent by OnRechargeConfirmClick.
        m_RechargeDlg.SetActive(true);
    }

    void OnRechargeConfirmClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGDEFEAT_RECHARGE_REQ);
    }

    void OnRechargeCloseClick()
    {
        m_RechargeDlg.SetActive(false);
    }


    public void SetRefreshTime(string time)
    {
        m_Time.text = time;
    }

    public void Close()
    {
        m_PopClose.Close();
    }
}
