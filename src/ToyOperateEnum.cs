/// <summary>
/// What a player does with a toy of the community scene.
/// </summary>
public enum ToyOperateEnum
{
	CLICK_ENTER,
	TRIGGER_ENTER,
	LEAVE,
	RELEASE
}
