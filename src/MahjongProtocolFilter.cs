/*
 * Holds incoming mahjong protocol messages in two queues so their handling can be paused and
 * paced. OnProtocolFilter queues game messages. OnUpdate hands at most one of them to
 * CheckProtocol each time at least timeOffset has passed since the last, unless OpenFilter has
 * stopped them. Room messages from OnProtocolPlayerFilter are handled at once unless
 * OpenPlayerFilter has paused them; paused messages wait and are flushed in arrival order when it
 * reopens. ResetDatas empties both queues and lifts both pauses.
 */
using UnityEngine;
using System.Collections.Generic;
public class MahjongProtocolFilter : BaseControl
{
    private Queue<Message> infos = new Queue<Message>();

    private Queue<Message> playerinfosMsg = new Queue<Message>();

    private bool m_stopInfos = false;
    private bool m_stopPlayerInfos = false;
    float m_lastTime;

    /// <summary>
    /// Minimum seconds between two dispatched game messages.
    /// </summary>
    float timeOffset = 1.5f;

    void OnProtocolFilter(params object[] objs)
    {
        Message msg = (Message)objs[0];
        infos.Enqueue(msg);
    }

    void OnProtocolPlayerFilter(params object[] objs)
    {
        Message msg = (Message)objs[0];
        playerinfosMsg.Enqueue(msg);
        Singleton<LogManager>.instance.DebugLogError("player protocol");
        // Enqueue then dequeue keeps arrival order: while unpaused, the reopen flush has emptied
        // the queue, so this dequeues the message just added.
        if (!m_stopPlayerInfos)
            CheckPlayerProtocol(playerinfosMsg.Dequeue());
    }

    void ResetDatas(params object[] objs)
    {
        infos.Clear();
        playerinfosMsg.Clear();
        m_stopInfos = false;
        m_stopPlayerInfos = false;
    }

    void OpenFilter(params object[] objs)
    {
        // True stops game-message dispatch; the inverse is also passed to SetActive.
        m_stopInfos = (bool)objs[0];
        SetActive(!m_stopInfos);
    }

    void OpenPlayerFilter(params object[] objs)
    {
        m_stopPlayerInfos = (bool)objs[0];
        if (!m_stopPlayerInfos)
        {
            // Drains everything queued while paused, oldest first.
            while (playerinfosMsg.Count > 0)
            {
                CheckPlayerProtocol(playerinfosMsg.Dequeue());
            }
        }
    }

    void CheckProtocol(Message msg)
    {
        Singleton<LogManager>.instance.DebugLogError("mahjong protocol encode");
        // Messages with an id not listed here are dropped without handling.
        switch (msg.protocol)
        {
            case 25110:
                MahjongMsg.OnOutCardBroad(msg);
                break;
            case 25147:
                MahjongMsg.OnQiangGangHuBrd(msg);
                break;
            case 25111:
                MahjongMsg.OnPengPaiBroad(msg);
                break;
            case 25112:
                MahjongMsg.OnGangPaiBroadAck(msg);
                break;
            case 25113:
                MahjongMsg.OnHuPaiBroad(msg);
                break;
            case 25117:
                MahjongMsg.OnCatchCardBroad(msg);
                break;
            case 25115:
                MahjongMsg.OnPayingBroad(msg);
                break;
            case 25124:
                MJGameOverCalData.onRecvMJGamever(msg);
                break;
        }
    }

    void CheckPlayerProtocol(Message msg)
    {
        Singleton<LogManager>.instance.DebugLogError("player protocol enque 222222");
        // As with game messages, ids not listed are dropped.
        switch (msg.protocol)
        {
            case 25013:
                MahjongRoomMsg.OnBroadLeaveRoomAck(msg);
                break;
            case 25010:
                MahjongRoomMsg.OnBroadEnterRoomAck(msg);
                break;
            case 25122:
                MahjongRoomMsg.OnRemoveMemberAck(msg);
                break;
        }
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER, OnProtocolFilter);
        AddCustomerEvent(GameEvent.MAHJONG_PROTOCOL_PLAYER_FILTER, OnProtocolPlayerFilter);
        AddCustomerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_PLAYER_OPEN, OpenPlayerFilter);
        AddCustomerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_OPEN, OpenFilter);
        AddCustomerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_RESET_TIME, SetLastTime);
        AddCustomerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_RESET, ResetDatas);
    }

    void SetLastTime(params object[] objs)
    {
        // Zeroing the last time lets the next update dispatch at once, as long as Time.time is at
        // least timeOffset. Example: at Time.time 10.0 with a last time of 9.0, the gap of 1.0 is
        // below 1.5 and nothing is sent; after this reset the message goes out.
        m_lastTime = 0;
    }

    protected override void OnUpdate()
    {
        // The gap, the stop flag and a non-empty queue must all allow it; then one message is
        // handled and the clock restarts.
        if (Time.time - m_lastTime >= timeOffset && !m_stopInfos && infos.Count > 0)//总消息多，先只暂停总消息
        {
            CheckProtocol(infos.Dequeue());
            m_lastTime = Time.time;
        }
    }

    protected override void OnInit()
    {
    }

    public override void Reset()
    {

    }
}
