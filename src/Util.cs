/// <summary>
/// Short form of raising a game event through GameEventControl.
/// </summary>
public static class Util
{
    public static void SendMessage(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }
}
