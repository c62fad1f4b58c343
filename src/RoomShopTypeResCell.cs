/*
 * Draws one title tab of the shop's type list from a shifted title key, switching between
 * unchecked and checked sprites by whether RoomShopData marks that title as selected.
 */
using UnityEngine;

/// <summary>
/// 房间物品的2级菜单操控呢范围内的类
/// </summary>
public class RoomShopTypeResCell : ResourceCell
{
    [SerializeField]
    private UISprite m_SpriteBG;
    [SerializeField]
    private UISprite m_SpriteTitleName;
    [SerializeField]
    private UISprite m_SpriteBGCheck;
    [SerializeField]
    private UISprite m_SpriteTitleNameCheck;
    [SerializeField]
    private BoxCollider m_BoxCollider;
    public override void RefreshValue()
    {
        int title = (int)_ResourceGridReadReceiver.content;
        SetCell(title);
    }

    private void SetCell(int title)
    {
        RoomShopData data = DataShortcut.M_RoomShopData;
        // Sprite names come from the title name: a title named Hat uses HatUnCheck when unselected
        // and Hat when selected.
        string nameSprite = data.GetTypeTitleName(title);
        m_SpriteTitleName.spriteName = nameSprite + "UnCheck";
        m_SpriteTitleNameCheck.spriteName = nameSprite;
        // Selected shows only the check pair of sprites; unselected shows only the plain pair.
        bool check = data.IsTypeSelected(title);
        m_SpriteBG.alpha = check ? 0 : 1;
        m_SpriteBGCheck.alpha = check ? 1 : 0;
        m_SpriteTitleName.alpha = check ? 0 : 1;
        m_SpriteTitleNameCheck.alpha = check ? 1 : 0;
    }
}
