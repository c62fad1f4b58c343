/// <summary>
/// Which gift list of the ice box is requested.
/// </summary>
public enum BoxGiftListType
{
    GiftBoxSigle = 0,   //单个礼物盒
    GiftRemind,         //礼物提醒
}
