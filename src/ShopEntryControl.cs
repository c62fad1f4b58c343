/// <summary>
/// The shop entrance (State.StateShopEntry): its buttons go to the shop mall, the Disney shop, or
/// back to the lobby.
/// </summary>
public class ShopEntryControl : BaseControl
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.SHOPENTRY_NORMALSHOPCLICK, OnNormalShopClick);
        AddCustomerEvent(GameEvent.SHOPENTRY_DISNEYSHOPCLICK, OnDisneyShopClick);
        AddCustomerEvent(GameEvent.SHOPENTRY_EXITCLICK, OnExitClick);
    }

    private void GoTo(State state)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, state);
    }

    private void OnNormalShopClick(params object[] objs)
    {
        GoTo(State.StateShop);
    }

    private void OnDisneyShopClick(params object[] objs)
    {
        GoTo(State.StateDisneyShop);
    }

    private void OnExitClick(params object[] objs)
    {
        GoTo(State.StateLobby);
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
