/*
 * Controls the ladder shop view through the ShopControl base, which is given the view as acn.
 * Startup runs as a chain: OnInitShop sets the shop type, fills the currency and season data, and
 * requests time product ids. The ack for that sets the filter source and requests the ladder
 * unlock list, and that ack applies the filtered list and shows the scene. Unlocking runs as
 * unlock click, then gender check, then the unlock panel, then confirm, then a server request,
 * then an ack that refreshes the cells with a temporary marker for the newly unlocked slot.
 */
using UnityEngine;

/// <summary>
/// Ladder shop control,for ladder shop.
/// </summary>
public class LadderShopControl : ShopControl<LadderShopView>
{
    protected override void OnInit()
    {

    }
    protected override void OnAddShopEvent()
    {
        AddOpenViewEvent(GameEvent.LADDERSHOP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.LADDERSHOP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, OnUserPropertyChange);
        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, OnBuyClick);
        AddSingleViewEvent(GameEvent.SHOP_LADDERUNLOCK_CLICK, OnUnlockClick);
        AddSingleViewEvent(GameEvent.SHOP_UNLOCKCONFIRM_CLICK, OnUnlockConfrimClick);
        AddSingleViewEvent(GameEvent.SHOP_LADDERUNLOCKLIST_ACK, OnLMUnlockListAck);
        AddSingleViewEvent(GameEvent.SHOP_LADDERUNLOCK_ACK, OnLMShopUnlockSlotAck);
        AddSingleViewEvent(GameEvent.LADDERTASK_CREDITSCHANGE, OnCreditsChange);
    }

    protected override void OnInitShop()
    {
        if (acn != null)
        {
            ShopData data = DataShortcut.M_ShopData;
            data.SetShopType(ShopType.Ladder);
            OnItemTypeAllClick();
            LadderSeasonListCollection seasonCollection = data.GetLadderSeasonCollection();
            // Announces the season at index 0, so the season collection needs at least one entry.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_LADDERSEASON_CHANGE, new object[] { seasonCollection.GetDataValueAt(0).m_Season });
            acn.SetLabelDiamond(DataShortcut.GetMyDetail().M_DiamondCash);
            acn.SetLabelGold(DataShortcut.GetMyDetail().M_GoldCash);
            acn.SetLabelCredits(DataShortcut.M_LadderTaskData.GetLadderScore());
            acn.SetSeasonCellCollection(seasonCollection);
            // Starts the request chain. The item list appears only after both acks arrive.
            base.OnGetTimeProductIdReq(data.M_ShopType);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("LadderShop View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
    }

    protected override void OnGetTimeProductIdAck(params object[] objs)
    {
        // The filter gets its data source here, but the result is applied only once the unlock
        // list ack reports success.
        itemFilter.SetDataSource(DataShortcut.M_ShopData.GetItemCodesByShop());
        ShopMessage.LMUnlockListReq();
    }

    private void OnLMUnlockListAck(params object[] objs)
    {
        // Status 0 means success. Any other value shows the matching error text, and ShowScene is
        // not set.
        int state = (int)objs[0];
        if (state == 0)
        {
            OnFilterFinish(itemFilter.GetResult());
            HideSceneLoad.ShowScene = true;
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(state), "Notice");
        }
    }

    private void OnLMShopUnlockSlotAck(params object[] objs)
    {
        int status = (int)objs[0];

        if (status == 0)
        {
            // The season and slot are written only for the duration of RefreshShopCells. A cell
            // whose lock info matches them treats itself as just unlocked and plays the unlock
            // animation. Zeroing them afterwards keeps later refreshes from replaying it.
            DataShortcut.M_ShopData.m_UnlockSeason = (int)objs[1];
            DataShortcut.M_ShopData.m_UnlockSlot = (int)objs[2];
            acn.RefreshShopCells();
            DataShortcut.M_ShopData.m_UnlockSeason = 0;
            DataShortcut.M_ShopData.m_UnlockSlot = 0;
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(status), "Notice");
        }
    }

    private void OnUserPropertyChange(params object[] objs)
    {
        // objs[0] is the property type and objs[1] the new amount. Types other than diamond and
        // gold cash are ignored.
        PropertyType type = (PropertyType)objs[0];
        if (type == PropertyType.DiamondCash)
        {
            acn.SetLabelDiamond((int)objs[1]);
        }
        else if (type == PropertyType.GoldCash)
        {
            acn.SetLabelGold((int)objs[1]);
        }  
    }

    private void OnCreditsChange(params object[] objs)
    {
        acn.SetLabelCredits(DataShortcut.M_LadderTaskData.GetLadderScore());
    }
    
    private void OnBuyClick(params object[] objs)
    {
        int itemCode = (int)objs[0];
        // The selection is cleared to -1 before the buy panel opens for one unit.
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        GameMainControl.instance.GetPanelBuySystem().ShowPanelBuy(itemCode, ShopType.Ladder, 1, "Dialog1");
    }

    private void OnUnlockClick(params object[] objs)
    {
        int itemCode = (int)objs[0];
        ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemCode];

        // Unlocking is refused when the item has a gender and it differs from the player's. Items
        // with _NONE pass.
        if (info.M_Gender != DataShortcut.GetMyDetail().M_Gender && info.M_Gender != Gender._NONE)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LADDERSHOP_GENDER_ERROR"], "Notice");
            return;
        }

        int productId = DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.Ladder);
        LadderUnlockInfo lockInfo = Singleton<LadderUnlockModel>.instance[productId];
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[productId];

        // The tip is built from the season and the cost followed by a currency word. For cost 500
        // with costType 0, the second argument is "500" plus the LANGUUAGE_KEY_12 text. Any other
        // costType uses LANGUUAGE_KEY_13.
        string tip = string.Format(UserMgr.getInstance.languageReader["LADDERSHOP_ITEMDESC"], lockInfo.m_Season, shopInfo.cost + (shopInfo.costType == 0 ? UserMgr.getInstance.languageReader["LANGUUAGE_KEY_12"] : UserMgr.getInstance.languageReader["LANGUUAGE_KEY_13"]));
        acn.OpenPanelUnlock(itemCode, tip, lockInfo.m_Credits);
    }

    private void OnUnlockConfrimClick(params object[] objs)
    {
        // The event carries no item code, so this relies on m_ItemCodeSelected already naming the
        // item being unlocked.
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[DataShortcut.M_ShopData.m_ItemCodeSelected];

        int productId = DataShortcut.M_ShopData.GetDefaultProductId(itemInfo.itemCode, ShopType.Ladder);
        LadderUnlockInfo lockInfo = Singleton<LadderUnlockModel>.instance[productId];
        // The slot goes out as a byte, keeping only its low 8 bits.
        ShopMessage.LMShopUnlockSlotReq(lockInfo.m_Season, (byte)lockInfo.m_Slot);
    }

    protected override void ExitShop()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[] { State.StateLadderPanel });
    }
}
