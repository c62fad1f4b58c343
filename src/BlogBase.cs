/// <summary>
/// Holds the data objects behind a friends blog: member profiles, post details, post counters, and
/// record types for comments, likes, forwards and gifts. BlogBase keeps only a member id and
/// rebuilds every profile value on read. It asks DataShortcut.M_FriendsBlogUserData for a BlogUser
/// each time and returns empty strings, zero or Gender._NONE when none is found. So most of its
/// properties do two lookups per read: one in M_HaveUser and one for the value itself. BlogUser is
/// filled by SetUserData, and its two mark slots are chosen from FriendsMarkModel config by display
/// priority. BlogDetail counts non-empty picture slots and looks up song name and singer by song
/// id, while BlogDynamicInfo keeps the counters and moves the like count up or down with the like
/// flag.
/// </summary>
public class BlogBase
{
    /// <summary>
    /// -1 means no member has been set yet; subclasses can assign it because it is protected, and
    /// M_BlogUser logs an error when it sees this value but still does the lookup.
    /// </summary>
    protected long m_memberid = -1; //需要记录信息的会员ID
    public BlogBase() { }

    /// <summary>
    /// 会员信息
    /// </summary>
    public BlogUser M_BlogUser
    {
        get
        {
            // The error is only logged, so a lookup with id -1 still goes ahead and its result,
            // possibly null, is returned.
            if (m_memberid == -1) { Singleton<LogManager>.instance.DebugLogError("Current MmeberId is -1 , Please Mark"); }
            // Nothing is cached here, so every read asks the user data store again and always
            // reflects the latest stored profile.
            return DataShortcut.M_FriendsBlogUserData.GetInformation(m_memberid);
        }
    }

    /// <summary>
    /// 是否有会员数据
    /// </summary>
    public bool M_HaveUser
    {
        get
        {
            // This is a full lookup through M_BlogUser, so each guarded property below looks up
            // the user once for the check and once more for the value.
            return M_BlogUser != null;
        }
    }
    /// <summary>
    /// 会员的MemberID
    /// </summary>
    public long M_MemberId
    {
        get
        {
            return m_memberid;
        }
    }

    public string M_NickName
    {
        get
        {
            return M_HaveUser ? M_BlogUser.NickName : string.Empty;
        }
    }

    /// <summary>
    /// 会员副昵称
    /// </summary>
    public string M_SubName
    {
        get
        {
            return M_HaveUser ? M_BlogUser.SubName : string.Empty;
        }
    }

    public string M_TotalName
    {
        get
        {
            // Falls back to an empty string only when the user is missing; a present user gets the
            // combined nickname, localized separator and sub-name built by BlogUser.M_TotalName.
            return M_HaveUser ? M_BlogUser.M_TotalName : string.Empty;
        }
    }

    /// <summary>
    /// 会员头像
    /// </summary>
    public string M_HeadPhoto
    {
        get
        {
            return M_HaveUser ? M_BlogUser.HeadImg : string.Empty;
        }
    }

    /// <summary>
    /// 会员的博客装扮
    /// </summary>
    public int M_BlogDressUp
    {
        get
        {
            // A missing user gives 0 here, unlike BlogUser, where SetUserData replaces zero
            // comment and skin dressups with fixed non-zero values.
            return M_HaveUser ? M_BlogUser.BlogDressup : 0;
        }
    }

    /// <summary>
    /// 会员的评论装扮
    /// </summary>
    public int M_CommentDressUp
    {
        get
        {
            return M_HaveUser ? M_BlogUser.CommentDressup : 0;
        }
    }

    /// <summary>
    /// 会员的浮层装扮
    /// </summary>
    public int M_FloaDressUp
    {
        get
        {
            return M_HaveUser ? M_BlogUser.FloatDressup : 0;
        }
    }
    /// <summary>
    /// 会员的头像装扮
    /// </summary>
    public int M_HeadDressUp
    {
        get
        {
            return M_HaveUser?M_BlogUser.HeadDressup:0;
        }
    }

