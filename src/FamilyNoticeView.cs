/*
 * Notice panel view that reports its own opening and closing on the game event bus. When the
 * change action fires, it forwards the edited input text to the controller.
 */
using UnityEngine;

public class FamilyNoticeView : BaseView 
{
	[SerializeField] UIInput m_NoticeText;

	private void Awake()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYNOTICE_VIEW_OPEN, this);
	}

	private void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYNOTICE_VIEW_CLOSE);
	}

	public void RefreshNoticeText(string text)
	{
		m_NoticeText.text = text;
	}

	private void OnChangeNotice()
	{
		// Sends whatever the input holds at that moment, even if it is empty.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYNOTICE_CHANGE_CLICK, m_NoticeText.text);
	}
}
