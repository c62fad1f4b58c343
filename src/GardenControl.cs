/*
 * Controller for the garden view, driven by GameEvents. When the view initialises it refreshes
 * player and backpack data and requests garden info. A successful info reply triggers the flower
 * request, and that reply fills the view from GardenData and reveals the scene. Slot clicks
 * resolve into a capacity prompt, a slot purchase, the flower picker or a harvest request. Server
 * error codes map to language keys by offset.
 */
using UnityEngine;

public class GardenControl : BaseViewControl<GardenView>
{	
	protected override void OnInit()
	{
        // The flower catalogue is built once, when the controller initialises, before any view
        // exists.
        DataShortcut.M_GardenData.InitFlowerData(); 
        SetActive(true);
    }

    protected override void AddEvent()
	{
        AddCreateViewEvent(GameEvent.GARDEN_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.GARDEN_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.GARDEN_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.GARDEN_INFO_ACK                ,OnInfoAck);
        AddSingleViewEvent(GameEvent.GARDEN_FLOWER_INFO_ACK		    ,OnFlowerInfoAck);
        AddSingleViewEvent(GameEvent.GARDEN_ITEM_SELECTED           ,OnItemSelected);
        AddSingleViewEvent(GameEvent.GARDEN_BUY_SLOT_ACK            ,OnBuySlotAck);
        AddSingleViewEvent(GameEvent.GARDEN_FLOWER_ITEM_SELECTED    ,OnFlowerItemSelected);
        AddSingleViewEvent(GameEvent.GARDEN_REFRESH_FLOWER_CONTENT  ,RefreshFlowerContent);
        AddSingleViewEvent(GameEvent.GARDEN_FLOWER_GET_ACK          ,OnFlowerGetAck);
        AddSingleViewEvent(GameEvent.GARDEN_HAVEST_FLOWER_ACK       ,OnGavestFlowerAck);
    }

    protected override void OnCreateView(params object[] objs)
    { 
    }

    protected override void OnInitView(params object[] objs)
    {
        // When acn is null, only an error is logged and no garden request is sent.
        if (acn != null)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_REFRESH);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);

            GardenMessage.OnGardenInfoReq();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Garden View Missing!");
        }
    }

    protected override void OnUpdate()
    {
        // On Android, the back key asks for confirmation before quitting.
        if (Application.platform == RuntimePlatform.Android && Singleton<Platform>.instance.isEscapeDown())
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_197], ExitGame);
        }
    }

    public override void Reset()
    {
    }

    void ExitGame()
    {
        Application.Quit();
    }

    void OnInfoAck(params object[] objs)
    {
        // Only code 0 moves on to the flower request; any other code is ignored without a prompt.
        int errorCode = (int)objs[0];

        switch (errorCode)
        {
            case 0:
                {
                    GardenMessage.OnGardenFlowerInfoReq();
                }
                break;
        }
    }

    void OnFlowerInfoAck(params object[] objs)   
    {
        GardenData gardenData = DataShortcut.M_GardenData;

        acn.RefreshGardenContents(gardenData.GetGarderDataInfoCount());
        acn.RefreshTotalCounts(gardenData.M_FlowerCount, gardenData.M_TotalSlotCount);

        // The scene is revealed only after the flower data has arrived.
        HideSceneLoad.ShowScene = true;
    }

    void OnItemSelected(params object[] objs)
    {
        int slotIndex   = (int)objs[0];
        GardenData gardenData = DataShortcut.M_GardenData;

        // The checks run in order: capacity, then the purchase slot, then an empty slot, then
        // harvest. For example, with 5 slots, index 5 is the purchase slot, and the prompt shows
        // the price for slot 6.
        if (gardenData.IsOutofMaxSlot())
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_77], -250f);
        }
        else if (gardenData.IsSelectLastSlot(slotIndex))
        { 
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, string.Format(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_78],Singleton<GlobalManager>.instance.M_GardenpotOpenPrice(slotIndex + 1)), OnSlotBuyConfirm);
        }
        else if (gardenData.CanCultivate(slotIndex))
        {
            acn.OpenFlowerView();
        }
        else if(gardenData.CanHarvest(slotIndex))
        {
            // The slot index is narrowed to ushort for the request.
            GardenMessage.OnGardenHarvestFlowerReq((ushort)slotIndex);
        }
    }

    void OnSlotBuyConfirm()
    {
        GardenMessage.OnGardenSlotBuyReq();
    }

    void OnBuySlotAck(params object[] objs)
    {
        int errorCode = (int)objs[0];

        switch (errorCode)
        {
            case 0:
                {
                    // Sends a further request, then redraws the counts and slots from the updated
                    // GardenData.
                    GameCommonMessage.XG_GET_NOW_MB_REQ();

                    GardenData gardenData = DataShortcut.M_GardenData;
                    acn.RefreshTotalCounts(gardenData.M_FlowerCount, gardenData.M_TotalSlotCount);
                    acn.RefreshGardenContents(gardenData.GetGarderDataInfoCount());
                }
                break;
            default:
                {
                    // Error code e selects key LANGUUAGE_KEY_(84+e), so code 2 shows
                    // LANGUUAGE_KEY_86.
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (84 + errorCode)], -250f);                    
                }
                break;
        }
    }

    void RefreshFlowerContent(params object[] objs)
    {
        acn.RefreshFlowerContents(DataShortcut.M_GardenData.GetGarderFlowerCount());
    }

    void OnFlowerItemSelected(params object[] objs)
    {
        int index = (int)objs[0];
        // A missing index sends item code 0.
        int itemCode = DataShortcut.M_GardenData.HasFlowerInfo(index)? DataShortcut.M_GardenData.GetGarderFlowerInfo(index).M_FlowerItemCode : 0;
        GardenMessage.OnGardenFlowerGetReq(itemCode);
    }

    void OnFlowerGetAck(params object[] objs)    
    {
        int errorCode = (int)objs[0];
        if (0 == errorCode)
        {
            GardenData gardenData = DataShortcut.M_GardenData;
            acn.RefreshTotalCounts(gardenData.M_FlowerCount, gardenData.M_TotalSlotCount);
            acn.RefreshGardenContents(gardenData.GetGarderDataInfoCount());
        }
        // The flower view closes and a prompt appears on success or failure alike, using key
        // 80+errorCode, so success shows LANGUUAGE_KEY_80.
        acn.CloseFlowerView();
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (80 + errorCode)], -250f);
    }
 
    void OnGavestFlowerAck(params object[] objs)
    {
        int errorCode = (int)objs[0];
        // Codes other than 0, 1 and 2 show nothing.
        switch (errorCode)
        {
            case 0:
                {
                    GardenData gardenData = DataShortcut.M_GardenData; 
                    acn.RefreshTotalCounts(gardenData.M_FlowerCount, gardenData.M_TotalSlotCount);
                    acn.RefreshGardenContents(gardenData.GetGarderDataInfoCount());

                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_92], -250f);
                }
                break;
            case 1:
                {   
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_90], -250f);
                }
                break;
            case 2:
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_94], -250f);
                }
                break;
        }
    }
}
