/// <summary>
/// Invites players of the list into the room the player is in: ROOM_CLICKINVITE_MSG_INVITE with a
/// nickname sends the invitation; the server's answer comes back as XG_INVITE_ACK.
/// </summary>
public class PLayerListInvitDlgControl : BaseControl
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.ROOM_CLICKINVITE_MSG_INVITE, OnInvite);
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    void OnInvite(params object[] objs)
    {
        string nickName = (string)objs[0];
        RoomMessage.XG_INVITE_REQ(nickName, DataShortcut.M_RoomData.GetRoomNum());
    }
}
