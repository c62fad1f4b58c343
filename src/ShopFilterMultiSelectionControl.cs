/*
 * Opens and closes its view on the matching game events and resets the view when the shop gender
 * change click fires; its other lifecycle hooks do nothing.
 */
using UnityEngine;

public class ShopFilterMultiSelectionControl : BaseViewControl<ShopFilterMultiSelectionView>
{
    ShopFilterMultiSelectionView view { get { return acn; } }
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.SHOPFILTERMULTISELECTION_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SHOPFILTERMULTISELECTION_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOP_CHANGEGENDER_CLICK, OnShopGenderChange);
    }

    protected override void OnUpdate()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void OnInitView(params object[] objs)
    {
    }

    public override void Reset()
    {
     
    }

    private void OnShopGenderChange(params object[] objs)
    {
        view.ResetView();
    }
}
