/// <summary>
/// Plain field record for one server, read by ServerCollection and ServerDataCollection;
/// isRechargeOpen starts as true.
/// </summary>
public class ServerInfo
{
    public int serverID;
    public string address;
    public string name;
    public int[] port;
    public string charaddress;
    public byte per;
    public byte status;
    public byte isNew;
    public byte recommend;
    public bool isUpdate;
    public int GSCode;
    public string ShowServerName;
    public string reportAddress;
    public bool isRechargeOpen = true;
}
