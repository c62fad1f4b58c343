/// <summary>
/// Drives the wedding ring upgrade screen. Besides the view's open and close events it handles
/// three view events: an upgrade click sends the change-ring request, a success plays the view's
/// effect, and a refresh re-reads ring data. A refresh takes ring level L and reads ring model
/// entries L+1 and L+2 as current and next ring; price type "G" shows the gold icon, any other the
/// diamond icon, and the upgrade button is enabled only if a next entry exists and the couple level
/// reaches its required level. Init refreshes only when the view is bound, else it logs an error.
/// </summary>
public class WeddingRingControl : BaseViewControl<WeddingRingView>
{
    public WeddingRingControl()
	{
	}

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.WEDDINGRING_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEDDINGRING_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.WERRINGRING_ON_UPDATERINGBUTTON_CLICKED, OnUpdateRingButtonClicked);
        AddSingleViewEvent(GameEvent.WERRINGRING_UPDATE_SUCCEED, OnUpdateRingSucceed);
        AddSingleViewEvent(GameEvent.WERRINGRING_REFRESH_RINGINFO, OnRefreshRingInfo);

    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            OnRefreshRingInfo();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("WeddingRIng View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnRefreshRingInfo(params object[] objs)
    {
        int currentRingLevel = DataShortcut.GetMyDatail().ringLevel;
        RingInfo curRingInfo = Singleton<RingModel>.instance[currentRingLevel + 1];
        RingInfo nextRingInfo = Singleton<RingModel>.instance[currentRingLevel + 2];

        acn.EnableGlodIcon(curRingInfo.m_RingPriceType == "G");
        acn.EnableDiamondIcon(curRingInfo.m_RingPriceType != "G");

        acn.RefreshRingInfo(DataShortcut.GetMyDatail().ringLevel, curRingInfo.m_RingCost.ToString());

        bool isEnabelUpgradeButton = nextRingInfo != null && (DataShortcut.GetMyDatail().GetCoupleLevel() >= nextRingInfo.m_updateNeedLv);
        acn.EnableUpgradeButton(isEnabelUpgradeButton);
    }

    private void OnUpdateRingButtonClicked(params object[] objs)
    {
        LoversMessage.MG_CHANGERING_REQ();   
    }

    private void OnUpdateRingSucceed(params object[] objs)
    {
        acn.PlayUpdateRingSucceedEffect();
    }
}
