/*
 * Pops one string from a red-packet broadcast message and returns it; the collection is indexed by
 * field 1 and RedInfoData holds nothing.
 */
using UnityEngine;

public class RedpacketManager : CollectionSingleton<RedpacketManager, RedpacketManager.RedInfoData, int>
{

    RedInfoData data = new RedInfoData();
    protected override int indexerFieldID
    {
        get { return 1; }
    }

    public string MSG_REDPACKET_BROADCAST_ACK(Message msg)
    {
        msg.Clear();
        string str = string.Empty;

        msg.Pop(ref str);

        return str;
    }

    public class RedInfoData
    {
        
    }
}
