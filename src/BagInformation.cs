/*
 * Holds one bag entry: code, types, count, date, equip flag, quality, effect code, timing values
 * and a display sign. Init must run after construction. It keeps the equip flag only for permanent
 * items (count -1) and three listed codes, and it derives the sign from the small type and the
 * player's gender. Count changes through AddTimes, ReduceTimes or SetTimes remove the entry from
 * BagData when the count reaches 0. The display helpers turn count, date and reservation time into
 * text.
 */
using System;

public class BagInformation
{
    private int m_ItemCode;
    private byte m_BigType;
    private byte m_SmallType;
    private int m_Times;
    private byte m_Expired;
    private string m_Date;
    private string m_ItemName;
    private short m_MinLevel;
    private byte m_Equiped;
    private int m_Quality;
    private int m_RemindTime;
    private int m_ReseverTime;
    private int m_UseTime;
    private int m_EffectItemCode;
    private SignType m_SignType;

    public BagInformation()
    {

    }

    /// <summary>
    /// quality comes before effectItemCode. The three trailing times default to 0, which the M_Is
    /// properties read as not set.
    /// </summary>
    public void Init(int itemcode, byte bitType, byte smallType, int times, byte expried, string date, string itemName, short minLevel, byte equiped, int quality,int effectItemCode,
        int remindTime = 0, int reserverTime = 0, int useTime = 0)
    {
        m_ItemCode = itemcode;
        m_BigType = bitType;
        m_SmallType = smallType;
        m_Times = times;
        m_Expired = expried;
        m_Date = date;
        m_MinLevel = minLevel;
        m_Quality = quality;
        m_ItemName = itemName;
        m_Equiped = equiped;
        m_RemindTime = remindTime;
        m_ReseverTime = reserverTime;
        m_UseTime = useTime;
        m_EffectItemCode = effectItemCode;

        m_SignType = SignType.None;

        //永久的装备和土地永远不可调整, 其他道具穿戴状态是无意义的, 初始化为未穿戴.
        if (times != -1)
        {
            if (m_ItemCode == 900002 || m_ItemCode == 900003 || m_ItemCode == 900018)
            {

            }
            else
                m_Equiped = 0;
        }
        else
            m_Equiped = equiped;

        InitSignType();
    }

    //子类型标志的计数以0为标准
    void InitSignType()
    {
        // Gender shifts the compared small types by 100. For example, a female player's item with
        // smallType 106 gets CanUp.
        int genderflag = DataShortcut.GetMyDatail().M_Gender == Gender.Male ? 0 : 100;

        if (m_SmallType == 6 + genderflag)
        {
            //加速道具不需要判断具体type
            m_SignType = SignType.CanUp;
        }
        if (m_SmallType == 20 + genderflag)
        {
            // The sign is Walk from the action model cast to SignType; with no entry it stays
            // None.
            CharactorHostActionInfo info = Singleton<CharactorHostActionModel>.instance[m_ItemCode];
            if (info != null)
            {
                m_SignType = (SignType)info.Walk;
            }
        }
    }

    //道具的大类型
    public byte GetBigType()
    {
        return m_BigType;
    }

    //道具的小类型
    public byte GetSmallType()
    {
        return m_SmallType;
    }

    public int GetItemCode()
    {
        return m_ItemCode;
    }

    //更新标志。装备闪烁,坐骑飞翔。
    public void UpdateSignType()
    {
        // Always sets Fly, whatever the previous sign was.
        m_SignType = SignType.Fly;
    }

    public SignType GetSignType()
    {
        return m_SignType;
    }

    public string GetSignName()
    {
        if (m_SignType == SignType.None)
            return String.Empty;

        // For example, Fly gives "fly"; None gives an empty string.
        return m_SignType.ToString().ToLower();
    }

    public int GetEffectCode()
    {
        return m_EffectItemCode;
    }

    public void SetEffectCode(int effectCode)
    {
        m_EffectItemCode = effectCode;
    }

    //获取item的名称，用于显示在界面上
    public string GetDisplayName()
    {
        return m_ItemName;
    }

