/*
 * A popup for choosing how to buy one item: which offer to use, which coupon, and whether to buy
 * for oneself, send the item to a friend or have a friend pay. Awake attaches handlers to the
 * checkboxes and buttons and checks the self-purchase box. It then places itself under the object
 * tagged "PopupNode", registers with PopupMask and raises SHOP_PANELBUYSINGLE_OPEN with itself as
 * the argument. Each handler only forwards the user's action as a game event. The public setters
 * are the only way labels, sprites and sections change, and the view holds no pricing logic of its
 * own. OnDestroy detaches the same handlers, removes the mask entry and raises the close event.
 */
using UnityEngine;
using System.Collections.Generic;




public class PanelbuySingleView : BaseView
{
    #region Variable
    [SerializeField]
    private ShopListResCell itemCell;       //道具头像显示
    [SerializeField]
    private UICheckbox[] btnProductTypes;   //优惠方式选择
    [SerializeField]
    private UILabel[] labelProductNames;    //优惠方式描述
    [SerializeField]
    private GameObject objCanDeduction1;  //是否可使用优惠1
    [SerializeField]
    private GameObject objCanDeduction2;  //是否可使用优惠2
    [SerializeField]
    private GameObject objNoDeduction1;   //不可使用优惠1
    [SerializeField]
    private GameObject objNoDeduction2;   //不可使用优惠2
    [SerializeField]
    private UISprite spriteSmallDeduction;  //小优惠券
    [SerializeField]
    private UISprite spriteBigDeduction;    //大优惠券
    [SerializeField]
    private UILabel labelDeductionCount;    //优惠券数量
    [SerializeField]
    private UILabel labelPriceNoDedu;       //无优惠价格
    [SerializeField]
    private UILabel labelPriceOrigin;       //原价下的价格
    [SerializeField]
    private UILabel labelPriceDeduction;    //优惠券优惠
    [SerializeField]
    private UILabel labelPriceActually;     //最终价格
    [SerializeField]
    private UIEventListener btnTicketAdd;   //优惠券＋［可用个数操作］
    [SerializeField]
    private UIEventListener btnTicketReduce;//优惠券－[可用个数操作]
    [SerializeField]
    private UISprite m_SpriteAdd;         //优惠券＋
    [SerializeField]
    private UISprite m_SpriteReduce;     //优惠券－
    [SerializeField]
    private UICheckbox checkBoxBuy;        //本人购买
    [SerializeField]
    private UICheckbox checkBoxSend;       //赠送朋友
    [SerializeField]
    private UICheckbox checkBoxAgencyPay;  //好友代付
    [SerializeField]
    private UIEventListener btnConfirm;    //确定
    [SerializeField]
    private UIEventListener btnClose;      //关闭窗口
    [SerializeField]
    private GameObject m_PanelFriendList;  //好友面板
    [SerializeField]
    private UISprite m_SpriteGold;      //金券精灵
    [SerializeField]
    private UISprite m_SpriteDiamond;     //钻石精灵
    [SerializeField]
    private UISprite m_SpriteRelexation;    //锁魂令精灵
    [SerializeField]
    private GameObject m_ObjDeduction;      //购买面板优惠模式  牛点兑换/优惠券

    /// <summary>
    /// SetViewBuyOnly uses the right position when the three purchase-mode checkboxes are visible
    /// and the centre position when they are hidden.
    /// </summary>
    private Vector3 buttonPosRight = new Vector3(175.65f,-158f,0);
    private Vector3 buttonPosCenter = new Vector3(-40f,-158f,0);
    #endregion

    #region override

