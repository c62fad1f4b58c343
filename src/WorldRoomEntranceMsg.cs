/// <summary>
/// 派对房间列表服务器消息接口
/// </summary>
public class WorldRoomEntranceMsg {

    /// <summary>
    /// 客户端请求cell列表请求
    /// </summary>
    public static void OnGetCellListReq()
    {
        // Sends the list request with no data beyond the two message codes.
        Singleton<ClientSocket>.instance.SendMessage(27000, 21);
    }

    /// <summary>
    /// 客户端请求cell列表应答
    /// </summary>
    /// <param name="msg">服务器返回信息</param>
    public static void OnGetCellListAck(Message msg)
    {
        msg.Clear();

        WorldRoomEntranceData entranceData = DataShortcut.M_WorldRoomEntranceData;
        WorldRoomCreateData createData = DataShortcut.M_WorldRoomCreateData;

        int result = 0;
        // Reply layout: an int result; when it is 0, an int count followed by that many triples of
        // ints (mode, user count, max count).
        msg.Pop<int>(ref result);
        if (result == 0)
        {
            int count = 0;
            msg.Pop<int>(ref count);

            // Only the create list is rebuilt. Entrance cells are updated in place, so channels
            // missing from the reply keep their earlier state.
            createData.ClearData();

            for (int i = 0; i < count; ++i)
            {
                int danceMode = 0;
                int userCnt = 0;
                int maxCnt = 0;
                // maxCnt is popped so the read reaches the next entry, even though only mode and
                // user count are stored.
                msg.Pop<int>(ref danceMode).Pop<int>(ref userCnt).Pop<int>(ref maxCnt);

                // Each listed mode is marked open and active. A mode with no entrance cell is
                // skipped here but still gets a create cell.
                entranceData.UpdateInfo((DANCE_MODE)(byte)danceMode, userCnt, true, true);
                createData.AddCellInfo(new WorldRoomCreateCellInfomation((DANCE_MODE)(byte)danceMode));
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("WorldRoom channelList Ack is null");
        }
    }
}
