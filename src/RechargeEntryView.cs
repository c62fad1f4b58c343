using UnityEngine;

/// <summary>
/// Recharge entry button; it registers with its controller on Awake and unregisters on destroy.
/// </summary>
public class RechargeEntryView : BaseView
{
	/// <summary>
	/// Which page the recharge panel opens on: the VIP page or the membership page.
	/// </summary>
	public enum VipState
	{
		VIP = 0,
		MEMVIP = 1,
	}

	[SerializeField] GameObject m_RedPointOfVip;
    // Use this for initialization
    void Awake()
    {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RECHARGEENTRY_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RECHARGEENTRY_VIEW_CLOSE);
    }

	public void RefreshRedPoint(bool active)
	{
		m_RedPointOfVip.SetActive(active);
	}
}
