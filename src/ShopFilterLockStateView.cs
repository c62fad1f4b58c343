/*
 * Turns its checkbox, season button, keyword input and confirm button interactions into
 * GameEventControl events and keeps no filter state of its own. Handlers are attached in
 * OnShopFilterEnable and detached in OnShopFilterDisable using the same method references, so each
 * enable and disable pair leaves no extra subscription behind. The open event passes this view as
 * its argument, while the close event passes nothing.
 */
using UnityEngine;

public class ShopFilterLockStateView : ShopFilterView
{
    /// <summary>
    /// Inspector-assigned references; all eight must be set, because enable and disable dereference
    /// each one without a null check.
    /// </summary>
    [SerializeField]
    private UICheckbox m_CheckboxUnlock;
    [SerializeField]
    private UICheckbox m_CheckboxLock;
    [SerializeField]
    private UICheckbox m_CheckboxPurchased;
    [SerializeField]
    private UICheckbox m_CheckboxNotPurchased;
    [SerializeField]
    private UIEventListener m_ButtonNextSeason;
    [SerializeField]
    private UIEventListener m_ButtonPreSeason;
    [SerializeField]
    private UIInput m_InputKeyword;
	[SerializeField]
	private UIEventListener m_ButtonConfirm;
	
    protected override void OnShopFilterEnable()
    {
        // Handlers are added with +=, so enabling twice without a disable in between would deliver
        // each interaction twice.
        m_CheckboxUnlock.onStateChange += OnCheckboxUnlockClick;
        m_CheckboxLock.onStateChange += OnCheckboxLockClick;
        m_CheckboxPurchased.onStateChange += OnCheckboxPurchasedClick;
        m_CheckboxNotPurchased.onStateChange += OnCheckboxUnPurchasedClick;
        m_ButtonNextSeason.onClick += OnBtnNextSeasonClick;
        m_ButtonPreSeason.onClick += OnBtnPreSeasonClick;
        m_InputKeyword.onSubmit += OnInputSubmit;
        m_ButtonConfirm.onClick += OnBtnConfrimClick;
        // Raised after every handler is attached, with this view as the event argument.
        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTERLOCKSTATE_VIEW_OPEN, this);
    }

    protected override void OnShopFilterDisable()
    {
        m_CheckboxUnlock.onStateChange -= OnCheckboxUnlockClick;
        m_CheckboxLock.onStateChange -= OnCheckboxLockClick;
        m_CheckboxPurchased.onStateChange -= OnCheckboxPurchasedClick;
        m_CheckboxNotPurchased.onStateChange -= OnCheckboxUnPurchasedClick;
        m_ButtonNextSeason.onClick -= OnBtnNextSeasonClick;
        m_ButtonPreSeason.onClick -= OnBtnPreSeasonClick;
        m_InputKeyword.onSubmit -= OnInputSubmit;
        m_ButtonConfirm.onClick -= OnBtnConfrimClick;
        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTERLOCKSTATE_VIEW_CLOSE);
    }

    /// <summary>
    /// Each checkbox handler forwards the new checked state as the event argument.
    /// </summary>
    private void OnCheckboxUnlockClick(bool check)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTERUNLOCK_CLICK, check);
    }

    private void OnCheckboxLockClick(bool check)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTERLOCK_CLICK, check);
    }

    private void OnCheckboxPurchasedClick(bool check)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTERPURCHASE_CLICK, check);
    }

    private void OnCheckboxUnPurchasedClick(bool check)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTERNOTPURCHASE_CLICK, check);
    }

    /// <summary>
    /// Both season buttons drop the clicked GameObject and send an event with no argument.
    /// </summary>
    private void OnBtnNextSeasonClick(GameObject obj)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTERNEXTSEASON_CLICK);
    }

    private void OnBtnPreSeasonClick(GameObject obj)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTERPRESEASON_CLICK);
    }

    /// <summary>
    /// The submitted text is forwarded unchanged, including an empty string.
    /// </summary>
    private void OnInputSubmit(string inputString)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTERINPUT_SUBMIT, inputString);
    }
	
	
	private void OnBtnConfrimClick(GameObject obj)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

}
