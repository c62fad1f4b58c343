/*
 * Caches a bool per comment id. A miss sends a comment-like request by int id; a hit raises
 * FRIENDSBLOGCOMMENTISLIKE_MSG_ACK.
 */
using UnityEngine;

public class FriendsBlogCommentIsLikeData : BaseData<bool>
{
    protected override GameEvent GetMsgTriggerEvent()
    {
        return GameEvent.FRIENDSBLOGCOMMENTISLIKE_MSG_ACK;
    }

    protected override void OnMsgReq(long id)
    {
        FriendsBlogMsg.OnCommentIsLikeReq((int)id, null);
    }

    /// <summary>
    /// Left empty, so cached flags never expire on request.
    /// </summary>
    protected override void CheckDetailsOutOfDate()
    {
    }
}
