/// <summary>
/// Holds no state yet: the wedding room's blessing ranking is built from the room's seats
/// (RoomData.ChangeUserDetailToWatchPlayerData), so Reset has nothing to clear.
/// </summary>
public class WeddingRankData : BaseData
{
    public void Reset()
    {
    }
}
