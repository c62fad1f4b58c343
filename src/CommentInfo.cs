/// <summary>
/// Stores one comment, like, forward or gift entry for a dynamic. It exposes display values derived
/// from that entry: HTML-wrapped text, a like-state sprite name, gift count and sprite strings, and
/// flags that read shared blog data through DataShortcut.
/// </summary>
public class CommentInfo : BlogBase
{
    int m_dynamicId;
    int m_commentId;
    string m_content;
    string m_sendTime;
    int m_praiseCnt;
    long m_replymemid;
    FriendsBlogGiftInfo gift = new FriendsBlogGiftInfo();


    public void SetData(int dynamicid, int commentid, long memberid, string content, string sendTime, int m_praiseCnt, long m_replymemid)
    {
        m_commentId = commentid;
        m_dynamicId = dynamicid;
        m_content = content;
        m_sendTime = sendTime;
        m_memberid = memberid;
        this.m_praiseCnt = m_praiseCnt;
        this.m_replymemid = m_replymemid;
    }

    /// <summary>
    /// Unlike the seven-argument overload, this leaves the praise count and the reply member id
    /// unchanged.
    /// </summary>
    public void SetData(int dynamicid, int commentid, long memberid, string content, string sendTime)
    {
        m_commentId = commentid;
        m_dynamicId = dynamicid;
        m_content = content;
        m_memberid = memberid;
        m_sendTime = sendTime;
    }

    public void SetData(int praiseCnt)
    {
        m_praiseCnt = praiseCnt;
    }

    public void SetData(int giftId, int giftCnt)
    {
        gift.giftCnt = giftCnt;
        gift.giftId = giftId;
    }

    public string M_DateTime
    {
        get { return m_sendTime; }
    }
    public int M_DynamicId
    {
        get { return m_dynamicId; }
    }
    public int M_CommentId
    {
        get { return m_commentId; }
    }
    public string M_Content
    {
        get { return m_content; }
    }
    public string M_HtmlContent
    {
        get
        {
            return "<p>" + HtmlWord.ProcessText(m_content, (byte)0, string.Empty, false, 4) + "</p>";
        }
    }

    public int M_PraiseCnt
    {
        get { return m_praiseCnt; }
    }
    public string M_Zan
    {
        get
        {
            bool isLike = DataShortcut.M_FriendsBlogCommentIsLikeData.GetInformation(m_commentId);
            // Picks the sprite name from whether the like data records this comment id as liked.
            return (isLike ? "Zan2" : "Zan3");
        }
    }

    public string M_GiftCnt
    {
        get
        {
            // For example, a count of 3 gives "X3".
            return "X" + gift.giftCnt;
        }
    }
    public string M_GiftSprite
    {
        get
        {
            return gift.giftId + string.Empty;
        }
    }
    public bool M_HaveDot
    {
        get
        {
            // Red dots are reported only while the blog list is in MyMessage mode; in any other
            // mode this is false.
            if (DataShortcut.M_FriendsBlogListData.GetFriendListType() == FriendsListType.MyMessage)
            {
                return DataShortcut.M_FriendsBlogCommentListData.GetRedDot(m_commentId);
            }
            else
            {
                return false;
            }
        }
    }
    public bool M_MeDy
    {
        get
        {
            // True only when M_NoMe holds and the signed-in member owns the dynamic this entry
            // belongs to. The dynamic is looked up by id and dereferenced directly, so it must
            // already be in the blog list data.
            return M_NoMe && DataShortcut.M_FriendsBlogData.GetMyMemberID() == DataShortcut.M_FriendsBlogListData.GetFriendBlogById(m_dynamicId).M_MemberId;
        }
    }
    public bool M_NoMeDy
    {
        get
        {
            return !M_MeDy;
        }
    }
}

public class FriendsBlogGiftInfo
{
    public int giftId;
    public int giftCnt;
}
