/*
 * Turns mahjong game events into calls on the effect view: claim and win banners and animations,
 * score popups, the last-discard arrow, particles, the table skin and the end-of-round settlement
 * sequence. Handlers are registered in AddEvent and read positional objs arrays, casting each
 * element directly, so senders must match those layouts. Seats are translated between server slots
 * and client seats through MahjongData's GetUserSlot and GetPlayerIndex before room-data lookups
 * or view calls. The settlement handler schedules animations on growing delays and then announces
 * the total time, and the MVP Best prefab is loaded by item code and unloaded on Reset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MahjongEffectControl : BaseViewControl<MahjongEffectView> {
    /// <summary>
    /// Shortcut to the view held by the base controller; every handler assumes it is not null.
    /// </summary>
    MahjongEffectView mjView { get { return acn; } }


    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // Create, open and close events are handled by the base class; the rest route event
        // payloads to the handlers below.
        AddCreateViewEvent(GameEvent.MAHJONGEFFECT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MAHJONGEFFECT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MAHJONGEFFECT_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.MAHJONG_HU_BROAD, new EventHandler(OnHuBroad));
        AddSingleViewEvent(GameEvent.MAHJONG_RECONNETC_HU, new EventHandler(OnShowHuZi));
        AddSingleViewEvent(GameEvent.MAHJONG_GANG_BROAD, new EventHandler(OnGangBroad));
        AddSingleViewEvent(GameEvent.MAHJONG_PENG_BROAD, new EventHandler(OnPengBroad));
        AddSingleViewEvent(GameEvent.MAHJONG_SCORECHANGE_BROAD, new EventHandler(OnScoreChangeBroad));
        AddSingleViewEvent(GameEvent.MAHJONG_YIPAODUOXIANG_BROAD, new EventHandler(OnYiPaoDuoXiang));

        AddSingleViewEvent(GameEvent.MAHJONGEFFECT_HIDE_ARROW, new EventHandler(OnArrowHide));
        AddSingleViewEvent(GameEvent.MAHJONGEFFECT_SHOW_ARROW, new EventHandler(OnArrowShow));
        AddSingleViewEvent(GameEvent.MAHJONGEFFECT_DEFEAT_BRD, new EventHandler(OnRenShuBroad));

        AddSingleViewEvent(GameEvent.MAHJONG_GAMEOVER, new EventHandler(OnResetEffects));
        AddSingleViewEvent(GameEvent.MAHJONG_PROCESS_INITDATA, new EventHandler(OnInitData));
        AddSingleViewEvent(GameEvent.MAHJONG_REFRESH_DESK, new EventHandler(RefreshDesk));
        
        AddSingleViewEvent(GameEvent.MJGAMEOVERCAL_BEST_SHOW, new EventHandler(OnBestShow));
        AddSingleViewEvent(GameEvent.BACKPACK_DBLCLICK_ACK, new EventHandler(PackageDBAck));

        AddSingleViewEvent(GameEvent.MAHJONGEFFECT_PLAY_PARTICLE_SYSTEM, new EventHandler(PlayParticleSystem));
        AddSingleViewEvent(GameEvent.MAHJONGEFFECT_GAMEOVER_BEGIN, new EventHandler(GameOverBegin));
        AddSingleViewEvent(GameEvent.MAHJONGEFFECT_GAMEOVER_LIUJU, new EventHandler(GameOverEvdevanJu));

        AddSingleViewEvent(GameEvent.MAHJONGEFFECT_MASTERPLAY, new EventHandler(ChangeMasterPlayState));
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    /// <summary>
    /// On open it clears leftover effects and loads the table skin; without a view it only logs an
    /// error.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (mjView != null)
        {
            OnResetEffects(new object[0]);
            RefreshDesk(new object[0]);
        }
        else
            Singleton<LogManager>.instance.DebugLogError("MahjongEffect View Missing!");
    }

    protected override void OnUpdate()
    {

    }

    /// <summary>
    /// Walks server slots 0–3, reads each user's font item and refreshes that font at the matching
    /// client seat.
    /// </summary>
    void OnInitData(params object[] objs)
    {
        for (int i = 0; i < 4; i++)
        {
            int itemHuziCode = DataShortcut.M_MahjongRoomData.GetRoomUser((byte)i).GetItemCodeByType(MahJongProp.Font);
            mjView.RefreshHuzi(DataShortcut.M_MahjongData.GetPlayerIndex(i), itemHuziCode, null);
        }
    }

    /// <summary>
    /// The table skin comes from the room master's Desk item, so only the master's own inventory
    /// change reloads it.
    /// </summary>
    void PackageDBAck(params object[] objs)
    {
        if (DataShortcut.M_MahjongRoomData.M_MasterSlot == DataShortcut.M_MahjongRoomData.M_MySlot)
        {
            RefreshDesk(new object[0]);
        }
    } 

    void RefreshDesk(params object[] objs)
    {
        // The asset name is "table" plus the item code; for example, code 3 loads "table3".
        int itemDeskCode = DataShortcut.M_MahjongRoomData.GetMaster().GetItemCodeByType(MahJongProp.Desk);
        mjView.LoadDesk("table" + itemDeskCode,()=> { });
    }

    void ChangeMasterPlayState(params object[] objs)
    {
        bool state = (bool)objs[0];
        mjView.ChangeMasterPlayState(state);
    }

    #region 回合
    void OnArrowShow(params object[] objs)
    {
        // objs[0] is the tile the arrow is positioned over.
        MjPai lastPai = (MjPai)objs[0];
        mjView.ShowArrow(true);
        mjView.SetArrowPos(lastPai);
    } 

    void OnArrowHide(params object[] objs)
    {
        mjView.ShowArrow(false);
    }
    void OnHuBroad(params object[] objs)
    {
        // objs holds the client seat, the base and plus win types as boxed ints, and the winning
        // card as a byte.
        int playerindex = (int)objs[0];
        HU_BASE_TYPE baseType = (HU_BASE_TYPE)(int)objs[1];
        HU_PLUS_TYPE plusType = (HU_PLUS_TYPE)(int)objs[2];
        byte huCard = (byte)objs[3];
        // The client seat is converted to a server slot to find the user whose font item styles
        // the banner.
        int itemHuziCode = DataShortcut.M_MahjongRoomData.GetRoomUser((byte)DataShortcut.M_MahjongData.GetUserSlot(playerindex)).GetItemCodeByType(MahJongProp.Font);
        int animId = 0;
        // The plus type selects the animation: none 0, self-draw 1, gang-flower 2, last-tile 4.
        // Other plus types keep 0, and 3 is used by OnYiPaoDuoXiang.
        if (plusType == HU_PLUS_TYPE.NULL)
        {
            animId = 0;
        }
        else if (plusType == HU_PLUS_TYPE.GANGHUA_HU)
        {
            animId = 2;
        }
        else if (plusType == HU_PLUS_TYPE.ZIMO_HU)
        {
            animId = 1;
        }
        else if (plusType == HU_PLUS_TYPE.HAIDILAOYUE_HU)
        {
            animId = 4;
        }
        // The text and animation run in the callback, so they appear only after the user's fonts
        // are loaded.
        mjView.RefreshHuFonts(playerindex, itemHuziCode, () =>
        {
            Singleton<LogManager>.instance.DebugLogError(itemHuziCode + "   hu");
            mjView.ShowHuZi(playerindex, true);
            mjView.ShowHuAnim(animId, playerindex);
        });
    }

    /// <summary>
    /// Reconnect path: it shows the win text for the seat with no animation.
    /// </summary>
    void OnShowHuZi(params object[] objs)
    {
        int playerindex = (int)objs[0];
        int itemHuziCode = DataShortcut.M_MahjongRoomData.GetRoomUser((byte)DataShortcut.M_MahjongData.GetUserSlot(playerindex)).GetItemCodeByType(MahJongProp.Font);
        mjView.RefreshHuFonts(0, itemHuziCode, () =>
        {
            Singleton<LogManager>.instance.DebugLogError(itemHuziCode + "   hu");
            mjView.ShowHuZi(playerindex, true);

        });
    }

    /// <summary>
    /// objs[0] is a list of client seats. The shared animation 3 plays once with seat -1, then a
    /// per-seat coroutine is started on the view component.
    /// </summary>
    void OnYiPaoDuoXiang(params object[] objs)
    {
        List<int> playerIndex = (List<int>)objs[0];
        mjView.ShowHuAnim(3, -1);

        for (int i = 0; i < playerIndex.Count; i++)
        {
            mjView.StartCoroutine(mjView.StartHuAnim(3, playerIndex[i]));

        }
    }

    void OnScoreChangeBroad(params object[] objs)
    {  
        // objs[0] is a server slot byte and objs[1] the score change; the slot is converted to a
        // client seat before the popup is shown after 0.1 seconds.
        byte playerIndex = (byte)objs[0];
        int changeNum = (int)objs[1];
        int yuanSheng = (int)objs[2];
        byte jinDoubleNum = (byte)objs[3];
        mjView.ShowScore(DataShortcut.M_MahjongData.GetPlayerIndex(playerIndex),changeNum, 0.1f);
        // Room user info is refreshed so displayed totals follow the change.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
    }
     		
    void OnPengBroad(params object[] objs)
    {
        // objs[0] is the client seat; the banner font is taken from that seat's user before the
        // animation plays.
        int playerindex = (int)objs[0];
        int itemHuziCode = DataShortcut.M_MahjongRoomData.GetRoomUser((byte)DataShortcut.M_MahjongData.GetUserSlot(playerindex)).GetItemCodeByType(MahJongProp.Font);
        mjView.RefreshPengFont( itemHuziCode, () =>
        {
            Singleton<LogManager>.instance.DebugLogError(itemHuziCode + "   peng");
            mjView.ShowPengAnim(playerindex);
        });
    }

    void OnGangBroad(params object[] objs)
    {
        // Same flow as OnPengBroad, using the gang font and animation.
        int playerindex = (int)objs[0];
        int itemHuziCode = DataShortcut.M_MahjongRoomData.GetRoomUser((byte)DataShortcut.M_MahjongData.GetUserSlot(playerindex)).GetItemCodeByType(MahJongProp.Font);
        mjView.RefreshGangFont(itemHuziCode, () =>
        {
            Singleton<LogManager>.instance.DebugLogError(itemHuziCode + "   gang");
            mjView.ShowGangAnim(playerindex);
        });
    }

    void OnRenShuBroad(params object[] objs)
    {
        int playerindex = (int)objs[0];
        mjView.ShowRenshuZi(playerindex, true);
    }

    /// <summary>
    /// Hides the arrow, the win and concede texts for all four seats, running animations and the
    /// game-over sprite; it runs at game over and when the view opens.
    /// </summary>
    void OnResetEffects(params object[] objs)
    {
        mjView.ShowArrow(false);
        for (int i = 0; i < 4; i++)
        {
            mjView.ShowHuZi(i, false);
            mjView.ShowRenshuZi(i, false);
        }
        mjView.HideAnimations();
        mjView.ShowGameOverSprite(false);
    } 

    void PlayParticleSystem(params object[] objs)
    {
        // objs holds the tile whose world position places the effect, a serial number and the
        // effect as a boxed int.
        MjPai mj = (MjPai)objs[0];
        int serialNum = (int)objs[1];
        MahjongParticleEffect effect = (MahjongParticleEffect)(int)objs[2];
        mjView.ShowParticleEffect(mj.cachedTransform.position,serialNum,effect);
    }

    void GameOverBegin(params object[] objs)
    {
        bool state = (bool)objs[0];
        mjView.ShowGameOverSprite(state);
    }

    /// <summary>
    /// Settlement runs in two phases, each showing per-seat actions and then score popups 1.5
    /// seconds later; a phase that applies to no seat adds no time. For example, if both phases
    /// apply, the phase-one actions run at 0.1, their scores at 1.6, the phase-two actions at 3.1,
    /// their scores at 4.6, and the end value is 6.1. If neither applies, the end value is 4.
    /// </summary>
    void GameOverEvdevanJu(params object[] objs)
    {
        MJGameOverCalData calData = DataShortcut.M_MJGameOverCalData;
        float dealyTime = 0.1f;
        bool isShowType = false;

        // Loop indices are server slots; ShowScore and StartShowGameOver convert them to client
        // seats.
        for (byte i = 0; i < 4; i++)
        {
            int score = 0;
            if (calData.isHaveTuiShuiFlow(i, ref score))
            {
                Singleton<LogManager>.instance.DebugLogError("11111111111111111--isHaveTuiShuiFlow i " + i);
                isShowType = true;
                mjView.StartCoroutine(StartShowGameOver(i, ECAL_COINTYPE.ECAL_COINTYPE_TuiShui, dealyTime));
            }
            else
            {
                Singleton<LogManager>.instance.DebugLogError("22222222222222222= nononononHaveTuiShuiFlow i " + i);
            }
        }


        if (isShowType)
        {
            dealyTime += 1.5f;
            for (byte i = 0; i < 4; i++)
            {
                int score = 0;
                if (calData.getTotalScoreTuiShui(i, ref score))
                {
                    Singleton<LogManager>.instance.DebugLogError("-333333333333333 oreTuiShui i " + i + "  score " + score);
                    ShowScore(i, score, dealyTime);
                }
                else
                {
                    Singleton<LogManager>.instance.DebugLogError("--44444444444444444 nononononogetTotalScoreTuiShui i " + i + "  score " + score);
                }
            }
            dealyTime += 1.5f;
        }

        isShowType = false;
        for (byte i = 0; i < 4; i++)
        {
            int score = 0;
            // For each seat the first flow type takes precedence; the second is only checked when
            // the first is absent.
            if (calData.isHaveHuaZhuFlow(i, ref score))
            {
                isShowType = true;
                Singleton<LogManager>.instance.DebugLogError("--55555555555555555555555 huazhu i " + i + "  score " + score);
                mjView.StartCoroutine(StartShowGameOver(i, ECAL_COINTYPE.ECAL_COINTYPE_HuaZhu, dealyTime));
            }
            else if (calData.isHaveChaDaJiaoFlow(i, ref score))
            {
                isShowType = true;
                Singleton<LogManager>.instance.DebugLogError("--66666666666666666666 chadajiao i " + i + "  score " + score);
                mjView.StartCoroutine(StartShowGameOver(i, ECAL_COINTYPE.ECAL_COINTYPE_ChaDaJiao, dealyTime));
            }
            else
            {
                Singleton<LogManager>.instance.DebugLogError("--777777777777777777777 nononononon Huazhu chadajiao i " + i);
            }
        }
        if (isShowType)
        {
            dealyTime += 1.5f;
            for (byte i = 0; i < 4; i++)
            {
                int scoreHZ = 0;
                int scoreDJ = 0;
                bool ret_hz = calData.getTotalScoreHuaZhu(i, ref scoreHZ);
                bool ret_dj = calData.getTotalScoreDaJiao(i, ref scoreDJ);
                // A seat shows one popup with both totals summed; a call that returns false leaves
                // its score at 0.
                if (ret_hz || ret_dj)
                {
                    int score = scoreHZ + scoreDJ;
                    Singleton<LogManager>.instance.DebugLogError("--8888888888888888888 huazhudajiao score  i " + i + "  score " + score);
                    ShowScore(i, score, dealyTime);
                }
                else
                {
                    Singleton<LogManager>.instance.DebugLogError("--9999999999999999999999999  nonono huazhudajiao score  i " + i);
                }
            }
            dealyTime += 1.5f;
        }
        // Listeners receive at least 4 seconds, even when no settlement phase added time.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_PLAY_END_MOTION, Mathf.Max(4f, dealyTime));
    }

    /// <summary>
    /// Converts a server slot to a client seat and shows the popup after delayTime.
    /// </summary>
    void ShowScore(int playerIndex,int score,float delayTime)
    {
        int index = DataShortcut.M_MahjongData.GetPlayerIndex(playerIndex);
        Singleton<LogManager>.instance.DebugLogError("ShowScore playerIndex" + playerIndex + " index=" + index + " score " + score);
        mjView.ShowScore(index,score,delayTime);
    }

    /// <summary>
    /// The client seat is resolved at once, and the action is shown after delayTime seconds on the
    /// view's coroutine runner.
    /// </summary>
    IEnumerator StartShowGameOver(int playerIndex, ECAL_COINTYPE type,float delayTime)
    {
        int index = DataShortcut.M_MahjongData.GetPlayerIndex(playerIndex);
        Singleton<LogManager>.instance.DebugLogError("StartShowGameOver playerIndex" + playerIndex + " index=" + index + " type=" + type);
        yield return new WaitForSeconds(delayTime);
        mjView.ShowGameOverAction(index, type);
    }
    #endregion


    void OnBestShow(params object[] objs)
    {
        // Any previously loaded Best asset is released before the MVP's item is requested.
        UnLoad();
        int bestItemCode = DataShortcut.M_MahjongData.GetMvpBestItemCode();
        bestItemId = bestItemCode.ToString();
        Singleton<AssetManager<GameObject>>.instance.folder = "Data/Mahjong/Best";
        // The MVP's Best item code, as a string, is the asset name inside the Best folder;
        // OnBestLoadFinish instantiates the loaded prefab.
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(mjView, bestItemId, OnBestLoadFinish);
    }

    void OnBestLoadFinish(GameObject asset, params object[] objs)
    {
        if (asset != null)
        {
            GameObject go = UnityEngine.Object.Instantiate<GameObject>(asset);
        }
    }

    /// <summary>
    /// Name of the last requested Best asset; UnLoad sets it to empty once released.
    /// </summary>
    string bestItemId;
    void UnLoad() {
        if (bestItemId != string.Empty) {
            Singleton<AssetManager<GameObject>>.instance.Unload(bestItemId, OnBestLoadFinish);
            bestItemId = string.Empty;
        }
    } 


    /// <summary>
    /// Releases the Best asset when the controller is reset.
    /// </summary>
    public override void Reset()
    {
        UnLoad();
    }
}
