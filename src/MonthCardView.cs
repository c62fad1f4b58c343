/*
 * Displays the month card panel and relays its button press. Awake and OnDestroy announce the view
 * opening and closing through the game event singleton, passing the instance on open. Callers then
 * fill the view through RefreshEndTime, RefreshUI and RefreshMonthCardData.
 */
using UnityEngine;

public class MonthCardView : BaseView
{
	[SerializeField]
	UILabel m_endTime;
	[SerializeField]
	public int m_DiamondCount;
	[SerializeField]
	public int m_RMB;
	[SerializeField] private UIImageButton m_ButtonImage;
	[SerializeField] private GameObject m_MonthCardPanel;
	[SerializeField] private GameObject m_BtnEffect;

	[SerializeField] private ResourceLoad[] m_Avatar2D;
	[SerializeField] private UILabel[] m_ItemTime;
	[SerializeField] private UIEventListener[] m_Listener;

    void Awake()
    {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MONTHCARD_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MONTHCARD_VIEW_CLOSE);
    }

	public void RefreshEndTime(int day, int state)
	{
		m_endTime.text = string.Format(UserMgr.getInstance.languageReader["MONTH_CARD_TIME"], day);
		m_endTime.gameObject.SetActive(state != 2);
	}

	void ButtonClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MONTHCARD_BUTTON_CLICK);
	}

	void EffectSwitch(bool active)
	{
		m_BtnEffect.SetActive(active);
	}

	/// <summary>
	/// Sprites by state: 0 → lingqu, 1 → yilingqu, anything else → goumai. The pressed sprite adds
	/// "an" except for 1, so state 0 presses as lingquan. Only state 1 hides the effect.
	/// </summary>
	public void RefreshUI(byte state)
	{
		EffectSwitch(state != 1);
		string text = string.Empty;
		if (state == 0)
			text = "lingqu";
		else if (state == 1)
			text = "yilingqu";
		else
			text = "goumai";

		UIImageButton imgButton = m_ButtonImage;
		imgButton.target.spriteName = text;
		imgButton.normalSprite = text;
		imgButton.hoverSprite = text;
		imgButton.pressedSprite = text + (state == 1 ? string.Empty : "an");
	}

	public void RefreshMonthCardData()
	{
		var m = DataShortcut.M_PayData;
		var idx = 0;
		// Entries fill slots in enumeration order, so each serialized array needs at least as many
		// elements as GetMonthCardData returns. itemCode is declared inside the loop, so each
		// click handler keeps its own key.
		foreach(var dataItem in m.GetMonthCardData())
		{
			var itemCode = dataItem.Key;
			m_Avatar2D[idx].resourceName = dataItem.Value.GetResourceName();
            m_ItemTime[idx].text = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_X] + dataItem.Value.GetTimes();
			m_Listener[idx].onClick = (g)=>{
                SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice", 0f);
			};
            ++idx;
		}
	}
}
