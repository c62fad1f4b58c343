/*
 * Shows the activity screen: a list of activities plus a panel that lays out the title, time, task
 * grid and description for the selected one. Clicks and task button presses are not handled here;
 * they are forwarded as game events. An outside controller drives the view through ShowTask,
 * RefreshTaskView, SetDataColletion and ShowRole. Handlers are bound in OnEnable and unbound in
 * OnDisable. The scroll panel's clip and position captured on enable are restored on each
 * ShowTask.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityView : BaseView
{
    [SerializeField]
    UIDataView m_ActivityInfoDataView;
    [SerializeField]
    UIDraggablePanel m_TaskDragPanel;
    [SerializeField]
    GameObject m_TaskTitle;
    [SerializeField]
    UISprite m_TaskTitleSprite;
    [SerializeField]
    GameObject m_ActivityTime;
    [SerializeField]
    UILabel m_ActivityTimeLabel;
    [SerializeField]
    GridIntContents m_TaskIntGontents;
    [SerializeField]
    GameObject m_ActivityDes;
    [SerializeField]
    UILabel m_ActivityDesLabel;
    [SerializeField]
    Popup m_PopupShowRole;
    [SerializeField]
    GameObject m_UrlSprite;

    string m_url = string.Empty;
    Vector3 m_TaskDragPos;
    Vector4 m_TaskDragClip;
    UIPanel m_TaskPanel;

    UIResourceGrid m_TaskResGrid = null;

    /// <summary>
    /// Data index of the last forwarded info click; -1 means none, so the first click after
    /// enabling is forwarded.
    /// </summary>
    int m_dataIndex = -1;

    void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_VIEW_OPEN, new object[] { this });
        m_TaskPanel = m_TaskDragPanel.GetComponent<UIPanel>();
        // Baseline clip range and position, which ShowTask restores so each activity starts from
        // the scroll state captured here.
        m_TaskDragClip = m_TaskPanel.clipRange;
        m_TaskDragPos = m_TaskDragPanel.transform.localPosition;

        m_TaskResGrid = m_TaskIntGontents.resourceGrid;

        m_ActivityInfoDataView.ItemClicked += OnInfoItemClick;
        m_TaskResGrid.ItemSelected += OnTaskItemSelect;

        m_dataIndex = -1;
    }

    void OnDisable()
    {
        m_ActivityInfoDataView.ItemClicked -= OnInfoItemClick;
        m_TaskResGrid.ItemSelected -= OnTaskItemSelect;
        m_dataIndex = -1;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_VIEW_CLOSE, new object[] { });
    }

    void OnInfoItemClick(int cellIndex, int dataIndex, string message)
    {
        // A repeated click on the already selected entry raises no event.
        if (m_dataIndex != dataIndex)
        {
            m_dataIndex = dataIndex;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_INFO_ITEM_CLICK, new object[] { dataIndex } );
        }
    }

    private void ResetPanel()
    {
        // Stops any running spring animation, so it cannot drag the panel away after ShowTask
        // resets its position.
        SpringPanel spring = m_TaskPanel.GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.enabled = false;
        }
    }

    public void ShowTask(string titleIcon, string actTime, List<int> taskList, string des, string url)
    {
        ResetPanel();

        // get current pos
        Vector3 titlePos = m_TaskTitle.transform.localPosition;
        Vector3 timesPos = m_ActivityTime.transform.localPosition;
        Vector3 tansPos = m_TaskIntGontents.transform.localPosition;
        Vector3 desPos = m_ActivityDes.transform.localPosition;

        // set active
        bool isTitleNull = (titleIcon == "0") || string.IsNullOrEmpty(titleIcon);
        m_TaskTitle.SetActive(!isTitleNull);
        m_TaskTitleSprite.spriteName = titleIcon;
        m_TaskTitleSprite.alpha = isTitleNull ? 0f : 1f;
	
        m_UrlSprite.SetActive(!isTitleNull && url != "0");
        m_url = url;

        m_ActivityTime.SetActive(true);
        m_ActivityTimeLabel.text = actTime;

        m_TaskIntGontents.resourceGrid.Reset();
        m_TaskIntGontents.resourceGrid.resourceCount = taskList.Count;
        m_TaskIntGontents.intContents = taskList;

        // True when there are tasks.
        bool hasTasks = taskList.Count > 0;
        m_ActivityDes.SetActive(true);
        m_ActivityDesLabel.text = des;

        m_TaskPanel.clipRange = m_TaskDragClip;
        m_TaskDragPanel.transform.localPosition = m_TaskDragPos;

        // set pos regular
        float nullTop = (!isTitleNull) ? 76f : 258;
        titlePos = new Vector3(titlePos.x, nullTop, titlePos.z);
        timesPos = new Vector3(timesPos.x, titlePos.y - 120f, timesPos.z);
        tansPos = new Vector3(tansPos.x, timesPos.y - 75f, tansPos.z);
        float desY = hasTasks ? tansPos.y - (taskList.Count * 120f) : timesPos.y - 90f;
        desPos = new Vector3(desPos.x, desY - 90f, desPos.z);

        m_TaskTitle.transform.localPosition = titlePos;
        m_ActivityTime.transform.localPosition = timesPos;
        m_TaskIntGontents.transform.localPosition = tansPos;
        m_ActivityDes.transform.localPosition = desPos;
    }

    public void RefreshTaskView()
    {
        m_TaskIntGontents.resourceGrid.RefreshCells();
    }

    void OnTaskItemSelect(object content, Transform trans)
    {
        // Content is the task id; the pressed child's name decides which event is raised, and
        // other children are ignored.
        int id = (int)content;
        switch (trans.name)
        {
            case "TaskBtn":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_TASK_ITEM_SELECT, new object[] { id });
                break;
            case "Avatar00":
            case "Avatar01":
            case "Avatar02":
            case "Avatar03":
                // Substring(7) keeps the final digit, so "Avatar02" yields position 2.
                int pos = int.Parse(trans.name.Substring(7));
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_SHOW_TIPS, new object[] { id, pos });
                break;
        }
    }

    public void SetDataColletion(ActivityInfoData actInfoData)
    {
        m_ActivityInfoDataView.DataCollection = actInfoData;
    }

    public void ShowRole()
    {
        m_PopupShowRole.Open();
    }

    void JumpToUrl()
    {
        // Sends the url saved by the last ShowTask.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_JUMP_URL, new object[] { m_url } );
    }
}
