/*
 * Shows the star compose screen and passes user actions out as game events. In Awake it subscribes
 * to grid selection and announces itself with STARCOMPOSE_VIEW_OPEN, passing itself so the event's
 * handler can drive it; OnDestroy undoes both steps. Data comes in only through the public
 * Refresh, Set and Show methods, which write strings into the item slots, labels and sprites.
 * Selection, compose and checkbox actions go out as events that carry at most one value. Apart
 * from its widgets, the only state the view holds is the extra checkbox, which is read when a
 * single compose is clicked.
 */
using UnityEngine;

public class StarComposeView : BaseView
{
    /// <summary>
    /// 图鉴格子容器
    /// </summary>
    [SerializeField]
    private UIBaseDataView m_DataView;

    /// <summary>
    /// 材料碎片道具
    /// </summary>
    [SerializeField]
    private StarComposeItem m_MatItem;

    /// <summary>
    /// 可合成道具
    /// </summary>
    [SerializeField]
    private StarComposeItem m_ComposeItem;

    /// <summary>
    /// 额外步骤物品道具
    /// </summary>
    [SerializeField]
    private StarComposeItem m_ExtraItem;

    /// <summary>
    /// 额外补偿材料消失数量文字
    /// </summary>
    [SerializeField]
    private UILabel m_LostCount;

    /// <summary>
    /// 额外补偿材料名称文字
    /// </summary>
    [SerializeField]
    private UILabel m_ExtraName;

    /// <summary>
    /// 成功率文字
    /// </summary>
    [SerializeField]
    private UILabel m_SuccessRate;

    /// <summary>
    /// 额外补偿材料需要消耗的金额
    /// </summary>
    [SerializeField]
    private UILabel m_SuccessCompose;

    /// <summary>
    /// Extra-compensation section, shown or hidden through SetStateExtra.
    /// </summary>
    [SerializeField]
    private GameObject m_StateExtra;

    [SerializeField]
    private GameObject m_StateSuccess;

    /// <summary>
    /// Whether the player chose extra compensation. RefreshExtraWidget clears it,
    /// OnSingleComposeClick sends it out, and its changes drive OnExtraClick.
    /// </summary>
    [SerializeField]
    private UICheckbox m_ExtraCheckBox;

    [SerializeField]
    private GameObject m_StateAllCompose;

    /// <summary>
    /// 所有可合成字体
    /// </summary>
    [SerializeField]
    private UILabel m_CanComposeCount;

    /// <summary>
    /// 普通合成消耗货币
    /// </summary>
    [SerializeField]
    private UILabel m_SingleLeftCostPrice;

    /// <summary>
    /// 普通合成消耗货币类型
    /// </summary>
    [SerializeField]
    private UISprite m_SingleLeftCostType;
    /// <summary>
    /// 补偿合成消耗货币
    /// </summary>
    [SerializeField]
    private UILabel m_SingleLeftSuccessCostPrice;
    /// <summary>
    /// 补偿合成消耗货币类型
    /// </summary>
    [SerializeField]
    private UISprite m_SingleLeftSuccessCostType;

    /// <summary>
    /// 普通合成消耗货币
    /// </summary>
    [SerializeField]
    private UILabel m_SingleUpCostPrice;

    /// <summary>
    /// 普通合成消耗货币类型
    /// </summary>
    [SerializeField]
    private UISprite m_SingleUpCostType;

    /// <summary>
    /// 合成成功后展示的光特效
    /// </summary>
    [SerializeField]
    private ParticleSystem m_SingleParticleSystem;

    /// <summary>
    /// 一键合成panel
    /// </summary>
    [SerializeField]
    private GameObject m_AllComposePanel;

    /// <summary>
    /// 一键合成的道具
    /// </summary>
    [SerializeField]
    private StarComposeItem m_AllComposePanelItem;

    /// <summary>
    /// 一键合成消耗的货币类型
    /// </summary>
    [SerializeField]
    private UISprite m_AllComposePanelCostType;

    /// <summary>
    /// 一键合成消耗的货币数量
    /// </summary>
    [SerializeField]
    private UILabel m_AllComposePanelCostPrice;

    /// <summary>
    /// 一键合成界面显示生成的道具数量
    /// </summary>
    [SerializeField]
    private UILabel m_AllComposePanelCanComposeCount;

