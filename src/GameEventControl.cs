/// <summary>
/// Specializes EventControlSingleton for GameEvent; OnAwake below registers a socket-connect
/// handler through its instance.
/// </summary>
public class GameEventControl : EventControlSingleton<GameEventControl, GameEvent>
{
}