    /// <summary>
    /// 会员的皮肤装扮
    /// </summary>
    public int M_SkinDressUp
    {
        get
        {
            return M_HaveUser ? M_BlogUser.SkinDressup : 0;
        }
    }

    public int M_Mark1
    {
        get
        {
            return M_HaveUser ? M_BlogUser.M_Mark1 : 0;
        }
    
    }

    public string m_SMark1
    {
        get
        {
            // Builds the small-icon resource name from the mark id, so mark 1203 gives "1203_s";
            // an existing user with no mark (0) yields "0_s" rather than an empty string.
            return M_HaveUser ? M_BlogUser.M_Mark1 + "_s" : string.Empty;
        }
    }

    public int M_Mark2
    {
        get
        {
            return M_HaveUser ? M_BlogUser.M_Mark2 : 0;
        }

    }

    public string m_SMark2
    {
        get
        {
            return M_HaveUser ? M_BlogUser.M_Mark2 + "_s" : string.Empty;
        }
    }

    public byte M_Vip
    {
        get
        {
            // The cast is needed because both branches of the conditional must be byte for the
            // property type.
            return M_HaveUser ? M_BlogUser.M_Vip : (byte)0;
        }
    }

    public Gender M_Gender
    {
        get
        {
            return M_HaveUser ? M_BlogUser.M_Gender : Gender._NONE;
        }
    }

    public long M_Uid
    {
        get
        {
            return M_HaveUser ? M_BlogUser.M_Uid : 0;
        }
    }

    /// <summary>
    /// 是否是自己
    /// </summary>
    public bool M_IsMe
    {
        get
        {
            // Compares against the logged-in member's id on every read; no user lookup happens, so
            // this works even when no profile is stored.
            return m_memberid == DataShortcut.M_FriendsBlogData.GetMyMemberID();
        }
    }

    public bool M_NoMe
    {
        get
        {
            // Exact negation of M_IsMe, computed with its own call to GetMyMemberID.
            return m_memberid != DataShortcut.M_FriendsBlogData.GetMyMemberID();
        }
    }

}

public class BlogUser
{
    private long m_userIndex;        // 会员ID
    private string m_nickName;      // 会员昵称
    private string m_subName;       // 会员副昵称
    private string m_headImg;       // 会员头像地址
    private Gender m_gender;    //性别
    private int m_blogDressup;         // 会员博客装扮
    private int m_commentDressup;      // 会员评论装扮
    private int m_floatDressup;        // 会员浮层装扮
    private int m_headDressup;         // 会员头像装扮
    private int m_skinDressup;        //会员名片装扮
    private int m_mark1;
    private int m_mark2;
    private byte m_vip;    //Vip等级
    private long m_Uid;    //会员APP平台ID
    private bool m_isOfficial; //是否是官方

    public BlogUser() { }

    /// <summary>
    /// Only the id is set; all profile fields keep their defaults (null strings, zero numbers)
    /// until SetUserData runs.
    /// </summary>
    public BlogUser(long m_userIndex)
    {
        this.m_userIndex = m_userIndex;
    }

    /// <summary>
    /// 设置会员信息
    /// </summary>
    /// <param name="nickName"></param>
    /// <param name="subName"></param>
    /// <param name="head"></param>
    /// <param name="blogd"></param>
    /// <param name="commonetd"></param>
    /// <param name="floatd"></param>
    /// <param name="headd"></param>
    /// <param name="skind"></param>
    /// <param name="gender"></param>
    /// <param name="vip"></param>
    public void SetUserData(string nickName, string subName, string head, int blogd, int commonetd, int floatd, int headd, int skind, int gender, int vip, long uid,bool isOfficial)
    {
        // Replaces every profile field at once, but leaves the id and both mark slots untouched,
        // so marks must be set separately through setMarkUseData.
        m_nickName = nickName;
        m_subName = subName;
        m_headImg = head;
        m_blogDressup = blogd;
        // A comment dressup of 0 is replaced with 930000, so after this call CommentDressup is
        // only 0 if a later set assigns it.
        m_commentDressup = commonetd == 0 ? 930000 : commonetd;  
        m_floatDressup = floatd;   
        m_headDressup = headd;
        // Same substitution for the skin: 0 becomes 960000, and any non-zero code is kept as
        // given.
        m_skinDressup = skind == 0 ? 960000 : skind;
        // The int is cast straight to Gender, so a value with no matching enum member is stored as
        // is.
        m_gender = (Gender)gender;
        // The byte cast keeps only the low 8 bits, so 300 becomes 44.
        m_vip = (byte)vip;
        m_Uid = uid;
        m_isOfficial = isOfficial;
    }

