/*
 * Controller for the super team shop. View init builds the item lists for the player's gender,
 * sets the shop type, shows both currencies, requests backpack items and creates the player's role
 * hidden. A tab select switches between the scene preview and the role preview. An item select
 * toggles the selected code and previews the item, and a gender click rebuilds both the role and
 * the item list for that gender. Reset sets the SHOP_SHOW_TYPE flags back to all true, clears the
 * cart and deletes the role.
 */
using UnityEngine;

public class SuperTeamShopControl : BaseViewControl<SuperTeamShopView>
{
    /// <summary>
    /// The last tab chosen; it holds the enum's zero value until the first OnTypeSelect.
    /// </summary>
    private SuperTeamShopType m_TeamShopType;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SUPERTEAMSHOP_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMSHOP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMSHOP_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.SUPERTEAMSHOP_TYPE_SELECT, OnTypeSelect);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOP_ITEM_SELECT, OnItemSelect);

        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, OnBuyClick);
        AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, OnBuyItemAck);

        AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK, OnRefreshViewAck);

        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, PropertyChange);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOP_HELP_CLICK, OnHelpClick);

        AddSingleViewEvent(GameEvent.SUPERTEAMSHOP_GENDER_CLICK, OnGenderClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // Must run before any GetItemsByType call, since the lists are empty until InitItems
            // fills them.
            DataShortcut.M_SuperTeamShopData.InitItems(DataShortcut.GetMyDetail().M_Gender);
            DataShortcut.M_ShopData.SetShopType(ShopType.SuperTeam);
            acn.RefreshMoney(userProperty.GCash, DataShortcut.GetMyDetail().M_GoldCash);
            acn.RefreshMoney(userProperty.MCash, DataShortcut.GetMyDetail().M_DiamondCash);

            BackPackMessage.OnGetItemsByTypeReq(19);
            
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SHOP_SHOW_TYPE, true, false, false);
            // The role is built even while hidden, so the non-scene tabs can show it at once.
            acn.ShowRole(false);
            acn.CreateRole(DataShortcut.M_UserData.GetMyRoleInfo(false));
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SuperTeamShop View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SHOP_SHOW_TYPE, true, true, true);
        DataShortcut.M_ShopData.ClearCartData();
        acn.DeleteRole();
    }

    private void OnRefreshViewAck(params object[] objs)
    {
        // This ack always reloads the Scene list, whichever tab m_TeamShopType holds.
        var items = DataShortcut.M_SuperTeamShopData.GetItemsByType(SuperTeamShopType.Scene);
        acn.RefreshItemList(items);
    }

    private void OnTypeSelect(params object[] objs)
    {
        m_TeamShopType = (SuperTeamShopType)(int)objs[0];
        var items = DataShortcut.M_SuperTeamShopData.GetItemsByType(m_TeamShopType);

        bool bScene = m_TeamShopType == SuperTeamShopType.Scene;

        acn.ShowScenePreview(bScene);
        if (bScene)
        {
            // The first scene item is previewed; an empty Scene list makes items[0] throw
            // ArgumentOutOfRangeException.
            acn.RefreshSceneItem(items[0]);
            acn.ShowRole(false);
        }
        else
        {
            acn.ShowRole(true);
            acn.RefreshGender(DataShortcut.GetMyDetail().M_Gender);
        }

        acn.RefreshItemList(items);
    }

    private void OnItemSelect(params object[] objs)
    {
        int itemCode = (int)objs[0];
        // A toggle: if 42 is selected, clicking 42 sets -1 and clicking 7 sets 7. The preview
        // below still uses the clicked code either way.
        DataShortcut.M_ShopData.m_ItemCodeSelected = DataShortcut.M_ShopData.m_ItemCodeSelected != itemCode ? itemCode : -1;

        if (m_TeamShopType == SuperTeamShopType.Scene)
        {
            acn.RefreshSceneItem(itemCode);
        }
        else
        {
            acn.PlayShowMotion(itemCode);
        }
        acn.RefreshCells();
    }

    private void OnBuyClick(params object[] objs)
    {
        // The selection is cleared before the buy panel opens; num is the cell content the view
        // forwarded.
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        int num = (int)objs[0];
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(num, DataShortcut.M_ShopData.M_ShopType, 1, "Dialog1", null);
    }

    private void OnBuyItemAck(params object[] objs)
    {
        acn.RefreshCells();
    }

    private void PropertyChange(params object[] objs)
    {
        int prop = (int)objs[0];
        int value = (int)objs[1];
        // The int is cast to userProperty; the view updates a label only for GCash and MCash.
        acn.RefreshMoney((userProperty)prop, value);
    }

    private void OnHelpClick(params object[] objs)
    {
        string content = UserMgr.getInstance.languageReader["SUPERTEAM_SHOP_HELP_CONTENT0"];
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowTips(string.Empty, content, "Notice");
    }

    private void OnGenderClick(params object[] objs)
    {
        Gender gender = (Gender)(int)objs[0];
        RoleInfo roleInfo = new RoleInfo();
        // The player's own gender shows the player's own look; the other gender gets a default
        // avatar built from the global part lists.
        if (gender == DataShortcut.GetMyDatail().M_Gender)
        {
            roleInfo = DataShortcut.M_UserData.GetMyRoleInfo(false);
        }
        else
        {
            var avatarInfo = GetDefaultAvatarInfo(gender);
            roleInfo.InitMainRoleInfo(avatarInfo);
        }

        acn.RefreshGender(gender);
        acn.CreateRole(roleInfo);

        // The item lists are rebuilt for the chosen gender, so gender-specific tabs match the role
        // on screen.
        DataShortcut.M_SuperTeamShopData.InitItems(gender);
        var items = DataShortcut.M_SuperTeamShopData.GetItemsByType(m_TeamShopType);
        acn.RefreshItemList(items);
    }

    protected AvatarInfo GetDefaultAvatarInfo(Gender gender)
    {
        AvatarInfo avatarInfo = new AvatarInfo();
        int[] parts;
        if (gender == Gender.Male)
            parts = CommonUtil.GetArrayByString(Singleton<GlobalManager>.instance.defaultMaleAvatatParts);
        else
            parts = CommonUtil.GetArrayByString(Singleton<GlobalManager>.instance.defaultFemaleAvatarParts);
        // Init comes before SetDefaultParts, which then applies the parsed part codes.
        avatarInfo.Init(gender, "Default");
        avatarInfo.SetDefaultParts(parts);
        return avatarInfo;
    }
}
