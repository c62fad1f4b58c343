/*
 * Holds one rank list at a time, keyed by nickname, and exposes it for display. Each request
 * method sends major 2000 with its own sub number and a page index. Each ack handler reads
 * curPage, maxPage and a row count, clears the list when curPage is 0, adds the rows so later
 * pages merge in, and records the list type in kind. RankInformation rows work out their place
 * from the dictionary's key order. onTheList and absent check the player's own name, and for
 * couple and wedding lists also the partner's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankManager : Singleton<RankManager> ,ICollectionSingleton
{
    /// <summary>
    /// Set by whichever ack last filled the list. Couple and wedding kinds also match the partner's
    /// name in onTheList and absent.
    /// </summary>
    public enum Kind : byte
    {
        Rank_Level,
        Rank_Charm,
        Rank_Skill,
        Rank_Couple,
        Rank_Consumption,
        Rank_Wedding,
    }
    
    /// <summary>
    /// Fields that a rank does not send keep their defaults; for example, reward stays -1 for a row
    /// missing from the rewards block.
    /// </summary>
    public class RankInformation
    {
        public string nickname = string.Empty;
        public ushort level = 0;
        public int experience = 0;
        public int skills = 0;
        public int goldFlowers = 0;
        public int silverFlowers = 0;
        public int reward = -1;
        public string couplename = string.Empty;
        public ushort wCouplelev = 0;
        public int nConsume = 0;

        public byte byVIP = 0;
        public byte byCoupleVIP = 0;
        public byte byVIPNew = 0;
        public byte byCoupleVIPNew = 0;

        public int blessing = 0;
        public string weddingTime = string.Empty;

        public string nickname_color
        {
            // Both _color properties return the plain name unchanged.
            get
            {
                return this.nickname;
            }
        }

        public string couplename_color
        {
            get
            {
                return this.couplename;
            }
        }

        public string strVIP
        {
            // For example, byVIP 3 gives "vip3", and the New variants give "vipnew3".
            get
            {
                return "vip" + byVIP.ToString();
            }
        }
        public string strVIPNew
        {
            get
            {
                return "vipnew" + byVIPNew.ToString();
            }
        }
        public string strCoupleVIP
        {
            get
            {
                return "vip" + byCoupleVIP.ToString();
            }
        }
        public string strCoupleVIPNew
        {
            get
            {
                return "vipnew" + byCoupleVIPNew.ToString();
            }
        }

        public float experienceProgress
        {
            // Passes level and experience to ExpMangager; for song star rows, level holds the
            // skill value.
            get 
            {
                return Singleton<ExpMangager>.instance.GetExpProgress(this.level,this.experience);
            }
        }

        //经验条的百分比字符
        public string Per
        {
            get
            {
                // Progress times 100, truncated toward zero, so 0.456 gives "45%".
                return ((int)(Singleton<ExpMangager>.instance.GetExpProgress(this.level, this.experience) * 100)).ToString() + "%";
            }
        }

        /// <summary>
        /// 0 means the place is not worked out yet. Once set, it is cached and does not follow
        /// later changes to the list.
        /// </summary>
        private int _place = 0;

        public int place
        {
            get
            {
                if (_place == 0)
                {
                    // The place is the nickname's position in a fresh copy of the keys, plus one,
                    // so the third key gives 3. A name that is not found gives -1 + 1 = 0, so it
                    // is looked up again on the next read.
                    _place = Singleton<RankManager>.instance.nicknames.IndexOf(this.nickname) + 1;
                }
                return _place;
            }
        }

        public bool firstThree
        {
            get
            {
                // A place of 0 also counts here, since 0 <= 3.
                return place <= 3;
            }
        }
        public bool notFirstThree
        {
            get
            {
                return place > 3;
            }
        }

        public string firstThreeName
        {
            get
            {
                // Places 1 to 3 give icon names; any other place, including 0, gives empty text.
                switch (this.place)
                {
                    case 1:
                        return "G_icon_no1";
                    case 2:
                        return "G_icon_no2";
                    case 3:
                        return "G_icon_no3";
                    default:
                        return string.Empty;
                }
            }
        }
    }
    /// <summary>
    /// Keyed by nickname, so a later row with the same name replaces the earlier one.
    /// </summary>
    Dictionary <string, RankInformation> _rankInformations = new Dictionary<string, RankInformation>();

    public RankInformation this[string nickname]
    {
        get
        {
            // Returns null for an unknown name instead of throwing.
            return _rankInformations.ContainsKey(nickname) ? _rankInformations[nickname] : null;
        }
    }

    public List<string> nicknames
    {
        get
        {
            // Builds a new list on every read, so each uncached place read copies all the keys.
            return new List<string>(_rankInformations.Keys);
        }
    }
    public List<string> username
    {
        get
        {
            // A one-element list holding only the player's nickname.
            return new List<string>() { DataShortcut.GetMyDatail().M_NickName };
        }
    }

    public string myName
    {
        get
        {
            return DataShortcut.GetMyDatail().M_NickName;
        }
    }

    public Kind kind;
    /// <summary>
    /// curPage and maxPage are overwritten by each ack header.
    /// </summary>
    public int curPage;
    public int maxPage;
    public int pagecount = 50;

    public int count
    {
        get
        {
            return _rankInformations.Count;
        }
    }

    public bool onTheList
    {
        get
        {
            // A null player nickname gives false. For couple and wedding lists, either the
            // player's name or the partner's name as a key counts. The couple and wedding acks
            // swap a row whose first name is the partner, so such rows are keyed by the row's
            // other name.
            if (this.kind == Kind.Rank_Couple || this.kind == Kind.Rank_Wedding)
            {
                if (DataShortcut.GetMyDatail().M_NickName == null)
                {
                    return false;
                }
                else
                {
                    return _rankInformations.ContainsKey(DataShortcut.GetMyDatail().M_NickName) || _rankInformations.ContainsKey(DataShortcut.GetMyDatail().coupleName);
                }
            }
            else
            {
                return DataShortcut.GetMyDatail().M_NickName == null? false : _rankInformations.ContainsKey(DataShortcut.GetMyDatail().M_NickName);
            }
        }
    }

    public bool absent
    {
        get
        {
            // Always the opposite of onTheList: a null nickname gives true, and the partner's name
            // counts only for couple and wedding lists.
            if (DataShortcut.GetMyDatail().M_NickName == null)
            {
                return true;
            }
            else
            {
                return !_rankInformations.ContainsKey(DataShortcut.GetMyDatail().M_NickName) && !((this.kind == Kind.Rank_Couple || this.kind == Kind.Rank_Wedding) && _rankInformations.ContainsKey(DataShortcut.GetMyDatail().coupleName));
            }
        }
    }

    /// <summary>
    /// Each request sends major 2000 with a fixed sub number and the page index, which defaults to
    /// 0.
    /// </summary>
    public void OnRKCoupleValueReq(int index = 0)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 10, index);
    }

    public void OnRKConsumptionReq(int index = 0)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 12, index);
    }

    public void OnRKLVRankReq(int index = 0)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 0, index);
    }

    public void OnRKFlowerCharmReq(int index = 0)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 4, index);
    }

    public void OnRKSongStarReq(int index = 0)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 6, index);
    }

    /// <summary>
    /// Sends the same major, sub number and index as RankMessage.RKMerryBlessReq.
    /// </summary>
    public void OnRankWeddingReq(int index = 0)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 28, index);
    }

    public void OnRKGetPrizeReq()
    {
    }

    public void OnRKLVRankACK(Message message)
    {
        message.Clear();
        
        string nickname = string.Empty;
        RankInformation rankInformation;
        int count = 0;
        // The level ack starts with an extra nickname string, which is read and discarded before
        // the page header.
        message.Pop(ref nickname).Pop(ref this.curPage).Pop(ref this.maxPage).Pop(ref count);
        // Page 0 starts a new list; other pages are merged into the existing entries.
        if (this.curPage == 0)
        {
            _rankInformations.Clear();
        }
        for (int i = 0; i != count; ++i)
        {
            rankInformation = new RankInformation();
            // Row order: nickname, VIP, new VIP, level, experience.
            message.Pop(ref rankInformation.nickname).Pop(ref rankInformation.byVIP).Pop(ref rankInformation.byVIPNew).Pop(ref rankInformation.level).Pop(ref rankInformation.experience);
            _rankInformations[rankInformation.nickname] = rankInformation;
        }
        // Must come after the rows, because it looks rows up by name.
        ReadRewards(message);
        kind = Kind.Rank_Level;
    }

    public void OnRKFlowerCharmAck(Message message)
    {
        message.Clear();
        byte silver = 0;
        int count = 0;
        RankInformation rankInformation;
        message.Pop(ref this.curPage).Pop(ref this.maxPage).Pop(ref count);
        if (this.curPage == 0)
        {
            _rankInformations.Clear();
        }
        for (int i = 0; i != count; ++i)
        {
            rankInformation = new RankInformation();
            message.Pop(ref rankInformation.nickname).Pop(ref rankInformation.byVIP).Pop(ref rankInformation.byVIPNew).Pop(ref rankInformation.level).Pop(ref silver).Pop(ref rankInformation.goldFlowers);
            rankInformation.silverFlowers = (int)silver;
            // The byte read into silver is kept as silverFlowers. When it equals M_MaxCharmLv,
            // goldFlowers is replaced by GetCharm(silver - 1), so a max of 10 and silver 10 use
            // GetCharm(9).
            if (silver == Singleton<CharmTableData>.instance.M_MaxCharmLv)
            {
                rankInformation.goldFlowers = Singleton<CharmTableData>.instance.GetCharm((byte)(silver - 1));
            }
            _rankInformations[rankInformation.nickname] = rankInformation;
        }
        ReadRewards(message);
        kind = Kind.Rank_Charm;
    }

    public void MSG_RK_COUPLE_VALUE_ACK(Message message)
    {
        message.Clear();
        int count = 0;
        RankInformation rankInformation;
        string co_tmp;
        message.Pop(ref curPage).Pop(ref maxPage).Pop(ref count);
        if (curPage == 0)
        {
            _rankInformations.Clear();
        }
        for (int i = 0; i != count; ++i)
        {
            rankInformation = new RankInformation();
            message.Pop(ref rankInformation.nickname).Pop(ref rankInformation.byVIP).Pop(ref rankInformation.byVIPNew).Pop(ref rankInformation.couplename).Pop(ref rankInformation.byCoupleVIP).Pop(ref rankInformation.byCoupleVIPNew).Pop(ref rankInformation.level);
            // If the row lists the player's partner first, the names and both VIP pairs are
            // swapped. Each VIP value stays with its name, and the row is keyed by the other name.
            if (rankInformation.nickname == DataShortcut.GetMyDatail().coupleName)
            {
                co_tmp = rankInformation.couplename;
                rankInformation.couplename = rankInformation.nickname;
                rankInformation.nickname = co_tmp;
                byte vip_tmp = rankInformation.byCoupleVIP;
                rankInformation.byCoupleVIP = rankInformation.byVIP;
                rankInformation.byVIP = vip_tmp;
                vip_tmp = rankInformation.byCoupleVIPNew;
                rankInformation.byCoupleVIPNew = rankInformation.byVIPNew;
                rankInformation.byVIPNew = vip_tmp;
            }
            _rankInformations[rankInformation.nickname] = rankInformation;
        }
        // Unlike the level, charm and song star acks, this ack reads no rewards block.
        kind = Kind.Rank_Couple;
    }

    public void MSG_RK_CONSUME_VALUE_ACK(Message message)
    {
        message.Clear();
        int count = 0;
        RankInformation rankInformation;
        message.Pop(ref this.curPage).Pop(ref this.maxPage).Pop(ref count);
        if (this.curPage == 0)
        {
            _rankInformations.Clear();
        }
        for (int i = 0; i != count; ++i)
        {
            rankInformation = new RankInformation();
            // Row order: nickname, VIP, new VIP, level, consumption; no rewards block follows.
            message.Pop(ref rankInformation.nickname).Pop(ref rankInformation.byVIP).Pop(ref rankInformation.byVIPNew).Pop(ref rankInformation.level).Pop(ref rankInformation.nConsume);
            _rankInformations[rankInformation.nickname] = rankInformation;
        }
        kind = Kind.Rank_Consumption;
    }

    public void OnRKSongStarAck(Message message)
    {
        message.Clear();
        byte silver = 0;
        int count = 0;
        RankInformation rankInformation;
        message.Pop(ref this.curPage).Pop(ref this.maxPage).Pop(ref count);
        if (this.curPage == 0)
        {
            _rankInformations.Clear();
        }
        for (int i = 0; i != count; ++i)
        {
            rankInformation = new RankInformation();
            // The byte popped into silver is discarded for this rank.
            message.Pop(ref rankInformation.nickname).Pop(ref rankInformation.byVIP).Pop(ref rankInformation.byVIPNew).Pop(ref silver).Pop(ref rankInformation.skills);
            // The skill value also goes into level, so experienceProgress and Per use it. The
            // unchecked cast keeps the low 16 bits, so 70000 becomes 4464.
            rankInformation.level = (ushort)rankInformation.skills;
            _rankInformations[rankInformation.nickname] = rankInformation;
        }
        ReadRewards(message);
        kind = Kind.Rank_Skill;
    }
    public void OnRankWeddingAck(Message message)
    {
        message.Clear();
        int count = 0;
        RankInformation rankInformation;
        string tmpStr;
        message.Pop(ref this.curPage).Pop(ref this.maxPage).Pop(ref count);
     
                if (this.curPage == 0)
                {
                    _rankInformations.Clear();
                }
        for (int i = 0; i < count; i++)
        {
            rankInformation = new RankInformation();
            // Wedding rows carry only names, blessing and time, so the VIP fields and reward keep
            // their defaults. Only the names are swapped below.
            message.Pop(ref rankInformation.nickname).Pop(ref rankInformation.couplename).Pop(ref rankInformation.blessing).Pop(ref rankInformation.weddingTime);
            if (rankInformation.nickname == DataShortcut.GetMyDatail().coupleName)
            {
                tmpStr = rankInformation.couplename;
                rankInformation.couplename = rankInformation.nickname;
                rankInformation.nickname = tmpStr;
            }

            _rankInformations[rankInformation.nickname] = rankInformation;
        }
        kind = Kind.Rank_Wedding;
    }

    public void ReadRewards(Message message)
    {
        byte count = 0;
        string strname = string.Empty;
        RankInformation rankInformation;
        // The block is a byte count, then a nickname and an int reward for each entry.
        message.Pop(ref count);
        for (byte i = 0; i != count; ++i)
        {
            message.Pop(ref strname);
            // Indexes the dictionary directly, so a name that is not in the list throws
            // KeyNotFoundException. The reward is popped straight into the stored row.
            rankInformation = _rankInformations[strname];
            message.Pop(ref rankInformation.reward);
        }
    }

    public void Clear()
    {
        // Empties the list; kind, curPage and maxPage keep their values.
        _rankInformations.Clear();
    }
}
