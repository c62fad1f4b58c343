/*
 * Unity view for one room shop panel, with a type grid and an item grid backed by int content
 * lists. On Awake it announces itself through an open event chosen by its serialized shop type and
 * hooks both grids' selection. OnDestroy sends the matching close event and unhooks them. Grid
 * selections are raised again as room shop events carrying the selected content and then the shop
 * type, which is the order a controller reads them in.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 房间物品购物项
/// </summary>
public class RoomShopView : BaseView
{
    [SerializeField]
    private UIResourceGrid m_ResGridItem;
    [SerializeField]
    private GridIntContents m_GridIntItem;   
    [SerializeField]
    private UIResourceGrid m_ResGridType;
    [SerializeField]
    private GridIntContents m_GridIntType;
    /// <summary>
    /// Picks the open and close events and travels with every click event; shop types other than
    /// ChangeModel and Gift fire no open or close event.
    /// </summary>
    [SerializeField]
    private ShopType m_ShopType;

    public RoomShopView()
    {
    }

    void Awake()
    {
        switch (m_ShopType)
        {
            case ShopType.ChangeModel:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_VIEW_OPEN, this);
                break;
            case ShopType.Gift:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIFT_VIEW_OPEN, this);
                break;
        }
        m_ResGridItem.ItemSelected += OnItemSelect;
        m_ResGridType.ItemSelected += OnTypeSelect;
    }

    void Update()
    {
        // Checked every frame: the panel closes whenever the popup mask is selected on this view's
        // layer.
        if (PopupMask.selected && PopupMask.instance.gameObject.layer == this.gameObject.layer)
        {
            ClosePanelPurchase();
        }
    }

    void OnDestroy()
    {
        switch (m_ShopType)
        {
            case ShopType.ChangeModel:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_VIEW_CLOSE);
                break;
            case ShopType.Gift:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIFT_VIEW_CLOSE);
                break;
        }
        m_ResGridItem.ItemSelected -= OnItemSelect;
        m_ResGridType.ItemSelected -= OnTypeSelect;
    }

    private void OnItemSelect(object obj, Transform trans)
    {
        // The argument order (content, shop type) is what RoomShopControl's handlers read as
        // objs[0] and objs[1].
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SHOP_ITEM_CLICK, obj, m_ShopType);
    }

    private void OnTypeSelect(object obj, Transform trans)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SHOP_TYPE_CLICK, obj, m_ShopType);
    }

    public void SetItemList(List<int> itemList)
    {
        // Contents are set before the grid reset and the refresh count, so the rebuilt cells read
        // the new list.
        m_GridIntItem.intContents = itemList;
        m_ResGridItem.Reset();
        m_ResGridItem.refreshCount = itemList.Count;
    }

    public void RefreshCell()
    {
        // Redraws the existing cells without a reset, e.g. after a bag count changes.
        m_ResGridItem.RefreshCells();
    }

    public void SetTypeList(List<int> typeList)
    {
        m_GridIntType.intContents = typeList;
        m_ResGridType.Reset();
        m_ResGridType.refreshCount = typeList.Count;
    }

    public void RefreshTypeList()
    {
        m_ResGridType.RefreshCells();
    }

    public void ClosePanelPurchase()
    {
        SetGameObjectActive(gameObject, false, string.Empty);
    }
}
