/*
 * Fills one item slot on the star compose screen. The item code, converted to a string, becomes
 * the avatar resource name, and the name, count and quality strings go to the labels and sprites.
 * The name, count and quality-text widgets may be left unassigned. The avatar and the quality
 * sprite have no null check, so both must be assigned.
 */
using UnityEngine;

public class StarComposeItem : MonoBehaviour
{
    [SerializeField]
    private ResourceLoad m_Avatar2D;

    [SerializeField]
    private UILabel m_ItemName;

    [SerializeField]
    private UILabel m_ItemCount;

    [SerializeField]
    private UISprite m_Quality;

    [SerializeField]
    private UISprite m_QualityTxt;

    /// <summary>
    /// 设置道具信息
    /// </summary>
    /// <param name="itemCode">道具id</param>
    /// <param name="itemName">道具名称</param>
    /// <param name="count">道具数量</param>
    /// <param name="quality">品阶图片</param>
    public void SetItemInfo(int itemCode, string itemName, string count, string quality)
    {
        m_Avatar2D.resourceName = itemCode.ToString();

        if (m_ItemName != null)
        {
            m_ItemName.text = itemName;
        }

        if(m_QualityTxt != null)
        {
            m_QualityTxt.spriteName = quality; 
        }

        if (m_ItemCount != null)
        {
            // The count label shows the localized LANGUUAGE_KEY_X text followed directly by count,
            // with nothing in between.
            m_ItemCount.text = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_X] + count;
        }
        // The same quality string drives both the frame sprite and the quality-text sprite.
        m_Quality.spriteName = quality;
    }
}
