/*
 * Holds one friend-feed post and the list types for its dynamic-type filters. FriendsBlog stores
 * the fields set from the post list itself: id, author, source, time, pin, hot and auth flags, and
 * the like state and count. It looks up its text, photos and song (BlogDetail) and its counters
 * (BlogDynamicInfo) by m_id each time a property is read, so those values follow the shared data
 * stores rather than any copy kept here. DynamicFilter is a plain holder of name, dot flag and
 * count, and DynamicFilterDataCollection feeds a list of them to a data view by index.
 */
using System.Collections.Generic;

public class FriendsBlog : BlogBase
{
    private int m_id;

    private int m_likesNum;

    private int m_forwardNum;

    private int m_commentsNum;

    private bool m_islike;

    private bool m_isinterest;

    private string m_shortContent;

    private int m_srcid;

    private long m_srcmemid;

    private string m_addTime;

    private byte m_offical;

    private int m_top;

    private bool m_Hot;

    private byte m_auth;

    /// <summary>
    /// -1 means no red dot; M_HaveDot tests for exactly this value.
    /// </summary>
    private int redDotId= -1;

    public FriendsBlog()
    {
    }

    /// <summary>
    /// m_memberid is inherited from BlogBase; the like, forward and comment counts are not set here
    /// and start at 0 and false.
    /// </summary>
    public void SetInitData(int id, long memberid, int srcid, long srcmemid, string addTime, byte offical, int top, bool hot, byte auth)
    {
        m_id = id;
        m_memberid = memberid;
        m_srcid = srcid;
        m_srcmemid = srcmemid;
        m_addTime = addTime;
        m_offical = offical;
        m_top = top;
        m_Hot = hot;
        m_auth = auth;
    }

    public void SetTop(byte top)
    {
        m_top = top;
    }

    /// <summary>
    /// Flips the like flag and moves the count one step to match. The count never goes below 0:
    /// with m_likesNum 0 and m_islike true, the toggle gives false, the count becomes -1 and is
    /// clamped back to 0.
    /// </summary>
    public void UpdateYouLike()
    {
        m_islike = !m_islike;
        m_likesNum = (m_islike ? (m_likesNum+1) : (m_likesNum-1));
        if(m_likesNum < 0)
        {
            m_likesNum = 0;
        }
    }

    public void SetRedDotId(int redid)
    {
        redDotId = redid;
    }
    //BlogDetail
    public BlogDetail m_BlogDetail
    {
        get { return DataShortcut.M_FriendsBlogDynamicDetailData.GetInformation(m_id); }
    }
    public BlogDynamicInfo m_BlogDynamicInfo
    {
        get { return DataShortcut.M_FriendsBlogDynamicDetailDynamicData.GetInformation(m_id); }
    }
    /// <summary>
    /// Reads m_BlogDetail twice, so the store is queried twice. A null result is only logged as a
    /// debug line, not treated as an error.
    /// </summary>
    public bool M_HaveDetail
    {
        get 
        {
            if(m_BlogDetail == null)
            {
                Singleton<LogManager>.instance.DebugLog("m_BlogDetail is null :" + m_id);
            }
            return m_BlogDetail != null; 
        }
    }
    public byte M_Offical
    {
        get { return m_offical;}
    }
    public bool M_HaveDynamic
    {
        get { return m_BlogDynamicInfo != null; }
    }
    public int M_Top
    {
        get { return m_top; }
    }
    public int M_Id
    {
        get { return m_id; }
    }
    public string M_DateTime 
    {
        get { return m_addTime; }
    }
    /// <summary>
    /// These detail-backed properties fall back to false, empty, null or 0 when the detail is
    /// missing, so they are safe to bind before it arrives.
    /// </summary>
    public bool M_HavePhoto { get { return M_HaveDetail ? m_BlogDetail.M_HavePhoto : false; } }
    public string M_BlogContent { get { return M_HaveDetail ? m_BlogDetail.M_BlogContent : string.Empty; } }
    public string M_ShortContent
    {
        get { return m_shortContent;}
        set { m_shortContent = value;}
    }
    /// <summary>
    /// Wraps the processed text in a fixed dark-grey paragraph; with no detail, M_BlogContent is
    /// empty and only the tags are returned.
    /// </summary>
    public string M_HtmlContent
    {
        get { return "<p><font color=#333333>"+HtmlWord.ProcessText(M_BlogContent)+"</font></p>"; }
    }

