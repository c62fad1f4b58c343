/// <summary>
/// Item big types by name, as ItemInformation.bigType holds them (the values of AvatarType).
/// </summary>
public enum ItemClass
{
    道具 = (int)AvatarType.Prop,
}
