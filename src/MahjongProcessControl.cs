/*
 * Steps a mahjong round through its opening phases as a state machine. The current state lives in
 * the shared M_MahjongData, so other code sees the same status. A start or reconnect event resets
 * the load counter and asks for initial data. Once five load replies arrive it announces that
 * loading has ended, and the play event then calls Begin. NextStep moves the status one enum value
 * forward, and CheckNext starts that phase by raising an event; the phase's end event advances
 * again, chaining the phases in the enum's declared order.
 */
using UnityEngine;

public class MahjongProcessControl : BaseControl
{
    private const int LoadCnt = 5;//初始数据加载数量
    MJPlayMode _mode;
    /// <summary>
    /// Dice values forwarded with the roll event; they stay at 1 until a start event supplies them.
    /// </summary>
    private byte m_dice1 = 1,m_dice2 = 1;
    MJInterface mj;

    /// <summary>
    /// Counts init-data replies since the last start or reconnect; only the fifth raises the end
    /// event, so a sixth reply does nothing more.
    /// </summary>
    int load;
    MJPlayingStatus _status
    {
        get { return DataShortcut.M_MahjongData._status; }
        set { DataShortcut.M_MahjongData._status = value; }
    }

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.MAHJONG_PROCESS_START, OnProcessStart);
        AddCustomerEvent(GameEvent.MAHJONG_RESETMJ_END, OnMjResetEnd);
        AddCustomerEvent(GameEvent.MAHJONG_ROLLTHEDICE_END, OnRollTheDiceEnd);
        AddCustomerEvent(GameEvent.MAHJONG_DEALTHECARD_END, OnDealingTheCardEnd);
        AddCustomerEvent(GameEvent.MAHJONG_SELECTLOST_END, OnSelectLostEnd);
        AddCustomerEvent(GameEvent.MAHJONG_PROCESS_INITDATA_LOADED, OnInitDataLoaded);
        AddCustomerEvent(GameEvent.MAHJONG_PROCESS_INITDATA_PLAY, Begin);

        AddCustomerEvent(GameEvent.MAHJONG_RECONNECT, OnReConnect);
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    void OnProcessStart(params object[] objs)
    {
        // The first two arguments must be boxed bytes, or the casts throw.
        m_dice1 = (byte)objs[0];
        m_dice2 = (byte)objs[1];

        _status = MJPlayingStatus.NONE;
        load = 0;
        mj = DataShortcut.M_MahjongData.GetMj();
        TriggerEvent(GameEvent.MAHJONG_PROCESS_INITDATA,mj.m_playersNum);
    }

    void Begin(params object[] objs)
    {
        // After a reconnect the opening phases are skipped, and listeners of the reconnect event
        // take over instead.
        if (_status == MJPlayingStatus.RECONNECT)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PROCESS_RECONNECT);
        }
        else
        {
            _status = MJPlayingStatus.BEGIN;
            NextStep();
        }
    }

    void TriggerEvent(GameEvent gEvent, params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gEvent, objs);
    }

    void Play()
    {
        TriggerEvent(GameEvent.MAHJONG_RESETMJ);
    }

    void OnInitDataLoaded(params object[] objs)
    {
        load++;
        if (load == LoadCnt)
        {
            TriggerEvent(GameEvent.MAHJONG_PROCESS_INITDATA_END);
        }
    }

    void OnMjResetEnd(params object[] obj)
    {
        // The status check drops end events that arrive while another phase is current, so a late
        // reply cannot skip a phase.
        if (_status == MJPlayingStatus.INIT)
        {
            NextStep();
        }
    }

    void RollTheDice()
    {
        TriggerEvent(GameEvent.MAHJONG_ROLLTHEDICE, m_dice1, m_dice2);
    }

    void OnRollTheDiceEnd(params object[] objs)
    {
        if (_status == MJPlayingStatus.ROLLTHEDICE)
        {
            NextStep();
        }
    }

    void OnSelectLostEnd(params object[] objs)
    {
        if (_status == MJPlayingStatus.SELECTLOST)
        {
            NextStep();
        }
    }

    void DealingTheCard()
    {
        TriggerEvent(GameEvent.MAHJONG_DEALTHECARD);
    }

    void SelectLost()
    {
        // When the round has no lost-suit selection this advances at once, so MasterPlay runs
        // within the same call.
        if (!mj.m_haveSelectLost)
        {
            NextStep();
        }
        else
            TriggerEvent(GameEvent.MAHJONG_SELECTLOST);
    }

    void OnDealingTheCardEnd(params object[] objs)
    {
        // Advances whatever the current status is, unlike the other end handlers.
        NextStep();
    }

    void NextStep()
    {
        NextStatus();
        CheckNext();
    }

    void MasterPlay()
    {
        // The effect and the check run only when GetBanker returns 0; the status advances either
        // way.
        if (DataShortcut.M_MahjongData.GetBanker() == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_MASTERPLAY, true);//庄家特效
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_CHECK_ANGANG_HU);
        }
        NextStep();
    }

    void NextStatus()
    {
        // Adds one to the enum value, so the next status is whatever is declared after the current
        // one.
        _status = (MJPlayingStatus)(int)(_status + 1);
        Debug.Log("next status:" + _status);
    }

    void CheckNext()
    {
        switch (_status)
        {
            case MJPlayingStatus.INIT:
                Play();
                break;
            case MJPlayingStatus.ROLLTHEDICE:
                RollTheDice();
                break;
            case MJPlayingStatus.DEALCARD:
                DealingTheCard();
                break;
            case MJPlayingStatus.SELECTLOST:
                SelectLost();
                break;
            case MJPlayingStatus.MASTERPLAY:
                MasterPlay();
                break;
            case MJPlayingStatus.PLAY:
                // PLAY and any other value start nothing, so the chain stops here until another
                // event changes the status.
                break;
            default:
                break;
        }
    }

    void OnReConnect(params object[] objs)
    {
        // Marks the reload as a reconnect, so Begin, reached after loading, raises the reconnect
        // event instead of starting the phases.
        _status = MJPlayingStatus.RECONNECT;
        load = 0;
        mj = DataShortcut.M_MahjongData.GetMj();
        TriggerEvent(GameEvent.MAHJONG_PROCESS_INITDATA, mj.m_playersNum);
    }
}
