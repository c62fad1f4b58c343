/*
 * Fills one row of the member description list with localized text, looked up under a key built
 * from the selected member type and the row's one-based index padded to two digits.
 */
using UnityEngine;

public class MemberDesCell : ResourceCell
{
    [SerializeField]
    UILabel m_MemberDes;

    public override void RefreshValue()
    {
        string tem = _ResourceGridReadReceiver.indexFromOne < 10 ? "0" + _ResourceGridReadReceiver.indexFromOne : string.Empty + _ResourceGridReadReceiver.indexFromOne;
        m_MemberDes.text = UserMgr.getInstance.languageReader["VIP_DES_" + DataShortcut.M_RechargeData.m_MemberType + "_" + tem];
    }
}
