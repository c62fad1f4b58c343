/*
 * Keeps the table of game servers keyed by server ID, built in two passes: SetServerStatusData
 * first fills it from the status JSON array, then LoadData reads the local server list file to add
 * names, addresses and ports to those same entries and marks them with isUpdate. LoadData then
 * reads the saved recent-server file and picks the selected server. It copies that server's
 * connection details into Msg and hands the table to ServerCollection and the
 * ServerDataCollection. SaveToMyServerFile writes the selection back, and SetMyServerID switches
 * it at runtime. If LoadData runs before SetServerStatusData, no line of the list file matches an
 * entry, because only IDs already in the table are filled in.
 */
using System;
using System.Collections.Generic;
using MyJSON;
using System.IO;

public class ServerManager : Singleton<ServerManager>
{
    /// <summary>
    /// Keyed by ServerInfo.serverID; entries are created only by SetServerStatusData and completed
    /// by LoadServerList.
    /// </summary>
    public Dictionary<int, ServerInfo> m_ServerList = new Dictionary<int, ServerInfo>();
    /// <summary>
    /// Recently used server IDs from the saved file, at most LastServerIDRecordCount of them, and
    /// only IDs whose entry has isUpdate set.
    /// </summary>
    List<int> m_MyServerIDList = new List<int>();
    /// <summary>
    /// -1 means no server is selected; LoadData and UpdateMsgInfo skip their work while it holds
    /// this value.
    /// </summary>
    int m_MySelServerID = -1;
    ServerDataCollection m_ServerDataCollection = new ServerDataCollection();
    const byte LastServerIDRecordCount = 2;
    string m_NotifyAddress;

    public int M_MyGSCode
    {
        get
        {
            // Uses Msg.serverID, the server that UpdateMsgInfo last copied into Msg.
            ServerInfo serverInfo = ReadServerInfoByID(Msg.serverID);
            return serverInfo.GSCode;
        }
    }

    public string GetServerNameByGSCode(int gscode)
    {
        // Linear scan over a snapshot of the values; the first server whose GSCode matches wins,
        // and an empty string means no match.
        List<ServerInfo> serverinfos = new List<ServerInfo>(m_ServerList.Values);
        for (int i = 0; i < serverinfos.Count; i++)
        {
            if (serverinfos[i].GSCode == gscode)
            {
                return serverinfos[i].ShowServerName;
            }
        }
        return string.Empty;
    }

    public void SetServerStatusData(JsonData data)
    {
        // Clearing means each call replaces the whole table, dropping names and ports that
        // LoadServerList filled in earlier.
        m_ServerList.Clear();
        for (int i = 0; i < data.Count; i++)
        {
            JsonData status = data[i];
            ServerInfo temp = new ServerInfo();
            temp.per = status["per"].ToByte();
            temp.status = status["status"].ToByte();
            temp.recommend = status["recommend"].ToByte();
            temp.isNew = status["isNew"].ToByte();
            temp.serverID = status["id"].ToInt();
            // Recharge defaults to open when the entry has no PackagesOpenRecharge key.
            temp.isRechargeOpen = true;
            if (status.ContainsKey("PackagesOpenRecharge"))
            {
                temp.isRechargeOpen = status["PackagesOpenRecharge"].ToBoolean();
            }
            // Stays false until LoadServerList finds this ID in the list file; entries left false
            // are never chosen as the selection.
            temp.isUpdate = false;
            // Dictionary.Add throws if the status array holds the same id twice.
            m_ServerList.Add(temp.serverID, temp);
        }
    }

    public void LoadData()
    {
        // Order matters: entries must be completed before LoadMyServerFile filters on isUpdate,
        // and a selection must exist before UpdateMsgInfo reads it.
        LoadServerList();
        LoadMyServerFile();
        UpdateMsgInfo();
        if (m_MySelServerID != -1)
        {
            Singleton<ServerCollection>.instance.CreateData(m_ServerList, m_MySelServerID, m_MyServerIDList);
            m_ServerDataCollection.InitDataCollection(m_ServerList);
        }        
    }

    /// <summary>
    /// The file holds a count line N, then N lines of
    /// "id;name;address;ports;ip;charPort|reportPort[;GSCode[;ShowServerName]]", then the notify
    /// address. Example: "7;Alpha;h;8000|8001;k;9000|9100;3" gives port {8000,8001}, charaddress
    /// "k:9000", reportAddress "k:9100" and GSCode 3.
    /// </summary>
    void LoadServerList()
    {
        string path = VersionConfig.GetServerListFileName();
        StreamReader sr = new StreamReader(path);

        int infonum = int.Parse(sr.ReadLine());

        ModelLocator.getInstance.DebugString = infonum.ToString();
        for (int i = 0; i < infonum; i++)
        {
            string temp = sr.ReadLine();
            string[] split = temp.Split(";".ToCharArray());
            int serverid = int.Parse(split[0]);

            // Lines whose ID is not in the status data are read but ignored.
            if (m_ServerList.ContainsKey(serverid))
            {
                ServerInfo info = m_ServerList[serverid];
                info.isUpdate = true;
                info.name = split[1];
                info.address = split[2];
                string[] ports = split[3].Split("|".ToCharArray());
                info.port = new int[ports.Length];
                for (int j = 0; j < ports.Length; j++)
                {
                    info.port[j] = int.Parse(ports[j]);
                }
                string ip = split[4];
                string[] temps = split[5].Split(new char[] { '|' });

                info.charaddress = ip + ":" + temps[0];
                info.reportAddress = ip + ":" + temps[1];
                if(split.Length > 6)
                {
                    info.GSCode = int.Parse(split[6]);
                }
                if (split.Length > 7)
                {
                    info.ShowServerName = split[7];
                }
            }
        }
        // Read only after exactly N entries, so the count line must match the number of entry
        // lines.
        m_NotifyAddress = sr.ReadLine();
        sr.Close();
        sr.Dispose();
    }

