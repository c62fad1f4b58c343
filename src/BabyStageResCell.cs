/*
 * Draws one stage cell in the adventure grid from the cell's content, an int stage code, using
 * that stage's BabyStageInfo and its BabyCopyCsv row. A locked stage shows its name and lock
 * label. An unlocked stage shows its name plus rewards, picture, count label, add button,
 * selection mark and an exploring mask.
 */
using UnityEngine;

public class BabyStageResCell : ResourceCell
{
    [SerializeField]
    private GameObject m_Locked;//锁住状态
    [SerializeField]
    private GameObject m_UnLocked;//解锁状态

    [SerializeField]
    private UILabel m_GKName;
    [SerializeField]
    private UILabel m_LockedName;//宝宝等级x级开启 
    [SerializeField]
    private GameObject m_UnLockedExploring;//冒险中
    [SerializeField]
    private ResourceLoad m_UnLockedReward1;
    [SerializeField]
    private ResourceLoad m_UnLockedReward2;
    [SerializeField]
    private UISprite m_UnLockedPic;
    [SerializeField]
    private UILabel m_ExpTimes;
    [SerializeField]
    private GameObject m_IsAddBtn;
    [SerializeField]
    private UISprite m_Selected;
    [SerializeField]
    private ResourceGridSelect m_ResGridSelect;
    [SerializeField]
    private GameObject m_Mask;
    public override void RefreshValue()
    {
        // content must be a boxed int stage code present in M_BabyStageData, since GetStageInfo
        // returns null otherwise.
        int itemId = (int)_ResourceGridReadReceiver.content;
        RefreshWidgetsByItemID(itemId);
    }
    private void RefreshWidgetsByItemID(int itemId)
    {
        BabyStageInfo stageInfo = DataShortcut.M_BabyStageData.GetStageInfo(itemId);
        BabyCopyCsvManager.BabyCopyCsv copyCsv = Singleton<BabyCopyCsvManager>.instance[itemId];
        m_Locked.SetActive(stageInfo.IsLocked);
        m_UnLocked.SetActive(!stageInfo.IsLocked);
        m_GKName.text = copyCsv.gkname;
        // activeSelf reflects the SetActive calls just above, so the branches follow IsLocked.
        if (m_Locked.activeSelf)
        {
            m_LockedName.text = copyCsv.LockNameLabel;
        }
        else if (m_UnLocked.activeSelf)
        {
            m_UnLockedExploring.SetActive(stageInfo.IsExploring);
            m_UnLockedReward1.resourceName = copyCsv.reward1.ToString();
            m_UnLockedReward2.resourceName = copyCsv.reward2.ToString();
            m_UnLockedPic.spriteName = copyCsv.pic;
            m_ExpTimes.text = stageInfo.exptimeLabel;
            m_IsAddBtn.SetActive(stageInfo.IsAddBtn);
            m_Selected.alpha = m_ResGridSelect.selected ? 1 : 0;
            m_Mask.SetActive(stageInfo.IsExploring);
        }
    }
}
