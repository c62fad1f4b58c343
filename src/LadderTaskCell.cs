/*
 * Renders one entry of the ladder task grid. RefreshValue runs ShowTask, which clears the cell
 * with Reset and then reads the task at this cell's grid index from LadderTaskData. With no task,
 * only the empty placeholder is shown. Otherwise the name, score, progress bar, box sprites and
 * quality effect come from the task and its LadderTaskModel row. The task status then decides the
 * collect button's collider, which box is shown and whether refresh appears.
 */
using UnityEngine;

/// <summary>
/// 显示一条任务信息 
///     显示完成相关图标与描述信息 以及完成中相关图标与描述信息
/// </summary>
public class LadderTaskCell : ResourceCell
{
    #region 已完成图标
    [SerializeField]
    private UILabel m_ScoreLabel;
    [SerializeField]
    private UILabel m_TaskContentLabel;
    [SerializeField]
    private UISprite m_CloseBox;
    [SerializeField]
    private UISprite m_OpenBox;
    [SerializeField]
    private ParticleSystem[] m_GetParticle;
    [SerializeField]
    private ParticleSystem[] m_LoadGetParticle; 
    #endregion

    #region 进行中图标
    [SerializeField]
    private UIFilledSprite m_Process;
    [SerializeField]
    private UISlider m_slider;
    [SerializeField]
    private UILabel m_ProcesLabel;
    #endregion

    [SerializeField]
    private GameObject m_HaveTask;
    [SerializeField]
    private GameObject m_NoTask;
    [SerializeField]
    private GameObject m_RefreshBtn;
    [SerializeField]
    private UILabel m_TaskName;
    #region 奖励
    [SerializeField]
    private UISprite[] m_Di;
    #endregion

    [SerializeField]
    private GameObject m_GetScoreBtn;
    [SerializeField]
    private UISprite m_GetBtnSprite;
    [SerializeField]
    private UISprite m_TaskNameD;

    /// <summary>
    /// 组件重置
    /// </summary>
    private void Reset()
    {
        m_HaveTask.SetActive(false);
        m_NoTask.SetActive(false);
        // m_LoadGetParticle is indexed with the same i, so it needs at least as many entries as
        // m_GetParticle.
        for (int i = 0; i < m_GetParticle.Length; i++)
        {
            m_GetParticle[i].gameObject.SetActive(false);
            m_LoadGetParticle[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新Cell
    /// </summary>
    public override void RefreshValue()
    {
        base.RefreshValue();
        ShowTask();
    }

    /// <summary>
    /// 显示任务列表
    /// </summary>
    public void ShowTask()
    {
        // Reset runs first so that panels and effects from a previous call do not stay visible.
        Reset();
        LadderTaskInfo info = DataShortcut.M_LadderTaskData.GetTaskByIndex(_ResourceGridReadReceiver.gridIndex);

        if (info == null)
        {
            m_NoTask.SetActive(true);
            m_RefreshBtn.SetActive(false);
        }
        else
        {
            m_HaveTask.SetActive(true);
            m_TaskNameD.spriteName = info.M_TaskName_D;
            m_ScoreLabel.text = info.M_Score.ToString();

            m_Process.spriteName = info.M_Progress_Tex;
            // Progress is a fraction of the model's quantity: 3 done out of 5 required gives 0.6.
            // Both values are cast to float so the division is not integer division.
            m_slider.sliderValue = (float)info.M_CurNum / (float)Singleton<LadderTaskModel>.instance[info.M_TaskId].quantity;
            m_ProcesLabel.text = info.M_CurNum + "/" + Singleton<LadderTaskModel>.instance[info.M_TaskId].quantity;

            m_CloseBox.spriteName = info.M_QualityCloseBox;
            m_OpenBox.spriteName = info.M_QualityOpenBox;
            m_TaskName.text = info.M_TaskName;
            for (int i = 0; i < m_Di.Length; i++)
            {
                m_Di[i].spriteName = info.M_D_Icon;
            }
            m_OpenBox.gameObject.SetActive(false);
            m_CloseBox.gameObject.SetActive(true);
            // The effect slot is chosen by the raw quality field, not by GetQuality's value plus
            // one, so the array is indexed from zero.
            m_LoadGetParticle[Singleton<LadderTaskModel>.instance[info.M_TaskId].quality].gameObject.SetActive(true);

            BoxCollider coll = m_GetScoreBtn.GetComponent<BoxCollider>();
            // Over (progress reached) makes the collect button clickable and hides refresh.
            // GetScore shows the opened box with the button disabled. Doing keeps the button
            // disabled and shows refresh only while HaveRefreshCnt is true.
            if (info.M_TaskStatus == LadderTaskInfo.TaskStatus.Over)
            {
                coll.enabled = true;
                m_GetBtnSprite.spriteName = "lingqujiangli";
                m_RefreshBtn.SetActive(false);
            }
            else if (info.M_TaskStatus == LadderTaskInfo.TaskStatus.GetScore)
            {
                m_OpenBox.gameObject.SetActive(true);
                m_CloseBox.gameObject.SetActive(false);
                coll.enabled = false;
                m_GetBtnSprite.spriteName = "lingjian";
                m_RefreshBtn.SetActive(false);
            }
            else
            {
                coll.enabled = false;
                m_GetBtnSprite.spriteName = "lingjian";
                m_RefreshBtn.SetActive(DataShortcut.M_LadderTaskData.HaveRefreshCnt());
                m_slider.gameObject.SetActive(true);
            }
        }
    }
}
