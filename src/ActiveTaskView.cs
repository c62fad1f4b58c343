/*
 * Shows the active-task panel and turns the user's clicks into game events. The panel holds a task
 * list, a progress slider, an active-value label and a row of daily reward cells. A controller
 * fills it through the methods in the "call from control" region. OnEnable and OnDisable announce
 * the panel opening and closing on the same event bus and attach or detach the click handlers.
 * Reward cells are cloned from a template the first time an index is used and reused after that.
 * The detail tip is dismissed through the shared popup mask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActiveTaskView : BaseView
{
    [SerializeField]
    UIEventListener m_ButtonLogo;

    [SerializeField]
    UIBaseDataView m_DataviewTaskList;
    [SerializeField]
    UISlider m_SliderActiveValue;
    [SerializeField]
    UIEventListener m_ButtonShowDetail;

    [SerializeField]
    DailyRewardCell m_CellTemplete;
    /// <summary>
    /// Cells cloned from the template, looked up by their M_Index. The list is never cleared, so
    /// each distinct index keeps one cell for the life of the view.
    /// </summary>
    List<DailyRewardCell> m_DailyRewardCells = new List<DailyRewardCell>();

    [SerializeField]
    GameObject m_ObjActiveTip;
    [SerializeField]
    UILabel m_LabelActivevalue;
    [SerializeField]
    private float m_PosLeft;
    [SerializeField]
    private float m_PosRight;

    [SerializeField]
    private UIPhoto m_ActiveTitle;

    [SerializeField]
    private PopupClose m_PopupClose;

    /// <summary>
    /// Fetched from this same GameObject the first time a target prefab is opened, then kept.
    /// </summary>
    private Popup m_Popup;

    void OnEnable()
    {
        m_ButtonShowDetail.onClick += OnButtonDetailClick;
        m_DataviewTaskList.ItemClicked += OnTaskListClick;
        m_ButtonLogo.onClick += OnButtonLogoClick;
        // If the tip is still showing when the panel is enabled again, the mask handler that
        // OnDisable removed is attached again. Removing it first keeps it from being attached
        // twice.
        if (m_ObjActiveTip.activeSelf)
        {
            PopupMask.MaskSelected -= MaskSelected;
            PopupMask.MaskSelected += MaskSelected;
        }

        // Passes this view as the event argument, so listeners receive the instance they should
        // drive.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVETASK_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVETASK_VIEW_CLOSE);

        m_ButtonShowDetail.onClick -= OnButtonDetailClick;
        m_DataviewTaskList.ItemClicked -= OnTaskListClick;
        m_ButtonLogo.onClick -= OnButtonLogoClick;
        PopupMask.MaskSelected -= MaskSelected;
    }

    public void ClosePanel()
    {
        m_PopupClose.Close();
    }

    #region call from control
    public void SetListDataCollection(IDataCollection dataCollection)
    {
        m_DataviewTaskList.DataCollection = dataCollection;
    }

    public void SetSliderValue(float sliderValue)
    {
        m_SliderActiveValue.sliderValue = sliderValue;
    }

    public void SetDailyReward(int index, int itemCode, int count, int activeValue, float pos, bool accepted = false)
    {
        DailyRewardCell cellModel = GetDailyRewardCellByID(index);
        // The cell counts as reachable when its threshold is no greater than the player's current
        // active value: threshold 60 with value 75 gives true. pos is also passed on as the cell's
        // color lerp factor.
        cellModel.Init(index, itemCode, count, activeValue, pos, activeValue <= DataShortcut.M_ActiveTaskData.M_ActiveValue,accepted);

        // Linear interpolation between the two edges. With m_PosLeft -300, m_PosRight 300 and pos
        // 0.25, posX = -300 + 600 * 0.25 = -150. Only x changes; y and z keep the cell's current
        // values.
        float posX = m_PosLeft + (m_PosRight - m_PosLeft) * pos;
        cellModel.gameObject.transform.localPosition = new Vector3(posX, cellModel.transform.localPosition.y, cellModel.transform.localPosition.z);
    }

    public void SetDailyRewardState(int index, bool accepted)
    {
        DailyRewardCell cellModel = GetDailyRewardCellByID(index);
        cellModel.SetRewardState(accepted);
    }

    public void OpenTaskTargetPrefab(string prefabName, string param = "")
    {
        if (m_Popup == null)
        {
            m_Popup = gameObject.GetComponent<Popup>();
        }

        // The resource path has to be set before Open so that the popup loads the requested
        // prefab.
        m_Popup.resource.resourcePath = prefabName;

        // An empty param means no argument, so Open is then called without one.
        if (param != string.Empty)
        {
            m_Popup.Open(param);
        }
        else
        {
            m_Popup.Open();
        }
    }

    public void SetActiveValue(int activeValue)
    {
        m_LabelActivevalue.text = activeValue.ToString();
    }
    #endregion

    #region call back
    void OnButtonDetailClick(GameObject obj)
    {
        // The mask handler is detached before being added on each detail click, and removed when
        // the mask closes a visible tip or the panel is disabled, so it does not pile up across clicks.
        SetGameObjectActive(m_ObjActiveTip, true, "Notice");
        PopupMask.MaskSelected -= MaskSelected;
        PopupMask.MaskSelected += MaskSelected;
    }

    void MaskSelected()
    {
        if (m_ObjActiveTip.activeSelf)
        {
            SetGameObjectActive(m_ObjActiveTip, false, string.Empty);
            PopupMask.MaskSelected -= MaskSelected;
        }
    }

    void OnTaskListClick(int cellIndex, int dataIndex, string buttonMessage)
    {
        // Only the "Go" and "Get" button messages raise events; any other message is ignored. The
        // data index, not the cell index, is sent with the event.
        if ("Go".Equals(buttonMessage))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVETASK_GO_CLICK, dataIndex);
        }
        else if ("Get".Equals(buttonMessage))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVETASK_GET_CLICK, dataIndex);
        }
    }

    void OnButtonLogoClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVETASK_LOGO_CLICK);
    }
    #endregion

    /// <summary>
    /// Linear search by index. On a miss it clones the template under the same parent, at the
    /// template's position and unit scale, activates the clone and registers it. The caller sets
    /// the final x afterwards.
    /// </summary>
    DailyRewardCell GetDailyRewardCellByID(int index)
    {
        for (int i = 0; i < m_DailyRewardCells.Count; ++i)
        {
            if (m_DailyRewardCells[i].M_Index == index)
                return m_DailyRewardCells[i];
        }

        GameObject rewardCell = (GameObject)GameObject.Instantiate(m_CellTemplete.gameObject);
        rewardCell.transform.parent = m_CellTemplete.transform.parent;
        rewardCell.transform.localScale = Vector3.one;
        rewardCell.transform.localPosition = m_CellTemplete.transform.localPosition;
        rewardCell.SetActive(true);

        DailyRewardCell dailyRewardCell = rewardCell.GetComponent<DailyRewardCell>();
        m_DailyRewardCells.Add(dailyRewardCell);
        return dailyRewardCell;
    }

    public void RefreshTitle(string title)
    {
        m_ActiveTitle.textureName = title;
    }
}
