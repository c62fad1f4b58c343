/// <summary>
/// Sends the panel's open event with itself on Awake and the close event on destroy.
/// </summary>
public class TransfigurationPurchaseView : BaseView {
	void Awake ()
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_VIEW_OPEN, this);
	}
	
	void OnDestroy ()
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_VIEW_CLOSE);
	}
}
