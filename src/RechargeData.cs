/*
 * Shared membership data. It holds the selected member type, the tier names and the description
 * row counts, and Init rebuilds the arrays from the language table.
 */
using UnityEngine;

public class RechargeData : BaseData
{
    /// <summary>
    /// Written by MemberRechargeControl.MemberTypeSelect and read by MemberDesCell to build
    /// description keys.
    /// </summary>
    public int m_MemberType;
    public string[] m_VIPName = new string[5];
    public int[] m_MemberDesCount = new int[5] ;
    public void Reset()
    {
    }

    public void Init()
    {
        // Each entry must be integer text. int.Parse throws FormatException otherwise. The fifth
        // count belongs to the UC key.
        m_MemberDesCount = new int[]{
            int.Parse(UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_NUM_1]),
            int.Parse(UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_NUM_2]),
            int.Parse(UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_NUM_3]),
            int.Parse(UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_NUM_4]),
            int.Parse(UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_NUM_UC])
            };

        // Read as m_VIPName[VIPSelect], so tier 1 gets the PANEL_VIP_NAME2 text.
        m_VIPName = new string[]{
            UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NAME1],
            UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NAME2],
            UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NAME3],
            UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NAME4],
            UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NAME5]
            };
    }
}