    public string GetDisplayDateTime()
    {
        string means = string.Empty;
        
        // Precedence: reservation time first, then the count -1 case, then the plain count. For
        // example, count 3 with no reservation shows "3".
        if (m_ReseverTime > 0)
        {
            means = GetStrReseverTime();
        }
        //时间长度不足10为胶片时间
        else if (m_Times == -1)
        {
            // A date of 10 or more characters shows its first 10; a shorter one shows the
            // localized text.
            means = m_Date.Length < 10 ? UserMgr.getInstance.languageReader[LanguageKey.TASK_MANAGER_REWARD_TIP5] : m_Date.Substring(0, 10);
        }
        else
        {
            means = m_Times.ToString();
        }

        return means;
    }

    public void SetEquiped(byte equiped)
    {
        m_Equiped = equiped;
    }

    public byte GetEquiped()
    {
        return m_Equiped;
    }

    public bool GetEquipedState()
    {
        return m_Equiped == 1;
    }

    //物品数量增加一定值，通常新增一个已存在于背包的物品
    public void AddTimes(int value)
    {
        m_Times += value;

        // Clamped at 0, so a large negative value empties the entry and removes it.
        if (m_Times < 0)
            m_Times = 0;

        UpdateTimeEvent();
    }

    //物品数量减少一定值，通常被系统或NPC买走一定数量
    public void ReduceTimes(int value)
    {
        m_Times -= value;

        if (m_Times < 0)
            m_Times = 0;

        UpdateTimeEvent();
    }

    //直接设定物品数量的值
    public void SetTimes(int value)
    {
        // No clamp here; only exactly 0 triggers removal.
        m_Times = value;
        UpdateTimeEvent();
    }

    //数量发生改变时，触发相关事件
    void UpdateTimeEvent()
    {
        if (m_Times == 0)
        {
            // The entry removes itself from the shared BagData when its count runs out.
            DataShortcut.M_BagData.RemoveItem(m_ItemCode);
        }
    }

    //返回物品数量-1则为永久或胶片
    public int GetTimes()
    {
        return m_Times;
    }

    public bool M_IsForever
    {
        get
        {
            // Matches the GetDisplayDateTime branch that shows localized text instead of a date.
            return m_Times == -1 && m_Date.Length < 10;
        }
    }

    public int GetQuality()
    {
        return m_Quality;
    }

    public string GetDate()
    {
        return m_Date;
    }

    public string GetItemNumber(int itemCode)
    {
        // bigType 6 shows the count, such as "x3"; any other type shows the stored date string.
        if (m_BigType == 6)
            return "x" + m_Times.ToString();

        return m_Date;
    }

    public bool M_IsReseverTime
    {
        get
        {
            return m_ReseverTime > 0;
        }
    }

    public bool M_IsRemindTime
    {
        get
        {
            return m_RemindTime > 0;
        }
    }

    public int M_RemindTime
    {
        get
        {
            return m_RemindTime;
        }
    }

    public int M_UseTime
    {
        get
        {
            return m_UseTime;
        }
    }

    public void SetUseTime(int useTime)
    {
        m_UseTime = useTime;
    }

    //获得预约时间描述
    string GetStrReseverTime()
    {
        string strGet = string.Empty;
        // Integer division floors. For example, 90000 gives 25 hours and 1 day, so the day text is
        // used; 7200 gives 2 hours and 0 days, so the hour text is used; 1800 gives the "quick"
        // text.
        int hour = m_ReseverTime / 3600;
        int day = hour / 24;

        if (day > 0)
        {
            //{0}天前可取
            string forma = UserMgr.getInstance.languageReader["ITEM_RESERVER_DAY"];
            strGet = string.Format(forma, day);
        }
        else if (hour > 0)
        {
            //{0}小时前可取
            string format = UserMgr.getInstance.languageReader["ITEM_RESERVER_HOUR"];
            strGet = string.Format(format, hour);
        }
        else
        {
            //快可取了
            strGet = UserMgr.getInstance.languageReader["ITEM_RESERVER_QUICK"];
        }
        return strGet;
    }
}
