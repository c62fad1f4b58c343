/// <summary>
/// Binds the wedding room's friend invitation list to the player's friends.
/// </summary>
public class WeddingFriendControl : BaseViewControl<WeddingFriendListView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // The view raises the open event from OnEnable, passing itself, and raises the close event
        // from OnDisable, so these two events follow the window's life.
        AddOpenViewEvent(GameEvent.WEDDINGFRIEDNVIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEDDINGFRIEDNVIEW_CLOSE);
        // OnFriendListAck only accepts pending changes into the social data. It does not call
        // RefreshFriends again.
        AddSingleViewEvent(GameEvent.SOCIAL_ALL_ACK, OnFriendListAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // Pending changes are accepted before the collection is read, so the view gets current
            // data. The server request is sent only after the list is filled.
            DataShortcut.M_SocialData.AttentionFriendsAcceptChanges(SocialType.FriendAndAttention);
            acn.RefreshFriends(DataShortcut.M_SocialData.GetAttentionFriendsDataCollection());
            SocialMessage.XG_FRIEND_BOTH_REQ();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("WeddingFriend View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    /// <summary>The friend list's reply (SOCIAL_ALL_ACK) fills the bound list.</summary>
    void OnFriendListAck(params object[] objs)
    {
        DataShortcut.M_SocialData.AttentionFriendsAcceptChanges(SocialType.FriendAndAttention);
    }
}