    /// <summary>
    /// 初始化副昵称 性别
    /// </summary>
    /// <param name="subName"></param>
    /// <param name="gender"></param>
    public void SetUserData(string subName, Gender gender)
    {
        // Updates only the sub-name and gender and keeps every other field, for example after a
        // card edit.
        m_subName = subName;
        m_gender = gender;
    }

    public void setMarkUseData(int mark1, int mark2)
    {
        // Both slots are cleared first, so an id with no config or with a priority other than 1 or
        // 2 simply ends up not shown.
        m_mark1 = 0;
        m_mark2 = 0;
        // Routes the first id by its config's useDispPriority: 1 fills slot 1, 2 fills slot 2.
        FriendsMarkCfgInfo t_info = Singleton<FriendsMarkModel>.instance[mark1];
        if (t_info != null) {
            if (t_info.useDispPriority == 1) {
                m_mark1 = mark1;
            } else if (t_info.useDispPriority == 2) {
                m_mark2 = mark1;
            }
        }

        // The second id is handled after the first, so if both share a priority it wins: ids 101
        // and 102 both at priority 1 give m_mark1 = 102 and m_mark2 = 0.
        t_info = Singleton<FriendsMarkModel>.instance[mark2];
        if (t_info != null) {
            if (t_info.useDispPriority == 1) {
                m_mark1 = mark2;
            } else if (t_info.useDispPriority == 2) {
                m_mark2 = mark2;
            }
        }
    }

    public void updateMarkUseData(int useMarkId, int unUseMark) {
        // Clears whichever slot holds the removed id; with slots (101, 202), removing 101 and
        // adding 105 at priority 2 gives (0, 105).
        if (m_mark1 == unUseMark) {
            m_mark1 = 0;
        }
        if (m_mark2 == unUseMark) {
            m_mark2 = 0;
        }
        // The new id overwrites its priority slot even if that slot still holds another mark; a
        // missing config leaves both slots as they are after the clearing.
        FriendsMarkCfgInfo t_info = Singleton<FriendsMarkModel>.instance[useMarkId];
        if (t_info != null) {
            if (t_info.useDispPriority == 1) {
                m_mark1 = useMarkId;
            } else if (t_info.useDispPriority == 2) {
                m_mark2 = useMarkId;
            }
        }
    }

    /// <summary>
    /// 会员的真是ID
    /// </summary>
    public long UserIndex
    {
        get
        {
            return m_userIndex;
        }
    }

    /// <summary>
    /// 会员的昵称
    /// </summary>
    public string NickName
    {
        get
        {
            return m_nickName;
        }
    }

    /// <summary>
    /// 会员副昵称
    /// </summary>
    public string SubName
    {
        get
        {
            return m_subName;
        }
    }

    /// <summary>
    /// 会员头像
    /// </summary>
    public string HeadImg
    {
        get
        {
            return m_headImg;
        }
    }

    /// <summary>
    /// 会员博客装扮
    /// </summary>
    public int BlogDressup
    {
        get
        {
            return m_blogDressup;
        }
        set
        {
            m_blogDressup = value;
        }
    }

    /// <summary>
    /// 判断是否是官方
    /// </summary>
    public bool IsOfficial
    {
        get
        {
            return m_isOfficial;
        }
    }
    /// <summary>
    /// 会员评论装扮
    /// </summary>
    public int CommentDressup
    {
        get
        {
            return m_commentDressup;
        }
        set
        {
            m_commentDressup = value;
        }
    }

