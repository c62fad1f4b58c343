/*
 * Caches BlogDetail per blog id. A miss sends a detail request by int id; a hit raises
 * FRIENDSBLOG_MSG_ACK. The expiry time is the global CacheExpireTime.
 */
using UnityEngine;

public class FriendsBlogDynamicDetailData : BaseData<BlogDetail>
{
    protected override GameEvent GetMsgTriggerEvent()
    {
        return GameEvent.FRIENDSBLOG_MSG_ACK;
    }

    protected override void OnMsgReq(long id)
    {
        FriendsBlog friendsBlog =  DataShortcut.M_FriendsBlogListData.GetFriendBlogById((int)id);
        FriendsBlogMsg.OnBlogDetailReq((int)id, null);
    }

    protected override float GetExpireTime()
    {
        return Singleton<GlobalManager>.instance.CacheExpireTime;
    }
}
