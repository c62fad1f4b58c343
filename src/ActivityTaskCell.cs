/*
 * Fills one row of the activity task list. The grid hands the cell a task id, and the cell reads
 * that task from the shared activity data and sets its progress text and claim-button state. It
 * then wipes every reward slot and fills only the slots the task has. The slot arrays are indexed
 * together, so their lengths must match.
 */
using UnityEngine;

public class ActivityTaskCell : ResourceCell
{
    /// <summary>
    /// Prefix for the quality frame sprites; the quality byte is appended to it, so quality 3 gives
    /// "Quality3".
    /// </summary>
    const string m_CQUAILY = "Quality";
    [SerializeField]
    UILabel m_times;
    [SerializeField]
    GameObject m_Reward;
    [SerializeField]
    UISprite m_BtnSprite;
    [SerializeField]
    UIChangeButton m_RewardBtn;
    [SerializeField]
    ButtonEftRound m_RewardBtnEft;
    [SerializeField]
    UISprite m_DoneReward;
    [SerializeField]
    UISprite[] m_Quaily;
    [SerializeField]
    ResourceLoad[] m_ResLoad;
    [SerializeField]
    UILabel[] m_Count;
    [SerializeField]
    GameObject[] m_ObjStarFashion;
    [SerializeField]
    UILabel[] m_LabelStarFashion;
    [SerializeField]
    UILabel m_Sure;

    public override void RefreshValue()
    {
        // The grid content is the boxed task id, so the cast throws if the grid holds anything
        // else.
        int id = (int)_ResourceGridReadReceiver.content;
        ActivityData data = DataShortcut.M_ActivityData;
        ActivityTaskInformation taskInfo = data.GetActTaskData(id);

        m_times.text = taskInfo.M_FormatContent;

        bool isReceived = taskInfo.M_DoneReceive;
        m_Reward.SetActive(!taskInfo.M_DoneReceive);
        m_BtnSprite.alpha = !taskInfo.M_DoneReceive ? 1f : 0f;

        // Button state is only touched while the reward is unclaimed; once claimed, the button
        // sprite is transparent and the reward hidden.
        if (!taskInfo.M_DoneReceive)
        {
            m_RewardBtn.isEnabled = taskInfo.M_CanReceive;
            m_Sure.effectColor = taskInfo.M_CanReceive ? UIHelper.BUTTON_COLOR_PINK : UIHelper.BUTTON_COLOR_GREY;
            m_RewardBtnEft.enabled = taskInfo.M_CanReceive;
        }

        // Clears every slot first, so slots past this task's reward count don't keep icons from an
        // earlier refresh.
        ResetCell();

        m_DoneReward.alpha = taskInfo.M_DoneReceive ? 1f : 0f;

        // The reward count must not exceed the slot arrays' length, or the indexing throws. An
        // item id of 0 leaves the icon and count blank but still sets the frame.
        for (int i = 0; i < taskInfo.GetRewardCount(); ++i)
        {
            string displayStr = string.Empty;
            int rewardItemId = 0;
            byte rewardItemQuaily = 0;
            int itemStarfashion = 0;
            taskInfo.GetRewardInfo(i, out rewardItemId, out displayStr, out rewardItemQuaily, out itemStarfashion);
            m_ResLoad[i].resourceName = rewardItemId > 0 ? rewardItemId.ToString() : string.Empty;
            m_Quaily[i].spriteName = m_CQUAILY + rewardItemQuaily;
            m_Count[i].text = rewardItemId > 0 ? displayStr : string.Empty;

            if (itemStarfashion > 0)
            {
                m_ObjStarFashion[i].SetActive(true);
                m_LabelStarFashion[i].text = itemStarfashion.ToString();
            }
            else
            {
                m_ObjStarFashion[i].SetActive(false);
            }
        }
    }

    private void ResetCell()
    {
        for (int i = 0; i < m_ResLoad.Length; i++)
        {
            m_ResLoad[i].resourceName = string.Empty;
            m_Quaily[i].spriteName = m_CQUAILY + (int)QuailyEnum.Quality_Common;
            m_Count[i].text = string.Empty;
            m_LabelStarFashion[i].text = string.Empty;
            m_ObjStarFashion[i].SetActive(false);
        }
    }
}