    /// <summary>
    /// 会员浮层装扮
    /// </summary>
    public int FloatDressup
    {
        get
        {
            return m_floatDressup;
        }
        set
        {
            m_floatDressup = value;
        }
    }

    /// <summary>
    /// 会员头像装扮
    /// </summary>
    public int HeadDressup
    {
        get
        {
            return m_headDressup;
        }
        set
        {
            m_headDressup = value;
        }
    }

    public Gender M_Gender
    {
        get
        {
            return m_gender;
        }
    }

    /// <summary>
    /// 会员背景装扮
    /// </summary>
    public int SkinDressup
    {
        get
        {
            return m_skinDressup;
        }
        set
        {
            m_skinDressup = value;
        }
    }

    /// <summary>
    /// 会员标识 1
    /// </summary>
    public int M_Mark1
    {
        get
        {
            return m_mark1;
        }
    }

    public int M_Mark2
    {
        get
        {
            return m_mark2;
        }
    }

    public byte M_Vip
    {
        get
        {
            return m_vip;
        }
    }

    /// <summary>
    /// 会员的appID
    /// </summary>
    public long M_Uid
    {
        get
        {
            return m_Uid;
        }
    }

    /// <summary>
    /// 名称总计 昵称*副昵称
    /// </summary>
    public string M_TotalName
    {
        get
        {
            // Joins the nickname, a localized separator text and the sub-name; string
            // concatenation treats a null nickname or sub-name as empty.
            return NickName + UserMgr.getInstance.languageReader["FRIENDSBLOG_NAMEFUHAO"] + SubName;
        }
    }
}

/// <summary>
/// 博客详情
/// </summary>
public class BlogDetail
{
    private int m_id; //博客ID
    private string m_blogContent; //博客内容
    private string m_dateTime;//博客日期(最后)
    private string m_addr;  //博客地址
    private int m_songid;  //博客歌曲
    /// <summary>
    /// A default-built post has nine null slots, so M_PicCount is 0 and M_HavePhoto is false.
    /// </summary>
    private string[] m_pics = new string[9]; // 每条博客最多图为9张

    public BlogDetail() { }

    public BlogDetail(int m_id, string[] m_pics, string m_blogContent, int m_songid, string m_addr)
    {
        this.m_id = m_id;
        // The passed array itself is stored and later returned by M_Pics; its length sets how many
        // slots M_PicCount checks.
        this.m_pics = m_pics;
        this.m_blogContent = m_blogContent;
        this.m_songid = m_songid;
        this.m_addr = m_addr;
    }

    /// <summary>
    /// 博客日期
    /// </summary>
    public string M_DateTime
    {
        get
        {
            return m_dateTime;
        }
    }

    public string M_Addr
    {
        get
        {
            return m_addr;
        }
    }

    /// <summary>
    /// 博客内容
    /// </summary>
    public string M_BlogContent
    {
        get
        {
            return m_blogContent;
        }
    }


    /// <summary>
    /// 博客图片数组
    /// </summary>
    public string[] M_Pics
    {
        get
        {
            return m_pics;
        }
    }

    /// <summary>
    /// 博客ID
    /// </summary>
    public int M_Id
    {
        get
        {
            return m_id;
        }
    }

    /// <summary>
    /// 博客图片数量
    /// </summary>
    public int M_PicCount
    {
        get
        {
            // Counts filled slots wherever they sit, so {"a", null, "", "b"} gives 2.
            int i = 0;
            for (int j = 0; j < M_Pics.Length; j++)
            {
                if (!string.IsNullOrEmpty(M_Pics[j]))
                {
                    i++;
                }
            }
            return i;
        }
    }

    /// <summary>
    /// 是否有图片
    /// </summary>
    public bool M_HavePhoto
    {
        get
        {
            return M_PicCount > 0;
        }
    }


    /// <summary>
    /// 是否有歌曲
    /// </summary>
    public bool M_HaveSong
    {
        get
        {
            // Only positive ids count as a song; 0 or negative means none, and the song properties
            // then return empty strings.
            return m_songid > 0;
        }
    }

