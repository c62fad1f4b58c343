/// <summary>
/// Short name for the game's event hub: GameEventSingleton.instance is the one GameEventControl
/// instance that Singleton&lt;EventControlSingleton&lt;GameEventControl, GameEvent&gt;&gt; holds.
/// </summary>
public class GameEventSingleton : Singleton<EventControlSingleton<GameEventControl, GameEvent>>
{
}
