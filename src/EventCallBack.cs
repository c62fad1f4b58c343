/// <summary>
/// Called back with what an event handler made, e.g. the effect object of DanceEvent.RoleEffect.
/// </summary>
public delegate void EventCallBack(object[] args);
