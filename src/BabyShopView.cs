/*
 * Shows the baby dress-up shop: a grid of integer item codes, a preview character, and a row of
 * material slots with a buy button. Awake announces the view with BABYSHOP_VIEW_OPEN and
 * subscribes to the grid's ItemSelected, and OnDestroy announces the close and unsubscribes.
 * Player input becomes GameEvent triggers. Data comes back in through the public methods
 * RefreshItems, RefreshCailiao, OnRefreshSelected and OnCheckBoxInit. CreatePlayer must run before
 * any item is equipped, because m_RoleGroupUser is assigned only there.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝宝换装商店界面
/// </summary>
public class BabyShopView : BaseView
{
    #region Unity Inspector
    [SerializeField]
    private GridIntContents m_IntContents;
    [SerializeField]
    private GameObject m_CailiaoDrag;
    [SerializeField]
    private ResourceLoad[] m_CailiaoItemIcon;
    [SerializeField]
    private UILabel[] m_CailiaoItemCount;        //宝宝商店道具材料数量
    [SerializeField]
    private UISprite[] m_CailiaoItemBG;          //宝宝商店道具背景
    //头发checkbox
    [SerializeField]
    private UICheckbox m_CheckBoxHair;
    //购买按钮
    [SerializeField]
    private UIButton m_BuyBtn;
    //帮助说明
    [SerializeField]
    private GameObject m_PanelHelp;
    //user属性
    [SerializeField]
    private RoleShowRule m_ShowRuleUser;

    [SerializeField]
    private RenderShow m_RenderShow;
    [SerializeField]
    private Vector3 m_PosUser;
    #endregion
    #region Members
    /// <summary>
    /// Preview character built by CreatePlayer; it is null until then, so OnItemSelected and
    /// OnRefreshSelected depend on that call having happened.
    /// </summary>
    private RoleGroup m_RoleGroupUser;
    #endregion

    #region Unity functions

    /// <summary>
    /// Unity Awake.
    /// </summary>
    private void Awake()
    {
        // 宝宝换装商店界面触发OPEN事件
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                            GameEvent.BABYSHOP_VIEW_OPEN, this);
        // Subscribed here and removed in OnDestroy, so the handler is attached only while this
        // component exists.
        m_IntContents.resourceGrid.ItemSelected += this.OnItemSelected;
    }

    /// <summary>
    /// Unity OnDestroy. 
    /// </summary>
    private void OnDestroy()
    {
        // 换装商店界面触发CLOSE事件
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                            GameEvent.BABYSHOP_VIEW_CLOSE);
        m_IntContents.resourceGrid.ItemSelected -= this.OnItemSelected;
        m_IntContents.resourceGrid.selectionIndex = -1;
    }
    #endregion

    private void OnItemSelected(object obj, Transform trans)
    {
        // Unboxing: the grid item must carry a boxed int item code, otherwise the cast throws
        // InvalidCastException.
        int intContent = (int)obj;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.BABYSHOP_ITEM_SELECTED, intContent);
        // Listeners are notified first, then the preview character wears the item on its BABY_1
        // slot.
        m_RoleGroupUser.Equip(RoleGroup.PLAYER_TYPE.BABY_1, intContent);
    }

    public void RefreshItems(List<int> items)
    {
        // The grid is reset and given items.Count as its refresh count before the new list is
        // assigned; a null list throws at items.Count, after the reset has already happened.
        m_IntContents.resourceGrid.Reset();
        m_IntContents.resourceGrid.refreshCount = items.Count;
        m_IntContents.intContents = items;
    }

    /// <summary>
    /// Ons the click 宝宝换装界面的back按钮.
    /// </summary>
    private void OnClickBabyShopBack()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_SCENE);
    }
    /// <summary>
    /// 生成角色
    /// </summary>
    public void CreatePlayer()
    {
        // Builds the preview from the player's own role info, places it at m_PosUser, links it to
        // m_RenderShow and enables baby scaling.
        RoleInfo _roleInfo = DataShortcut.M_UserData.GetMyRoleInfo(true);
        m_RoleGroupUser = SingletonBehaviour<RoleFactory>.instance.CreateRole(_roleInfo, true, m_ShowRuleUser);
        m_RoleGroupUser.transform.position = m_PosUser;
        RoleShowHelper.Link(m_RoleGroupUser, m_RenderShow);
        m_RoleGroupUser.AllowScaleBaby();
    }

    private void OnClickHelpBtn()
    {
        SetGameObjectActive(m_PanelHelp, true, string.Empty);
    }

    private void OnClickCloseHelpBtn()
    {
        SetGameObjectActive(m_PanelHelp, false,string.Empty);
    }
    
    /// <summary>
    /// 刷新宝宝商店界面材料表现
    /// </summary>
    /// <param name="shopInfo">宝宝商店材料信息</param>
    public void RefreshCailiao(BabyShopModelInformation shopInfo)
    {
        // All three material arrays are indexed up to the icon array's length, so
        // m_CailiaoItemCount and m_CailiaoItemBG need at least as many entries. A slot is blank
        // (no icon, no text, background alpha 0) when shopInfo is null or its NeedGoodCount for
        // that slot is null or empty; with shopInfo null every slot is blank.
        for (int i = 0; i < m_CailiaoItemIcon.Length; i++)
        {
            // Without shop info there is no required count for the slot.
            string goodCount = (shopInfo != null) ? shopInfo.NeedGoodCount(i) : null;

            bool isEmpty = (shopInfo == null || string.IsNullOrEmpty(goodCount));
            m_CailiaoItemIcon[i].resourceName = isEmpty ? string.Empty : shopInfo.GetMatItemCode(i).ToString();
            m_CailiaoItemCount[i].text = isEmpty ? string.Empty : goodCount;
            m_CailiaoItemBG[i].alpha = isEmpty ? 0 : 1;
        }
        // Buy is enabled only when shopInfo exists and its Isduihuan returns true.
        m_BuyBtn.isEnabled = (shopInfo == null) ? false : shopInfo.Isduihuan();
    }
    private void OnClickCharge()
    {
        // Sends the grid's current selection, cast to int, with the recharge event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.
            TriggerEvent(GameEvent.BABYSHOP_RECHARGE_CLICK, (int)m_IntContents.selection);
    }

    public  void OnRefreshSelected(int itemCode)
    {
        m_RoleGroupUser.Equip(RoleGroup.PLAYER_TYPE.BABY_1, itemCode);
        RefreshCells();
    }

    public  void RefreshCells()
    {
        m_IntContents.resourceGrid.RefreshCells();
    }

    private void OnActivate0(bool mChecked)
    {
        // Only a checked box fires; unchecking is ignored. OnActivate0 to OnActivate3 map to Hair,
        // Coat, Shoes and RightHand.
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.BABYSHOP_CHECK_BOX_CLICK, PlayerPart.Hair);
        }
    }

    private void OnActivate1(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.BABYSHOP_CHECK_BOX_CLICK, PlayerPart.Coat);
        }
    }

    private void OnActivate2(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.BABYSHOP_CHECK_BOX_CLICK, PlayerPart.Shoes);
        }
    }

    private void OnActivate3(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.BABYSHOP_CHECK_BOX_CLICK, PlayerPart.RightHand);
        }
    }

    public void OnCheckBoxInit()
    {
        // Fires the Hair event directly, then ticks the hair checkbox, so the hair part is both
        // reported and shown as checked.
        OnActivate0(true);
        m_CheckBoxHair.isChecked = true;
    }
}
