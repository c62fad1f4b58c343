/// <summary>
/// The rift challenge (TUITU_BASE, major 12000): the mission being played, its scores and the
/// requests that start, load and end a challenge dance. RiftNetwork turns the replies into dance
/// events.
/// </summary>
public class RiftManager : Singleton<RiftManager>
{
    /// <summary>
    /// The rival dancer of a mission.
    /// </summary>
    public class Mission
    {
        public string nickname = string.Empty;
        public string head = string.Empty;
        public byte sex;
        public int starFashion;
    }

    private const int m_Major = (int)Major.TUITU_BASE;
    // Minor codes of the challenge, each request followed by its reply.
    private const int TUITU_START_REQ = 0;
    private const int TUITU_FINISHLOADING_REQ = 2;
    private const int TUITU_END_REQ = 4;

    public Mission misson;
    public int missionIndex;
    /// <summary>Score the player must beat; it stands as the rival's score.</summary>
    public int passingScore;
    /// <summary>Score the player starts the dance with.</summary>
    public int score;
    /// <summary>Extra score given at the start on top of score.</summary>
    public int bonus;
    public int rebornCost;
    public int resurrectTimes;
    public int roleLevel;

    public void OnTuiTuStartReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, TUITU_START_REQ);
    }

    /// <summary>
    /// int result; when 0: int mission index, string rival nickname, string rival head, byte rival
    /// sex, int rival star fashion, int passing score, int start score, int bonus, int reborn cost,
    /// int resurrections left. Returns the result.
    /// </summary>
    public int OnTuiTuStartAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            Mission mission = new Mission();
            message.Pop(ref missionIndex).Pop(ref mission.nickname).Pop(ref mission.head).Pop(ref mission.sex).Pop(ref mission.starFashion);
            message.Pop(ref passingScore).Pop(ref score).Pop(ref bonus).Pop(ref rebornCost).Pop(ref resurrectTimes);
            misson = mission;
        }
        return result;
    }

    public void OnTuiTuFinishLoadingReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, TUITU_FINISHLOADING_REQ);
    }

    /// <summary>
    /// int result; when 0: byte rival vip level, then the rival's parts, part effects, default
    /// parts and effect items, each as an int count and that many ints. Returns the result.
    /// </summary>
    public int OnTuiTuFinishLoadingAck(Message message, out byte vipLevel, out int[] parts, out int[] partsEft, out int[] defaultParts, out int[] effectItems)
    {
        message.Clear();
        int result = 0;
        vipLevel = 0;
        parts = new int[0];
        partsEft = new int[0];
        defaultParts = new int[0];
        effectItems = new int[0];
        message.Pop(ref result);
        if (result == 0)
        {
            message.Pop(ref vipLevel);
            parts = PopInts(message);
            partsEft = PopInts(message);
            defaultParts = PopInts(message);
            effectItems = PopInts(message);
        }
        return result;
    }

    /// <summary>
    /// Sends the points the player danced, bonus and start score taken off.
    /// </summary>
    public void OnTuiTuEndReq(int danceScore)
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, TUITU_END_REQ, danceScore);
    }

    /// <summary>
    /// int result (0: passed); when 0: int gold, int exp. Returns the result.
    /// </summary>
    public int OnTuiTuEndAck(Message message, out int gold, out int exp)
    {
        message.Clear();
        int result = 0;
        gold = 0;
        exp = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            message.Pop(ref gold).Pop(ref exp);
        }
        return result;
    }

    private static int[] PopInts(Message message)
    {
        int count = 0;
        message.Pop(ref count);
        int[] values = new int[count];
        for (int i = 0; i < count; i++)
        {
            message.Pop(ref values[i]);
        }
        return values;
    }
}
