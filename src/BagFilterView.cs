/*
 * Shows a bag filter panel of eleven checkboxes and a keyword box, and turns each change into a
 * game event on the shared event singleton, leaving the actual filtering to whoever listens.
 * OnEnable hooks every control and announces the view with BAGFILTER_VIEW_OPEN. OnDisable
 * announces the close, unhooks everything and resets all controls. The filter panel sits on
 * PopupMask and closes either through the confirm button or when the mask is selected, which calls
 * HidePanelFilter. After confirm, the filter sprite is shown only if some checkbox or the keyword
 * is active.
 */
using UnityEngine;

/// <summary>
/// 搜索过滤界面
/// </summary>
public class BagFilterView : BaseView{
    /// <summary>
    /// 精良
    /// </summary>
    [SerializeField]
    UICheckbox m_CheckboxQuality1;
    /// <summary>
    /// 优秀
    /// </summary>
    [SerializeField]
    UICheckbox m_CheckboxQuality2;
    /// <summary>
    /// 史诗
    /// </summary>
    [SerializeField]
    UICheckbox m_CheckboxQuality3;
    /// <summary>
    /// 传奇
    /// </summary>
    [SerializeField]
    UICheckbox m_CheckboxQuality4;
    /// <summary>
    /// 神话
    /// </summary>
    [SerializeField]
    UICheckbox m_CheckboxQuality5;
    /// <summary>
    /// 虚无
    /// </summary>
    [SerializeField]
    UICheckbox m_CheckboxQuality6;
    /// <summary>
    /// 会员专享
    /// </summary>
    [SerializeField]
    UICheckbox checkBoxMember1;

    /// <summary>
    /// Sends member index 2 under SHOP_PRODUCTMEMBER_CLICK, between the two member boxes described
    /// above and below.
    /// </summary>
    [SerializeField]
    UICheckbox checkBoxMember2;

    /// <summary>
    /// 电信免费
    /// </summary>
    [SerializeField]
    UICheckbox checkBoxMember3;

    /// <summary>
    /// 永久
    /// </summary>
    [SerializeField]
    UICheckbox m_CheckboxForever;
    /// <summary>
    /// 临时
    /// </summary>
    [SerializeField]
    UICheckbox m_CheckboxTemporary;
    /// <summary>
    /// 输入框
    /// </summary>
    [SerializeField]
    UIInput m_InputKeyword;
    /// <summary>
    /// 清除关键字
    /// </summary>
    [SerializeField]
    UIEventListener m_BtnClearKeyword;
    /// <summary>
    /// 搜索界面
    /// </summary>
    [SerializeField]
    GameObject m_PanelFilter;
    /// <summary>
    /// 显示搜索面板
    /// </summary>
    [SerializeField]
    UIEventListener m_BtnShowFilter;
    /// <summary>
    /// 过滤精灵
    /// </summary>
    [SerializeField]
    UISprite m_SpriteFilter;
    /// <summary>
    /// 确认搜索
    /// </summary>
    [SerializeField]
    UIEventListener m_BtnFilterConfirm;

    /// <summary>
    /// Each subscription here is paired with a removal in OnDisable, so a handler added here
    /// without a matching removal would be attached again on every re-enable and run more than
    /// once.
    /// </summary>
    private void OnEnable() {
        m_CheckboxQuality1.onStateChange += OnCheckBoxQuality1;
        m_CheckboxQuality2.onStateChange += OnCheckBoxQuality2;
        m_CheckboxQuality3.onStateChange += OnCheckBoxQuality3;
        m_CheckboxQuality4.onStateChange += OnCheckBoxQuality4;
        m_CheckboxQuality5.onStateChange += OnCheckBoxQuality5;
        m_CheckboxQuality6.onStateChange += OnCheckBoxQuality6;
        checkBoxMember1.onStateChange += OnCheckBoxMember1;
        checkBoxMember2.onStateChange += OnCheckBoxMember2;
        checkBoxMember3.onStateChange += OnCheckBoxMember3;
        m_CheckboxForever.onStateChange += OnCheckboxForever;
        m_CheckboxTemporary.onStateChange += OnCheckboxTemporary;
        m_BtnShowFilter.onClick += ShowPanelFilter;
        m_InputKeyword.onSubmit += OnKeywordSubmit;
        m_BtnClearKeyword.onClick += OnBtnClearKeyWord;
        m_BtnFilterConfirm.onClick += OnBtnSearchConfirmClick;
        // ShowPanelFilter ignores its argument, so passing null here is enough.
        if (m_PanelFilter.activeSelf) {
            ShowPanelFilter(null);
        }
        // Passes this view itself as the event argument so listeners can reach it; the close event
        // in OnDisable carries no argument.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAGFILTER_VIEW_OPEN, this);
    }

    private void OnDisable() {
        // Fired before unhooking and Reset, while the controls still hold the values the user
        // left.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAGFILTER_VIEW_CLOSE);
        m_CheckboxQuality1.onStateChange -= OnCheckBoxQuality1;
        m_CheckboxQuality2.onStateChange -= OnCheckBoxQuality2;
        m_CheckboxQuality3.onStateChange -= OnCheckBoxQuality3;
        m_CheckboxQuality4.onStateChange -= OnCheckBoxQuality4;
        m_CheckboxQuality5.onStateChange -= OnCheckBoxQuality5;
        m_CheckboxQuality6.onStateChange -= OnCheckBoxQuality6;

        checkBoxMember1.onStateChange -= OnCheckBoxMember1;
        checkBoxMember2.onStateChange -= OnCheckBoxMember2;
        checkBoxMember3.onStateChange -= OnCheckBoxMember3;
        m_CheckboxForever.onStateChange -= OnCheckboxForever;
        m_CheckboxTemporary.onStateChange -= OnCheckboxTemporary;
        m_BtnShowFilter.onClick -= ShowPanelFilter;
        m_InputKeyword.onSubmit -= OnKeywordSubmit;
        m_BtnClearKeyword.onClick -= OnBtnClearKeyWord;
        m_BtnFilterConfirm.onClick -= OnBtnSearchConfirmClick;
        // Handlers are already detached at this point, so clearing the checkboxes and keyword does
        // not pass through this view's handlers and sends no filter events from them; the next
        // open starts empty.
        Reset();
        // An open panel leaves the mask while the view is away; OnEnable puts it back.
        if (m_PanelFilter.activeSelf) {
            PopupMask.instance.Remove(m_PanelFilter.transform);
            PopupMask.MaskSelected -= HidePanelFilter;
        }
    }

