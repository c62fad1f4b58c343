/// <summary>
/// Holds the single-selection filter bar of the shop while it is open; a filter reset puts the
/// bar back to "All".
/// </summary>
public class ShopFilterSingleSelectionControl : BaseViewControl<ShopFilterSingleSelectionView>
{
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.SHOPFILTERSINGLESELECTION_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SHOPFILTERSINGLESELECTION_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOPFILTER_RESETDATA, OnResetData);
    }

    protected override void OnInit()
    {
    }

    protected override void OnInitView(params object[] objs)
    {
    }

    private void OnResetData(params object[] objs)
    {
        acn.ResetView();
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        acn = null;
    }
}
