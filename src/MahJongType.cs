/// <summary>
/// Big types of the mahjong dress-up items (ItemInformation.bigType): table dress-up or hand.
/// </summary>
public enum MahJongType
{
	HAND = ItemBigType.MJHand,
	AVATAR = ItemBigType.MJStage
}
