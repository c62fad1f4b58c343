/*
 * Holds the friends-blog session token and member id, along with the four list filters. Each
 * display name in m_OptionName pairs with the server list type at the same index in
 * OptionServerId. UpdateMyMessage addresses the last entry that AddDynamicTypeSelector builds, and
 * SetToken also passes the token on to the HTTP singleton.
 */
using System;
using LitJson;

public class FriendsBlogData : BaseData
{
    /// <summary>
    /// Stays null until SetToken runs, which is the state NeedReqToken checks.
    /// </summary>
    private string m_Token;
    private long m_MemberID;

    // 这个动态筛选区分为“热门”， “我关注的”， “全部”，“我的动态”
    private DynamicFilterDataCollection m_dynamicFilterCollection = new DynamicFilterDataCollection();

    // 动态选择的名字
    private string[] m_OptionName =
    {
        UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_DYNAMIC_HOT],
        UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_DYNAMIC_ATTENTION],
        UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_DYNAMIC_ALL],
        UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_DYNAMIC_MINE],
    };

    // 向服务器请求值name
    private FriendsListType[] OptionServerId =
    {
        FriendsListType.Hot,
        FriendsListType.Attention,
        FriendsListType.All,
        FriendsListType.MyMessage,
    };

    public DynamicFilterDataCollection GetDynamicFilterData()
    {
        return m_dynamicFilterCollection;
    }

    /// <summary>
    /// Casts the enum to int for event payloads; an index outside 0 to 3 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public int GetOptionServerIdByIndex(int index)
    {
        return (int)OptionServerId[index];
    }

    public int GetIndexByType(FriendsListType type)
    {
        // Returns -1 when the type is not one of the four list types.
        return Array.IndexOf(OptionServerId, type);
    }

    public void AddBlogsInfo()
    {
        string urlStr = "/#网页连接#hrefClick###";

        string sql = string.Empty;
        sql = " URI=file:" + UnityEngine.Application.persistentDataPath;
    }

    public void UpdateMyMessage(int myMessage)
    {
        // Length - 1 is 3, the MyMessage entry. For example, myMessage 5 turns the dot on and sets
        // the count to 5, while 0 or a negative value turns the dot off.
        var index = m_OptionName.Length - 1;
        var value = m_dynamicFilterCollection.GetDataValueAt(index);
        value.SetDynamicName(m_OptionName[index]);
        value.SetDotState(myMessage > 0);
        value.SetDynamicCount(myMessage);
    }

    // 添加筛选器选项
    public void AddDynamicTypeSelector()
    {
        // Clearing first keeps repeated calls from duplicating the four entries; each entry starts
        // with its dot off.
        m_dynamicFilterCollection.Clear();
        for (int i = 0; i < m_OptionName.Length; ++i)
        {
            var name = m_OptionName[i];
            DynamicFilter data = new DynamicFilter();
            data.SetDynamicName(name);
            data.SetDotState(false);
            m_dynamicFilterCollection.AddInformation(data);
        }
    }

    // 保存数据
    public void DynamicAcceptChanges()
    {
        m_dynamicFilterCollection.AcceptChanges();
    }

    // 获取动态名字
    public string GetDynamicOptionName(int index)
    {
        return m_OptionName[index];
    }

    public void SetToken(string token, string memberId)
    {
        m_Token = token;
        // long.Parse throws on null, non-numeric or out-of-range text. In that case the token is
        // already stored, but the member id and the HTTP token are not.
        m_MemberID = long.Parse(memberId);
        // This must run after m_MemberID is assigned, because GetMyMemberID reads that field.
        DataShortcut.M_FriendsBlogHomePageData.AddInfo(GetMyMemberID());
        Singleton<FriendsBlogHttp>.instance.SetToken(token);
    }

    public long GetMyMemberID()
    {
        return m_MemberID;
    }

    public bool NeedReqToken()
    {
        // Returns true until SetToken stores a non-empty token.
        return string.IsNullOrEmpty(m_Token);
    }

    public void Reset()
    {
    }
}
