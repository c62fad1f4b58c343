/*
 * Caches BlogDynamicInfo per blog id. A miss sends a dynamic-detail request by int id; a hit
 * raises FRIENDSBLOGDYNAMICDATA_MSG_ACK. Expiry uses CacheExpireTime.
 */
using UnityEngine;

public class FriendsBlogDynamicDetailDynamicData : BaseData<BlogDynamicInfo>
{
    protected override GameEvent GetMsgTriggerEvent()
    {
        return GameEvent.FRIENDSBLOGDYNAMICDATA_MSG_ACK;
    }

    protected override void OnMsgReq(long id)
    {
        FriendsBlogMsg.OnBlogDynamicDetailReq((int)id, null);

    }

    protected override float GetExpireTime()
    {
        return Singleton<GlobalManager>.instance.CacheExpireTime;
    }
}