    /// <summary>
    /// Quality checkboxes send zero-based indexes with the new checked state: the first sends 0 and
    /// the sixth sends 5.
    /// </summary>
    void OnCheckBoxQuality1(bool isChecked) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 0, isChecked);
    }

    void OnCheckBoxQuality2(bool isChecked) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 1, isChecked);
    }

    void OnCheckBoxQuality3(bool isChecked) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 2, isChecked);
    }

    void OnCheckBoxQuality4(bool isChecked) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 3, isChecked);
    }

    void OnCheckBoxQuality5(bool isChecked) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 4, isChecked);
    }

    void OnCheckBoxQuality6(bool isChecked) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 5, isChecked);
    }

    /// <summary>
    /// Member checkboxes use one-based indexes under a separate event, so the first sends 1 and the
    /// third sends 3.
    /// </summary>
    void OnCheckBoxMember1(bool isChecked) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, 1, isChecked);
    }

    void OnCheckBoxMember2(bool isChecked)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, 2, isChecked);
    }

    void OnCheckBoxMember3(bool isChecked)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, 3, isChecked);
    }

    /// <summary>
    /// Forever and temporary send only the checked state, each under its own event, with no index.
    /// </summary>
    void OnCheckboxForever(bool check) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERFOREVER_CLICK, check);
    }

    void OnCheckboxTemporary(bool check) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERTEMPORARY_CLICK, check);
    }

    /// <summary>
    /// Forwards the submitted text unchanged; an empty submission looks the same to listeners as
    /// the clear button.
    /// </summary>
    void OnKeywordSubmit(string keyword) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SEARCH_SUBMIT, keyword);
    }

    /// <summary>
    /// Clears the box and then submits an empty keyword, so listeners drop the keyword filter
    /// exactly as they would for an empty submit.
    /// </summary>
    void OnBtnClearKeyWord(GameObject obj = null)
    {
        m_InputKeyword.text = string.Empty;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SEARCH_SUBMIT, string.Empty);
    }

    void OnBtnSearchConfirmClick(GameObject obj)
    {

        // Checkbox and keyword changes were already sent one by one, so the confirm event carries
        // no data; the sprite is recomputed from the current controls before the event fires.
        HidePanelFilter();
        SetSpriteFilterState(CheckboxState());
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

     void SetSpriteFilterState(bool check) {
        // Alpha is changed rather than the object toggled, so the sprite stays active and is only
        // invisible at 0.
        m_SpriteFilter.alpha = check ? 1.0f : 0.0f;
    }

    void ShowPanelFilter(GameObject obj)
    {
        m_PanelFilter.SetActive(true);
        // Registers the panel with the shared mask; HidePanelFilter removes the same transform.
        PopupMask.instance.Add(m_PanelFilter.transform, "Dialog1");
        // Removed first so two shows without a hide still leave one handler, which HidePanelFilter
        // removes.
        PopupMask.MaskSelected -= HidePanelFilter;
        PopupMask.MaskSelected += HidePanelFilter;
    }

    void HidePanelFilter()
    {
        // Reached from the confirm button and from the mask; closing through the mask leaves the
        // filter sprite unchanged, since only the confirm path recomputes it.
        m_PanelFilter.SetActive(false);
        PopupMask.instance.Remove(m_PanelFilter.transform);
        PopupMask.MaskSelected -= HidePanelFilter;
    }

    void Reset() {
        m_CheckboxQuality1.SetState(false);
        m_CheckboxQuality2.SetState(false);
        m_CheckboxQuality3.SetState(false);
        m_CheckboxQuality4.SetState(false);
        m_CheckboxQuality5.SetState(false);
        m_CheckboxQuality6.SetState(false);

        checkBoxMember1.SetState(false);
        checkBoxMember2.SetState(false);
        checkBoxMember3.SetState(false);
        m_CheckboxForever.SetState(false);
        m_CheckboxTemporary.SetState(false);

        m_InputKeyword.text = string.Empty;
        SetSpriteFilterState(false);
    }

    /// <summary>
    /// True when any of the eleven checkboxes is checked or the keyword text is non-empty; for
    /// example, no boxes checked and keyword "a" gives true, so the sprite alpha becomes 1, while
    /// all unchecked with empty or null text gives false and alpha 0.
    /// </summary>
    bool CheckboxState() {
        return m_CheckboxQuality1.isChecked || m_CheckboxQuality2.isChecked || m_CheckboxQuality3.isChecked ||
               m_CheckboxQuality4.isChecked || m_CheckboxQuality5.isChecked || m_CheckboxQuality6.isChecked ||
               checkBoxMember1.isChecked || checkBoxMember2.isChecked || checkBoxMember3.isChecked || m_CheckboxForever.isChecked || m_CheckboxTemporary.isChecked || !string.IsNullOrEmpty(m_InputKeyword.text);
    }
}