    public string[] M_Pics { get { return M_HaveDetail ? m_BlogDetail.M_Pics : null; } }
    public int M_PicCount { get { return M_HaveDetail ? m_BlogDetail.M_PicCount : 0; } }

    public int M_Likes
    {
        get { return m_likesNum; }
    }
    public bool M_YouLike
    {
        get { return m_islike; }
    }
    public int M_ForwardNum
    {
        get { return m_forwardNum; }
    }
    public int M_CommentsNum
    {
        get { return m_commentsNum; }
    }
    public bool M_NotMy
    {
        get { return m_memberid != DataShortcut.M_FriendsBlogData.GetMyMemberID(); }
    }
    public bool M_IsMy
    {
        get { return m_memberid == DataShortcut.M_FriendsBlogData.GetMyMemberID(); }
    }
    /// <summary>
    /// True only for someone else's post whose author is not yet in the player's attention list.
    /// </summary>
    public bool M_HaveAttention
    {
        get { return M_NotMy && !DataShortcut.M_FriendsBlogSocialData.HasInMyAttention(m_memberid); }
    }
    public string M_Attendtion
    {
        get { return DataShortcut.M_FriendsBlogSocialData.GetMySocialRelationSprite(m_memberid); }
    }
    /// <summary>
    /// These four read m_BlogDynamicInfo with no null check, so they need M_HaveDynamic to be true.
    /// Each returns the localized label with the count appended, or the label alone when the count
    /// is 0; a gift count of 3 gives the gift label followed by "3".
    /// </summary>
    public string M_transferCnt
    {
        get { return UserMgr.getInstance.languageReader["FRIENDSBLOG_TRANSFER"] + ((m_BlogDynamicInfo.M_transferCnt != 0) ? (m_BlogDynamicInfo.M_transferCnt + string.Empty) : string.Empty); }
    }
    public string M_giftCnt
    {
        get { return UserMgr.getInstance.languageReader["FRIENDSBLOG_GIFT"] + ((m_BlogDynamicInfo.M_giftNum == 0) ? string.Empty : (m_BlogDynamicInfo.M_giftNum + string.Empty)); }
    }
    public string M_CommentNum
    {
        get { return UserMgr.getInstance.languageReader["FRIENDSBLOG_COMMENT"]  + ((m_BlogDynamicInfo.M_CommentNum == 0) ? string.Empty : (m_BlogDynamicInfo.M_CommentNum +string.Empty)); }
    }
    public string M_PraiseNum
    {
        get { return UserMgr.getInstance.languageReader["FRIENDSBLOG_LIKE"] + ((m_BlogDynamicInfo.M_PraiseNum == 0) ? string.Empty : (m_BlogDynamicInfo.M_PraiseNum + string.Empty));}
    }
    /// <summary>
    /// Unlike the set above, these return only the count, or the localized label alone when the
    /// count is 0. A forward count of 5 gives "5", and 0 gives the transfer label.
    /// </summary>
    public string M_transferCnt1
    {
        get { return (m_BlogDynamicInfo.M_transferCnt != 0) ? (m_BlogDynamicInfo.M_transferCnt +string.Empty) : UserMgr.getInstance.languageReader["FRIENDSBLOG_TRANSFER"]; }
    }
    public string M_giftCnt1
    {
        get { return (m_BlogDynamicInfo.M_giftNum == 0) ? UserMgr.getInstance.languageReader["FRIENDSBLOG_GIFT"] : (m_BlogDynamicInfo.M_giftNum+string.Empty); }
    }
    public string M_CommentNum1
    {
        get { return (m_BlogDynamicInfo.M_CommentNum == 0) ? UserMgr.getInstance.languageReader["FRIENDSBLOG_COMMENT"] : (m_BlogDynamicInfo.M_CommentNum + string.Empty); }
    }
    public string M_PraiseNu1m
    {
        get { return (m_BlogDynamicInfo.M_PraiseNum == 0) ? UserMgr.getInstance.languageReader["FRIENDSBLOG_LIKE"] : (m_BlogDynamicInfo.M_PraiseNum+string.Empty); }
    }
    public string M_IsPraise
    {
        get 
        {
            // Returns one of two sprite names, chosen by whether M_isPraise is 0.
            return (m_BlogDynamicInfo.M_isPraise == 0) ? "Zan3" : "Zan2";
        }
    }
    public bool M_HaveDot
    {
        get { return redDotId!=-1; }
    }
    public string M_SongInfo
    {
        get { return M_HaveDetail ? m_BlogDetail.M_SongInfo : string.Empty; }

    }
    public string M_Singer
    {
        get { return M_HaveDetail ? m_BlogDetail.M_Singer : string.Empty; }
    }
    public bool M_HaveSong
    {
        get { return M_HaveDetail ? m_BlogDetail.M_HaveSong : false; }
    }
    public int M_SrcId
    {
        get { return m_srcid; }
    }
    /// <summary>
    /// True when the source id is 0.
    /// </summary>
    public bool M_IsSrcId
    {
        get { return m_srcid==0; }
    }
    public long M_SrcMem
    {
        get { return m_srcmemid; }
    }
    /// <summary>
    /// m_top is -1 when no pin state applies; M_HaveTop additionally needs the post to be the
    /// player's own.
    /// </summary>
    public bool M_HaveTop
    {
        get { return M_IsMy && m_top!=-1; }
    }
    public bool M_NoTop
    {
        get{return m_top==-1;}
    }
    public bool M_IsTop
    {
        get { return m_top==1; }
    }
    public string M_TopString
    {
        // When the post is pinned (m_top 1) this shows the FRIENDSBLOG_NOTTOP text, otherwise
        // FRIENDSBLOG_TOP.
        get { return M_IsTop ? UserMgr.getInstance.languageReader["FRIENDSBLOG_NOTTOP"] : UserMgr.getInstance.languageReader["FRIENDSBLOG_TOP"]; }
    }
    public bool M_IsHot
    {
        get { return m_Hot; }
    }
    public bool M_IsAuth
    {
        // Only an auth value of exactly 2 counts.
        get { return m_auth==2; }
    }
}

