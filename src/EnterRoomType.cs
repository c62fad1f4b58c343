/// <summary>
/// What the enter-room dialog asks for: a room number or a room's password.
/// </summary>
public enum EnterRoomType
{
	RoomId,
	RoomPwd
}
