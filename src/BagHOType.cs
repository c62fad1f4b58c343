/// <summary>
/// Count sent with a bag double-click request (BackPackMessage.HODblClickReq): putting an item on uses one.
/// </summary>
public enum BagHOType
{
	Put_On = 1
}
