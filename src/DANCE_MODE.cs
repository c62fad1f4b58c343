/// <summary>
/// Dance mode of a room as the server sends it (one byte). The world rooms seed modes 0 to 4, and
/// room sprites are named "Mode" plus the number.
/// </summary>
public enum DANCE_MODE : byte
{
    DANCEMODE_FREE = 0,
    DANCEMODE_SYNCH = 1,
    DANCEMODE_HEARTBEAT = 2,
    DANCEMODE_BATTLE = 3,
    DANCEMODE_SCORE = 4,
    DANCEMODE_CHAT = 5,
    DANCEMODE_NEWGUIDE = 6,
    DANCEMODE_BLINDDANCE = 7,
}
