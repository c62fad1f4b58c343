/*
 * Holds ranking entries keyed by rank index and turns each one into display strings, sprite names
 * and colours for a list UI. Data arrives through the AddChannelInfo* methods, one per ranking
 * kind. Each creates the entry on first use and then overwrites only the fields for its kind, so
 * an entry keeps values from earlier kinds until Clear empties the dictionary. The shared
 * talentKind field decides which stored number and which localized sprite every entry reports, so
 * it should be set before the list reads strTalentInfoValue or strTalentInfoSprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalentManager : Singleton<TalentManager>, ICollectionSingleton
{
    /// <summary>
    /// One row of a ranking; nIndex is the zero-based rank that selects the row's decorations
    /// below.
    /// </summary>
    public class TalentInformation
    {
        public int nIndex;
        public string nickname = string.Empty;
        public byte byVIP;
        public byte byVIPNew;
        public int nCoin;
        public int nExp;
        public int nCouple;
        public string nicknameCouple = string.Empty;
        public int nCharm;
        public bool isSelect;

        public byte bFamilyMedal;
        public string strFamilyName = string.Empty;
        public int nAddFamilyExp;
        public int nFamilyExp;

        public int blessing;
        public string weddingTime = string.Empty;
        public int m_RingLevel;

        public string strFamilyNameDeal
        {
            get
            {
                return strFamilyName;
            }
        }
        /// <summary>
        /// Reads the manager's current talentKind. The enum has no explicit values, so
        /// Talent_Consumption is 0 through Talent_Couple at 4, and Talent_Wedding (5) lands in the
        /// default branch and shows an empty string.
        /// </summary>
        public string strTalentInfoValue
        {
            get
            {                
                switch ((int)Singleton<TalentManager>.instance.talentKind)
                {
                    case 0:
                        return nCoin.ToString();
                    case 1:
                        return nExp.ToString();
                    case 2:
                        return nCharm.ToString();
                    case 3:
                        return nAddFamilyExp.ToString();
                    case 4:
                        return nCouple.ToString();
                    default:
                        return string.Empty;
                        
                }
            }
        }

        /// <summary>
        /// Uses the same talentKind mapping as strTalentInfoValue, looking each sprite name up in
        /// the language table; Talent_Wedding and any other value return the literal "Empty".
        /// </summary>
        public string strTalentInfoSprite
        {
            get
            {
                switch ((int)Singleton<TalentManager>.instance.talentKind)
                {
                    case 0:
                        return UserMgr.getInstance.languageReader[LanguageKey.TALENT_MANAGER_SPRITE_1];
                    case 1:
                        return UserMgr.getInstance.languageReader[LanguageKey.TALENT_MANAGER_SPRITE_2];
                    case 2:
                        return UserMgr.getInstance.languageReader[LanguageKey.TALENT_MANAGER_SPRITE_3];
                    case 3:
                        return UserMgr.getInstance.languageReader[LanguageKey.TALENT_MANAGER_SPRITE_4];
                    case 4:
                        return UserMgr.getInstance.languageReader[LanguageKey.TALENT_MANAGER_SPRITE_5];                    
                    default:
                        return "Empty";
                }
            }
        }

        /// <summary>
        /// Builds the sprite name from the byte; byVIP 3 gives "vip3".
        /// </summary>
        public string strVIP
        {
            get
            {
                return "vip" + byVIP;
            }
        }

        /// <summary>
        /// Same pattern with a different prefix: byVIPNew 2 gives "vipnew2".
        /// </summary>
        public string strVIPNew
        {
            get
            {
                return "vipnew" + byVIPNew;
            }
        }

        /// <summary>
        /// Rank 0 gets its own background, ranks 1 and 2 share one, and every later rank uses
        /// "NoOther".
        /// </summary>
        public string strBackSprite
        {
            get
            {
                if (nIndex == 0)
                {
                    return "No1";
                }
                else if (nIndex == 1 || nIndex == 2)
                {
                    return "No2";
                }
                else
                {
                    return "NoOther";
                }
            }
        }

        /// <summary>
        /// Each of the first three ranks gets a distinct sprite; every later rank falls back to one
        /// shared sprite, with the number supplied by strIndexLabel.
        /// </summary>
        public string strIndexSprite
        {
            get
            {
                if (nIndex == 0)
                {
                    return "第1";
                }
                else if (nIndex == 1)
                {
                    return "第2";
                }
                else if (nIndex == 2)
                {
                    return "第3";
                }
                return "圆框";
            }
        }

        /// <summary>
        /// Empty for ranks 0 to 2, which have their own sprites. Later ranks show a one-based
        /// number, so nIndex 3 displays "4".
        /// </summary>
        public string strIndexLabel
        {
            get
            {
                if (nIndex < 3)
                {
                    return string.Empty;
                }
                else
                {
                    return (nIndex + 1).ToString();
                }
            }
        }

        /// <summary>
        /// Same three-tier split as strBackSprite: rank 0, ranks 1 and 2, then everyone else.
        /// </summary>
        public string strValueBackSprite
        {
            get
            {
                if (nIndex == 0)
                {
                    return "back1";
                }
                else if (nIndex == 1 || nIndex == 2)
                {
                    return "back2";
                }
                else
                {
                    return "backother";
                }
            }
        }

        /// <summary>
        /// Each channel is a hex byte divided by 255 to fit Color's 0–1 range, for example
        /// 0x72/0xFF = 114/255 ≈ 0.447. Rank 0 gets one colour and all other ranks get another.
        /// </summary>
        public Color colorName
        {
            get
            {
                if (nIndex == 0)
                {
                    return new Color((float)0x72 / 0xFF, (float)0x3E / 0xFF, (float)0x16 / 0xFF);
                }
                else
                {
                    return new Color((float)0x47 / 0xFF, (float)0x18 / 0xFF, (float)0x8B / 0xFF); ;
                }
            }
        }

        /// <summary>
        /// Zero-pads to at least two digits: level 3 gives "03", level 12 stays "12", and a
        /// three-digit level is left as it is.
        /// </summary>
        public string M_RingSpriteName
        {
            get
            {
                return m_RingLevel.ToString().PadLeft(2, '0');
            }
        }
    }
    #region ENUM_TALENT_KIND
    public enum TalentKind
    {
        Talent_Consumption,
        Talent_Level,
        Talent_Charm,
        Talent_Family,
        Talent_Couple,
        Talent_Wedding,
    }
    #endregion

    /// <summary>
    /// Keyed by rank index, with one entry per index no matter how many AddChannelInfo* calls touch
    /// it.
    /// </summary>
    private Dictionary<int, TalentInformation> _talentInformations = new Dictionary<int, TalentInformation>();
    /// <summary>
    /// Eight empty placeholders.
    /// </summary>
    public List<string> strTalentName = new List<string>() { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
    /// <summary>
    /// Returns null rather than throwing for an index with no entry.
    /// </summary>
    public TalentInformation this[int index]
    {
        get { return _talentInformations.ContainsKey(index) ? _talentInformations[index] : null; }
    }

    /// <summary>
    /// Shared selector read by the value and sprite properties of every TalentInformation; changing
    /// it changes what all entries display at once.
    /// </summary>
    public TalentKind talentKind;

    /// <summary>
    /// Creates the entry on first use, then overwrites rank, name, VIP bytes and coin value; other
    /// fields keep whatever earlier calls stored.
    /// </summary>
    public void AddChannelInfoCoin(int nIndex, string nickname, byte byVIP, byte byVIPNew, int nCoin)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }
        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickname;
        _talentInformations[nIndex].byVIP = byVIP;
        _talentInformations[nIndex].byVIPNew = byVIPNew;
        _talentInformations[nIndex].nCoin = nCoin;
    }

    public void AddChannelInfoExp(int nIndex, string nickname, byte byVIP, byte byVIPNew, int nExp)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }
        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickname;
        _talentInformations[nIndex].byVIP = byVIP;
        _talentInformations[nIndex].byVIPNew = byVIPNew;
        _talentInformations[nIndex].nExp = nExp;
    }

    /// <summary>
    /// Besides the couple value this also stores the partner's name, which AddChannelInfoWedding
    /// writes to the same field.
    /// </summary>
    public void AddChannelInfoCouple(int nIndex, string nickname, byte byVIP, byte byVIPNew, int nCouple, string nicknameCouple)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }
        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickname;
        _talentInformations[nIndex].byVIP = byVIP;
        _talentInformations[nIndex].byVIPNew = byVIPNew;
        _talentInformations[nIndex].nCouple = nCouple;
        _talentInformations[nIndex].nicknameCouple = nicknameCouple;
    }

    public void AddChannelInfoCharm(int nIndex, string nickname, byte byVIP, byte byVIPNew, int nCharm)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }
        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickname;
        _talentInformations[nIndex].byVIP = byVIP;
        _talentInformations[nIndex].byVIPNew = byVIPNew;
        _talentInformations[nIndex].nCharm = nCharm;
    }

    /// <summary>
    /// Leaves the VIP bytes untouched, so they keep any earlier value, or zero for a new entry.
    /// </summary>
    public void AddChannelInfoFamily(int nIndex, string nickname, byte bFamilyMedal, string strFamilyName, int nAddFamilyExp, int nFamilyExp)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }
        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickname;
        _talentInformations[nIndex].bFamilyMedal = bFamilyMedal;
        _talentInformations[nIndex].strFamilyName = strFamilyName;
        _talentInformations[nIndex].nAddFamilyExp = nAddFamilyExp;

    }

    /// <summary>
    /// The byte ring level widens to int for m_RingLevel, which gives M_RingSpriteName a value from
    /// 0 to 255.
    /// </summary>
    public void AddChannelInfoWedding(int nIndex, string nickNameMain, string nickNameCouple, int blessing, string weddingTime, byte ringLevel)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }
        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickNameMain;
        _talentInformations[nIndex].nicknameCouple = nickNameCouple;
        _talentInformations[nIndex].blessing = blessing;
        _talentInformations[nIndex].weddingTime = weddingTime;
        _talentInformations[nIndex].m_RingLevel = ringLevel;
    }

    /// <summary>
    /// Drops every entry; indexes read afterwards return null until new data is added.
    /// </summary>
    public void Clear()
    {
        _talentInformations.Clear();
    }

    public int count { get { return _talentInformations.Count; } }
}
