/// <summary>
/// Which buy panel prefab PanelBuySingleControl loads.
/// </summary>
public enum BuyPanelType
{
    Normal,
    FriendsBlog,
}
