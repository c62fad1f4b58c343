/// <summary>
/// What the client keeps about its user outside the game data: the language texts, the shield
/// state the server sends, the last recharge amount and a few flags of the lobby and chat.
/// </summary>
public class UserMgr
{
    public enum VersionDefine : byte
    {
        NONE_SHIELDED = 0,
        SHIELDED = 1,
    }

    private static UserMgr instance;

    public static UserMgr getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserMgr();
            }
            return instance;
        }
    }

    public LanguageReader languageReader = LanguageReader.instance;

    /// <summary>
    /// 1 (SHIELDED) hides what the reviewed version must not show.
    /// </summary>
    public byte ShieldState;
    public int rechargeMoney;
    public byte bySendColor;
    public byte byEnergy;
    public byte byVIPSelect;
    public byte isCloseLBS;
    /// <summary>
    /// True until the agreement hint has been shown once.
    /// </summary>
    public bool isNeedHint = true;
    public string strUploadPath;
    public string strPrivateUploadPath;

    /// <summary>
    /// The language table's bytes, handed to languageReader.
    /// </summary>
    public byte[] DSLanguageStream
    {
        set { languageReader.streamReader = value; }
    }

    /// <summary>
    /// Masks blocked words with asterisks. No word list ships with the client, so the text comes
    /// back as it is.
    /// </summary>
    public string filterProcess(string text)
    {
        return text;
    }
}
