/*
 * View for the title-grouped shop. It announces itself on enable, turns buy-all and title-list
 * clicks into game events, and shows currency and deduction counts plus the title list supplied by
 * the controller.
 */
using UnityEngine;

public class DisneyShopView : ShopBaseView
{
    [SerializeField] 
    private UIEventListener m_BtnBuyAll;

    [SerializeField] 
    private UIDataView m_DataViewProductType;

    [SerializeField]
    private UILabel m_LabelGlodCount;

    [SerializeField]
    private UILabel m_LabelDiamondCount;

    [SerializeField]
    private UILabel m_LabelDeductionTenCount;

    [SerializeField]
    private UILabel m_LabelDeductionThousandCount;

    #region 初始化数据
    void OnEnable()
    {
        // Handlers are added on each enable and removed on each disable, so re-enabling the object
        // does not stack subscriptions.
        m_BtnBuyAll.onClick += OnBtnBuyAllClick;
        m_DataViewProductType.ItemClicked += OnProductTypeClick;
        GameEventControl.instance.TriggerEvent(GameEvent.DISNEYSHOP_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        m_BtnBuyAll.onClick -= OnBtnBuyAllClick;
        m_DataViewProductType.ItemClicked -= OnProductTypeClick;
        GameEventControl.instance.TriggerEvent(GameEvent.DISNEYSHOP_VIEW_CLOSE);
    }

    private void OnBtnBuyAllClick(GameObject obj)
    {
        // The button GameObject is passed on so the cart controller can start its add-to-cart
        // animation from its position.
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_ALLADDCART_CLICK, obj);
    }

    private void OnProductTypeClick(int cellIndex, int dataIndex, string message)
    {
        switch (message)
        {
            // Only cells reporting the "ProductType" message raise the title event, and it carries
            // the data index rather than the cell index.
            case "ProductType":
                GameEventControl.instance.TriggerEvent(GameEvent.DISNEYSHOP_PRODUCTTYPE_CLICK, dataIndex);
                break;
            default:
                break;
        }
    }

    public void SetGoldCount(int goldCount)
    {
        m_LabelGlodCount.text = goldCount.ToString();
    }

    public void SetDiamondCount(int diamondCount)
    {
        m_LabelDiamondCount.text = diamondCount.ToString();
    }

    public void SetDeductionTen(int deductionTenCount)
    {
        // Deduction counts are prefixed with x, so 5 shows as x5.
        m_LabelDeductionTenCount.text = "x" + deductionTenCount.ToString();
    }

    public void SetDeductionThousand(int deductionThousandCount)
    {
        m_LabelDeductionThousandCount.text = "x" + deductionThousandCount.ToString();
    }

    public void SetItemTypeData(DisneyProductTitleDataCollection dataCollection)
    {
        m_DataViewProductType.DataCollection = dataCollection;

        // The title list is activated, if it was inactive, only after its data is assigned.
        if (!m_DataViewProductType.gameObject.activeSelf)
        {
            m_DataViewProductType.gameObject.SetActive(true);
        }
    }
    #endregion

    public void PopupMessage(string message)
    {
        // The prompt is shown at a fixed position, with the object tagged Prompt passed along.
        PromptDlg.getInstance.init(message, new Vector3(0, 90, -250.0f), GameObject.FindGameObjectWithTag("Prompt"));
    }

    public void PopUpNoticeDlg(string message)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, message);
    }
}
