using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 宝宝冒险界面: the stage grid, the money and shared-times labels, and the bottom bar with the
/// explore, speed-up and reward buttons and the running exploration's time. Clicks go to
/// BabyStageControl as events; the timer counts the exploring stages down once a second.
/// </summary>
public class BabyStageView : BaseView
{
    #region Unity Inspector
    [SerializeField]
    private GridIntContents m_IntContents;
    [SerializeField]
    private UILabel m_LabelGold;
    [SerializeField]
    private UILabel m_LabelDiamond;
    [SerializeField]
    private UILabel m_LabelLeftTimes;
    [SerializeField]
    private UILabel m_LabelRecoverTime;
    [SerializeField]
    private GameObject m_TimeBar;           //冒险时间条
    [SerializeField]
    private UILabel m_LabelLastTime;
    [SerializeField]
    private UISlider m_SliderLastTime;
    [SerializeField]
    private GameObject m_BtnExplore;
    [SerializeField]
    private GameObject m_BtnSpeed;
    [SerializeField]
    private GameObject m_BtnReward;
    #endregion

    private void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYSTAGE_VIEW_OPEN, this);
        m_IntContents.resourceGrid.ItemSelected += OnItemSelected;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYSTAGE_VIEW_CLOSE);
        m_IntContents.resourceGrid.ItemSelected -= OnItemSelected;
    }

    /// <summary>
    /// The grid content is the boxed stage code.
    /// </summary>
    private void OnItemSelected(object obj, Transform trans)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYSTAGE_ITEM_SELECTRD_CLICK, (int)obj, false);
    }

    /// <summary>
    /// The add-energy button on a stage cell.
    /// </summary>
    private void OnClickAddTimes()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYSTAGE_ITEM_SELECTRD_CLICK, DataShortcut.M_BabyStageData.M_SelectedCode, true);
    }

    private void OnClickDownButton()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYSTAGE_BUTTON_CLICK);
    }

    private void OnClickBack()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_SCENE);
    }

    public void RefreshStageMoney(userProperty property, int value)
    {
        if (property == userProperty.GCash)
        {
            m_LabelGold.text = value.ToString();
        }
        else if (property == userProperty.MCash)
        {
            m_LabelDiamond.text = value.ToString();
        }
    }

    public void OnRefreshItems(List<int> stageCodes)
    {
        m_IntContents.resourceGrid.Reset();
        m_IntContents.resourceGrid.refreshCount = stageCodes.Count;
        m_IntContents.intContents = stageCodes;
    }

    public void OnRefreshCells()
    {
        m_IntContents.resourceGrid.RefreshCells();
    }

    public void RefreshStageLeftTimes(string leftTimes)
    {
        m_LabelLeftTimes.text = leftTimes;
    }

    /// <summary>
    /// The shared-times reply: shows the time to the next recovery, or nothing without one.
    /// </summary>
    public void LeftTimeAck()
    {
        int recoverTime = DataShortcut.M_BabyStageData.M_RecoverTime;
        m_LabelRecoverTime.text = recoverTime < 0 ? string.Empty : FormatTime(recoverTime);
    }

    /// <summary>
    /// showTime shows the selected stage's time bar; the one button for btnStage shows.
    /// </summary>
    public void ShowDownUI(bool showTime, StageBtnStage btnStage)
    {
        m_TimeBar.SetActive(showTime);
        if (showTime)
        {
            RefreshLastTime();
        }
        ShowBtnStage(btnStage);
    }

    public void ShowBtnStage(StageBtnStage btnStage)
    {
        m_BtnExplore.SetActive(btnStage == StageBtnStage.Explore);
        m_BtnSpeed.SetActive(btnStage == StageBtnStage.Speed);
        m_BtnReward.SetActive(btnStage == StageBtnStage.Reward);
    }

    public void OnRefreshStageLastTimeProgress(float progress)
    {
        m_SliderLastTime.sliderValue = progress;
    }

    /// <summary>
    /// Starts the one-second countdown of every exploring stage.
    /// </summary>
    public void StartCorout()
    {
        StopAllCoroutines();
        StartCoroutine(CountDown());
    }

    private IEnumerator CountDown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            BabyStageData stageData = DataShortcut.M_BabyStageData;
            bool finished = false;
            for (int code = 1; code <= stageData.M_StageCount; code++)
            {
                BabyStageInfo stageInfo = stageData.GetStageInfo(code);
                if (stageInfo != null && stageInfo.M_LeftTime > 0)
                {
                    stageInfo.SetLeftTime(stageInfo.M_LeftTime - 1);
                    if (stageInfo.M_LeftTime == 0)
                    {
                        // A finished exploration waits for its reward.
                        stageInfo.SetBtnStage(StageBtnStage.Reward);
                        finished = true;
                    }
                }
            }
            RefreshLastTime();
            if (finished)
            {
                OnRefreshCells();
                BabyStageInfo selected = stageData.GetStageInfo();
                if (selected != null)
                {
                    ShowBtnStage(selected.M_BtnStage);
                }
            }
        }
    }

    private void RefreshLastTime()
    {
        BabyStageInfo stageInfo = DataShortcut.M_BabyStageData.GetStageInfo();
        int leftTime = stageInfo == null ? 0 : stageInfo.M_LeftTime;
        m_LabelLastTime.text = FormatTime(leftTime > 0 ? leftTime : 0);
    }

    /// <summary>
    /// Seconds as hh:mm:ss, e.g. 3725 gives 01:02:05.
    /// </summary>
    private static string FormatTime(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
