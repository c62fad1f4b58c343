/// <summary>
/// Steps numbered 0 (CheckIn) to 13 (Horse); _Last is 14, their count.
/// </summary>
internal enum NewStep
{
	CheckIn,
	Lobby,
	CreateRoom,
	EnterRoom,
	Shoes,
	RightHand,
	Wing,
	Tail,
	Pack,
	Pate,
	Shoulder,
	Leg,
	Glasses,
	Horse,
	_Last
}
