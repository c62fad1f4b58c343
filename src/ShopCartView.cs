/*
 * Displays the shop cart and turns its UI input into game events; the cart rules live in
 * ShopCartControl. OnEnable subscribes the widget callbacks and then raises SHOP_CARTVIEW_OPEN
 * with this view as its argument. OnDisable unsubscribes them and raises SHOP_CARTVIEW_CLOSE, so
 * input is forwarded only while the view is enabled. The controller writes values back through
 * write-only properties that format labels, and through methods that switch panels, button sprites
 * and the visible purchase options.
 */
using UnityEngine;
using System;

public class ShopCartView : BaseView
{
    //我的资源
    [SerializeField] private UILabel labelGoldCount;//我拥有的金币数量
    [SerializeField] private UILabel labelDiamondCount;//我拥有的钻石数量
    [SerializeField] private UILabel labelTicketTenCount;//我拥有的小折扣券数量
    [SerializeField] private UILabel labelTicketHundredCount;//我拥有的大折扣券数量

    [SerializeField]
    private UISprite m_SpriteTicketTen;//折扣券10图标
    [SerializeField]
    private UISprite m_SpriteTicketHundred;//折扣券100图标
    [SerializeField]
    private UISprite m_SpriteTicketBG;//折扣券背景


    //订单中
    [SerializeField] private UILabel labelDiamondCostTotal;//购物车中需要的钻石总数
    [SerializeField] private UILabel labelTicketTenUse;//小折扣券消费值
    [SerializeField] private UILabel labelTicketHundredUse;//大折扣券消费值
    [SerializeField] private UILabel labelDiamondReduce1;//小折扣券价值
    [SerializeField] private UILabel labelDiamondReduce2;//大折扣券价值
    [SerializeField] private UILabel labelDiamondActually;//实际需要支付的钻石总数
    [SerializeField] private UILabel labelGoldActually;//实际需要支付的金币总数
    [SerializeField] private UICheckbox checkBoxSelAll; // 全选checkbox

    [SerializeField] private UILongClickListener btnTicketTenUseAdd;//小折扣券消费加按钮
    [SerializeField] private UILongClickListener btnTicketTenUseReduce;//小折扣券消费减按钮
    [SerializeField] private UILongClickListener btnTicketHundredAdd;//大折扣券消费加按钮面板
    [SerializeField] private UILongClickListener btnTicketHundredReduce;//大折扣券消费减按钮面板

    [SerializeField] private UICheckbox btnBuy; //购买按钮
    [SerializeField] private UICheckbox btnGift; //赠送按钮
    [SerializeField] private UICheckbox btnAgencyPay; //代付按钮

    [SerializeField] private UIDataView dataViewCartList; //购物车商品列表

    [SerializeField] private UIEventListener btnConfirm; //确认按钮

    [SerializeField] private UIPanel panelFriendList;//好友选择面板
    [SerializeField] private UIDataView dataViewFriendList;//好友列表

    [SerializeField] private Transform m_TransPopupNode;

    [SerializeField] private UISprite m_SpriteDeductionTenAdd;
    [SerializeField] private UISprite m_SpriteDeductionTenReduce;
    [SerializeField] private UISprite m_SpriteDeductionHundredAdd;
    [SerializeField] private UISprite m_SpriteDeductionHundredReduce;

    /// <summary>
    /// Two alternative voucher panels; SetDeductionState activates exactly one of them.
    /// </summary>
    [SerializeField] private GameObject m_ObjNoDeductionUse;
    [SerializeField] private GameObject m_ObjDeductionUse;
    /// <summary>
    /// Cost labels for the no-deduction panel. The goldUseTotal and diamondUseActually setters
    /// write these along with the main labels, so whichever panel is shown is up to date.
    /// </summary>
    [SerializeField] private UILabel m_LabelNoDeducGold;
    [SerializeField] private UILabel m_LabelNoDeducDiamond;

    [SerializeField]
    private PopupClose m_PopupClose;

    private float m_MaskDepth = 0f;
    private int m_MaskLayer = 0;

    private int friendListIndex = -1;