    public ServerInfo ReadServerInfoByID(int serverID)
    {
        if (m_ServerList.ContainsKey(serverID))
        {
            return m_ServerList[serverID];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Two passes: first any server with recommend 1, then any with recommend 0, each skipping the
    /// current Msg.serverID. Dictionary enumeration order decides which match is returned.
    /// </summary>
    public string GetNewServerInfoName()
    {
        foreach (var Item in m_ServerList)
        {
            ServerInfo info = Item.Value;
            if (info.recommend == 1 && info.serverID != Msg.serverID)
            {
                return info.name;
            }
        }
        foreach (var Item in m_ServerList)
        {
            ServerInfo info = Item.Value;
            if (info.recommend == 0 && info.serverID != Msg.serverID)
            {
                return info.name;
            }
        }
        return string.Empty;
    }

    public string GetNotifyAddress()
    {
        return m_NotifyAddress;
    }

    void LoadMyServerFile()
    {
        // IDs are split on ';', and pieces that fail int.Parse, such as the empty piece after a
        // trailing ';', are swallowed by the empty catch.
        m_MyServerIDList.Clear();
        string FilePath = VersionConfig.GetMyServerFileName();
        if (File.Exists(FilePath))
        {
            string filestring = WebFileUtil.ReadStringFromFile(FilePath);
            string[] split = filestring.Split(new char[] { ';' });
            for (int i = 0; i < split.Length; i++)
            {
                if (m_MyServerIDList.Count >= LastServerIDRecordCount)
                {
                    break;
                }
                try
                {
                    int serverid = int.Parse(split[i]);
                    if (m_ServerList.ContainsKey(serverid) && m_ServerList[serverid].isUpdate)
                    {
                        m_MyServerIDList.Add(serverid);
                    }
                }
                catch
                {
                }
            }
        }
        // With no usable saved ID, the first updated server in the table is selected; if none is
        // updated, m_MySelServerID keeps its previous value.
        if (m_MyServerIDList.Count == 0)
        {
            foreach (var Item in m_ServerList)
            {
                if (Item.Value.isUpdate)
                {
                    m_MySelServerID = Item.Value.serverID;
                    break;
                }
            }
        }
        else
        {
            m_MySelServerID = m_MyServerIDList[0];
        }
    }

    public void SaveToMyServerFile()
    {
        // The selected ID goes first so the next LoadMyServerFile picks it again. Example:
        // selected 5 and list {3,5} write "5;3;".
        string str = m_MySelServerID.ToString() + ";";

        for (int i = 0; i < m_MyServerIDList.Count; i++)
        {
            if (m_MyServerIDList[i] != m_MySelServerID)
            {
                str += m_MyServerIDList[i].ToString() + ";";
            }
        }
        WebFileUtil.SavaStringToFile(str, VersionConfig.GetMyServerFileName());
    }

    void UpdateMsgInfo()
    {
        if (m_MySelServerID != -1)
        {
            ServerInfo info = ReadServerInfoByID(m_MySelServerID);
            Msg.serverID = info.serverID;
            Msg.name = info.name;
            Msg.address = info.address;
            // Only the first port of the entry is copied into Msg.
            Msg.port = info.port[0];
            Singleton<RechargeSwitch>.instance.SetRechargeOpenServerFlag(info.isRechargeOpen);
        }
    }

    public void SetMyServerID(int serverID)
    {
        // The ID is not checked here; it must exist in m_ServerList for UpdateMsgInfo to find it.
        m_MySelServerID = serverID;
        UpdateMsgInfo();
    }

    public ServerDataCollection GetServerDataCollection()
    {
        return m_ServerDataCollection;
    }

    public ServerInfo GetServerInfoByIndex(int index)
    {
        // Returns null when the index is at or past the collection count.
        if (m_ServerDataCollection.count <= index)
        {
            return null;
        }
        else
        {
            return m_ServerDataCollection.GetDataValueAt(index);
        }
    }

    public void SetMyServerInfoSelectIndex()
    {
        // Reads Msg.serverID, so it reflects the most recent UpdateMsgInfo.
        m_ServerDataCollection.SetMySelectIndex(Msg.serverID);
    }
}
