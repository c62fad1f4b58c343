/*
 * Renders one grid cell of the compose screen from the product at the cell's grid index in
 * ComposeData. The product state switches the opened, completed and received markers, and the grid
 * selector switches the selection frames. For a non-zero product id, it also sets the item icon,
 * the names and an equipped marker, looked up through the shop and item tables.
 */
using UnityEngine;

public class ComposeCell : ResourceCell
{
    [SerializeField]
    private GameObject m_Opened;
    [SerializeField]
    private GameObject m_Unopened;

    [SerializeField]
    private GameObject m_Compelect;
    [SerializeField]
    private GameObject m_Uncompelect;
    [SerializeField]
    private GameObject m_Received;

    [SerializeField]
    private ResourceLoad m_avatar;
    [SerializeField]
    private GameObject m_Selected;

    [SerializeField]
    private GameObject m_CompelectSelected;
    [SerializeField]
    private GameObject m_UnSelected;

    [SerializeField]
    private UILabel m_ComplectedName;
    [SerializeField]
    private UILabel m_UnSelectedName;
    [SerializeField]
    private UILabel m_UnComplectedName;

    [SerializeField]
    private ResourceGridSelect m_PaiSelect;

    #region overrideMethod
    public override void RefreshValue()
    {
        int index = _ResourceGridReadReceiver.gridIndex;
        ComposeData.ComposeProductInfo ComposeProduct = DataShortcut.M_ComposeData.GetComposeProductByIndex(index);

        m_Opened.SetActive(!ComposeProduct.M_IsUnopened);
        m_Unopened.SetActive(ComposeProduct.M_IsUnopened);

        m_Compelect.SetActive(ComposeProduct.M_IsCompelected);
        m_Uncompelect.SetActive(!ComposeProduct.M_IsCompelected);
        m_Received.SetActive(ComposeProduct.M_IsReceived);

        m_CompelectSelected.SetActive(m_PaiSelect.selectDirected);
        m_UnSelected.SetActive(m_PaiSelect.notSelectDirected);

        // Product id 0 is the value Reset leaves in a slot. For such a slot, the icon, the names
        // and the equipped marker are left as they were.
        if (ComposeProduct.GetProductId() != 0)
        {
            ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[ComposeProduct.GetProductId()];
            int itemCode = shopInfo.itemCode;
            AvatarInfo avatarID = DataShortcut.M_ComposeData.M_AvatarInfoRole;
            // Checked against the preview avatar built by InitRoleInfo, so items tried on in this
            // screen show as selected.
            m_Selected.SetActive(avatarID.IsEquip(itemCode));

            ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
            string itemName = itemInfo.itemName;
            m_avatar.resourceName = itemCode.ToString();
            m_ComplectedName.text = itemName;
            m_UnComplectedName.text = itemName;
            m_UnSelectedName.text = itemName;
        }

    }
    #endregion
}
