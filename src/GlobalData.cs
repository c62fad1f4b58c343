/// <summary>
/// Shared constants. RoomSlotID names the room's seat numbers; slots 2 and 3 are the two guest
/// seats beside the couple in a wedding room.
/// </summary>
public class GlobalData
{
    public static class RoomSlotID
    {
        public const int SlotID2 = 2;
        public const int SlotID3 = 3;
    }
}
