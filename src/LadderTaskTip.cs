/*
 * Shows one toast per task that is ready to collect, in list order. Start takes the indexes from
 * GetCanGetTaskIndexs. Each ShowTip coroutine fills the frame from the first index, removes it,
 * waits WAITTIME seconds, hides the frame and calls ShowTipInOrder again. ShowTipInOrder closes
 * the tip through PopupClose once the list is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LadderTaskTip : BaseView
{
    /// <summary>
    /// This is the number of seconds each tip stays visible.
    /// </summary>
    private const int WAITTIME = 3;
    [SerializeField]
    private GameObject m_TaskTipFrame;
    [SerializeField]
    private UISprite m_icon;
    [SerializeField]
    private UILabel m_taskName;
    [SerializeField]
    private UILabel m_taskNum;
    private TweenAlpha m_tween;

    private List<int> list;
    private PopupClose m_Close;

    void Start()
    {
        list = DataShortcut.M_LadderTaskData.GetCanGetTaskIndexs();
        m_Close = GetComponent<PopupClose>();
        m_tween = m_TaskTipFrame.GetComponent<TweenAlpha>();
        // With no collectable tasks, nothing is shown and Start does not close the tip.
        if (list.Count > 0)
        {
            ShowTipInOrder();
        }
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowTip()
    {
        m_TaskTipFrame.SetActive(true);
        m_tween.Play(true);
        LadderTaskInfo info = DataShortcut.M_LadderTaskData.GetTaskByIndex(list[0]);
        m_taskNum.text = info.M_CurNum + "/" + Singleton<LadderTaskModel>.instance[info.M_TaskId].quantity;
        m_taskName.text = info.M_TaskName;
        m_icon.spriteName = info.M_QualityCloseBox;
        list.RemoveAt(0);
        yield return new WaitForSeconds(WAITTIME);
        m_TaskTipFrame.SetActive(false);
        ShowTipInOrder();
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    private void ShowTipInOrder() 
    {
        if (list.Count > 0)
        {
            StartCoroutine(ShowTip());
        }
        else
        {
            m_Close.Close();
        }
    }

    /// <summary>
    /// 跳过当前提示 判断下一条是否要显示
    /// </summary>
    private void OnSkipNoticeClick()
    {
        // Stopping the running coroutine keeps its pending wait from calling ShowTipInOrder a
        // second time and skipping a tip. The current index was already removed, so the next one
        // shows.
        StopAllCoroutines();
        m_TaskTipFrame.SetActive(false);
        ShowTipInOrder();
    }
}