    // ticket指的是折扣卷
    void OnEnable()
    {
        // Callbacks are attached before the open event is raised, so the controller initialises
        // against a view that already forwards input.
        checkBoxSelAll.onStateChange += OnCheckBoxSelAllClick;

        btnTicketTenUseAdd.onLongClick += OnTicketTenUseAddClick;
        btnTicketTenUseReduce.onLongClick += OnTicketTenUseReduceClick;
        btnTicketHundredAdd.onLongClick += OnTicketHundredAddClick;
        btnTicketHundredReduce.onLongClick += OnTicketHundredReduceClick;

        btnBuy.onStateChange += OnBtnBuyClick;
        btnGift.onStateChange += OnBtnGiftClick;
        btnAgencyPay.onStateChange += OnBtnAgencyPayClick;

        btnConfirm.onClick += OnButtonConfirmClick;

        dataViewCartList.ItemClicked += OnCartListCellClick;

        friendListIndex = -1;

        // ShopCartControl listens for this event; its OnInitView takes the view from objs[0].
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CARTVIEW_OPEN, this);
    }

    void OnDisable()
    {
        // Removes exactly the handlers added in OnEnable, so repeated enables do not stack
        // duplicate callbacks.
        checkBoxSelAll.onStateChange -= OnCheckBoxSelAllClick;

        btnTicketTenUseAdd.onLongClick -= OnTicketTenUseAddClick;
        btnTicketTenUseReduce.onLongClick -= OnTicketTenUseReduceClick;
        btnTicketHundredAdd.onLongClick -= OnTicketHundredAddClick;
        btnTicketHundredReduce.onLongClick -= OnTicketHundredReduceClick;

        btnBuy.onStateChange -= OnBtnBuyClick;
        btnGift.onStateChange -= OnBtnGiftClick;
        btnAgencyPay.onStateChange -= OnBtnAgencyPayClick;

        btnConfirm.onClick -= OnButtonConfirmClick;

        dataViewCartList.ItemClicked -= OnCartListCellClick;

        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CARTVIEW_CLOSE);
    }

    /// <summary>
    /// The controller passes the cart's data here, and cell clicks report their dataIndex into this
    /// same collection.
    /// </summary>
    public void SetListDataCollection(IDataCollection dataCollection)
    {
        dataViewCartList.DataCollection = dataCollection;
    }

    public int goldCount
    {
        set
        {
            labelGoldCount.text = value.ToString();
        }
    }
    public int diamondCount
    {
        set
        {
            labelDiamondCount.text = value.ToString();
        }
    }
    /// <summary>
    /// Example: 3 is shown as "x3". The other count and use setters below use the same prefix.
    /// </summary>
    public int ticketTenCount
    {
        set
        {
            labelTicketTenCount.text = "x" + value.ToString();
        }
    }
    public int ticketHundredCount
    {
        set
        {
            labelTicketHundredCount.text = "x" + value.ToString();
        }
    }
    public int ticketTenUse
    {
        set
        {
            labelTicketTenUse.text = "x" + value.ToString();
        }
    }
    public int ticketHundredUse
    {
        set
        {
            labelTicketHundredUse.text = "x" + value.ToString();
        }
    }
    public int diamondTotal
    {
        set
        {
            labelDiamondCostTotal.text = value.ToString();
        }
    }
    public int diamondReduceTen
    {
        set
        {
            labelDiamondReduce1.text = value.ToString();
        }
    }
    public int diamondReduceHundred
    {
        set
        {
            labelDiamondReduce2.text = value.ToString();
        }
    }
    /// <summary>
    /// Writes both the deduction and the no-deduction label.
    /// </summary>
    public int diamondUseActually
    {
        set
        {
            labelDiamondActually.text = value.ToString();
            m_LabelNoDeducDiamond.text = value.ToString();
        }
    }
    public int goldUseTotal
    {
        set
        {
            labelGoldActually.text = value.ToString();
            m_LabelNoDeducGold.text = value.ToString();
        }
    }

    /// <summary>
    /// In VIP state, the gift and agency-pay toggles are hidden.
    /// </summary>
    public void SetVIPState(bool state) // VIP时不显示部分选项
    {
        btnGift.gameObject.SetActive(!state);
        btnAgencyPay.gameObject.SetActive(!state);
    }

    public void SetCkbAllState(bool state)
    {
        checkBoxSelAll.SetState(state);
    }

    public void SetDeductionState(bool isUse)
    {
        m_ObjDeductionUse.SetActive(isUse);
        m_ObjNoDeductionUse.SetActive(!isUse);
    }

    /// <summary>
    /// Hides the voucher counts and icons by setting their alpha to 0 rather than deactivating
    /// them, and switches to the no-deduction panel.
    /// </summary>
    public void SetNoDeduction() // 不能用折扣卷
    {
        SetDeductionState(false);
        labelTicketTenCount.alpha = 0f;
        labelTicketHundredCount.alpha = 0f;
        m_SpriteTicketTen.alpha = 0f;
        m_SpriteTicketHundred.alpha = 0f;
        m_SpriteTicketBG.alpha = 0f;
    }

    /// <summary>
    /// Active uses the plain sprite name and inactive the variant ending in "01". Only the look
    /// changes: the button still raises events, and the controller's bounds checks stop the count
    /// at its limits.
    /// </summary>
    public void SetDeductionTenAddState(bool isActive)
    {
        if (isActive)
            m_SpriteDeductionTenAdd.spriteName = "G_Bt_s_AddBt";
        else
            m_SpriteDeductionTenAdd.spriteName = "G_Bt_s_AddBt01";
    }

    public void SetDeductionTenReduceState(bool isActive)
    {
        if (isActive)
            m_SpriteDeductionTenReduce.spriteName = "G_Bt_s_MinusBt";
        else
            m_SpriteDeductionTenReduce.spriteName = "G_Bt_s_MinusBt01";
    }

    public void SetDeductionHundredAddState(bool isActive)
    {
        if (isActive)
            m_SpriteDeductionHundredAdd.spriteName = "G_Bt_s_AddBt";
        else
            m_SpriteDeductionHundredAdd.spriteName = "G_Bt_s_AddBt01";
    }

    public void SetDeductionHundredReduceState(bool isActive)
    {
        if (isActive)
            m_SpriteDeductionHundredReduce.spriteName = "G_Bt_s_MinusBt";
        else
            m_SpriteDeductionHundredReduce.spriteName = "G_Bt_s_MinusBt01";
    }

    /// <summary>
    /// Closing goes through PopupClose. Disabling the view then raises SHOP_CARTVIEW_CLOSE in
    /// OnDisable.
    /// </summary>
    public void CloseCart()
    {
        m_PopupClose.Close();
    }

    public void ShowPanelFriendList()
    {
        SetGameObjectActive(panelFriendList.gameObject, true);
    }

    public void HidePanelFriendList()
    {
        SetGameObjectActive(panelFriendList.gameObject, false);
    }

    public void PopupMessage(string message)
    {
        PromptDlg.getInstance.initSimple(message, -250f);
    }

    /// <summary>
    /// Forwards the new checkbox state, which SelectAll reads as objs[0].
    /// </summary>
    private void OnCheckBoxSelAllClick(bool isChecked) // 订单里面的全选按钮
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_BTNSELECTALL_CLICK, isChecked);
    }

    /// <summary>
    /// Each onLongClick callback raises one add event, and the controller ignores it once the count
    /// is at its maximum.
    /// </summary>
    private void OnTicketTenUseAddClick(GameObject obj) // 小折扣卷
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CARTTICKETTENADD_CLICK);
    }

    private void OnTicketTenUseReduceClick(GameObject obj) // 小折扣卷
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CARTTICKETTENREDUCE_CLICK);
    }

    private void OnTicketHundredAddClick(GameObject obj) // 大折扣卷
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CARTTICKETHUNDREDADD_CLICK);
    }

    private void OnTicketHundredReduceClick(GameObject obj) // 大折扣卷
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CARTTICKETHUNDREDREDUCE_CLICK);
    }

    /// <summary>
    /// Each option forwards its new state, checked or unchecked. The controller acts only on the
    /// checked one, so unchecking alone does not change the mode.
    /// </summary>
    private void OnBtnBuyClick(bool isChecked) // 购物类型选项
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CARTCKBBUY_CLICK, isChecked);
    }
    private void OnBtnGiftClick(bool isChecked)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CARTCKBGIFT_CLICK, isChecked);
    }
    private void OnBtnAgencyPayClick(bool isChecked)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CARTCKBAGENCYPAY_CLICK, isChecked);
    }