    /// <summary>
    /// 歌曲ID
    /// </summary>
    public int M_SongId
    {
        get
        {
            return m_songid;
        }
    }

    /// <summary>
    /// 歌曲信息
    /// </summary>
    public string M_SongInfo
    {
        get
        {
            // The music config is indexed only when M_HaveSong holds, so a post without a song
            // never touches PlayerMusicInfoModel.
            return M_HaveSong ? Singleton<PlayerMusicInfoModel>.instance[m_songid].songName : string.Empty;
        }
    }

    /// <summary>
    /// 歌曲原唱
    /// </summary>
    public string M_Singer
    {
        get
        {
            return M_HaveSong ? Singleton<PlayerMusicInfoModel>.instance[m_songid].singer : string.Empty;
        }
    }

}

/// <summary>
/// 博客一些动态属性(点赞数量,评论数量,转发数量,礼物数量,是否点赞)
/// </summary>
public class BlogDynamicInfo
{
    private int m_PraiseNum;
    private int m_CommentNum;
    private int m_transferCnt;
    private int m_giftNum;
    private byte m_isPraise;
    public BlogDynamicInfo() { }

    public BlogDynamicInfo(int m_PraiseNum, int m_CommentNum, int m_transferCnt, int m_giftNum, byte m_isPraise)
    {
        this.m_PraiseNum = m_PraiseNum;
        this.m_CommentNum = m_CommentNum;
        this.m_transferCnt = m_transferCnt;
        this.m_giftNum = m_giftNum;
        this.m_isPraise = m_isPraise;
    }

    /// <summary>
    /// 更新点赞数量
    /// </summary>
    /// <param name="praise"></param>
    public void UpdatePraise(byte praise)
    {
        // Stores the flag and moves the count by one: praise 1 adds a like, and any other value
        // removes one, so 5 likes with praise 0 become 4.
        m_isPraise = praise;
        m_PraiseNum = (praise == 1) ? m_PraiseNum + 1 : m_PraiseNum - 1;
    }

    /// <summary>
    /// 点赞数量
    /// </summary>
    public int M_PraiseNum
    {
        get
        {
            return m_PraiseNum;
        }
    }
    /// <summary>
    /// 评论数量
    /// </summary>
    public int M_CommentNum
    {
        get
        {
            return m_CommentNum;
        }
    }

    /// <summary>
    /// 转发数量
    /// </summary>
    public int M_transferCnt
    {
        get
        {
            return m_transferCnt;
        }
    }

    /// <summary>
    /// 礼物数量
    /// </summary>
    public int M_giftNum
    {
        get
        {
            return m_giftNum;
        }
    }

    /// <summary>
    /// 是否已经 点赞
    /// </summary>
    public int M_isPraise
    {
        get
        {
            // The stored byte is widened to int; 1 means the post is liked.
            return m_isPraise;
        }
    }
}


/// <summary>
/// 博客评论存储信息
/// </summary>
public class BlogCommentInfo : BlogBase
{
    /// <summary>
    /// Profile values for the commenter come from BlogBase through the inherited member id.
    /// </summary>
    private string m_Time;
    private string m_Content;
    private int m_likeCnt; // 评论赞的数量
    public BlogCommentInfo() { }
}

/// <summary>
/// 博客点赞记录信息
/// </summary>
public class BlogLikeInfo : BlogBase
{
    private string m_Time;

    public BlogLikeInfo() { }
}

/// <summary>
/// 博客转发记录信息
/// </summary>
public class BlogForwardInfo : BlogBase
{
    private string m_Time;
    private string m_Contet;
    public BlogForwardInfo() { }
}

/// <summary>
/// 博客礼物信息
/// </summary>
public class BlogGiftInfo:BlogBase
{
    private string m_Content;
    private int m_GiftItemCode; //礼物编码
    private int m_GiftNum;     //礼物数量
    public BlogGiftInfo() { }
}
