/// <summary>
/// A handler of the game's events (GameEvent, DanceEvent, ...): the event's arguments as the trigger
/// passed them.
/// </summary>
public delegate void EventHandler(params object[] objs);
