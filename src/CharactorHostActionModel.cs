/// <summary>
/// Holds one row of mount action data and the keyed collection of those rows. Each row has motion
/// names for the rider, baby and host, and keeps its offsets, collider data and speed as strings.
/// The collection picks its key field through indexerFieldID.
/// </summary>
public class CharactorHostActionInfo
{
    public int itemCode;
    ///单独走
    public string motionSingle;
    public string motion_1;
    public string motion_2;
    ///宝宝骑坐骑
    public string motionHost;
    public byte loop;
    public string locationHost;
    public string babyMotion;
    public string babyMotion_1;
    public string babyMotion_2;
    public int uiHeight;
    public byte Walk;//是否会走路
    public string Offset_position;//偏移位置
    public string Offset_rotation;//偏移强度
    public string Collider_Info;//坐标半径
    public string Host_motion;
    public string speed;
}

public class CharactorHostActionModel : CollectionSingleton<CharactorHostActionModel, CharactorHostActionInfo, int>
{
    /// <summary>
    /// Returns field ID 1 as the key for the base collection, the same value DirectModel uses.
    /// </summary>
    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
