/*
 * Caches detail records of players from other game servers with their storage time, and maps
 * server error codes to localized prompt text. RequestUserDetail sweeps out expired entries, then
 * either raises the ack event on the next frame from the cache or sends a cross-server request.
 * AddUserDetail stores records, and GetUserDetail or GetRoleInfo read them back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGSUserData : BaseData
{
    #region 本地数据
    /// <summary>
    /// Keyed by member name. Each value pairs the Time.fixedTime at insertion with the record, and
    /// that time drives expiry.
    /// </summary>
    private Dictionary<string, KeyValuePair<float, UserDetail>> dicUserDetails = new Dictionary<string, KeyValuePair<float, UserDetail>>();//玩家天梯数据详细


    public void Reset()
    {
        dicUserDetails.Clear();
    }

    // 添加切磋对手
    public void AddUserDetail(UserDetail userDetail)
    {
        //添加时间
        dicUserDetails[userDetail.M_MemberName] = new KeyValuePair<float, UserDetail>(Time.fixedTime, userDetail);
    }

    // 获取切磋对手详细数据
    public UserDetail GetUserDetail(int gsCode, string nickname)
    {
        // The lookup key is the server code, an underscore and the nickname, e.g. 12 and "Amy"
        // give "12_Amy". It matches only when a stored M_MemberName has exactly that form.
        string id = gsCode + "_" + nickname;
        if (!string.IsNullOrEmpty(id) && dicUserDetails.ContainsKey(id))
        {
            UserDetail ud = dicUserDetails[id].Value;
            return ud;
        }
        return null;
    }

    private IEnumerator TriggerEventInNextFrame(GameEvent evt, int param)
    {
        // Yielding a plain value makes Unity resume the coroutine one frame later, so a cache hit
        // reports its ack after the caller returns, as a network reply would.
        yield return 1;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(evt, param);
    }


    // 请求玩家详细信息
    public void RequestUserDetail(int gsCode, string nickanme)
    {
        CheckDetailsOutOfDate();
        if (dicUserDetails.ContainsKey(gsCode + "_" + nickanme))
        {
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(TriggerEventInNextFrame(GameEvent.MSG_GS_USER_DETAIL_ACK, 0));
            return;
        }
        Singleton<ClientSocket>.instance.SendMessage((int)AppNetServerCode.CROSS_SERVER_FIGHT, (int)CrossServer_Code.CROSS_REQUEST_UER_DETAIL_INFO, gsCode, nickanme);
    }


    #region data
    /// <summary>
    /// Reused buffer of keys to drop. Removal is deferred because changing a Dictionary while
    /// enumerating it throws.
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
            // The test is strictly greater: with an expiry of 60 and an entry stored at 100, the
            // entry survives at 160 and is dropped at 160.5.
            if (now - time > interval)
            {
                m_ToDelList.Add(kv.Key);
            }
        }
        for (int i = 0; i < m_ToDelList.Count; ++i)
        {
            PurgeUserDetail(m_ToDelList[i]);
        }
        m_ToDelList.Clear();
    }
    #endregion

    #region flags
    public void PurgeUserDetail(string nick)
    {
        if (dicUserDetails.ContainsKey(nick))
        {
            dicUserDetails.Remove(nick);
        }
    }

    /// <summary>
    /// 获取玩家的RoleInfo信息
    /// </summary>
    /// <param name="gsCode"></param>
    /// <param name="nickname"></param>
    /// <returns></returns>
    public RoleInfo GetRoleInfo(int gsCode, string nickname)
    {
        // Requires the detail to be cached, since GetUserDetail gives null otherwise and its
        // avatar info is read without a check.
        UserDetail curUserDetail = GetUserDetail(gsCode, nickname);
        RoleInfo roleInfo = new RoleInfo();

        AvatarInfo mainAI = new AvatarInfo(curUserDetail.GetAvatarInfo());
        roleInfo.InitMainRoleInfo(mainAI);
        return roleInfo;
    }

    #endregion
}

//===错误代码表
public class ErrorCodeInfo
{
    public int m_ErrorCode;//错误码
    public string m_ErrorLanguageKey;//语言表中的key
}

public class ErrorCodeModel : CollectionSingleton<ErrorCodeModel, ErrorCodeInfo, int>
{
    protected override int indexerFieldID
    {
        // Makes the collection index rows by their error-code field, which is what
        // GetErrorString's ContainsKey and indexer rely on.
        get { return (int)ErrorCodeInfoField.ERROR_CODE; }
    }
}

public class MessageErrorHandler
{
    #region method
    /// <summary>
    /// 根据错误码获取错误提示文本
    /// </summary>
    /// <param name="ec"></param>
    public static string GetErrorString(int ec)
    {
        if (Singleton<ErrorCodeModel>.instance.ContainsKey(ec))
        {
            return UserMgr.getInstance.languageReader[Singleton<ErrorCodeModel>.instance[ec].m_ErrorLanguageKey];
        }
        // Any code without a row falls back to one fixed language entry.
        string unitKnown = UserMgr.getInstance.languageReader["STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP7"];/*"未知错误"*/
        return unitKnown;
    }

    public static void ShowPromptDlg(int ec)
    {
        // Success codes show nothing; every other code opens a simple prompt with its resolved
        // text.
        if (ec != (int)ERROR_CODE.SUCC)
        {
            string errString = GetErrorString(ec);
            PromptDlg.getInstance.initSimple(errString, -250f);
        }
    }
    #endregion
}
