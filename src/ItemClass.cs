/// <summary>
/// Item big types by name, as ItemInformation.bigType holds them (the values of AvatarType).
/// </summary>
public enum ItemClass
{
    装备 = (int)AvatarType.Avatar,
    道具 = (int)AvatarType.Prop,
}
