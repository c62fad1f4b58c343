/// <summary>
/// Kind of room a chased player is in; the server sends it as a byte, and it decides which fields
/// follow in the chase reply.
/// </summary>
public enum ChaseRoomType
{
	None,
	Channel,
	BaseRoom,
	MJRoom,
	WorldRoom,
	InterActiveCommunity
}
