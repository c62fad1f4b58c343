/*
 * Displays one item's icon, name, quality frame, star badge and, for some item types, a sign
 * sprite. SetItemInfo looks the item up by code in ItemInformationManager, stores the display
 * parameters and calls RefreshItemInfo, which also reruns on OnEnable, so data set while disabled
 * shows once the component is enabled. OnDisable calls ResetItemInfo, which hides the quality,
 * star and ribbon sprites and clears the icon resource. Nothing is drawn until an item has been
 * set.
 */
using UnityEngine;

public class ItemContrainStar : MonoBehaviour
{
    [SerializeField]
    private ResourceLoad m_ResLoad;
    private const string m_CStrQuality = "Quality";

    [SerializeField]
    private UISprite m_Qualuty;
    [SerializeField]
    private UILabel m_ItemName;
    [SerializeField]
    private UILabel m_StarLbl;
    [SerializeField]
    private UISprite m_StarBg;
    [SerializeField]
    private UISprite m_StarRibbbon;
    [SerializeField]
    private UILabel m_LblContent;

    //珠宝
    private const string m_CStrQualityZhuangShi = "ZhuangShi";

    //签到
    [SerializeField]
    private UISprite m_Sign;

    /// <summary>
    /// When a delegate is supplied, its return value replaces the item's own name, receiving the
    /// item code and the stored days and times.
    /// </summary>
    public delegate string FormatItemName(int itemCode, int days, int times);
    public FormatItemName m_FormatItemName;

    /// <summary>
    /// Days and times both equal to -1 is the only case in which the star count is shown.
    /// </summary>
    private int m_Days = 0;     //天数
    private int m_Times = 0;    //次数

    private string m_Content = string.Empty;

    private ItemInformationManager.ItemInformation m_ItemInfo { get; set; }

    void OnEnable()
    {
        RefreshItemInfo();
    }

    void OnDisable()
    {
        ResetItemInfo();
    }

    public void SetItemInfo(int itemCode, int days = 0, int times = 0, string content = "", FormatItemName formatItemName = null)
    {
        m_Days = days;
        m_Times = times;
        m_FormatItemName = formatItemName;
        // The lookup result is not null-checked here; a null entry makes RefreshItemInfo do
        // nothing.
        m_ItemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        m_Content = content;
        RefreshItemInfo();
    }

    public void ResetItemInfo()
    {
        m_StarLbl.text = string.Empty;
        m_StarBg.alpha = 0;
        m_Qualuty.alpha = 0;
        // Only the ribbon is optional here; the star label, star background, quality sprite and
        // resource loader must be assigned or this throws.
        if (m_StarRibbbon != null)
        {
            m_StarRibbbon.alpha = 0;
        }
        m_ResLoad.resourceName = string.Empty;
    }

    void RefreshItemInfo()
    {
        // The enabled check means a call on a disabled component only stores the data; OnEnable
        // applies it later.
        if (m_ItemInfo != null && this.enabled)
        {
            m_ResLoad.resourceName = m_ItemInfo.itemCode.ToString();

            if (m_ItemName != null)
            {
                m_ItemName.text = null == m_FormatItemName ? m_ItemInfo.itemName : m_FormatItemName(m_ItemInfo.itemCode, m_Days, m_Times);
            }

            if (m_LblContent != null)
            {
                m_LblContent.text = m_Content;
            }

            if (m_ItemInfo.quality == 0)
            {
                m_Qualuty.alpha = 0;
            }
            else
            {
                // The sprite name is the prefix plus the quality number, so quality 3 selects
                // "Quality3"; quality 0 hides the frame instead.
                m_Qualuty.spriteName = m_CStrQuality + m_ItemInfo.quality;
                m_Qualuty.alpha = 1;
            }

            // For example days = -1, times = -1 and star = 2 shows "2" on a visible background;
            // any other combination clears the label.
            if (m_Days == -1 && m_Times == -1 && m_ItemInfo.star > 0)
            {
                //珠宝
                m_StarLbl.text = m_ItemInfo.star.ToString();
                m_StarBg.alpha = 1;
            }
            else
            {
                m_StarLbl.text = string.Empty;
                m_StarBg.alpha = 0;
            }

            //签到坐骑图片的刷新
            if (m_Sign != null)
            {
                // Hidden first so the sprite only stays visible when one of the two type checks
                // below matches.
                m_Sign.alpha = 0;

                if (m_ItemInfo.bigType == 0)
                {
                    // The gender offset shifts the compared small-type codes by 100 for non-male
                    // characters, so the first check matches 6 or 106 and the second 20 or 120.
                    int mGender = DataShortcut.GetMyDatail().M_Gender == Gender.Male ? 0 : 100;

                    if (m_ItemInfo.smallType == 6 + mGender)
                    {
                        m_Sign.spriteName = SignType.CanUp.ToString().ToLower();
                        m_Sign.alpha = 1;
                    }

                    if (m_ItemInfo.smallType == 20 + mGender)
                    {
                        CharactorHostActionInfo charactorHostActionInfo = Singleton<CharactorHostActionModel>.instance[m_ItemInfo.itemCode];
                        // The Walk value of the action entry stored under this item code is cast
                        // to SignType, and its lowercase name is used as the sprite name.
                        m_Sign.spriteName = ((SignType)charactorHostActionInfo.Walk).ToString().ToLower();
                        m_Sign.alpha = 1;
                    }
                }
            }
        }
    }
}
