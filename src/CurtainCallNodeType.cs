/// <summary>
/// Kind of a curtain-call node of a super-team show stage; stored as an int in the stage file.
/// </summary>
public enum CurtainCallNodeType
{
	MoveAndSit = 0,//谢幕路径点
	ShowPosition,//谢幕站位
}