#region CART // 订单选项
    /// <summary>
    /// The cell message selects the event. dataIndex, the position in the data collection, is
    /// forwarded instead of cellIndex because the controller indexes the cart data. ProductSelect0
    /// to ProductSelect3 map to product index 0 to 3, and an unmatched message is ignored.
    /// </summary>
    private void OnCartListCellClick(int cellIndex, int dataIndex, string message) // 在订单中对产品状态的操作
    {
        if (message.Equals("ItemSelect"))
        {
            GameEventControl.instance.TriggerEvent(GameEvent.SHOP_ITEMSELECT_CLICK, dataIndex);
        }
        else if (message.Equals("ProductSelect0"))
        {
            GameEventControl.instance.TriggerEvent(GameEvent.SHOP_PRODUCTSELECT_CLICK, dataIndex, 0);
        }
        else if (message.Equals("ProductSelect1"))
        {
            GameEventControl.instance.TriggerEvent(GameEvent.SHOP_PRODUCTSELECT_CLICK, dataIndex, 1);
        }
        else if (message.Equals("ProductSelect2"))
        {
            GameEventControl.instance.TriggerEvent(GameEvent.SHOP_PRODUCTSELECT_CLICK, dataIndex, 2);
        }
        else if (message.Equals("ProductSelect3"))
        {
            GameEventControl.instance.TriggerEvent(GameEvent.SHOP_PRODUCTSELECT_CLICK, dataIndex, 3);
        }
        else if (message.Equals("ItemCancle"))
        {
            GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CANCELITEM_CLICK, dataIndex);
        }
    }
#endregion

    /// <summary>
    /// The controller decides from its buy mode whether to buy or open the friend list.
    /// </summary>
    private void OnButtonConfirmClick(GameObject obj) // 结算按钮
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CART_CONFIRM_CLICK);
    }

    public void ShowSend(bool showBuy, bool showGift, bool showAnecyPayVaild) // 显示哪些选项
    {
        btnBuy.gameObject.SetActive(showBuy);
        btnGift.gameObject.SetActive(showGift);
        btnAgencyPay.gameObject.SetActive(showAnecyPayVaild);
        // When gift is hidden and agency pay is shown, agency pay takes the gift button's place.
        // Nothing in this class moves it back later.
        if(!showGift && showAnecyPayVaild)
        {
            btnAgencyPay.transform.localPosition = btnGift.transform.localPosition;
        }
    }
}
