/// <summary>
/// The baby outfit shop: lists the products of the chosen body part, shows the materials a
/// selected product needs, and exchanges them for it.
/// </summary>
public class BabyShopControl : BaseViewControl<BabyShopView>
{
    private int m_SelectedItemCode;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.BABYSHOP_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.BABYSHOP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BABYSHOP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.BABYSHOP_CHECK_BOX_CLICK, OnCheckBoxClick);
        AddSingleViewEvent(GameEvent.BABYSHOP_ITEM_SELECTED, OnItemSelected);
        AddSingleViewEvent(GameEvent.BABYSHOP_RECHARGE_CLICK, OnBuyClick);
        AddSingleViewEvent(GameEvent.BABYSHOP_BUY_ACK, OnBuyAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            m_SelectedItemCode = 0;
            acn.CreatePlayer();
            acn.OnCheckBoxInit();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("BabyShop View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        m_SelectedItemCode = 0;
    }

    private void OnCheckBoxClick(params object[] objs)
    {
        PlayerPart part = (PlayerPart)objs[0];
        acn.RefreshItems(DataShortcut.M_BabyShopData.GetItemCodes(part));
    }

    private void OnItemSelected(params object[] objs)
    {
        m_SelectedItemCode = (int)objs[0];
        RefreshCailiao();
    }

    /// <summary>
    /// The view reads the materials of a known product only.
    /// </summary>
    private void RefreshCailiao()
    {
        BabyShopModelInformation shopInfo = DataShortcut.M_BabyShopData.GetShopInfo(m_SelectedItemCode);
        if (shopInfo != null)
        {
            acn.RefreshCailiao(shopInfo);
        }
    }

    /// <summary>
    /// The buy button sends the exchange only when every material is held.
    /// </summary>
    private void OnBuyClick(params object[] objs)
    {
        BabyShopModelInformation shopInfo = DataShortcut.M_BabyShopData.GetShopInfo(m_SelectedItemCode);
        if (shopInfo != null && shopInfo.Isduihuan())
        {
            BabyMessage.OnBabyShopBuyReq(shopInfo.productID);
        }
    }

    private void OnBuyAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            acn.RefreshCells();
            RefreshCailiao();
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
        }
    }
}
