/// <summary>
/// Big types of the mahjong shop's items and of effects, as ItemInformation.bigType holds them.
/// </summary>
public enum ItemBigType : byte
{
    Effect = (byte)AvatarType.Effect,
    MJHand = 30,
    MJStage = 31,
}
