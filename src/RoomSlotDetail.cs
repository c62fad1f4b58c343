/// <summary>
/// Pairs one room slot's state with the user detail that fills it.
/// </summary>
public class RoomSlotDetail
{
    public SLOT_STATE m_SlotState;
    public RoomUserDetail m_RoomUserDetail;
}
