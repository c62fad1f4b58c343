/// <summary>
/// Defines protocol records with an ID and a message ID, a keyed singleton collection over them,
/// and constants taken from Major.
/// </summary>
public class ProtocolInfo 
{
    public int m_ID;           //编号
    public int m_MessageID;
}

public class ProtocolModel : CollectionSingleton<ProtocolModel, ProtocolInfo, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 2;
        }
    }
}

/// <summary>
/// Major numbers that GameCommonMessage sends under.
/// </summary>
public static class Protocol
{
    public const int XY_GAMECOMMON = (int)Major.XG_BASE;
    public const int XY_ACCOUNT_REGISTER = (int)Major.GW_BASE;
}
