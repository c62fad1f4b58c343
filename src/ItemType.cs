/// <summary>
/// Small types of the props (ItemClass.道具), as ItemInformation.smallType holds them.
/// </summary>
public enum ItemType
{
    改名卡 = (int)PropSmallType.RenameCard,
}
