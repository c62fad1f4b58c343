/// <summary>
/// Ready flag of a seat in a mahjong room: 0 not ready.
/// </summary>
public enum ROOM_MJ_READY_STATE
{
	NOT = 0
}
