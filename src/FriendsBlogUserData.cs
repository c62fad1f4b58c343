/*
 * Caches BlogUser per member id. A miss requests basic info; a hit raises FRIENDSBLOGUSER_MSG_ACK.
 * Entries expire after CacheExpireTime.
 */
using UnityEngine;

public class FriendsBlogUserData : BaseData<BlogUser>
{
    protected override GameEvent GetMsgTriggerEvent()
    {
        return GameEvent.FRIENDSBLOGUSER_MSG_ACK;
    }

    protected override void OnMsgReq(long id)
    {
        FriendsBlogMsg.OnBasicInfoReq(id, null);
    }

    protected override float GetExpireTime()
    {
        return Singleton<GlobalManager>.instance.CacheExpireTime;
    }

    /// <summary>
    /// Looks up the current member's id in the same cache; it returns null if that entry is missing
    /// or has expired.
    /// </summary>
    public BlogUser GetMyInfomation()
    {
        return GetInformation(DataShortcut.M_FriendsBlogData.GetMyMemberID());
    }
}
