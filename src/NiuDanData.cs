using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of the capsule lottery: which lottery is open (coin or diamond), the prices, the free-draw
/// timers and counts, the coupons held and the last draw's rewards, as NiuDanMessage fills them.
/// </summary>
public class NiuDanData : BaseData
{
    public enum NiuDanType : byte
    {
        Coin,
        Diamond,
    }

    /// <summary>
    /// A single draw or a ten draw; the value is what the draw request sends.
    /// </summary>
    public enum NiuDanKind : byte
    {
        One,
        Ten,
    }

    /// <summary>
    /// The steps of the reward animation, in the order NiuDanControl lists them.
    /// </summary>
    public enum DoAnim
    {
        BtnAnim,
        EggAnim,
        SpecialAnim,
        ShowSpecialOneAnim,
        ShowOneAnim,
        ShowTenAnim,
        ShowOneResolveAnim,
        ShowTenResolveAnim,
    }

    /// <summary>
    /// One reward of a draw. An item already owned for good is resolved into resolveItemcode
    /// (resolveTimes of it); resolveItemcode is 0 when it is kept.
    /// </summary>
    public class ItemInfo
    {
        public int itemcode;
        public int nDays;
        public int nTimes;
        public int resolveItemcode;
        public int resolveTimes;

        public int M_BigType
        {
            get { return Singleton<ItemInformationManager>.instance[itemcode].bigType; }
        }

        public int M_Quality
        {
            get { return Singleton<ItemInformationManager>.instance[itemcode].quality; }
        }

        /// <summary>
        /// The egg sprite by quality: blue up to quality 2, purple for 3, orange from 4.
        /// </summary>
        public string GetEggName()
        {
            int quality = M_Quality;
            if (quality >= 4)
            {
                return "niudan03";
            }
            return quality == 3 ? "niudan02" : "niudan01";
        }
    }

    public NiuDanType CurNiuDanType = NiuDanType.Coin;
    public NiuDanKind niuDanKind = NiuDanKind.One;

    /// <summary>
    /// Price of one coin draw and of one diamond draw.
    /// </summary>
    public int GCash;
    public int MCash;

    public int CoinQuanNum;
    public int DiamondQuanNum;

    /// <summary>
    /// When the next free draw comes, as a Time.time value; at or below 0 a free draw is ready.
    /// </summary>
    public float M_EndGTime;
    public float M_EndMTime;

    public int M_FreeGTimes;
    public int M_AllFreeGTimes;

    public List<ItemInfo> RewardItemInfoList = new List<ItemInfo>();

    /// <summary>
    /// The items the diamond lottery contains, in the lottery table's order.
    /// </summary>
    public List<int> M_ShowList
    {
        get
        {
            List<int> list = new List<int>();
            NiuDanContainsTable table = Singleton<NiuDanContainsTable>.instance;
            for (int i = 0; i < table.count; i++)
            {
                list.Add(table.GetDataValueAt(i).itemCode);
            }
            return list;
        }
    }

    /// <summary>
    /// Seconds left until a free draw, turned into the Time.time at which it comes; 0 when one is
    /// ready now.
    /// </summary>
    public void SetLeftTimes(int coinSeconds, int diamondSeconds)
    {
        M_EndGTime = coinSeconds > 0 ? Time.time + coinSeconds : 0f;
        M_EndMTime = diamondSeconds > 0 ? Time.time + diamondSeconds : 0f;
    }

    /// <summary>
    /// The discount of a ten diamond draw, in percent (GlobalManager's setting).
    /// </summary>
    private int TenDiscount
    {
        get { return int.Parse(Singleton<GlobalManager>.instance.M_NiuDanDiscount); }
    }

    /// <summary>
    /// What ten draws cost: nine coin draws, or ten diamond draws at the ten-draw discount
    /// (truncated, as NiuDanControl deducts it).
    /// </summary>
    public string GetTenPrice()
    {
        if (CurNiuDanType == NiuDanType.Coin)
        {
            return (GCash * 9).ToString();
        }
        return ((int)(MCash * 10 * (TenDiscount / 100f))).ToString();
    }

    /// <summary>
    /// The diamond ten-draw price before the discount; empty for coins or when there is no
    /// discount.
    /// </summary>
    public string GetTenBeforePrice()
    {
        if (CurNiuDanType == NiuDanType.Coin || TenDiscount >= 100)
        {
            return string.Empty;
        }
        return (MCash * 10).ToString();
    }

    /// <summary>
    /// Forgets the last draw; the lottery type stays as the opener set it.
    /// </summary>
    public void Reset()
    {
        RewardItemInfoList.Clear();
        niuDanKind = NiuDanKind.One;
    }
}
