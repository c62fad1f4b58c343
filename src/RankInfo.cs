/// <summary>
/// Holds one row of a ranking list and turns its raw values into display strings and flags for the
/// UI. SetInformation fills the rank position, VIP and member levels, player name, server code and
/// a variable list of extra values, and looks up the server name once from the code through
/// ServerManager. Every getter then reads only these fields. The extra values are read by position
/// through M_VAL0 to M_VAL9, so what each one means depends on the list that filled them. Several
/// derived properties parse these values as numbers or booleans. SetSelef and SetSelect set flags
/// that are kept apart from the rank data.
/// </summary>
public class RankInfo
{
    private int m_vip;
    private int m_member;
    private bool m_isSelect;
    private object[] m_Val;
    private bool m_isSelf;
    private int m_GSCode;
    private string m_ServerName;
    /// <summary>
    /// Rank position, -1 until SetInformation runs. Positions 1, 2 and 3 pick their own sprite
    /// names and styles in the getters below.
    /// </summary>
    private int m_top = -1;
    private string m_playerName = string.Empty;

    #region NewAddCode

    public void SetInformation(int nTop, int nVip, int nMember, string player, int gsCode, params object[] val)
    {
        m_top = nTop;
        m_member = nMember;
        m_vip = nVip;
        m_playerName = player;
        m_GSCode = gsCode;
        // Looked up once here. M_PlayerName1 and M_CouplePlayerName1 read this cached name rather
        // than asking ServerManager again.
        m_ServerName = Singleton<ServerManager>.instance.GetServerNameByGSCode(m_GSCode);
        // The params array is kept as passed, and the M_VALn getters index straight into it. An
        // index past its length throws IndexOutOfRangeException, and a null element throws when
        // ToString is called.
        m_Val = val;
    }

    public void SetSelef()
    {
        m_isSelf = true;
    }

    /// <summary>
    /// Each M_VALn getter returns the string form of the extra value at position n.
    /// </summary>
    public string M_VAL0
    {
        get
        {
            return m_Val[0].ToString();
        }
    }

    public string M_VAL1
    {
        get
        {
            return m_Val[1].ToString();
        }
    }

    public string M_VAL2
    {
        get
        {
            return m_Val[2].ToString();
        }
    }

    public string M_VAL3
    {
        get
        {
            return m_Val[3].ToString();
        }
    }

    public string M_VAL4
    {
        get
        {
            return m_Val[4].ToString();
        }
    }

    public string M_VAL5
    {
        get
        {
            return m_Val[5].ToString();
        }
    }

    public string M_VAL6
    {
        get
        {
            return m_Val[6].ToString();
        }
    }

    public string M_VAL7
    {
        get
        {
            return m_Val[7].ToString();
        }
    }

    public string M_VAL8
    {
        get
        {
            return m_Val[8].ToString();
        }
    }

    public string M_VAL9
    {
        get
        {
            return m_Val[9].ToString();
        }
    }

    public void SetSelect(bool isSelect)
    {
        m_isSelect = isSelect;
    }

    /// <summary>
    /// Any position other than 1 to 3, including the unset -1, keeps the default sprite name.
    /// </summary>
    public string M_Top_Icon
    {
        get
        {
            string iconName = "G_dengjidi";
            if (m_top == 1)
            {
                iconName = "G_icon_no1";
            }
            else if (m_top == 2)
            {
                iconName = "G_icon_no2";
            }
            else if (m_top == 3)
            {
                iconName = "G_icon_no3";
            }
            return iconName;
        }
    }

    /// <summary>
    /// Empty for positions outside 1 to 3. M_Rank_Di_Icon appends a suffix to this, so for those
    /// positions it yields the suffix alone.
    /// </summary>
    public string M_Rank_Icon
    {
        get
        {
            string rankIcon = string.Empty;
            if (m_top == 1)
            {
                rankIcon = "jin";
            }
            else if (m_top == 2)
            {
                rankIcon = "yin";
            }
            else if (m_top == 3)
            {
                rankIcon = "tong";
            }
            return rankIcon;
        }
    }

    /// <summary>
    /// Only position 2 gets the first string; every other position, including 1 and 3, gets the
    /// second.
    /// </summary>
    public string M_Rank_D
    {
        get
        {
            if (m_top == 2)
            {
                return "Yajun";
            }

            return "Jijun";
        }
    }

    public string M_Rank_Di_Icon
    {
        get
        {
            return M_Rank_Icon + "tiao";
        }
    }

    /// <summary>
    /// True for any position below 4, so 0 and the unset -1 also count. M_No_Top3 is its exact
    /// negation.
    /// </summary>
    public bool M_Is_Top3
    {
        get
        {
            return m_top < 4;
        }
    }

    public bool M_No_Top3
    {
        get
        {
            return m_top > 3;
        }
    }

