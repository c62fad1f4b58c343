/// <summary>
/// Couple state of a room player; ING means married with a ring.
/// </summary>
public enum RingState
{
	ING = 1
}
