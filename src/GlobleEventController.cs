/// <summary>
/// Event-control singleton keyed by int, with no members beyond its base.
/// </summary>
public class GlobleEventController : EventControlSingleton<GlobleEventController, int>
{

}
