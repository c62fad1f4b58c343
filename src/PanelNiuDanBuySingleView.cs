/*
 * A popup for buying or exchanging a chosen quantity of one item. Awake attaches the exchange,
 * plus, minus and close buttons to handlers that raise PANELNIUDANBUYSINGLE events, then raises
 * the open event with the view itself so a listener can fill it in. InitPanelBuyView switches the
 * view between its exchange layout and its confirm layout. The amount and total exist only as
 * label text: the amount and totCost properties write them as numbers and parse them back.
 * OnDestroy detaches the handlers, removes TransCache from PopupMask and raises the close event.
 */
using UnityEngine;

public class PanelNiuDanBuySingleView : BaseView
{
    #region Variable

    [SerializeField]
    private ShopListResCell itemCell;                  //道具头像显示
    [SerializeField]
    private UIEventListener btnClose;                  //关闭窗口
    [SerializeField]
    private UILabel labelDuiHui;                       //兑换文字
    [SerializeField]
    private UILabel labelConfirm;                      //确定文字
    [SerializeField]
    private GameObject m_ObjNiuDanDeduction;      //牛点兑换广播
    /// <summary>
    /// Shown only when InitPanelBuyView receives false, always the opposite of
    /// m_ObjNiuDanDeduction.
    /// </summary>
    [SerializeField]
    private GameObject m_ObjNiuDanNotDeduction;
    [SerializeField]
    private UIEventListener btnDuiHuan;                //兑换点击事件
    [SerializeField]
    private UILabel labelCost;                         //消费金额
    [SerializeField]
    private UILabel labelCount;                        //购买数量
    [SerializeField]
    private UILabel labelTotCost;                      //总价格
    [SerializeField]
    private UIEventListener btnCountAdd;               //购买个数 ＋号
    [SerializeField]
    private UIEventListener btnCountReduce;            //购买个数 －号
    #endregion

    #region override
    private void Awake()
    {
        btnDuiHuan.onClick += OnDuiHuanClick;
        btnCountAdd.onClick += OnAddClick;
        btnCountReduce.onClick += OnReduceClick;
        btnClose.onClick += OnCloseClick;
        // Raised after the buttons are wired, so a listener receives a view whose controls already
        // work.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELNIUDANBUYSINGLE_VIEW_OPEN, this);
    }
    private void OnDestroy()
    {
        btnDuiHuan.onClick -= OnDuiHuanClick;
        btnCountAdd.onClick -= OnAddClick;
        btnCountReduce.onClick -= OnReduceClick;
        btnClose.onClick -= OnCloseClick;
        PopupMask.instance.Remove(TransCache);
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELNIUDANBUYSINGLE_VIEW_CLOSE);
    }
    #endregion

    #region interface
    /// <summary>
    /// 设置界面层级
    /// </summary>
    /// <param name="layerName"></param>
    public void SetViewLayer(string layerName)
    {
        int layer = LayerMask.NameToLayer(layerName);
        CommonUtil.ChangeLayer(transform, layer);
        PopupMask.instance.ChangeLayer(layer);
    }
    /// <summary>
    /// 设置道具头像
    /// </summary>
    /// <param name="itemCode"></param>
    /// <param name="productID"></param>
    public void SetProductId(int itemCode, int productID)
    {
        itemCell.SetPanelBuyItemCell(itemCode, productID);
    }
    /// <summary>
    /// 初始化购买界面
    /// </summary>
    /// <param name="state"></param>
    public void InitPanelBuyView(bool state)
    {
        // With state true, the exchange group and the exchange label show and the confirm label
        // and other group hide. With false, the reverse happens.
        m_ObjNiuDanDeduction.SetActive(state);
        labelDuiHui.gameObject.SetActive(state);
        m_ObjNiuDanNotDeduction.SetActive(!state);
        labelConfirm.gameObject.SetActive(!state);
    }

    #endregion

    #region Properties
    public int amount
    {
        // int.Parse throws on empty or non-numeric text, so amount must be set before it is read.
        // The label is its only storage.
        get { return int.Parse(labelCount.text); }
        set { labelCount.text = value.ToString(); }
    }
    public int oneCost
    {
        // Write-only; the unit cost is shown but cannot be read back from the view.
        set { labelCost.text = value.ToString(); }
    }
    public int totCost
    {
        // Parsed from the label like amount, so it must have been set before it is read.
        get { return int.Parse(labelTotCost.text); }
        set { labelTotCost.text = value.ToString(); }
    }
    #endregion

    #region OnButtonClick
    private void OnCloseClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELNIUDANBUYSINGLE_BUYCLOSE_CLICK);
    }
    /// <summary>
    /// Public, so these handlers can also be called directly; each one only raises its event.
    /// </summary>
    public void OnDuiHuanClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELNIUDANBUYSINGLE_DUIHUAN_CLICK);
    }
    /// <summary>
    /// 购买数量加
    /// </summary>
    /// <param name="obj"></param>
    public void OnAddClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELNIUDANBUYSINGLE_ADD_CLICK);
    }
    /// <summary>
    /// 购买数量减
    /// </summary>
    /// <param name="obj"></param>
    public void OnReduceClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PANELNIUDANBUYSINGLE_REDUCE_CLICK);
    }
    #endregion
}
