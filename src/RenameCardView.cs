/*
 * Unity view for the rename card. It attaches itself under the object tagged "Prompt" and the
 * popup mask, raises open and close events so the controller can bind and release it, and sends
 * the typed name and notice choice to the controller when the rename button is clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenameCardView : BaseView
{
    [SerializeField]
    UILabel m_ReNameLabel;
    [SerializeField]
    UICheckbox m_OkCheckBox;
    [SerializeField]
    UICheckbox m_NoCheckBox;
    [SerializeField]
    GameObject m_ReNameButton;
    [SerializeField]
    GameObject m_CloseButton;
    // Use this for initialization
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_VIEW_OPEN, this);

        UIEventListener.Get(m_ReNameButton).onClick = OnReNameButtonClick;
        UIEventListener.Get(m_CloseButton).onClick = OnCloseButtonClick;

        // Reparents under the object tagged "Prompt" and resets position and scale, so the view
        // sits at that parent's origin.
        GameObject parent = GameObject.FindWithTag("Prompt");
        TransCache.parent = parent.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;
        PopupMask.instance.Add(TransCache, "Notice");
    }

    void OnDestroy()
    {
        // Removes itself from the popup mask before announcing the close.
        PopupMask.instance.Remove(TransCache);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_VIEW_CLOSE);
    }

    public string GetReName()
    {
        return m_ReNameLabel.text;
    }

    public void ShowReNameView()
    {
        gameObject.SetActive(true);
    }

    public void HideReNameView()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// close self;
    /// </summary>
    public void CloseView()
    {
        // Destroys at once, so OnDestroy runs and the close event fires right away.
        GameObject.DestroyImmediate(gameObject);
    }

    void OnReNameButtonClick(GameObject btn)
    {
        // The notice flag is 1 when the OK checkbox is checked and 0 otherwise.
        int isNotice = m_OkCheckBox.isChecked ? 1 : 0;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_RENAME_CLICK, GetReName(), isNotice);
    }

    void OnCloseButtonClick(GameObject btn)
    {
        CloseView();
    }

    public void ClearData()
    {
        // Fills the label with localized default text and defaults the checkboxes to OK off and No
        // on.
        m_ReNameLabel.text = UserMgr.getInstance.languageReader["RENAMECARD_TIP3"];
        m_OkCheckBox.isChecked = false;
        m_NoCheckBox.isChecked = true;
    }
}
