/*
 * Holds the auto speaker broadcasts received from the server and times their replay.
 * AutoSpeakersServerData counts down its elapse time and, through IsSend and SendSpeaker, yields
 * one message per interval. AutoSpeakersData keeps the queue that AutoSpeakersControl polls, plus
 * the pending send request.
 */
using System.Collections.Generic;
using GameMessage.Public;
using GameMessage.Private;

public class AutoSpeakersServerData
{
    private int viplevel = 0;
    private float elapseTime = 0f;
    private int m_AllSpeakerCount = 0;
    private bool m_IsAddOn = false;
    private int speakerLeftCount = 0;
    private int intervalTime = 0;

    private int m_UserIndex = 0;
    public byte m_SendColor = 0; //发送颜色（默认白色）
    public string strNick = string.Empty;
    private string strContent = string.Empty;

    public AutoSpeakersServerData()
    {
    }

    public AutoSpeakersServerData(string nickName, int userIndex, int vip, float elapse, bool isAddon, int speakerCount, string speakerContent, byte sendColor)
    {
        intervalTime = Singleton<GlobalManager>.instance.autoHornInterval;
        // Truncating division: elapse 25 with interval 10 gives 2 sends.
        speakerLeftCount = (int)(elapse / intervalTime);

        strNick = nickName;
        viplevel = vip;
        elapseTime = elapse;
        m_IsAddOn = isAddon;
        m_AllSpeakerCount = speakerCount;
        strContent = speakerContent;
        m_SendColor = sendColor;
        m_UserIndex = userIndex;
    }

    public int M_UserIndex
    {
        get { return m_UserIndex; }
    }
    /// <summary>
    /// 检查是否过剩
    /// </summary>
    /// <returns></returns>
    public bool IsDead()
    {
        // Changes state, so it should be called once per frame per entry.
        elapseTime -= UnityEngine.Time.deltaTime;
        if (elapseTime < 0f && speakerLeftCount <= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 检查是否发送
    /// </summary>
    /// <returns></returns>
    public bool IsSend()
    {
        // With 25 s, interval 10 and 2 left, sends happen as elapse falls below 20 and then below
        // 10.
        return speakerLeftCount * intervalTime > elapseTime;
    }

    /// <summary>
    /// 发送喇叭
    /// </summary>
    /// <returns></returns>
    public string SendSpeaker()
    {
        --speakerLeftCount;

        if (m_IsAddOn)
        {
            // The suffix counts up to the total: with 5 total, 1 left after the decrement gives "
            // +4", then " +5".
            return strContent + " +" + (m_AllSpeakerCount - speakerLeftCount);
        }

        return strContent;
    }
}

public class AutoSpeakersData : BaseData
{
    public bool bSendSpeakersAddon = false;     // 发言的小尾巴
    public int iSpeakersCount = 0;
    public int iCurrentSpeaker = 0;
    public float fLastSendingTime = 0f;
    public int iOwnedSpeakersCount = 0;
    public string strSendingMessage = string.Empty;
    public List<AutoSpeakersServerData> ms_vAutoSpeakersData = new List<AutoSpeakersServerData>();

    public bool IsSendingSpeakers()
    {
        // iCurrentSpeaker is reset to 0 whenever a send is stored.
        return iCurrentSpeaker < iSpeakersCount;
    }

    public void AddData(AutoSpeakersServerData Data)
    {
        ms_vAutoSpeakersData.Add(Data);
    }
    public void ClearData()
    {
        ms_vAutoSpeakersData.Clear();
    }

    public void Reset()
    {
    }
}
