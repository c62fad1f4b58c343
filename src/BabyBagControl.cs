/*
 * Runs the baby wardrobe screen. Opening the view clears cached baby bag items and requests them
 * from the server, and the server's answer fills a GameItemFilter. Choosing a display type
 * rewrites the filter's conditions and shows the filtered item codes. Choosing an item either
 * shows its tips if already selected or sends a change request, and the answer to that request
 * refreshes the cells.
 */
using System.Collections.Generic;
using UnityEngine;

//将成员、函数分组，提高可读性
#region 成员相关
public partial class BabyBagControl : BaseViewControl<BabyBagView>  
{
    /// <summary>
    /// Created only in OnInitView, so the package and filter handlers expect the view to have been
    /// initialised first.
    /// </summary>
    private GameItemFilter itemFilter;
}
#endregion

#region 函数相关
public partial class BabyBagControl : BaseViewControl<BabyBagView>
{
    protected override void OnInit()
    {

    }

    /// <summary>
    /// 设置监听
    /// </summary>
    protected override void AddEvent()
    {
        // 基本Event
        this.AddCreateViewEvent(GameEvent.BABYBAG_VIEW_CREATE);
        this.AddOpenViewEvent(GameEvent.BABYBAG_VIEW_OPEN);
        this.AddCloseViewEvent(GameEvent.BABYBAG_VIEW_CLOSE);
        // 自定义Event
        this.AddCustomerEvent(GameEvent.BABYBAG_RESET_BAG_DATA, ClearBabyBagItems);
        this.AddSingleViewEvent(GameEvent.BABYBAG_TYPE_SELECT, OnTypeSelect);
        this.AddSingleViewEvent(GameEvent.BABYBAG_INIT_ACK, OnPackageAck);
        this.AddSingleViewEvent(GameEvent.BABY_AVATARCHANGE_ACK, OnBabyAvatarChangeAck);
        this.AddSingleViewEvent(GameEvent.BABYBAG_ITEM_SELECTED, OnItemSelected);
        this.AddSingleViewEvent(GameEvent.BABYBAG_CLOSE, CloseView);
        this.AddSingleViewEvent(GameEvent.SHOPFILTER_FILTERFINISH, OnFilterFinish);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            itemFilter = new GameItemFilter();
            acn.OnRefreshStarFashion(DataShortcut.GetMyDatail().GetAvatarStar().ToString());
            // Also registered for BABYBAG_RESET_BAG_DATA, so the cache can be cleared and
            // requested again without reopening the view.
            ClearBabyBagItems();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("BabyPackage View Missing!");
        }
    }

    /// <summary>
    /// 清除背包数据
    /// </summary>
    private void ClearBabyBagItems(params object[] objs)
    {
        DataShortcut.M_BagData.ClearBabyBagItems();
        BabyMessage.OnBabyPackageReq();
    }


    protected override void OnUpdate()
    {

    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public override void Reset()
    {

    }

    //===================监听实现===================
    #region 监听实现
    /// <summary>
    /// 背包初始化完成
    /// </summary>
    private void OnPackageAck(params object[] objs)
    {
        BagData bagInfo = DataShortcut.M_BagData;

        // Runs on the server's answer to the request sent in ClearBabyBagItems.
        itemFilter.SetDataSource(bagInfo.GetBabyBagItems());
        acn.OnCheckBoxInit();
    }

    /// <summary>
    /// 查询选项
    /// </summary>
    private void OnTypeSelect(params object[] objs)
    {
        var type = (DisplayType)(int)objs[0];
        switch (type)
        {
            case DisplayType.Hair:
                this.SetFilterByItemType(FilterType.HAIR);
                break;
            case DisplayType.Coat:
                this.SetFilterByItemType(FilterType.COAT);
                break;
            case DisplayType.Shoes:
                this.SetFilterByItemType(FilterType.SHOES);
                break;
            case DisplayType.Decoration:
                // Decoration shows two categories at once, face and wing items.
                this.SetFilterByItemType(FilterType.FACE, FilterType.WING);
                break;
            case DisplayType.Prop:
                this.SetFilterByItemType(FilterType.BABYPROP);
                break;
        }
        // A display type not in the switch keeps the previous conditions. The result list is
        // passed as one argument, since List<int> is not object[], so it lands in objs[0] as
        // OnFilterFinish expects.
        this.OnFilterFinish(itemFilter.GetResult());
    }
    /// <summary>
    /// 刷新物品
    /// </summary>
    private void OnFilterFinish(params object[] objs)
    {
        // Also receives SHOPFILTER_FILTERFINISH, whose first argument must likewise be the item
        // code list.
        List<int> itemCodeList = (List<int>)objs[0];
        acn.OnRefreshItem(itemCodeList);
    }
    /// <summary>
    /// 如果已装备衣服就tips
    /// 如果未装备则更换衣服
    /// </summary>
    private void OnItemSelected(params object[] objs)
    {
        int itemCode = (int)objs[0];
        BagData bagInfo = DataShortcut.M_BagData;

        // An item that is already selected shows its tips instead of sending another change
        // request.
        if (bagInfo.IsSelectedStuff(itemCode))
        {
            SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice", 0f);
        }
        else
        {
            BabyMessage.OnBabyAvatarChangeReq(itemCode);
        }
    }

    /// <summary>
    /// 换装成功后刷新背包衣服
    /// </summary>
    private void OnBabyAvatarChangeAck(params object[] objs)
    {
        // Refreshes the cells only after the server confirms the change, so the shown selection
        // follows the server.
        acn.OnRefreshItemCells();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void CloseView(params object[] objs)
    {
        acn.OnCloseView();
    }

    /// <summary>
    /// 设置Filter条件
    /// </summary>
    /// <param name="types">需要显示的item的filterType</param>
    private void SetFilterByItemType(params FilterType[] types)
    {
        // Every listed condition is switched off first, so only the requested types stay active.
        // Example: Decoration enables FACE and WING, then Hair leaves only HAIR.
        itemFilter.SetCondition(FilterType.HAIR, false);
        itemFilter.SetCondition(FilterType.FACE, false);
        itemFilter.SetCondition(FilterType.COAT, false);
        itemFilter.SetCondition(FilterType.PANTS, false);
        itemFilter.SetCondition(FilterType.SHOES, false);
        itemFilter.SetCondition(FilterType.RIDER, false);
        itemFilter.SetCondition(FilterType.WING, false);
        itemFilter.SetCondition(FilterType.ACCESSORY, false);
        itemFilter.SetCondition(FilterType.PROP, false);
        itemFilter.SetCondition(FilterType.NOTFORSALE, false);
        itemFilter.SetCondition(FilterType.DISCOUNT, false);
        itemFilter.SetCondition(FilterType.MARRYSCENE, false);
        itemFilter.SetCondition(FilterType.BABYPROP, false);
        itemFilter.SetCondition(FilterType.PRODUCTALL, false);
        for (int i = 0; i < types.Length; i++)
        {
            itemFilter.SetCondition(types[i], true);
        }
    }
    #endregion
}
#endregion
