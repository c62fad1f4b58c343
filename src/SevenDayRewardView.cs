/*
 * Popup view that fills its slots with reward items and shows one of three title sprites. While it
 * is enabled it registers with the popup mask and raises open and close game events. Its confirm
 * button only raises a confirm event; the view is hidden through CloseRewardPanel.
 */
using UnityEngine;

public class SevenDayRewardView : BaseView {

    private const string SpriteNameToday = "Gongxininhuode";
    private const string SpriteNameTomorrow = "Mingridenglu";
    private const string SpriteNameAllSign = "gongxininhuodequanqian";

    [SerializeField]
    private UISprite m_SpriteTitle;
    [SerializeField]
    private ResourceLoad[] m_ResRewardIcons;
    [SerializeField]
    private UILabel[] m_LabelItemNames;
    [SerializeField]
    private UILabel[] m_LabelItemDesc;
    [SerializeField]
    private UIEventListener m_ButtonConfirm;

    void OnEnable() {
        // Added in OnEnable and removed in OnDisable, so reopening the view does not stack
        // duplicate click handlers.
        m_ButtonConfirm.onClick += OnButtonConfirmClick;
        PopupMask.instance.Add(TransCache, string.Empty);

        // Passes itself as the event argument, so listeners can call SetReward and the title
        // setters on this instance.
        GameEventControl.instance.TriggerEvent(GameEvent.SEVENGIFTREWARD_VIEW_OPEN, this);
    }

    void OnDisable() {
        GameEventControl.instance.TriggerEvent(GameEvent.SEVENGIFTREWARD_VIEW_CLOSE);
        PopupMask.instance.Remove(TransCache);
        m_ButtonConfirm.onClick -= OnButtonConfirmClick;
    }

    public void SetReward(int[] itemCodes, string[] itemNames, string[] itemDesc) {
        // Each loop stops at the shorter of the UI array and the input array. With 3 icon slots
        // and 5 codes, only the first 3 codes are shown; slots beyond the input keep their earlier
        // content.
        for (var i = 0; i < m_ResRewardIcons.Length && i < itemCodes.Length; i++) {
            m_ResRewardIcons[i].resourceName = itemCodes[i].ToString();
        }

        for (var i = 0; i < m_LabelItemNames.Length && i < itemNames.Length; i++) {
            m_LabelItemNames[i].text = itemNames[i].ToString();
        }

        for (var i = 0; i < m_LabelItemDesc.Length && i < itemDesc.Length; i++) {
            m_LabelItemDesc[i].text = itemDesc[i].ToString();
        }
    }

    public void SetTodayTitle() {
        m_SpriteTitle.spriteName = SpriteNameToday;
    }

    public void SetTomorrowTitle() {
        m_SpriteTitle.spriteName = SpriteNameTomorrow;
    }

    public void SetAllSignTitle() {
        m_SpriteTitle.spriteName = SpriteNameAllSign;
    }

    /// <summary>
    /// True only while spriteName exactly matches the value SetTodayTitle assigns.
    /// </summary>
    public bool IsTodayTitle() {
        return m_SpriteTitle.spriteName == SpriteNameToday;
    }

    public void CloseRewardPanel() {
        gameObject.SetActive(false);
    }

    void OnButtonConfirmClick(GameObject obj) {
        GameEventControl.instance.TriggerEvent(GameEvent.SEVENGIFTREWARD_CONFIRM);
    }
}