    /// <summary>
    /// 一键合成界面显示的消耗道具的页面
    /// </summary>
    [SerializeField]
    private UILabel m_AllComposePanelMatBagCount;

    /// <summary>
    /// 一键合成成功后展示的面板
    /// </summary>
    [SerializeField]
    private GameObject m_AllComposeSuccessPanel;

    /// <summary>
    /// 一键合成成功被合成的物体
    /// </summary>
    [SerializeField]
    private StarComposeItem m_AllComposeSuccessItem;

    /// <summary>
    /// The handler is attached before the open event fires, so any listener that reacts to the
    /// event by refreshing the grid can already deliver selections.
    /// </summary>
    private void Awake()
    {
        m_DataView.ItemSelected += this.ItemSelected;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARCOMPOSE_VIEW_OPEN, new object[] { this });
    }

    private void OnDestroy()
    {
        // Detaching here stops the data view from calling back into a destroyed view.
        m_DataView.ItemSelected -= this.ItemSelected;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARCOMPOSE_VIEW_CLOSE);
    }

    /// <summary>
    /// 重置图鉴容器
    /// </summary>
    /// <param name="colletion"></param>
    public void DataViewColletion(StarComposeColletion colletion)
    {
        // Assigning the collection replaces the grid's data source as a whole.
        m_DataView.DataCollection = colletion;
    }

    /// <summary>
    /// 图鉴选中后触发的回调
    /// </summary>
    /// <param name="cellIndex"></param>
    /// <param name="dataIndex"></param>
    private void ItemSelected(int cellIndex, int dataIndex, string message)
    {
        // Only the data index is forwarded. The cell index and message are dropped, so listeners
        // work on data positions and not on visible cells.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARCOMPOSE_ITEM_SELECTED, new object[] { dataIndex });
    }

    /// <summary>
    /// 设置合成信息
    /// </summary>
    public void RefreshComposeWidget(int matItemCode, string matItemName, string matNum, string matQuality, int composeItemCode, string composeName, string composeNum, string composeQuality, int successRate, string composeContent)
    {
        m_MatItem.SetItemInfo(matItemCode, matItemName, matNum, matQuality);
        m_ComposeItem.SetItemInfo(composeItemCode, composeName, composeNum, composeQuality);
        // The rate goes through RefreshSuccessRate so that its color follows the same thresholds
        // used elsewhere.
        RefreshSuccessRate(successRate);
        m_SuccessCompose.text = composeContent;
    }

    /// <summary>
    /// Colors the success-rate label by band: exactly 100 is green, 60 to 99 is blue, and anything
    /// below 60 is red. A value above 100 fails the first test, passes the second and turns blue.
    /// For example, 75 gives blue and 59 gives red. The number itself goes in as the label's param,
    /// so the label's own format adds any surrounding text.
    /// </summary>
    public void RefreshSuccessRate(int successRate)
    {
        // 100%和60~99%

        if (successRate == 100)
        {
            m_SuccessRate.color = new Color(8f/255f, 168f / 255f, 0);
        }
        else if (successRate >= 60)
        {
            m_SuccessRate.color = new Color(64f/255f, 113f/255f, 255f/255f);
        }
        else
        {
            m_SuccessRate.color = new Color(255f/255f, 0, 0);
        }
        m_SuccessRate.param = successRate.ToString();
    }

    /// <summary>
    /// 刷新一键合成额外材料文字
    /// </summary>
    /// <param name="extraItemCode"></param>
    /// <param name="extraItemName"></param>
    /// <param name="extraNum"></param>
    /// <param name="extraQuality"></param>
    /// <param name="lostCount"></param>
    public void RefreshExtraWidget(int extraItemCode, string extraItemName, string extraNum, string extraQuality, int lostCount)
    {
        m_ExtraItem.SetItemInfo(extraItemCode, extraItemName, extraNum, extraQuality);
        m_ExtraName.param = extraItemName;
        m_LostCount.param = lostCount.ToString();
        // Unchecking here means a newly shown extra item always starts without compensation
        // selected.
        m_ExtraCheckBox.isChecked = false;
    }

    /// <summary>
    /// 把额外补偿选中ui开关
    /// </summary>
    /// <param name="active"></param>
    public void SetStateExtra(bool active)
    {
        m_StateExtra.SetActive(active);
    }

    /// <summary>
    /// 成功合成字样隐藏
    /// </summary>
    /// <param name="active"></param>
    public void SetStateSuccess(bool active)
    {
        m_StateSuccess.SetActive(active);
    }

    /// <summary>
    /// 一键合成状态设置隐藏
    /// </summary>
    /// <param name="active"></param>
    public void SetStateAllCompose(bool active)
    {
        m_StateAllCompose.SetActive(active);
    }

    /// <summary>
    /// 刷新货币消耗文字
    /// </summary>
    /// <param name="costType"></param>
    /// <param name="costMoney"></param>
    /// <param name="canComposeCount"></param>
    public void RefreshCostWidget(string costType,  int costMoney, int canComposeCount)
    {
        // One price and one currency sprite fill all three cost slots, so the single, compensated
        // and upper displays always agree.
        m_SingleLeftCostPrice.param = costMoney.ToString();
        m_SingleLeftCostType.spriteName = costType;
        m_SingleLeftSuccessCostPrice.param = costMoney.ToString();
        m_SingleLeftSuccessCostType.spriteName = costType;
        m_SingleUpCostPrice.param = costMoney.ToString();
        m_SingleUpCostType.spriteName = costType;
        m_CanComposeCount.param = canComposeCount.ToString();
    }

    /// <summary>
    /// 单次合成点击
    /// </summary>
    private void OnSingleComposeClick()
    {
        // The checkbox state at the moment of the click tells listeners whether to compose with
        // compensation.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARCOMPOSE_SINGLE_COMPOSE_CLICK, new object[] { m_ExtraCheckBox.isChecked });
    }

    /// <summary>
    /// 显示一键合成panel
    /// </summary>
    private void OnAllComposePanelClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARCOMPOSE_SHOW_ALL_COMPOSE_PANEL);
    }

    /// <summary>
    /// 显示一键合成panel
    /// </summary>
    public void ShowAllComposePanel(int composeItemCode, string composeItemName, string canComposeCount, string composeQuality, string matItemName, string curBagCount, string composeCostType, int composeCostPrice)
    {
        // The panel is activated before it is filled, and its widgets are then written in the same
        // call.
        this.SetGameObjectActive(m_AllComposePanel, true);
        m_AllComposePanelItem.SetItemInfo(composeItemCode, composeItemName, canComposeCount, composeQuality);
        m_AllComposePanelCostType.spriteName = composeCostType;
        m_AllComposePanelCostPrice.text = composeCostPrice.ToString();
        m_AllComposePanelMatBagCount.text = curBagCount.ToString();
        m_AllComposePanelCanComposeCount.param = canComposeCount;
        // The success panel's item is filled here, ahead of time, so ShowAllComposeSuccess only
        // has to activate it with no further data.
        m_AllComposeSuccessItem.SetItemInfo(composeItemCode, composeItemName, "x"+ canComposeCount, composeQuality);
    }

    /// <summary>
    /// 一键合成点击
    /// </summary>
    private void OnAllComposeClick()
    {
        // The confirm panel is hidden before the event fires, so any panel opened in response is
        // not covered by it.
        OnAllComposeClose();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARCOMPOSE_ALL_COMPOSE_CLICK);
    }

    /// <summary>
    /// 一键合成界面关闭
    /// </summary>
    private void OnAllComposeClose()
    {
        this.SetGameObjectActive(m_AllComposePanel, false);
    }

    /// <summary>
    /// 额外材料补偿点击
    /// </summary>
    /// <param name="check"></param>
    private void OnExtraClick(bool check)
    {
        // A checked box shows 100 locally with no round trip. An unchecked box asks listeners to
        // supply the real rate again through STARCOMPOSE_RESET_SUCCESS_RATE.
        if (check)
        {
            RefreshSuccessRate(100);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARCOMPOSE_RESET_SUCCESS_RATE);
        }
    }

    public void PlayParticleSystem()
    {
        // Stop before Play restarts the effect from the beginning, even if a previous run is still
        // playing.
        m_SingleParticleSystem.Stop();
        m_SingleParticleSystem.Play();
    }

    public void ShowAllComposeSuccess()
    {
        // Only visibility changes here; the contents were written earlier by ShowAllComposePanel.
        this.SetGameObjectActive(m_AllComposeSuccessPanel, true);
    }

    private void CloseAllComposeSuccess()
    {
        this.SetGameObjectActive(m_AllComposeSuccessPanel, false);
    }

}
