/*
 * Controller for the effect bag. The creation event fixes which extract mode the bag serves, and
 * type-button clicks set the display type and are forwarded to the extract screen. List refreshes
 * query the bag data, using filters from the selected avatar item when the effect display is
 * shown.
 */
using UnityEngine;

public class EffectBagControl : BaseViewControl<EffectBagView>
{
    /// <summary>
    /// Set from objs[0] in OnCreateView; the cast needs a boxed int there, since a boxed enum value
    /// would not unbox to int.
    /// </summary>
    private EffectExtract m_EffectType;
    private DisplayType m_DisplayType;

    #region 初始化数据
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.EFFECTBAG_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.EFFECTBAG_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.EFFECTBAG_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.EFFECTBAG_TYPEBTN_CLICK, OnTypeBtnClick);
        AddSingleViewEvent(GameEvent.EFFECTBAG_REFRESH_ITEMLIST, OnRefreshItemList);
        AddSingleViewEvent(GameEvent.EFFECTBAG_SELECT_ITEM, OnSelectItem);
    }

    protected override void OnCreateView(params object[] objs)
    {
        m_EffectType = (EffectExtract) (int) objs[0];
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
        }
        else
        {
            LogManager.instance.DebugLogError("EffectBagView View Missing!");
        }
    }
    #endregion

    protected override void OnUpdate()
    {
        
    }

    public override void Reset()
    {
        DataShortcut.M_EffectBagData.ClearSelectItem();
    }

    private void OnTypeBtnClick(params object[] objs)
    {
        m_DisplayType = (DisplayType)(int)objs[0];
        GameEventControl.instance.TriggerEvent(GameEvent.EFFECTEXTRACT_TYPEBTN_CLICK, m_DisplayType);

        ItemInformationManager.ItemInformation selectItemInfo = ItemInformationManager.instance[DataShortcut.M_EffectBagData.M_SelectAvatarCode];
        // Filters come from the selected avatar item: the last two digits of smallType plus lt, so
        // smallType 305 gives 5. When the lookup returns null, 0 and an empty string are passed
        // instead.
        acn.RefreshItemList(DataShortcut.M_EffectBagData.GetItemList(m_EffectType, m_DisplayType, selectItemInfo != null ? selectItemInfo.smallType % 100 : 0, selectItemInfo != null ? selectItemInfo.lt : string.Empty));
    }

    private void OnRefreshItemList(params object[] objs)
    {
        // Only the effect display filters by the selected avatar item; every other display type
        // passes 0 and an empty string.
        if (m_DisplayType == DisplayType.Effect)
        {
            ItemInformationManager.ItemInformation selectItemInfo = ItemInformationManager.instance[DataShortcut.M_EffectBagData.M_SelectAvatarCode];
            acn.RefreshItemList(DataShortcut.M_EffectBagData.GetItemList(m_EffectType, m_DisplayType, selectItemInfo != null ? selectItemInfo.smallType % 100 : 0, selectItemInfo != null ? selectItemInfo.lt : string.Empty));
        }
        else
        {
            acn.RefreshItemList(DataShortcut.M_EffectBagData.GetItemList(m_EffectType, m_DisplayType, 0, string.Empty));
        }
    }

    private void OnSelectItem(params object[] objs)
    {
        int itemID = (int) objs[0];
        // The selection is only relayed to the extract screen as an item ID.
        GameEventControl.instance.TriggerEvent(GameEvent.EFFECTEXTRACT_SELECT_ITEM, itemID);
    }
}
