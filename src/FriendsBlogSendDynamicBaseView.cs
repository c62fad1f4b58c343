/*
 * Serves as the base view for composing a dynamic: it owns the text input, the send and
 * disabled-send buttons, a visibility popup grid, the emoji popup, the GPS label and the close
 * popup. Input edits are cleaned and raised as FRIENDSBLOGSENDDYNAMIC_INPUT_CHANGED for the
 * controller, which answers through RefreshSendBtnState, RefrshPopupGridSelection,
 * RefresEmojiContent and RefreshGPSCity. Awake and OnDestroy are virtual and pair their
 * subscriptions, so overrides must call the base versions to keep the input wired.
 */
using System;
using UnityEngine;

/// <summary>
/// 功能描述: FriendsBlogSendDynamicBase视图类
/// </summary>
public class FriendsBlogSendDynamicBaseView : BaseView
{
    [SerializeField]
    protected UIInput m_Input = null;

    [SerializeField]
    protected GameObject m_SendBtn = null;
    [SerializeField]
    protected GameObject m_NoSendBtn = null;

    [SerializeField]
    protected UIPopupGrid m_PopupGridAuth = null;
    [SerializeField]
    protected UILabel[] m_PopupGridContents = null;
    [SerializeField]
    protected UIButtonTween m_PopupGridTween = null;
    [SerializeField]
    protected UILabel m_PopupGridSelection = null;
    [SerializeField]
    protected Popup m_PopupExpression = null;

    [SerializeField]
    protected UILabel m_LblGPSCity = null;

    [SerializeField]
    protected UICheckbox m_Check = null;

    [SerializeField]
    protected PopupClose m_PopupClose = null;

    /// <summary>
    /// Tracks whether the visibility grid is open, for toggling.
    /// </summary>
    private bool m_PopupGridTypeOpen = false;

    public FriendsBlogSendDynamicBaseView()
    {
    }

    protected virtual void Awake()
    {
        // The visibility grid is optional; without it, no visibility selection events are raised
        // from this view.
        if (m_PopupGridAuth != null)
        {
            m_PopupGridAuth.ItemSelected += AuthItemSelected;
            m_PopupGridAuth.enabled = false;
        }
        m_Input.onInputChanged += InputChanged;
    }

    protected virtual void OnDestroy()
    {
        if (m_PopupGridAuth != null)
        {
            m_PopupGridAuth.ItemSelected -= AuthItemSelected;
        }
        m_Input.onInputChanged -= InputChanged;
    }

    public virtual void ClearView()
    {
        m_Input.text = string.Empty;
        // Also forces the disabled send button, since the text is now empty.
        RefreshSendBtnState(false);
    }

    protected void AuthItemSelected(GameObject selection)
    {
        if (selection != null)
        {
            // Grid item names must be their numeric index, and that index becomes the
            // SendDynamicAuth value in the controller.
            int selectIndex = int.Parse(selection.transform.name);
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_SHOW_TYPE_SELECT, selectIndex);
        }

        RefreshPopupGrid(false);
    }

    private void OnSwitchPopupGrid()
    {
        RefreshPopupGrid(!m_PopupGridTypeOpen);
    }

    public void RefreshPopupGrid(bool open)
    {
        m_PopupGridTypeOpen = open;
        m_PopupGridTween.Play(open);
        m_PopupGridAuth.enabled = open;
    }

    public void RefrshPopupGridSelection(int selectIndex)
    {
        LogManager.instance.DebugLogError("RefrshPopupGridSelection " + selectIndex);
        // An index beyond the label array leaves the shown selection unchanged.
        if (m_PopupGridContents.Length > selectIndex)
            m_PopupGridSelection.text = m_PopupGridContents[selectIndex].text;
    }

    /// <summary>
    /// 刷新初始化文本
    /// </summary>
    /// <param name="content"></param>
    public void DefalutInputChange(string content)
    {
        // Only a non-empty placeholder is applied. It is also reported as input content, so the
        // placeholder alone can enable the send button.
        if (!string.IsNullOrEmpty(content))
        {
            m_Input.DefaultText = content;

            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_INPUT_CHANGED, content);
        }
    }

    /// <summary>
    /// 刷新输入文本
    /// </summary>
    /// <param name="content"></param>
    public void InputChanged(string content)
    {
        // Turns both newline characters and the two-character sequence backslash-n into spaces, so
        // a two-line entry becomes one line.
        content = content.Replace("\n", " ").Replace("\\n"," ");

        // Empty text is forwarded too, so deleting everything clears the content in the data.
        if (content != null)
        {
            // Writes the cleaned text back into the input before reporting it.
            m_Input.text = content;

            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_INPUT_CHANGED, content);
        }
    }

    protected virtual void OnSendDynamicClick()
    {

    }

    public void RefresEmojiContent(string emojiString, Popup popup)
    {
        // Appends only for this view's own expression popup, and only if the result fits maxChars:
        // 98 characters plus a 3-character marker with maxChars 100 is refused.
        if (m_PopupExpression == popup && m_Input.text != null && m_Input.text.Length + emojiString.Length <= m_Input.maxChars)
        {
            m_Input.text += emojiString;
            // Routes through InputChanged so the appended text is cleaned and reported like typed
            // text.
            InputChanged(m_Input.text);
        }
    }

    public void RefreshURLContent(string url)
    {
        string content = m_Input.text;
        if (content != null && content.Length + url.Length <= m_Input.maxChars)
        {
            // URLs follow the same length rule as emoji and are reported the same way.
            m_Input.text += url;
            InputChanged(m_Input.text);
        }
    }

    public void RefreshSendBtnState(bool canSend)
    {
        // Toggles only on a change, and the two buttons are always set opposite to each other.
        if (m_SendBtn.activeSelf != canSend)
        {
            m_SendBtn.SetActive(canSend);
            m_NoSendBtn.SetActive(!canSend);
        }
    }

    public void RefreshGPSCity(string city)
    {
        m_LblGPSCity.text = city;
        // The label position is left to SetGPSPos, which does nothing in this class.
        SetGPSPos();
    }

    protected virtual void SetGPSPos()
    {
    }

    private void OnPopupClose()
    {
        // The controller's OnCloseClick answers this by clearing the data, then calling ClearView
        // and OnCloseView.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_POPUP_CLOSE_CLICK);
    }

    public virtual void OnCloseView()
    {
        // Without a PopupClose component, nothing is closed.
        if (m_PopupClose != null)
            m_PopupClose.Close();
    }
}
