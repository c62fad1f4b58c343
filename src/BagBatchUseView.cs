/*
 * Lets the player pick how many of one item to use at once. Awake parents the popup under the
 * object tagged "Prompt", wires the buttons and raises BAGBATCHUSE_VIEW_OPEN carrying this view,
 * so a listener can fill in the name, icon, count and limit through the public methods. The chosen
 * count lives only as text in m_NumInput. Each step clamps it to 1..m_MaxCount and announces it
 * with BAGBATCHUSE_CURCOUNT_CHANGE. Confirm announces the final count and then
 * BAGBATCHUSE_USE_CLICK, and both confirm and cancel destroy the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagBatchUseView : BaseView
{
    [SerializeField]
    ResourceLoad m_AvatarResource;

    [SerializeField]
    private UIEventListener m_BtnOK;

    [SerializeField]
    private UIEventListener m_BtnCancle;

    [SerializeField]
    private UIEventListener m_BtnClose;

    [SerializeField]
    private UIEventListener m_BtnMax;

    [SerializeField]
    private UIEventListener m_BtnAdd;

    [SerializeField]
    private UIEventListener m_BtnSubtract;

    [SerializeField]
    private UIInput m_NumInput;

    [SerializeField]
    private UILabel m_NameLabel;

    /// <summary>
    /// Upper bound for AddCount and the value the Max button jumps to; set only by InitMaxCount.
    /// For example, with 5 here and "5" in the input, AddCount computes 6 and clamps it back to 5.
    /// </summary>
    private int m_MaxCount = 0;
    #region Unity回调
    void Awake()
    {
        // Zeroed local position and unit scale place the popup at the origin of the "Prompt" root,
        // at that root's scale.
        GameObject nGoRoot = GameObject.FindWithTag("Prompt");
        TransCache.parent = nGoRoot.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;

        // Registered under "Notice"; OnDestroy removes the same transform.
        PopupMask.instance.Add(this.TransCache, "Notice");

        m_BtnOK.onClick += OnBtnConfirmClick;
        m_BtnCancle.onClick += OnBtnCancleClick;
        m_BtnClose.onClick += OnBtnCancleClick;
        m_BtnMax.onClick += OnBtnMaxClick;
        // Add and subtract use press events rather than clicks, so holding the button can repeat
        // the step until release.
        m_BtnAdd.onPress += OnBtnAddPress;
        m_BtnSubtract.onPress += OnBtnSubtractPress;
        // Passing this lets listeners call the public Refresh and InitMaxCount methods on the new
        // popup.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
          GameEvent.BAGBATCHUSE_VIEW_OPEN,
          this
          );
    }

    void OnDestroy()
    {
        m_BtnOK.onClick -= OnBtnConfirmClick;
        m_BtnCancle.onClick -= OnBtnCancleClick;
        m_BtnMax.onClick -= OnBtnMaxClick;
        m_BtnAdd.onPress -= OnBtnAddPress;
        m_BtnSubtract.onPress -= OnBtnSubtractPress;

        PopupMask.instance.Remove(this.TransCache);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
          GameEvent.BAGBATCHUSE_VIEW_CLOSE
          );
    }
    #endregion

    #region 私有操作方法
    void OnBtnConfirmClick(GameObject obj)
    {
        // An empty or non-numeric input falls back to the lower bound of 1.
        int curCount;
        if (!int.TryParse(m_NumInput.text, out curCount))
            curCount = 1;

        // The count goes out before USE_CLICK, so listeners already hold the final number when the
        // use action is triggered.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.BAGBATCHUSE_CURCOUNT_CHANGE,
            curCount
            );

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.BAGBATCHUSE_USE_CLICK
            );

        // Destroying comes last, after both events have been raised.
        InactiveGameObject();
    }

    void OnBtnCancleClick(GameObject obj)
    {
        InactiveGameObject();
    }

    void InactiveGameObject()
    {
        // DestroyImmediate runs OnDestroy at once, so handlers are detached and
        // BAGBATCHUSE_VIEW_CLOSE fires before the click handler returns.
        DestroyImmediate(this.gameObject);
    }

    void OnBtnMaxClick(GameObject obj)
    {
        SetCurCountToMax();
    }

    void OnBtnAddPress(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            AddCount();

            // One step happens immediately on press. After 0.8 s the step repeats every 0.15 s
            // until release calls CancelInvoke. The method is found by its name string, so
            // renaming AddCount requires changing these strings too.
            InvokeRepeating("AddCount", 0.8f, 0.15f);
        }
        else
        {
            CancelInvoke("AddCount");
        }
    }

    void OnBtnSubtractPress(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            SubstractCount();

            InvokeRepeating("SubstractCount", 0.8f, 0.15f);
        }
        else
        {
            CancelInvoke("SubstractCount");
        }
    }

    void OnBtnAddClick(GameObject obj)
    {
        AddCount();
    }

    void OnBtnSubtractClick(GameObject obj)
    {
        SubstractCount();
    }
    #endregion

    #region 公共操作方法
    public void RefreshItemNameLabel(string value)
    {
        m_NameLabel.text = value;
    }

    /// <summary>
    /// Writes the text only and raises no CURCOUNT_CHANGE, unlike UseCountChange.
    /// </summary>
    public void RefreshCountWidget(int count)
    {
        m_NumInput.text = count.ToString();
    }

    public void RefreshItemIcon(int itemcode)
    {
        m_AvatarResource.resourceName = itemcode.ToString();
    }

    /// <summary>
    /// Also passes the limit to the input widget through nCountLimit.
    /// </summary>
    public void InitMaxCount(int value)
    {
        m_MaxCount = value;
        m_NumInput.nCountLimit = value;
    }
    #endregion

    void UseCountChange(int value)
    {
        // Every button-driven change goes through here, so the input text and the announced count
        // stay equal.
        m_NumInput.text = value.ToString();
        
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.BAGBATCHUSE_CURCOUNT_CHANGE,
            value
            );
    }

    void AddCount()
    {
        // The current count is read back from the input text each time. For example, "3" with max
        // 3 becomes 4 and is clamped to 3.
        int curValue = int.Parse(m_NumInput.text);
        curValue++;

        if (curValue > m_MaxCount)
            curValue = m_MaxCount;

        UseCountChange(curValue);
    }

    void SubstractCount()
    {
        int curValue = int.Parse(m_NumInput.text);

        curValue--;

        // Lower bound 1: "1" becomes 0 and is raised back to 1.
        if (curValue < 1)
        {
            curValue = 1;
        }

        UseCountChange(curValue);
    }

    /// <summary>
    /// Sets the count to m_MaxCount whatever the current text holds.
    /// </summary>
    void SetCurCountToMax()
    {
        int curValue = int.Parse(m_NumInput.text);
        curValue = m_MaxCount;

        UseCountChange(curValue);
    }
}
