
/// <summary>
/// Controls ShopFriendListView: opens and closes it on the SHOP_FRIENDLISTVIEW events, binds the
/// attention-friends collection through acn and requests both friend lists, then accepts changes on
/// SOCIAL_FRIENDANDATTENTION_ACK.
/// </summary>
public class ShopFriendListControl : BaseViewControl<ShopFriendListView>
{
	protected override void OnInit()
	{
	}

    protected override void AddEvent()
    {
		AddOpenViewEvent(GameEvent.SHOP_FRIENDLISTVIEW_OPEN);
		AddCloseViewEvent(GameEvent.SHOP_FRIENDLISTVIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SOCIAL_FRIENDANDATTENTION_ACK,OnFriendListAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        // Both the binding and the request are skipped when acn is null.
        if(acn!=null)
        {
            acn.InitDataView(DataShortcut.M_SocialData.GetAttentionFriendsDataCollection());
            SocialMessage.XG_FRIEND_BOTH_REQ();
        }
    }

    public override void Reset()
    {
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// The acknowledgement only commits social data changes for SocialType.FriendAndAttention. It
    /// does not touch the view directly.
    /// </summary>
    void OnFriendListAck(params object[] objs)
    {
        DataShortcut.M_SocialData.AttentionFriendsAcceptChanges(SocialType.FriendAndAttention);
    }
}
