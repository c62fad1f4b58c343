/*
 * Runs the mahjong defeat popup. When the view opens, it picks an exchange offer and starts a
 * countdown on the view. It also turns view-triggered events into server requests. InitView scans
 * the exchange entries for the first whose total coins exceed the room score, fills the view with
 * that offer's texts, keeps its id for RechargeReq and starts IEMatchTime. When the countdown
 * ends, the view's OnDefeatClick raises the give-up request. A recharge acknowledgement stops the
 * countdown and closes the view.
 */
using UnityEngine;
using System.Collections;

public class MahjongDefeatControl : BaseViewControl<MahjongDefeatView> {

    /// <summary>
    /// Id of the exchange offer chosen by InitView. RechargeReq sends it, and it is set back to 0
    /// each time the view is initialised.
    /// </summary>
    byte id = 0;

	protected override void OnInit ()
	{
	}

	protected override void AddEvent ()
	{
		AddCreateViewEvent (GameEvent.MAHJONGDEFEAT_VIEW_CREATE);
		AddOpenViewEvent (GameEvent.MAHJONGDEFEAT_VIEW_OPEN);
		AddCloseViewEvent (GameEvent.MAHJONGDEFEAT_VIEW_CLOSE);
        // Defeat and recharge requests come from the view's button handlers, and the
        // acknowledgement event ends the popup.
        AddSingleViewEvent(GameEvent.MAHJONGDEFEAT_DEFEAT_REQ, DefeatReq);
        AddSingleViewEvent(GameEvent.MAHJONGDEFEAT_RECHARGE_REQ, RechargeReq);
        AddSingleViewEvent(GameEvent.MAHJONGDEFEAT_RECHARGE_ACK, RechargeAck);
	}

    protected override void OnInitView(params object[] objs)
    {
        if (this.acn != null)
        {
            // Cleared before the scan so that an offer from an earlier popup does not carry over
            // when no entry qualifies.
            id = 0;
            InitView();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("MahjongDefeat View Missing!");
        }
    }


    void InitView()
    {
        int score = DataShortcut.M_MahjongRoomData.GetRoomScore();
        // Entries are checked in key order, and the first one that qualifies wins and returns. If
        // none qualifies, the view keeps its old texts and no countdown starts.
        foreach (short key in Singleton<MahjongExChangeMode>.instance.keys)
        {
            // Qualifies only when getCoin plus extCoin is strictly greater than the score. With
            // score 5000, an entry of 3000 + 1000 is skipped and 4000 + 2000 is chosen.
            if ((Singleton<MahjongExChangeMode>.instance[key].getCoin + Singleton<MahjongExChangeMode>.instance[key].extCoin) > score)
            {
                string titleConTinue = UserMgr.getInstance.languageReader[LanguageKey.MJ_DEFEAT_DESC];
                string icon = Singleton<MahjongExChangeMode>.instance[key].icon;
                string count = "x" + CommonUtil.ForMatCoinNumber((int)(Singleton<MahjongExChangeMode>.instance[key].getCoin + Singleton<MahjongExChangeMode>.instance[key].extCoin));
                string defeat = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_474];
                string recharge = UserMgr.getInstance.languageReader[LanguageKey.SCENE_COMPOSE_CAMERA_1_MID_PRODUCT_EXCHANGE] + Singleton<MahjongExChangeMode>.instance[key].costCash;
                string label = UserMgr.getInstance.languageReader[LanguageKey.MJ_DEFEAT_RECHARGE];
                string rechargeTitle = string.Format(label, Singleton<MahjongExChangeMode>.instance[key].costCash, CommonUtil.ForMatCoinNumber((int)(Singleton<MahjongExChangeMode>.instance[key].getCoin + Singleton<MahjongExChangeMode>.instance[key].extCoin)));
                id = Singleton<MahjongExChangeMode>.instance[key].id;

                acn.SetDefeatView(titleConTinue, icon, count, defeat, recharge, rechargeTitle);
                // Stops any earlier countdown so that only one coroutine drives the timer label.
                acn.StopAllCoroutines();
                // The end time is absolute, as countdown seconds plus the current Time.time. For
                // example, 15 s at Time.time 100.4 gives 115 after the int cast.
                acn.StartCoroutine(IEMatchTime((int)(DataShortcut.M_MahjongData.GetCountDownSeconds() + Time.time)));
                return;
            }
        }
    }

    void setLanguageTitle()
    {
        string OptTitle = UserMgr.getInstance.languageReader[LanguageKey.SCENE_COMPOSE_CAMERA_1_MID_PRODUCT_EXCHANGE];
    }

    void DefeatReq(params object[] objs)
    {
        MahjongRoomData data = DataShortcut.M_MahjongRoomData;
        MahjongRoomMsg.OnGiveUpReq(data.M_ServerId, data.M_RoomId, data.M_MyUid);
    }

    void RechargeReq(params object[] objs)
    {
        // Sends the offer id kept by InitView, which is 0 if no entry qualified.
        Singleton<ClientSocket>.instance.SendMessage(25000, 14, id);
    }

	protected override void OnUpdate ()
	{

	}

	public override void Reset ()
	{

	}

	protected override void OnCreateView (params object[] objs)
	{

	}

    IEnumerator IEMatchTime(int endTime1)
    {
        // Remaining whole seconds, truncated toward zero. With end time 115 and Time.time 113.7
        // this is 1.
        int leftTime = (int)(endTime1 - Time.time);

        // Polls every 0.3 s. If the time is already up on entry, the loop is skipped and defeat
        // fires at once.
        while (leftTime > 0)
        {
            leftTime = (int)(endTime1 - Time.time);
            if (leftTime < 0)
            {
                leftTime = 0;
            }
            acn.SetRefreshTime(leftTime.ToString());
            yield return new WaitForSeconds(0.3f);
        }
        // Runs the same path as pressing the defeat button, which raises the give-up request and
        // closes the popup.
        acn.OnDefeatClick();
        yield return 0;
    }

    void RechargeAck(params object[] objs)
    {
        if (this.acn != null)
        {
            // The countdown is stopped first so that it cannot trigger a defeat after the recharge
            // was acknowledged.
            acn.StopAllCoroutines();
            acn.Close();
        }
    }
}
