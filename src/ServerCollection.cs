/*
 * Arranges the server-selection list into rows of up to two servers. ServerInfoEx is one row: the
 * plain fields describe the left slot and the fields ending in 2 describe the right slot.
 * CreateData rebuilds _informations with rows keyed 0, 1, 2 and so on. The player's own servers
 * come first, or only the selected server when that list is empty. The remaining servers follow in
 * runs, each run paired two per row and titled from ServerTypeStr.
 */
using System.Collections.Generic;

public class ServerInfoEx
{
    public int serverID;
    public string serverName;
    public int state;
    public string title;
    public bool isNew;
    public float alphaValue;

    public bool hasServer2;
    public int serverID2;
    public string serverName2;
    public int state2;
    public string title2;
    public bool isNew2;
    public float alphaValue2;

    public ServerState M_ServerState
    {
        get { return (ServerState)state; }
    }
    public ServerState M_ServerState2
    {
        get { return (ServerState)state2; }
    }
}

public class ServerCollection : CollectionSingleton<ServerCollection, ServerInfoEx, int>
{
    string[] ServerTypeStr = new string[] { "推荐登录", "推荐服务器", "服务器列表", "上次登录" };
    protected override int indexerFieldID
    {
        get { return 1; }
    }

    /// <summary>
    /// Fills the left slot and resets hasServer2 and alphaValue2, so a row holding only this server
    /// shows no right slot. alphaValue is 1 only for the selected server.
    /// </summary>
    void InitServerInfoEx_1(ServerInfoEx sInfoEx, ServerInfo sInfo, int mySelServerID)
    {
        sInfoEx.serverID = sInfo.serverID;
        sInfoEx.serverName = sInfo.name;
        sInfoEx.state = sInfo.status;
        sInfoEx.isNew = sInfo.isNew != 0;

        sInfoEx.hasServer2 = false;
        sInfoEx.alphaValue = ((mySelServerID == sInfoEx.serverID) ? 1f : 0f);
        sInfoEx.alphaValue2 = 0f;
    }
    /// <summary>
    /// Fills the right slot and marks the row as holding two servers.
    /// </summary>
    void InitServerInfoEx_2(ServerInfoEx sInfoEx, ServerInfo sInfo, int mySelServerID)
    {
        sInfoEx.serverID2 = sInfo.serverID;
        sInfoEx.serverName2 = sInfo.name;
        sInfoEx.state2 = sInfo.status;
        sInfoEx.isNew2 = sInfo.isNew != 0;

        sInfoEx.hasServer2 = true;
        sInfoEx.alphaValue2 = ((mySelServerID == sInfoEx.serverID2) ? 1f : 0f);
    }
    

    /// <summary>
    /// dic must contain mySelServerID and every ID in myServerIDList, otherwise the dictionary
    /// indexer throws. Rows are rebuilt from scratch on every call.
    /// </summary>
    public void CreateData(Dictionary<int, ServerInfo> dic, int mySelServerID, List<int> myServerIDList)
    {
        _informations.Clear();

        int index = 0;

        ServerInfoEx sInfoEx = new ServerInfoEx();
        if (myServerIDList.Count == 0)
        {
            sInfoEx.title = ServerTypeStr[0];
            ServerInfo sInfo = dic[mySelServerID];
            InitServerInfoEx_1(sInfoEx, sInfo, mySelServerID);
            _informations.Add(index++, sInfoEx);
        }
        else
        {
            for (int i = 0; i < myServerIDList.Count; ++i)
            {
                ServerInfo sInfo = dic[myServerIDList[i]];
                // Even positions open a new row and odd positions close it. For example, three IDs
                // a, b, c give rows [a, b] and [c], and the lone last row is added after the loop.
                if (i % 2 == 0)
                {
                    sInfoEx = new ServerInfoEx();
                    sInfoEx.title = ServerTypeStr[3];
                    InitServerInfoEx_1(sInfoEx, sInfo, mySelServerID);
                }
                else
                {
                    InitServerInfoEx_2(sInfoEx, sInfo, mySelServerID);
                    _informations.Add(index++, sInfoEx);
                }
            }
            if (myServerIDList.Count % 2 == 1)
            {
                _informations.Add(index++, sInfoEx);
            }
        }
        

        // i_0 counts the servers in the current run, and isRecommend says whether that run is the
        // recommended one.
        int i_0 = 0;
        bool isRecommend = false;
        foreach (KeyValuePair<int, ServerInfo> sKV in dic)
        {
            ServerInfo sInfo = sKV.Value;
            // Servers with isUpdate false are left out, as are servers already shown in the first
            // section.
            if (!sInfo.isUpdate)
            {
                continue;
            }
            
            bool hasShow = (sInfo.serverID == mySelServerID);
            if (!hasShow)
            {
                for(int i = 0; i < myServerIDList.Count; ++i)
                {
                    if (myServerIDList[i] == sInfo.serverID)
                    {
                        hasShow = true;
                        break;
                    }
                }
            }
            if (hasShow)
            {
                continue;
            }

            bool isCurRecommend = sInfo.recommend == 1;
            // Moving from a recommended server to a non-recommended one closes the run: any
            // half-filled row is added on its own, so the next server opens a row with the other
            // title. Example: R1, R2, R3, N1 give [R1, R2], [R3], then N1 starts a new row. Runs
            // follow the dictionary's enumeration order, and only this direction splits a row.
            if (!isCurRecommend && isRecommend)
            {
                if (i_0 % 2 == 1)
                {
                    sInfoEx.hasServer2 = false;
                    _informations.Add(index++, sInfoEx);
                }
                i_0 = 0;
                isRecommend = false;
            }

            if (i_0 % 2 == 0)
            {
                sInfoEx = new ServerInfoEx();
                sInfoEx.title = isCurRecommend ? ServerTypeStr[1] : ServerTypeStr[2];
                InitServerInfoEx_1(sInfoEx, sInfo, mySelServerID);
            }
            else
            {
                InitServerInfoEx_2(sInfoEx, sInfo, mySelServerID);
                _informations.Add(index++, sInfoEx);
            }
            ++i_0;
            isRecommend = isCurRecommend;
        }
        // Adds the final row when it holds only one server.
        if (i_0 % 2 == 1)
        {
            _informations.Add(index++, sInfoEx);
        }
    }
}
