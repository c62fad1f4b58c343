/// <summary>
/// Item types asked for with BackPackMessage.OnGetItemsByTypeReq.
/// </summary>
public enum BackPackItemType
{
	MotionItem = 18,//动作道具，换装界面也按18请求
}
