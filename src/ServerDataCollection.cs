/*
 * Turns ServerCollection's two-server rows into one flat list of ServerInfo in display order, left
 * slot before right slot, and tracks which entry is selected. The rows must have been built with
 * CreateData from the same dictionary that is passed in here.
 */
using System.Collections.Generic;


public class ServerDataCollection : DataCollectionL<ServerInfo>
{
    /// <summary>
    /// -1 means nothing is selected until SetMySelectIndex finds the server.
    /// </summary>
    private int m_SelectIndex = -1;

    public override int selectIndex
    {
        get
        {
            return m_SelectIndex;
        }
        set
        {
            m_SelectIndex = value;
        }
    }

    public void InitDataCollection(Dictionary<int, ServerInfo> dic)
    {
        this.Clear();
        for (int i = 0; i < Singleton<ServerCollection>.instance.count; ++i)
        {
            ServerInfoEx sInfoEx = Singleton<ServerCollection>.instance[i];

            AddInformation(dic[sInfoEx.serverID]);
            if (sInfoEx.hasServer2)
            {
                AddInformation(dic[sInfoEx.serverID2]);
            }
        }
    }

    /// <summary>
    /// Selects the first entry with a matching ID. If no entry matches, the index stays as it was
    /// and AcceptChanges is not called.
    /// </summary>
    public void SetMySelectIndex(int serverID)
    {
        for (int i = 0; i < count; ++i)
        {
            if (GetDataValueAt(i).serverID == serverID)
            {
                m_SelectIndex = i;
                AcceptChanges();
                break;
            }
        }
    }
}
