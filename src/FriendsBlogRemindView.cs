/*
 * Implements the view for the reminder picker: it forwards list clicks and search input as
 * GameEvents, and it exposes methods the controller calls to bind data, switch the confirm label
 * and move widgets. Awake subscribes to the two data views and the search input, then fires
 * FRIENDSBLOGREMIND_VIEW_OPEN with itself as the argument. OnDestroy removes the same handlers and
 * fires the close event. The view keeps no selection state of its own; every choice lives in the
 * data object the controller updates.
 */
using UnityEngine;

/// <summary>
/// 功能描述: FriendsBlogRemind视图类
/// </summary>
public class FriendsBlogRemindView : BaseView
{
    /// <summary>
    /// Each text change in this box re-runs the candidate search through the controller.
    /// </summary>
    [SerializeField]
    private UIInput m_RemindUserSearch = null;
    [SerializeField]
    private UISprite m_RemindUserSearchIcon = null;

    [SerializeField]
    private UIBaseDataView m_RemindUserDataView = null;
    [SerializeField]
    private UIBaseDataView m_RemindUserPhotosDataView = null;

    /// <summary>
    /// Exactly one of these two labels is active at a time, chosen by ShowRemindUserComfirm or
    /// ShowRemindUserComfirmCount.
    /// </summary>
    [SerializeField]
    private UILabel m_LblRemindUserPhotosComfirmCount = null;
    [SerializeField]
    private UILabel m_LblRemindUserPhotosComfirm = null;

    /// <summary>
    /// Moved vertically by RefreshWidgetPos together with m_RemindPanel, so the two stay aligned
    /// for each photo count.
    /// </summary>
    [SerializeField]
    private Transform m_SearchTrans = null;
    [SerializeField]
    private UIPanel m_RemindPanel = null;
    

    private void Awake()
    {
        m_RemindUserDataView.ItemClicked += RemindUserItemClicked;
        m_RemindUserPhotosDataView.ItemClicked += RemindUserPhotosItemClicked;
        m_RemindUserSearch.onInputChanged += RemindUserSearchInputChanged;

        // Sent only after the handlers are attached, with this view as the event argument.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREMIND_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        m_RemindUserDataView.ItemClicked -= RemindUserItemClicked;
        m_RemindUserPhotosDataView.ItemClicked -= RemindUserPhotosItemClicked;
        m_RemindUserSearch.onInputChanged -= RemindUserSearchInputChanged;

        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREMIND_VIEW_CLOSE);
    }

    public void InitRemindUserDataView(FriendsBlogFriendDataCollection dataCollection)
    {
        m_RemindUserDataView.DataCollection = dataCollection;
    }

    public void InitRemindUserPhotosDataView(FriendsBlogFriendDataCollection dataCollection)
    {
        m_RemindUserPhotosDataView.DataCollection = dataCollection;
    }

    protected void RemindUserItemClicked(int cellIndex, int dataIndex, string msg)
    {
        // Only the data index is forwarded; the controller uses it as the position in the data
        // collection.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_REMIND_USER_ITEM_CLICK, dataIndex);
    }

    private void RemindUserPhotosItemClicked(int cellIndex, int dataIndex, string msg)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_REMIND_USER_PHOTOS_ITEM_CLICK, dataIndex);
    }

    private void OnConfirmRemindUserClick()
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREMIND_CONFIRM_CLICK);
    }

    private void RemindUserSearchInputChanged(string content)
    {
        // Sets the icon's opaque flag to true only while the box is empty; typing "a" sets it to
        // false, and clearing the text sets it back to true.
        m_RemindUserSearchIcon.opaque = string.IsNullOrEmpty(content);

        // Every edit is forwarded, including clearing the box, so an empty query also reaches the
        // controller.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_REMIND_USER_SEARCH_CLICK, content);
    }

    public void ShowRemindUserComfirm()
    {
        m_LblRemindUserPhotosComfirm.gameObject.SetActive(true);
        m_LblRemindUserPhotosComfirmCount.gameObject.SetActive(false);
    }

    public void ShowRemindUserComfirmCount(string contents)
    {
        m_LblRemindUserPhotosComfirm.gameObject.SetActive(false);
        m_LblRemindUserPhotosComfirmCount.gameObject.SetActive(true);
        m_LblRemindUserPhotosComfirmCount.text = contents;
    }

    /// <summary>
    /// Chooses one of three fixed layouts from the chosen-photo count: 0, 1 to 6, or 7 and above. A
    /// count of 6 uses the middle set, and 7 uses the last.
    /// </summary>
    public void RefreshWidgetPos(int remindPhotoCount)
    {
        float searchBoxPosY = 0f;
        float remindPanelPosY = 0f;
        float remindPanelClipPosY = 0f;
        float remindPanelCliplength = 0f;

        if (remindPhotoCount == 0)
        {
            searchBoxPosY = 169f;
            remindPanelPosY = -40f;
            remindPanelClipPosY = 0;
            remindPanelCliplength = 364f;
        }
        else if (remindPhotoCount <= 6)
        {
            searchBoxPosY = 122f;
            remindPanelPosY = -82f;
            remindPanelClipPosY = 24;
            remindPanelCliplength = 316f;
        }
        else
        {
            searchBoxPosY = 77f;
            remindPanelPosY = -130f;
            remindPanelClipPosY = 38;
            remindPanelCliplength = 290f;
        }

        // The photo list component is enabled only while there is at least one chosen photo.
        m_RemindUserPhotosDataView.enabled = (remindPhotoCount != 0);

        // Only Y changes; X and Z are kept from the current local position.
        m_SearchTrans.localPosition = new Vector3(
            m_SearchTrans.localPosition.x,
            searchBoxPosY,
            m_SearchTrans.localPosition.z);

        m_RemindPanel.transform.localPosition = new Vector3(
            m_RemindPanel.transform.localPosition.x,
            remindPanelPosY,
            m_RemindPanel.transform.localPosition.z);

        // Keeps clipRange x and z, and replaces y and w with the values chosen above.
        m_RemindPanel.clipRange = new Vector4(
            m_RemindPanel.clipRange.x,
            remindPanelClipPosY,
            m_RemindPanel.clipRange.z,
            remindPanelCliplength);
    }

    /// <summary>
    /// Fires the cancel event that the controller answers with ReselectRemindUser and a widget
    /// refresh.
    /// </summary>
    public void OnRemindCancelClick()
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREMIND_CANCEL_CLICK);
    }
}
