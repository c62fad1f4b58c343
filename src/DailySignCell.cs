/*
 * Fills one cell of the monthly sign-in grid from the reward row for its day, and sets the
 * can-sign, signed, VIP and diamond markers.
 */
using UnityEngine;

public class DailySignCell : ResourceCell {

    [SerializeField]
    ResourceLoad m_Avatar;

    [SerializeField]
    UILabel m_Cnt;

    [SerializeField]
    GameObject m_GOCanCheck;

    [SerializeField]
    GameObject m_Checked;

    [SerializeField]
    GameObject m_MbEffet;

    [SerializeField]
    GameObject m_Vip;

    public override void RefreshValue()
    {
        base.RefreshValue();

        // indexFromOne is one-based, matching GetDailyInfoByDay, which reads list entry day-1.
        int day = _ResourceGridReadReceiver.indexFromOne;
        DailySignInfo info = DataShortcut.M_DailySignData.GetDailyInfoByDay(day);

        m_Avatar.resourceName = info.M_itemCode.ToString();
        m_Cnt.text = info.M_RewardNum;

        m_GOCanCheck.SetActive(DataShortcut.M_DailySignData.CheckCanSignByDay(day));
        // Signed means an earlier day, or today once SignCnt is above zero. For example, with
        // CurDay 5 and SignCnt 0, days 1–4 are checked and day 5 is not.
        m_Checked.SetActive(day < DataShortcut.M_DailySignData.M_CurDay || (day == DataShortcut.M_DailySignData.M_CurDay && DataShortcut.M_DailySignData.M_SignCnt > 0));
        m_Vip.SetActive(info.M_IsVip);
        m_MbEffet.SetActive(info.M_IsDiamond);
    }
}
