/*
 * Controls acn through game events, with AddEvent wiring view open, close and create events,
 * clicks, money updates, try-on, effects, help and server replies to handlers. When the view
 * opens, it sets up the main UI for m_Data.CurNiuDanType, sends two info requests and raises
 * EFFECT_ACTIVE with false. Reset clears the effect pool, unloads effects, resets the data and
 * raises EFFECT_ACTIVE with true. A click sends a prize request, and the reply handler turns the
 * rewards in DataShortcut.M_NiuDanData into an ordered list of animation steps for acn.PlayAnim.
 * CalculateMoney deducts the cost from the local user detail.
 */
using UnityEngine;
using System.Collections.Generic;
using Utility;

public class NiuDanControl : BaseViewControl<NiuDanView>
{
    /// <summary>
    /// Read from DataShortcut.M_NiuDanData once, when the control is constructed; the prize reply
    /// handler and Reset read DataShortcut.M_NiuDanData directly.
    /// </summary>
    private NiuDanData m_Data = DataShortcut.M_NiuDanData;

    private bool m_bAgainClick;
    protected override void OnInit()
    {


    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.NIUDAN_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.NIUDAN_VIEW_CLOSE);
        AddCreateViewEvent(GameEvent.NIUDANSHOP_VIEW_CREATE);
        AddSingleViewEvent(GameEvent.NIUDAN_ONCLICK, NIUDAN_ONCLICKONE);
        AddSingleViewEvent(GameEvent.NIUDAN_ONCLICKAGAIN, OnClickAgain);
        AddSingleViewEvent(GameEvent.NIUDAN_UPDATEMONEY, CalculateMoney);
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, RefreshMoney);
        AddSingleViewEvent(GameEvent.NIUDAN_TRY_ON, TryOn);

        AddSingleViewEvent(GameEvent.NIUDAN_EFFECT_SWITCH,OnEffectSwitch);
        AddSingleViewEvent(GameEvent.NIUDAN_OPEN_HELP, OnOpenHelp);

        AddSingleViewEvent(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK, LOTTERY_GET_NiuDan_EGG_PRIZE_ACK);
        AddSingleViewEvent(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_INFO_ACK, LOTTERY_GET_NiuDan_INFO_ACK);
        AddSingleViewEvent(GameEvent.NIUDAN_MSG_LOTTERY_GET_EGG_QUAN_ACK, LOTTERY_GET_EGG_QUAN_ACK);

        AddSingleViewEvent(GameEvent.XG_GET_NOW_MB_ACK,XG_GET_NOW_MB_ACK);

        // The shop exchange reply reuses XG_GET_NOW_MB_ACK, which only refreshes the money
        // display.
        AddSingleViewEvent(GameEvent.SHOP_NIUDAN_EXCHANGE_ACK, XG_GET_NOW_MB_ACK);
    
    }
    public override void Reset()
    {

        // The effect pool is emptied before the effect assets are unloaded.
        PoolManager.Pools["NiudanEffect"].PoolClear();
        UnLoadAllEffect();

        acn.ResetData();
        m_bAgainClick = false;
        DataShortcut.M_NiuDanData.Reset();

        // Undoes the EFFECT_ACTIVE false that OnInitView raises.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
           GameEvent.EFFECT_ACTIVE, true);

        MenuMessage.RequestTaskRedPoint();
    }

    protected override void OnInitView(params object[] objs)
    {
        // When acn is null, the whole setup, including both requests, is skipped.
        if (acn != null)
        {
            acn.InitMainUI(m_Data.CurNiuDanType);
            InitShowData();
            acn.CloseMask();

            // The replies arrive through the LOTTERY_GET_NiuDan_INFO_ACK and
            // LOTTERY_GET_EGG_QUAN_ACK handlers registered in AddEvent.
            NiuDanMessage.LOTTERY_GET_NiuDan_INFO_REQ();
            NiuDanMessage.LOTTERY_GET_EGG_QUAN_REQ();

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.EFFECT_ACTIVE, false); 
        }
    }


    /// <summary>
    /// Effects are loaded when the view is created, and they are unloaded only in Reset.
    /// </summary>
    protected override void OnCreateView(params object[] objs)
    {
        LoadAllEffect();
    }

    protected override void OnUpdate()
    {

    }


    /// <summary>
    /// Only the Diamond type fills the item list.
    /// </summary>
    private void InitShowData()
    {

        if (m_Data.CurNiuDanType == NiuDanData.NiuDanType.Diamond)
        {
            acn.RefreshItemList(m_Data.M_ShowList);
        }

    }

    /// <summary>
    /// objs[0] must be a boxed byte, because the unboxing cast throws for any other type; effects
    /// are switched off before the request is sent.
    /// </summary>
    private void NIUDAN_ONCLICKONE(params object[] objs)
    {
        OnEffectSwitch(false);
        byte resizeItem = (byte)objs[0];
        m_bAgainClick = false;

        NiuDanData.NiuDanType t = m_Data.CurNiuDanType;
        NiuDanMessage.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ((byte)t, resizeItem);
    }

    private void OnClickAgain(params object[] objs)
    {
        // Repeats the request, using the numeric value of the current m_Data.niuDanKind as the
        // byte argument.
        NIUDAN_ONCLICKONE((byte)m_Data.niuDanKind);
    }

    /// <summary>
    /// Deducts the cost of the draw that was just made from the local user detail, based on the
    /// type and the kind.
    /// </summary>
    private void CalculateMoney(params object[] objs)
    {
        UserDetail detail = DataShortcut.GetMyDatail();


        NiuDanData.NiuDanKind kind = m_Data.niuDanKind;
        switch (m_Data.CurNiuDanType)
        {
            case NiuDanData.NiuDanType.Coin:
                switch (kind)
                {
                    case NiuDanData.NiuDanKind.One:
                        // A single coin draw is charged only when M_EndGTime is positive;
                        // otherwise nothing is deducted.
                        if (m_Data.M_EndGTime > 0)
                        {
                            detail.AddGoldCash(-m_Data.GCash);
                        }
    			
                        break;
                    case NiuDanData.NiuDanKind.Ten:
                        // A ten-draw coin pull is charged nine times GCash; for example, a GCash
                        // of 50 deducts 450.
                        detail.AddGoldCash(-m_Data.GCash * 9);
                        break;
                }	
                break;
            case NiuDanData.NiuDanType.Diamond:
                switch (kind)
                {
                    case NiuDanData.NiuDanKind.One:
                        if (m_Data.M_EndMTime > 0)
                        {
                            detail.AddDiamondCash(-m_Data.MCash);
                        }
                        break;
                    case NiuDanData.NiuDanKind.Ten:
                        // The discount string is read as a percentage, and int.Parse throws if it
                        // is not an integer. For example, an MCash of 100 with a discount of "80"
                        // gives sCash 1000, and 800 is deducted.
                        int disCount = int.Parse(Singleton<GlobalManager>.instance.M_NiuDanDiscount);
              	    	int sCash = m_Data.MCash * 10;
                        detail.AddDiamondCash(-(int)(sCash * (disCount / 100f)));
                        break;
                }
                break;
        }
    }

    private void RefreshMoney(params object[] objs)
    {
        acn.RefreshMoney();
    }

    /// <summary>
    /// objs[0] must be a boxed int, and only items with bigType 0 are put on the preview; other
    /// items are ignored.
    /// </summary>
    private void TryOn(params object[] objs)
    {
        int itemCode = (int)objs[0];
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
        if (item.bigType == 0)
        {
            RoleInfo roleInfo = DataShortcut.M_UserData.GetMyRoleInfo();
            roleInfo.EquipMainRolePart(itemCode, 0, 0);
            acn.ShowAvatar(roleInfo);
        }
    }

    /// <summary>
    /// objs[0] is the error code. Zero builds the animation list, and any other value only calls
    /// acn.ResetClickActive.
    /// </summary>
    public void LOTTERY_GET_NiuDan_EGG_PRIZE_ACK(params object[] objs)
    {
        int errorCode = (int)objs[0];

        if (errorCode == 0)
        {

            NiuDanData t = DataShortcut.M_NiuDanData;

            NiuDanData.NiuDanKind kind = t.niuDanKind;
            List<NiuDanData.DoAnim> DoAnimList = new List<NiuDanData.DoAnim>();
            List<string> eggNameList = new List<string>();
            bool isResolveAnim = false;

            // Every successful result starts with BtnAnim and then EggAnim.
            DoAnimList.Add(NiuDanData.DoAnim.BtnAnim);
            DoAnimList.Add(NiuDanData.DoAnim.EggAnim);
            switch (kind)
            {
                case NiuDanData.NiuDanKind.One:
                    NiuDanData.ItemInfo item = t.RewardItemInfoList[0];

                    // An item with bigType 0 and quality 4 or higher gets the special single
                    // reveal; every other item gets the plain one.
                    if (item.M_BigType == 0 && item.M_Quality >= 4)
                    {
                        DoAnimList.Add(NiuDanData.DoAnim.ShowSpecialOneAnim);
                    }
                    else
                    {
                        DoAnimList.Add(NiuDanData.DoAnim.ShowOneAnim);

                    }

                    // A non-zero resolveItemcode adds the resolve step and sets isResolveAnim.
                    if (item.resolveItemcode != 0)
                    {
                        DoAnimList.Add(NiuDanData.DoAnim.ShowOneResolveAnim);
                        isResolveAnim = true;
                    }

                    eggNameList.Add(item.GetEggName());
                    // Only the single draw requests the info again.
                    NiuDanMessage.LOTTERY_GET_NiuDan_INFO_REQ();

                	break;
                case NiuDanData.NiuDanKind.Ten:
                    // This reads exactly 10 entries, so RewardItemInfoList must hold at least 10,
                    // or indexing throws.
                    for (int i = 0; i < 10; i++)
                    {
                        NiuDanData.ItemInfo itemi = t.RewardItemInfoList[i];

                        if (itemi.M_BigType == 0 && itemi.M_Quality >= 4)
                        {
                            DoAnimList.Add(NiuDanData.DoAnim.SpecialAnim);
                        }

                        if (!isResolveAnim && itemi.resolveItemcode != 0)
                        {
                            isResolveAnim = true;
                        }
                        // Each item adds its optional SpecialAnim followed by ShowTenAnim. For
                        // example, if items 3 and 7 qualify as special, the list holds 2 + 2 + 10
                        // = 14 steps, and 15 if any item resolves.
                        DoAnimList.Add(NiuDanData.DoAnim.ShowTenAnim);
                        eggNameList.Add(itemi.GetEggName());
                    }

                    // The resolve step is added once at the end, however many items resolve.
                    if (isResolveAnim)
                    {
                        DoAnimList.Add(NiuDanData.DoAnim.ShowTenResolveAnim);
                    }

                    break;
            }

            acn.PlayAnim(DoAnimList, kind, eggNameList, isResolveAnim);
        }
        else
        {
            acn.ResetClickActive();
        }
    }


    public void LOTTERY_GET_EGG_QUAN_ACK(params object[] objs)
    {
        string quanIcon = string.Empty;
        string quanNum = string.Empty;

        // The icon and the count follow the current type: Coin uses CoinQuanNum, and every other
        // type uses DiamondQuanNum.
        if (m_Data.CurNiuDanType == NiuDanData.NiuDanType.Coin)
        {
            quanIcon = "iconJinBiiNiuDanJuan";
            quanNum = m_Data.CoinQuanNum.ToString();
        }
        else
        {
            quanIcon = "iconZuanShiNiuDanJuan";
            quanNum = m_Data.DiamondQuanNum.ToString();
        }
        acn.RefreshQuan(quanIcon, quanNum);
        acn.RefreshCostMoney(m_Data.CurNiuDanType);
    }

    public void LOTTERY_GET_NiuDan_INFO_ACK(params object[] objs)
    {
        // The time UI is refreshed only for Diamond, while money is refreshed for every type.
        if (m_Data.CurNiuDanType == NiuDanData.NiuDanType.Diamond)
        {
            acn.RefreshTimeUI();
        }
        acn.RefreshMoney();
    }

    public void XG_GET_NOW_MB_ACK(params object[] objs)
    {
        // Does nothing while acn is null.
        if (acn != null)
        {
            acn.RefreshMoney();
        }
    }

    private void OnEffectSwitch(params object[] objs)
    {
        // objs[0] must be a boxed bool; NIUDAN_ONCLICKONE calls this method directly with false.
        bool isShow = (bool)objs[0];
        acn.EffectSwitch(isShow);

    }

    private void OnOpenHelp(params object[] objs)
    {
        // The help opens only for the Diamond type, and only when IsFirstEnter returns true for
        // this scene.
        if (m_Data.CurNiuDanType == NiuDanData.NiuDanType.Diamond)
        {
            if (DataShortcut.M_GetGameSettingData.IsFirstEnter(GameHelpScene.Niudan))
            {
                acn.OpenGameHelp();
            }
        }
    }

    #region 特效资源管理

    private void LoadAllEffect()
    {

        string[] effectNames = NiuDanEffectConfig.allEffect;
        for (int i = 0; i < effectNames.Length; i++)
        {
            // The folder is set again on every pass because it is shared state on the AssetManager
            // singleton, and LoadAsset uses it. The effect name is passed both as the asset and as
            // the final argument.
            Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab/Niudan_Eft";
            Singleton<AssetManager<GameObject>>.instance.LoadAsset((MonoBehaviour)acn, effectNames[i], acn.OnEffectInitFinished, effectNames[i]);
        }
    }

    private void UnLoadAllEffect()
    {

        string[] effectNames = NiuDanEffectConfig.allEffect;
        for (int i = 0; i < effectNames.Length; i++)
        {
            // Uses the same folder and the same callback that LoadAllEffect passed when loading.
            Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab/Niudan_Eft";
            Singleton<AssetManager<GameObject>>.instance.Unload(effectNames[i],acn.OnEffectInitFinished);
        }
    }
    #endregion
}
