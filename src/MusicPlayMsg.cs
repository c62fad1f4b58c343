/*
 * Static senders and receivers for the music network messages, all in message group 600. Request
 * methods pass ids and arguments to ClientSocket. Each ack handler reads a result code first and,
 * when it is 0, pops the payload fields in a fixed order. It then writes into
 * DataShortcut.M_MusicPlayData, raises a GameEvent for the controls, or both. Fields are read in
 * sequence, so the pop order in each handler must match the layout the server sends.
 */
using UnityEngine;

public class MusicPlayMsg
{
    /// <summary>
    /// 请求评分
    /// </summary>
    /// <param name="musicId"></param>
    /// <param name="score"></param>
    public static void OnMusicMarkReq(int musicId, byte score)
    {
        // Both OnMusicMarkReq overloads send the same message ids; which one runs depends on
        // whether the score argument is a byte or an int.
        Singleton<ClientSocket>.instance.SendMessage(600, 56, musicId, score);
    }

    /// <summary>
    /// 请求投票
    /// </summary>
    /// <param name="musicId"></param>
    public static void OnMusicVoteReq(int musicId)
    {
        Singleton<ClientSocket>.instance.SendMessage(600, 52, musicId);
    }

    /// <summary>
    /// 投票返回
    /// </summary>
    /// <param name="msg"></param>
    public static void OnMusicVoteAck(Message msg)
    {
        msg.Clear();
        int code = 0;
        int data = 0;
        msg.Pop(ref code);
        // The vote event is raised only on success, so a failed vote gives listeners no callback.
        if (code == 0)
        {
            msg.Pop(ref data);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAYVOTE_VOTE_ACK, code, data);
        }
    }

    public static void OnMusicMarkReq(int musicId, int mark)
    {
        Singleton<ClientSocket>.instance.SendMessage(600, 56, musicId, mark);
    }

    public static void OnMusicMarkAck(Message msg)
    {
        msg.Clear();
        int code = 0;
        int data = 0;
        msg.Pop(ref code);
        if (code == 0)
        {
            msg.Pop(ref data);
        }
        // Unlike the vote ack, the mark event is raised for every code; on failure its data
        // argument stays 0.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAYVOTE_MARK_ACK, code, data);
    }

    public static void OnMusicVersionReq(byte version)
    {
        Singleton<ClientSocket>.instance.SendMessage(600, 54, version);
    }

    public static void OnMusicVersionAck(Message msg)
    {
        msg.Clear();
        int code = 0;

        short data1 = 0;   // 每日可投票数
        int data2 = 0;  // 分数
        string data3 = string.Empty;    // 歌曲名称
        byte data4 = 0; // 赛季信息
        msg.Pop(ref code);
        if (code == 0)
        {
            msg.Pop(ref data1)
                .Pop(ref data2)
                .Pop(ref data3)
                .Pop(ref data4);
            // Season and daily vote count are stored only on success. The event fires every time,
            // with 0 and an empty name when the request fails.
            DataShortcut.M_MusicPlayData.SetCurSeasonId(data4);
            DataShortcut.M_MusicPlayData.SetVoteNums(data1);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_VERSION_ACK, code, data2, data3);
    }

    // 音乐评分，投票信息=========================
    public static void OnMusicRankReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(600, 58);
    }

    public static void OnMusicRankAck(Message msg)
    {
        msg.Clear();
        int code = 0;
        msg.Pop(ref code);
        if (code == 0)
        {
            short info = 0;
            msg.Pop(ref info);
            DataShortcut.M_MusicPlayData.GetRankDataCollection().Clear();
            // Each entry is songId, score and vote. The rank is the entry's position in the server
            // order, counted before filtering, so if the second entry is dropped the third song
            // still gets rank 3.
            for (int i = 0; i < info; i++)
            {
                int data1 = 0;
                int data2 = 0;
                int data3 = 0;
                msg.Pop(ref data1)
                    .Pop(ref data2)
                    .Pop(ref data3);
                // Stores only songs that PlayerMusicInfoModel knows and that are switched on.
                if (Singleton<PlayerMusicInfoModel>.instance.ContainsKey(data1) && Singleton<PlayerMusicInfoModel>.instance[data1].isOn == 1)
                {
                    MusicDataInfo dataInfo = new MusicDataInfo();
                    dataInfo.songId = data1;
                    MusicServerInfo info2 = new MusicServerInfo();
                    info2.vote = data3;
                    info2.score = data2;
                    info2.top = i + 1;
                    DataShortcut.M_MusicPlayData.AddMusicInfo(data1, info2);
                    DataShortcut.M_MusicPlayData.AddRankMusicDataInfo(dataInfo);
                }
            }
            DataShortcut.M_MusicPlayData.AcceptChange();
            // 触发音乐排行
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_RANK_ACK);
        }
    }



    public static void OnMusicListReq(short page)
    {
        Singleton<ClientSocket>.instance.SendMessage(600, 60, page);
    }

    public static void OnMusicListACK(Message msg)
    {
        msg.Clear();
        int code = 0;
        short data1 = 0;
        int data2 = 0;  // 歌曲id
        int data3 = 0;  // 评分
        int data4 = 0; // 投票数
        byte data5 = 0;
        msg.Pop(ref code);
        if(code == 0)
        {
            msg.Pop(ref data1);
            // Each entry is songId, score, vote and earlier rank. This ack only refreshes the
            // server table and raises no event.
            for(int i = 0; i < data1; i ++)
            {
                msg.Pop(ref data2)
                    .Pop(ref data3)
                    .Pop(ref data4)
                    .Pop(ref data5);
                MusicServerInfo info = new MusicServerInfo();
                info.score = data3;
                info.vote = data4;
                info.lastTop = data5;
                DataShortcut.M_MusicPlayData.AddMusicInfo(data2, info);
            }
        }
    }
}
