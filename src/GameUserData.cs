/*
 * Holds the local player's own detail, pet and badge records, and caches the same three kinds of
 * record for other players by name, each stamped with Time.fixedTime. Every Request method first
 * sweeps all three caches with CheckDetailsOutOfDate, then either raises the matching ack event on
 * the next frame or sends a server request. The Add methods store records and the Get methods read
 * them back. GetRoleInfoByDetails combines a user, an optional pet and an optional badge into a
 * RoleInfo. Smaller parts track per-user photo info, the free praise count, the new-player and
 * ladder flags and a sign-in flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUserData : BaseData
{
    #region 本地数据
    private bool m_HasBaby;
    private string m_strUserID;
    private byte m_LadderGSState;
    private UserDetail m_MyDetail;
    private BabyDetail m_MyBabyDetail;
    private BadgeDetail m_MyBadgeDetail;
    /// <summary>
    /// Keyed by nickname. The float is the Time.fixedTime at insertion, which CheckDetailsOutOfDate
    /// compares against the expiry.
    /// </summary>
    private Dictionary<string, KeyValuePair<float, UserDetail>> dicUserDetails = new Dictionary<string, KeyValuePair<float, UserDetail>>();//玩家天梯数据详细
    private Dictionary<string, KeyValuePair<float, BabyDetail>> dicBabyDetails = new Dictionary<string, KeyValuePair<float, BabyDetail>>();//宝宝详细
    private Dictionary<string, KeyValuePair<float, BadgeDetail>> dicBadgeDetails = new Dictionary<string, KeyValuePair<float, BadgeDetail>>();//头像框详细
    /// <summary>
    /// Entries are not stamped and are not cleared by Reset, so they persist until overwritten.
    /// </summary>
    private Dictionary<string, UserPhotoInfo> dicUserPhotoInfo = new Dictionary<string, UserPhotoInfo>();
    private Dictionary<int, UserDetail> dicUserIndexDetails = new Dictionary<int, UserDetail>();//玩家详细，根据位置查找

    private RoleInfo m_UserRoleInfo = new RoleInfo();
    private int m_SuperGroupFreePraise;

    private byte m_NewPlayerState = 0;//新手玩家头像显示
    public string M_UserID
    {
        // Prefers the id set by SetUserId, then the id in the player's own detail, and gives an
        // empty string when neither exists.
        get
        {
            if (!string.IsNullOrEmpty(m_strUserID))
                return m_strUserID;
            if (m_MyDetail != null)
                return m_MyDetail.strUserId;
            return string.Empty;
        }
    }

    /// <summary>
    /// A class rather than a struct, so UpdateUserPhotoInfo can change fields of the stored
    /// instance through the dictionary indexer.
    /// </summary>
    class UserPhotoInfo
    {
        public string photo;
        public int photoFrame;
    }

    public void UpdateUserPhotoInfo(string userName, string photo, int photoFrame)
    {
        if (dicUserPhotoInfo.ContainsKey(userName))
        {
            dicUserPhotoInfo[userName].photo = photo;
            dicUserPhotoInfo[userName].photoFrame = photoFrame;
        }
        else
        {
            UserPhotoInfo info = new UserPhotoInfo();
            info.photo = photo;
            info.photoFrame = photoFrame;
            dicUserPhotoInfo.Add(userName, info);
        }
    }

    public string GetUserPhoto(string userName)
    {
        if (dicUserPhotoInfo.ContainsKey(userName))
            return dicUserPhotoInfo[userName].photo;
        return "";
    }

    public int GetUserPhotoFrame(string userName)
    {
        if (dicUserPhotoInfo.ContainsKey(userName))
            return dicUserPhotoInfo[userName].photoFrame;
        return 0;
    }

    public bool MyHasBaby()
    {
        return m_MyBabyDetail != null;
    }

    public string M_MyNickName
    {
        get
        {
            // Goes through M_MyDetail, so before InitMyDetail this reads the nickname of a fresh
            // blank UserDetail instead of throwing.
            return M_MyDetail.M_NickName;
        }
    }

    public void SetLadderGSState(byte value)
    {
        m_LadderGSState = value;
    }

    public void SetNewPlayerState(byte value)
    {
        m_NewPlayerState = value;
    }

    public byte GetNewPlayerState()
    {
        return m_NewPlayerState;
    }

    public bool isNewPlayer()
    {
        return m_NewPlayerState == 1;
    }

    public bool HasLadderGSState()
    {
        return m_LadderGSState == 1;
    }

    public void SetSuperGroupFreePraise(int value)
    {
        // Stores the remaining free count: with a daily allowance of 3 and a value of 1, the
        // result is 2. A value above the allowance leaves it negative, which
        // HasSuperGroupFreePraise treats as none.
        m_SuperGroupFreePraise = Singleton<GlobalManager>.instance.M_SuperGroupDayFreeCnt - value;
    }

    public int GetSuperGroupPraiseValue()
    {
        return m_SuperGroupFreePraise;
    }

    public bool HasSuperGroupFreePraise()
    {
        return m_SuperGroupFreePraise > 0;
    }

    /// <summary>
    /// Clears the three timed caches and the role info and restores the sign-in flag. The own
    /// detail, pet, badge, photo cache and other flags are kept.
    /// </summary>
    public void Reset()
    {
        m_ToDelList.Clear();
        dicUserDetails.Clear();
        dicBabyDetails.Clear();
        dicBadgeDetails.Clear();
        m_UserRoleInfo.Reset();
        m_HasBaby = false;
        m_isGetSignInfoOnce = true;
    }

    // 初始化我的玩家信息
    public void InitMyDetail(UserDetail uDetail)
    {
        // The detail must be non-null, because it is flagged immediately.
        m_MyDetail = uDetail;
        m_MyDetail.SetMyFlag();
        m_MyDetail.SetValidFlag(true);
    }

    public void SetUserId(string userID)
    {
        m_strUserID = userID;
    }

    // 设置我的宝宝
    public void SetBabyDetail(BabyDetail babyDetail)
    {
        m_MyBabyDetail = babyDetail;
    }

    // 设置我的头像框
    public void SeteBadgeDetail(BadgeDetail badgeDetail)
    {
        m_MyBadgeDetail = badgeDetail;
    }

    // 添加切磋对手
    public void AddBadgeDetail(string username, BadgeDetail badgeDetail)
    {
        dicBadgeDetails[username] = new KeyValuePair<float, BadgeDetail>(Time.fixedTime, badgeDetail);
    }

    public BadgeDetail GetBadgeDetail(string nickname)
    {
        if (!string.IsNullOrEmpty(nickname) && dicBadgeDetails.ContainsKey(nickname))
        {
            BadgeDetail ud = dicBadgeDetails[nickname].Value;
            return ud;
        }
        return null;
    }

    // 添加切磋对手
    public void AddUserDetail(UserDetail userDetail)
    {
        //添加时间
        dicUserDetails[userDetail.M_NickName] = new KeyValuePair<float, UserDetail>(Time.fixedTime, userDetail);
    }

    // 获取切磋对手详细数据
    public UserDetail GetUserDetail(string userName)
    {
        // 如果玩家切磋的目标为玩家自己，就直接返回，不需要请求了
        if (m_MyDetail != null && userName == m_MyDetail.M_NickName)
        {
            // The own nickname returns the own record directly, so no cache entry or request is
            // needed for it.
            return m_MyDetail;
        }
        if (!string.IsNullOrEmpty(userName) && dicUserDetails.ContainsKey(userName))
        {
            UserDetail ud = dicUserDetails[userName].Value;
            return ud;
        }
        return null;
    }

    // 返回玩家自己的详细数据
    public UserDetail M_MyDetail
    {
        get
        {
            // Never returns null: without an own record, a new empty UserDetail is built on each
            // call.
            if (m_MyDetail == null)
                return new UserDetail();
            return m_MyDetail;
        }
    }

    public enum USER_HAS_BABY_STATE
    {
        UNKONW = 0,
        NO = 1,
        YES,
    }
    public USER_HAS_BABY_STATE IsUserHasBaby(string username)
    {
        if (dicBabyDetails.ContainsKey(username))
        {
            // A cached null pet maps to NO and a non-null one to YES. An absent key gives UNKONW.
            return dicBabyDetails[username].Value == null ? USER_HAS_BABY_STATE.NO : USER_HAS_BABY_STATE.YES;
        }
        return USER_HAS_BABY_STATE.UNKONW;
    }

    // 保存切磋对手宝宝详细
    public void AddBabyDetails(string username, BabyDetail babyDetails, bool isInfinite = false)
    {
        // A null pet is still stamped and stored, so RequestBabyDetail treats the user as cached
        // and IsUserHasBaby reports NO.
        dicBabyDetails[username] = new KeyValuePair<float, BabyDetail>(Time.fixedTime, babyDetails);
    }

    // 获取切磋对手的宝宝详细数据
    public BabyDetail GetBabyDetail(string userName)
    {
        if (!string.IsNullOrEmpty(userName) && dicBabyDetails.ContainsKey(userName))
        {

            BabyDetail bd = dicBabyDetails[userName].Value;
            return bd;
        }
        return null;
    }

    // 获取自己的宝宝详细
    public BabyDetail GetMyBabyDetail()
    {
        if (m_MyBabyDetail != null)
        {
            return m_MyBabyDetail;
        }
        // Without a pet this returns a new empty record, unlike GetMyRoleInfo, which passes the
        // raw field and so shows no pet.
        return new BabyDetail();
    }

    // 获取自己的头像框
    public BadgeDetail GetMyBadgeDetail()
    {
        return m_MyBadgeDetail;
    }

    // 获取自己的RoleInfo信息
    public RoleInfo GetMyRoleInfo(bool isForceShowBaby = false)
    {
        // InitMyDetail must have run first, because the own detail's avatar info is read without a
        // null check.
        return GetRoleInfoByDetails(m_MyDetail, m_MyBabyDetail, GetMyBadgeDetail(), isForceShowBaby);
    }

    RoleInfo GetRoleInfoByDetails(UserDetail curUserDetail, BabyDetail curBabyDetail, BadgeDetail badgeDetail, bool isForceShowBaby = false)
    {
        RoleInfo ri = new RoleInfo();
        // The main avatar is always built; the pet and badge layers are added only when present.
        AvatarInfo mainAI = new AvatarInfo(curUserDetail.GetAvatarInfo());
        ri.InitMainRoleInfo(mainAI);

        if (curBabyDetail != null)
        {
            // 这个是考虑防作弊
            if (isForceShowBaby || curBabyDetail.M_IsShow)
            {
                // A pet whose own show flag is off appears only when the caller forces it, as
                // GetMyRoleInfo can.
                AvatarInfo babyAI = new AvatarInfo(curBabyDetail.GetAvatarInfo());
                ri.InitBabyInfo(babyAI);
            }
        }

        if (badgeDetail != null)
        {
            ri.InitBadgeInfo(badgeDetail);
        }

        return ri;
    }

    private IEnumerator TriggerEventInNextFrame(GameEvent evt, int param)
    {
        // Waits one frame before raising the event, so cache hits report asynchronously like
        // server replies. Every call in this class passes 0 as the param.
        yield return 1;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(evt, param);
    }


    // 请求玩家详细信息
    public void RequestUserDetail(string userNickname)
    {
        // This sweep runs over all three caches, so a user request can also expire pet and badge
        // entries.
        CheckDetailsOutOfDate();
        // Checks only the user cache. A hit does not refresh the entry's timestamp, so the entry
        // still expires on its original schedule.
        if (dicUserDetails.ContainsKey(userNickname))
        {
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(TriggerEventInNextFrame(GameEvent.MSG_USERDETAIL_ACK, 0));
            return;
        }
        Singleton<ClientSocket>.instance.SendMessage((int)AppNetServerCode.COMMUNITY, (int)COMMUNITY_CLI_SRV_CODE.REQUEST_USER_DETAIL, userNickname/*切磋对手的昵称*/);
    }

    // 请求玩家宝宝详细信息
    public void RequestBabyDetail(string userNickname)
    {
        CheckDetailsOutOfDate();
        if (dicBabyDetails.ContainsKey(userNickname))
        {
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(TriggerEventInNextFrame(GameEvent.MSG_BABYAVATARINFO_ACK, 0));
            return;
        }
        Singleton<ClientSocket>.instance.SendMessage((int)AppNetServerCode.BABY, (int)BABY_CLI_SRV_CODE.BABY_AVATARINFO, userNickname/*切磋对手的昵称*/);
    }

    // 请求头像框详细信息
    public void RequestBagdeDetail(string username)
    {
        CheckDetailsOutOfDate();
        if (dicBadgeDetails.ContainsKey(username))
        {
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(TriggerEventInNextFrame(GameEvent.BADGE_MSG_INUSING_ACK, 0));
            return;
        }
        Singleton<ClientSocket>.instance.SendMessage((int)AppNetServerCode.PERSONAL, (int)PERSONAL_CLI_SRV_CODE.CLI_SRV_BADGE_INUSING_REQ, username);
    }

    #region data
    /// <summary>
    /// Shared scratch list for the three sweeps below. It is cleared between them, so keys from one
    /// cache never reach another.
    /// </summary>
    List<string> m_ToDelList = new List<string>();
    #endregion

    void CheckDetailsOutOfDate()
    {
        float now = Time.fixedTime;// 用游戏开始时间
        float interval = Singleton<GlobalManager>.instance.CacheExpireTime;

        m_ToDelList.Clear();
        foreach (var kv in dicUserDetails)
        {
            float time = kv.Value.Key;
            // All three caches use the same strict test and expiry: an entry stored at 100 with an
            // expiry of 60 is kept at 160 and removed at 160.5.
            if (now - time > interval)
            {
                m_ToDelList.Add(kv.Key);
            }
        }
        // Removal happens after the loop because a Dictionary cannot be changed while it is being
        // enumerated.
        for (int i = 0; i < m_ToDelList.Count; ++i)
        {
            PurgeUserDetail(m_ToDelList[i]);
        }

        m_ToDelList.Clear();
        foreach (var kv in dicBabyDetails)
        {
            float time = kv.Value.Key;
            if (now - time > interval)
            {
                m_ToDelList.Add(kv.Key);
            }
        }
        for (int i = 0; i < m_ToDelList.Count; ++i)
        {
            dicBabyDetails.Remove(m_ToDelList[i]);
        }

        m_ToDelList.Clear();
        foreach (var kv in dicBadgeDetails)
        {
            float time = kv.Value.Key;
            if (now - time > interval)
            {
                m_ToDelList.Add(kv.Key);
            }
        }
        for (int i = 0; i < m_ToDelList.Count; ++i)
        {
            dicBadgeDetails.Remove(m_ToDelList[i]);
        }

        m_ToDelList.Clear();
    }

    // 获取玩家的RoleInfo信息
    public RoleInfo GetRoleInfoByNickName(string nickName)
    {
        // For the own nickname this yields the own record, but the pet and badge still come from
        // the caches rather than the own fields.
        UserDetail curUserDetail = GetUserDetail(nickName);
        // No user record means no RoleInfo. A missing pet or badge is simply left out.
        if (curUserDetail == null)
            return null;
        BabyDetail curBabyDetail = GetBabyDetail(nickName);
        BadgeDetail badgeDetail = GetBadgeDetail(nickName);

        return GetRoleInfoByDetails(curUserDetail, curBabyDetail, badgeDetail);
    }
    #endregion

    #region flags
    /// <summary>
    /// Does nothing when the key is absent.
    /// </summary>
    public void PurgeUserDetail(string nick)
    {
        if (dicUserDetails.ContainsKey(nick))
        {
            dicUserDetails.Remove(nick);
        }
    }
    public void PurgeBabyDetail(string nick)
    {
        if (dicBabyDetails.ContainsKey(nick))
        {
            dicBabyDetails.Remove(nick);
        }
    }
    public void PurgeBadgeDetail(string nick)
    {
        if (dicBadgeDetails.ContainsKey(nick))
        {
            dicBadgeDetails.Remove(nick);
        }
    }
    #endregion


    //每日签到相关
    private bool m_isGetSignInfoOnce = true;
    /// <summary>
    /// Starts true, becomes false after ReSetIsGetSignInfoOnce, and returns to true on Reset.
    /// </summary>
    public bool M_isGetSignInfoOnce
    {
        get
        {
            return m_isGetSignInfoOnce;
        }
    }

    public void ReSetIsGetSignInfoOnce()
    {
        m_isGetSignInfoOnce = false;
    }
}