public class DynamicFilter
{
    private string m_DynamicName;
    private bool m_ShowDot= false;
    private int m_DynamicCount;

    public DynamicFilter()
    {
    }

    public string M_DynamicName
    {
        get 
        {
            return m_DynamicName;
        }
    }

    public bool M_ShowDot
    {
        get
        {
            return m_ShowDot;
        }
    }

    public int M_DynamicCount
    {
        get
        {
            return m_DynamicCount;
        }
    }

    public void SetDynamicName(string name)
    {
        m_DynamicName = name;
    }

    public void SetDotState(bool state)
    {
        m_ShowDot = state;
    }

    public void SetDynamicCount(int count)
    {
        m_DynamicCount = count;
    }
}

public class DynamicFilterDataCollection : DataCollection<DynamicFilter>
{
    private List<DynamicFilter> _informations = new List<DynamicFilter>();

    public DynamicFilterDataCollection()
    {
    }

    public override int count
    {
        get { return _informations.Count;}
    }
    public override DynamicFilter GetDataValueAt(int index)
    {
        // An index at or past the end gives null instead of throwing.
        return _informations.Count > index ? _informations[index] : null;
    }

    public void AddInformation(DynamicFilter dynamicInfo)
    {
        _informations.Add(dynamicInfo);
    }

    public void RemoveInformation(int index)
    {
        // An index at or past the end is ignored.
        if (_informations.Count > index)
            _informations.RemoveAt(index);
    }

    public void Clear()
    {
        _informations.Clear();
    }
}