    /// <summary>
    /// The self row always gives 2, whatever its position. Otherwise the mapping is 1 → 0, 2 or 3 →
    /// 1, and anything else → 2.
    /// </summary>
    public int M_Switches
    {
        get
        {
            if (m_isSelf)
            {
                return 2;
            }
            if (m_top == 1)
            {
                return 0;
            }
            else if (m_top == 2 || m_top == 3)
            {
                return 1;
            }
            return 2;
        }
    }

    /// <summary>
    /// Position 1 and positions 2–3 get two different strings; all other positions get an empty
    /// string.
    /// </summary>
    public string M_Di_Icon
    {
        get
        {
            string diIcon = string.Empty;
            if (m_top == 1)
            {
                diIcon = "Huangtiao";
            }
            else if (m_top == 2 || m_top == 3)
            {
                diIcon = "Hongsetiao";
            }
            return diIcon;
        }
    }

    /// <summary>
    /// Any position below 4 shows no number and the label is empty. Rank 12 gives "12".
    /// </summary>
    public string M_Top
    {
        get
        {
            if (m_top < 4)
            {
                return string.Empty;
            }
            else
            {
                return m_top.ToString();
            }
        }
    }

    public string M_SpriteName
    {
        get
        {
            // The split is the opposite of M_Top. Ranks up to 3 yield their number, such as "2",
            // and higher ranks yield a single space rather than an empty string.
            return m_top > 3 ? " " : m_top.ToString();
        }
    }

    public string M_Rank
    {
        get
        {
            return m_top.ToString();
        }
    }

    public string M_PlayerName
    {
        get
        {
            return m_playerName;
        }
    }

    public string M_PlayerName1
    {
        get
        {
            return m_playerName + "." + m_ServerName;
        }
    }

    public string M_CouplePlayerName1
    {
        get
        {
            // Uses the first extra value as the partner's name, joined to this row's own server
            // name. For example, value0 "A" and server "S" give "A.S".
            return M_VAL0 + "." + m_ServerName;
        }
    }

    public string M_Vip
    {
        get
        {
            // Builds a sprite name from the level: vip 3 gives "vipnew3". M_Member does the same
            // with a different prefix, so member 2 gives "vip2".
            return "vipnew" + m_vip;
        }
    }

    public string M_Member
    {
        get
        {
            return "vip" + m_member;
        }
    }

    public bool M_HaveVipAndMember
    {
        get
        {
            return m_vip > 0 && m_member > 0;
        }
    }

    public bool M_HaveVipOrMemeber
    {
        get
        {
            // True when exactly one of the two levels is positive and the other is zero. (2,0) and
            // (0,1) give true; (2,1) and (0,0) give false. && binds tighter than ||.
            return m_vip > 0 && m_member == 0 || m_vip == 0 && m_member > 0;
        }
    }

    /// <summary>
    /// The setters overwrite elements in place in the array passed to SetInformation, so the
    /// position must exist in it.
    /// </summary>
    public void SetValue0(string value0)
    {
        m_Val[0] = value0;
    }

    public void SetValue2(string value2)
    {
        m_Val[2] = value2;
    }

    public void SetValue3(string value)
    {
        m_Val[3] = value;
    }

    public void SetValue6(string value)
    {
        m_Val[6] = value;
    }

    public string M_Media
    {
        get
        {
            // Integer division, then a clamp: M_VAL2 "13" gives 2, and "27" gives 5, clamped to 4.
            // int.Parse throws on non-numeric text. M_VAL6 is left-padded to two digits, so "7"
            // with 13 gives "072".
            int c = int.Parse(M_VAL2) / 5;
            if ( c > 4 )
                c = 4;
            
            return M_VAL6.PadLeft(2, '0') + c;
        }
    }

    public bool M_CanApply
    {
        get
        {
            // All five apply flags require M_VAL5 to parse as a bool. bool.Parse accepts "True" or
            // "false" in any case and throws on anything else. Each flag then compares M_VAL3
            // against a fixed code; M_SelfFamily and M_NoSelfFamily split on "100".
            return M_VAL3 == "0" && bool.Parse(M_VAL5);
        }
    }

    public bool M_AlreadyApply
    {
        get
        {
            return M_VAL3 == "1" && bool.Parse(M_VAL5);
        }
    }

    public bool M_AlreadyInvite
    {
        get
        {
            return M_VAL3 == "2" && bool.Parse(M_VAL5);
        }
    }

    public bool M_SelfFamily
    {
        get
        {
            return M_VAL3 == "100" && bool.Parse(M_VAL5);
        }
    }

    public bool M_NoSelfFamily
    {
        get
        {
            return M_VAL3 != "100" && bool.Parse(M_VAL5);
        }
    }

    public bool M_IsSelect
    {
        get
        {
            return m_isSelect;
        }
    }

    public string M_id
    {
        get
        {
            // The identifier is the fifth extra value.
            return M_VAL4;
        }
    }

    public int M_GSCode
    {
        get
        {
            return m_GSCode;
        }
    }

    public string M_ServerName
    {
        get
        {
            return m_ServerName;
        }
    }

    #endregion NewAddCode
}