    private void Awake()
    {
        // Each of the four offer checkboxes has its own handler, so the event can carry a fixed
        // zero-based index.
        btnProductTypes[0].onStateChange += OnBtnProductType1Click;
        btnProductTypes[1].onStateChange += OnBtnProductType2Click;
        btnProductTypes[2].onStateChange += OnBtnProductType3Click;
        btnProductTypes[3].onStateChange += OnBtnProductType4Click;
        btnTicketAdd.onClick += OnBtnTicketAddClick;
        btnTicketReduce.onClick += OnBtnTicketReduceClick;
        checkBoxBuy.onStateChange += OnCheckBoxBuy;
        checkBoxSend.onStateChange += OnCheckBoxSend;
        checkBoxAgencyPay.onStateChange += OnCheckBoxAgency;
        btnConfirm.onClick += OnBtnConfimClick;
        btnClose.onClick += OnCloseClick;
        // Self-purchase is the starting mode. This runs after the handlers above are attached.
        checkBoxBuy.SetState(true);
        // An active object with this tag must exist, because its transform and layer are used
        // right away.
        GameObject popNode = GameObject.FindWithTag("PopupNode");
        TransCache.parent = popNode.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;
        // The mask is registered on the popup node's layer, the same layer the view now sits
        // under.
        PopupMask.instance.Add(TransCache, LayerMask.LayerToName(popNode.layer));
        // Raised last, so a listener receives a view that is already wired and placed and can call
        // its setters at once.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLE_OPEN, this);

    }
    private void OnDestroy()
    {
        btnProductTypes[0].onStateChange -= OnBtnProductType1Click;
        btnProductTypes[1].onStateChange -= OnBtnProductType2Click;
        btnProductTypes[2].onStateChange -= OnBtnProductType3Click;
        btnProductTypes[3].onStateChange -= OnBtnProductType4Click;
        btnTicketAdd.onClick -= OnBtnTicketAddClick;
        btnTicketReduce.onClick -= OnBtnTicketReduceClick;
        checkBoxBuy.onStateChange -= OnCheckBoxBuy;
        checkBoxSend.onStateChange -= OnCheckBoxSend;
        checkBoxAgencyPay.onStateChange -= OnCheckBoxAgency;
        btnConfirm.onClick -= OnBtnConfimClick;
        btnClose.onClick -= OnCloseClick;
        // Matches the Add call in Awake, so closing the view also drops its mask entry.
        PopupMask.instance.Remove(TransCache);
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLE_CLOSE);
    }
    #endregion
    #region interface
    /// <summary>
    /// 设置界面层级
    /// </summary>
    /// <param name="layerName"></param>
    public void SetViewLayer(string layerName)
    {
        // Converts the name to a layer index, applies it to this view through CommonUtil, and
        // moves PopupMask to the same layer so the mask stays with the popup.
        int layer = LayerMask.NameToLayer(layerName);
        CommonUtil.ChangeLayer(transform, layer);
        PopupMask.instance.ChangeLayer(layer);
    }
    public void SetProductId(int itemCode, int productID)
    {
        itemCell.SetPanelBuyItemCell(itemCode, productID);
    }
    public void SetViewBuyOnly(bool state)
    {
        // The checkboxes show only when the call allows other modes and ShieldState is not 1. For
        // example, state false with ShieldState 0 shows all three checkboxes and moves Confirm
        // right; state true, or ShieldState 1, hides them and centres Confirm.
        bool _isActive = !state && !(UserMgr.getInstance.ShieldState == 1);
        checkBoxSend.gameObject.SetActive(_isActive);
        checkBoxAgencyPay.gameObject.SetActive(_isActive);
        checkBoxBuy.gameObject.SetActive(_isActive);
        btnConfirm.transform.localPosition = _isActive ? buttonPosRight : buttonPosCenter;
    }
    public void SetNoDeduction(bool state)
    {
        m_ObjDeduction.SetActive(!state);
    }
    public void SetSpriteAddState(bool isActive)
    {
        // Only the sprite name is swapped between the two fixed names.
        if (isActive)
        {
            m_SpriteAdd.spriteName = "G_Bt_s_AddBt";
        }
        else
        {
            m_SpriteAdd.spriteName = "G_Bt_s_AddBt01";
        }
    }
    public void SetSpriteReduceState(bool isActive)
    {
        if (isActive)
        {
            m_SpriteReduce.spriteName = "G_Bt_s_MinusBt";
        }
        else
        {
            m_SpriteReduce.spriteName = "G_Bt_s_MinusBt01";
        }
    }
    /// <summary>
    /// 道具价格
    /// </summary>
    public int productPrice
    {
        // Write-only: the same value goes to both price labels, and there is no getter to read it
        // back.
        set
        {
            labelPriceNoDedu.text = value.ToString();
            labelPriceOrigin.text = value.ToString();
        }
    }

    /// <summary>
    /// 填充购买代号
    /// </summary>
    /// <param name="names"></param>
    public void SetProductNames(List<string> names)
    {
        // index is declared outside the loop so the hiding loop below continues from where this
        // one stops. For example, 2 names and 4 labels show and fill slots 0 and 1 and hide slots
        // 2 and 3. Names beyond the label count are ignored.
        int index = 0;
        for (index = 0; index < names.Count && index < labelProductNames.Length; index++)
        {
            btnProductTypes[index].gameObject.SetActive(true);
            labelProductNames[index].text = names[index];
        }
        // Hides the remaining slots, up to the fourth.
        for (; index < 4; index++)
        {
            btnProductTypes[index].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 是否有优惠券
    /// </summary>
    /// <param name="canDeduction"></param>
    public void SetCanDeduction(bool canDeduction)
    {
        if (canDeduction)
        {
            objCanDeduction1.SetActive(true);
            objNoDeduction1.SetActive(false);
            objCanDeduction2.SetActive(true);
            objNoDeduction2.SetActive(false);
        }
        else
        {
            objCanDeduction1.SetActive(false);
            objNoDeduction1.SetActive(true);
            objCanDeduction2.SetActive(false);
            objNoDeduction2.SetActive(true);
        }
    }
    /// <summary>
    /// 购买货币类型
    /// </summary>
    public void SetCostDiamond(int costType)
    {
        // costType 0 shows gold, 1 shows diamond and 7 shows the third sprite. Any other value,
        // such as 3, hides all three.
        m_SpriteGold.alpha = costType == 0 ? 1 : 0;
        m_SpriteDiamond.alpha = costType == 1 ? 1 : 0;
        m_SpriteRelexation.alpha = costType == 7 ? 1 : 0;
    }

    /// <summary>
    /// 使用的是大优惠券还是小优惠券
    /// </summary>
    /// <param name="isBigDeduction"></param>
    public void SetDeductionType(bool isBigDeduction)
    {
        if (isBigDeduction)
        {
            spriteSmallDeduction.alpha = 0;
            spriteBigDeduction.alpha = 1;
        }
        else
        {
            spriteSmallDeduction.alpha = 1;
            spriteBigDeduction.alpha = 0;
        }
    }
    /// <summary>
    /// 优惠券个数
    /// </summary>
    public void SetDeductionValue(int count)
    {
        // A negative count leaves the previous text in place. A count of 3 is shown as "x3".
        if (count >= 0)
        {
            labelDeductionCount.text = "x" + count;
        }
    }
    /// <summary>
    /// 使用优惠券节省下的价格
    /// </summary>
    /// <param name="price"></param>
    public void SetPriceDeduction(int price)
    {
        labelPriceDeduction.text = price.ToString();
    }
    /// <summary>
    /// 设置最终价格  
    /// </summary>
    /// <param name="price"></param>
    public void SetPriceActually(int price)
    {
        labelPriceActually.text = price.ToString();
    }
    public void SetCheckBoxProductState(int index, bool state)
    {
        // index goes straight into btnProductTypes, so it must lie within that array.
        btnProductTypes[index].SetState(state);
    }
    public void ShowPanelFriendList()
    {
        // The active check keeps Add and Remove paired, so calling this again does not register
        // the panel twice.
        if (!m_PanelFriendList.activeSelf)
        {
            m_PanelFriendList.SetActive(true);
            PopupMask.instance.Add(m_PanelFriendList.transform, LayerMask.LayerToName(m_PanelFriendList.layer));
        }
    }
    public void HideFriendList()
    {
        if (m_PanelFriendList.activeSelf)
        {
            // The mask entry is removed before the panel is deactivated, the reverse of the order
            // used in ShowPanelFriendList.
            PopupMask.instance.Remove(m_PanelFriendList.transform);
            m_PanelFriendList.SetActive(false);
        }
    }
    #endregion
    #region OnButtonClick
    private void OnBtnProductType1Click(bool isChecked)
    {
        // The event carries the zero-based offer index and the new checked state, so a listener
        // can tell a check from an uncheck.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLEPROTYPE_CLICK,0, isChecked);
    }
    private void OnBtnProductType2Click(bool isChecked)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLEPROTYPE_CLICK, 1, isChecked);
    }
    private void OnBtnProductType3Click(bool isChecked)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLEPROTYPE_CLICK, 2, isChecked);
    }
    private void OnBtnProductType4Click(bool isChecked)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLEPROTYPE_CLICK, 3, isChecked);
    }
    private void OnBtnTicketAddClick(GameObject obj)
    {
        // The view keeps no coupon count. It only raises the event, and the displayed count
        // changes only through SetDeductionValue.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_SINGLEBUYTICKETADD_CLICK);
    }
    private void OnBtnTicketReduceClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_SINGLEBUYTICKETREDUCE_CLICK);
    }
    private void OnCheckBoxBuy(bool isChecked)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_CHECKBOXBUY_CLICK, isChecked);
    }
    private void OnCheckBoxSend(bool isChecked)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_CHECKBOXSEND_CLICK, isChecked);
    }
    private void OnCheckBoxAgency(bool isChecked)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_CHECKBOXAGENCYPAY_CLICK,isChecked);
    }
    private void OnBtnConfimClick(GameObject obj)
    {
        // No data is attached; nothing about the chosen options is read from this view when it is
        // confirmed.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_SINGLEBUYCONFIRM_CLICK);
    }
    private void OnCloseClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_SINGLEBUYCLOSE_CLICK);
    }
    #endregion
}
