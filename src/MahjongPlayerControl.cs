/*
 * Connects mahjong game events to the player-avatar view: each registered event unpacks its object
 * array and calls one view method. Player indexes are turned into room slots through GetUserSlot,
 * and the room user found for that slot supplies the avatar or gender. handCount is set by the
 * initial deal and read again at game over.
 */
using System;
using UnityEngine;

/// <summary>
///  这个类无需关注
/// </summary>
public class MahjongPlayerControl : BaseViewControl<MahjongPlayerView>
{
    // Number of hands created at the last deal.
    private int handCount = 0;
    MahjongPlayerView view { get { return acn; } }
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // Registers the view's create, open and close events along with the handlers below. Each
        // handler reads its arguments by position, so the callers must pass those types in that
        // order.
        AddCreateViewEvent(GameEvent.MAHJONGPLAYER_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MAHJONGPLAYER_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MAHJONGPLAYER_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.MAHJONGPLAYER_PLAYCARD, new EventHandler(OnPlayCard));
        AddSingleViewEvent(GameEvent.MAHJONG_PROCESS_INITDATA, new EventHandler(OnInitHand));
        AddSingleViewEvent(GameEvent.MAHJONGPLAYER_SORTCARD, new EventHandler(OnChaPai));
        AddSingleViewEvent(GameEvent.MAHJONG_ROLLTHEDICE, new EventHandler(OnRolleTheDice));
        AddSingleViewEvent(GameEvent.MAHJONG_PENG_BROAD, new EventHandler(OnPengPai));
        // Gang broadcasts reuse the peng handler, which reads only the first argument as the
        // player index.
        AddSingleViewEvent(GameEvent.MAHJONG_GANG_BROAD, new EventHandler(OnPengPai));
        AddSingleViewEvent(GameEvent.MAHJONG_GAMEOVER, new EventHandler(OnMahjongOver));

        AddSingleViewEvent(GameEvent.MAHJONG_PLAYCARDTOHU_CLICK, new EventHandler(OnPlayCardHuClick));
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (view != null)
        {
        }
        else
        {
            LogManager.Instance.DebugLogError("MahjongPlayer View Missing!");
        }
    }

    /// <summary>
    /// The first argument is the number of hands to build. Each hand gets its own callback that
    /// raises the loaded event.
    /// </summary>
    private void OnInitHand(params object[] objs)
    {
        int p = (int)objs[0];
        handCount = p;
        for (int i = 0; i < p; i++)
        {
            view.CreateMJHand(DataShortcut.M_MahjongRoomData.GetRoomUser((byte)DataShortcut.M_MahjongData.GetUserSlot(i)).GetHandAvatar(), i, () =>
            {
                Debug.Log("can play");
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PROCESS_INITDATA_LOADED);
            });
        }
    }

    private void OnPlayCard(params object[] objs)
    {
        int index = (int)objs[0];
        MjPai pai = (MjPai)objs[1];
        Vector3 targetPos = (Vector3)objs[2];
        view.SetDealPai(pai, index, targetPos, GetGenderByIndex(index));
    }

    private void OnChaPai(params object[] objs)
    {
        int index = (int)objs[0];
        MjPai pai = (MjPai)objs[1];
        float y = (float)objs[2];
        // The float is placed on the x axis of the target, and it is also passed on to the view as
        // is.
        Vector3 targetPos = new Vector3(y, 0, 0);
        view.SetChaPai(pai, index, targetPos, GetGenderByIndex(index), y);
    }

    private void OnRolleTheDice(params object[] objs)
    {
        view.PlayStart(DataShortcut.M_MahjongData.GetBanker(), GetGenderByIndex(DataShortcut.M_MahjongData.GetBanker()));
    }

    private void OnPengPai(params object[] objs)
    {
        int index = (int)objs[0];
        view.SetPengPai(index, GetGenderByIndex(index));
    }

    /// <summary>
    /// 获取性别
    /// </summary>
    /// <param name="playerindex"></param>
    /// <returns></returns>
    private int GetGenderByIndex(int playerindex)
    {
        // The player index is converted to a room slot before the room user is looked up. The
        // gender enum is returned as an int.
        playerindex = DataShortcut.M_MahjongData.GetUserSlot(playerindex);
        return (int)DataShortcut.M_MahjongRoomData.GetRoomUser((byte)playerindex).M_UserDetail.M_Gender;
    }

    private void OnMahjongOver(params object[] objs)
    {
        // Each seat that was dealt a hand is pushed down.
        for (int i = 0; i < handCount; i++)
        {
            // Uses the count from the last deal. If no deal has happened, handCount is 0 and
            // nothing is pushed down.
            view.TuiPai(i, GetGenderByIndex(i));
        }
    }


    private void OnPlayCardHuClick(params object[] objs)
    {
        int index = (int)objs[0];
        MjPai pai = (MjPai)objs[1];
        // The hu animation always uses a zero target position.
        view.SetHu(pai, index, Vector3.zero, GetGenderByIndex(index));
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
