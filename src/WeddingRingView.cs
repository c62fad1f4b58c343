/*
 * Unity view for the wedding ring screen. Awake fills an index list 0..count-1 from the ring
 * model, and each enable resets the grid and hands it that list and count, then raises the open
 * event with this view so the controller can bind and refresh it; disable raises the close event.
 * The controller pushes ring level, cost, icon and button state in through the public methods.
 * After an upgrade success the effect plays for its measured duration, then the tips return and a
 * refresh event asks the controller to redraw.
 */
using UnityEngine;
using System.Collections.Generic;
public class WeddingRingView : BaseView
{
    [SerializeField]
    private UISprite m_currentLvRingPic;
    [SerializeField]
    private UISprite m_nextLvRIngPic;
    [SerializeField]
    private UILabel m_lblUpdateRingNeedPrice;
    [SerializeField]
    private UIPanel m_gridListPanel;
    [SerializeField]
    private UIChangeButton m_UpgradeButton;
    [SerializeField]
    private UILabel m_UpgradeButtonText;
    [SerializeField]
    private GameObject m_UpgradeEffect;
    [SerializeField]
    private GameObject m_Tips;
    [SerializeField]
    private GameObject m_GlodIcon;
    [SerializeField]
    private GameObject m_DiamondIcon;
    [SerializeField]
    private UIDataView m_dataview;
    [SerializeField]
    private GameObject m_NextTitle;
    [SerializeField]
    private UIPanel m_draggablePanel;

    [SerializeField]
    private GridIntContents m_gridIntContents;
    [SerializeField]
    private GameObject m_Show;

    List<int> allringindex = new List<int>();

    float cellheight = 75f;
    void Awake()
    {
        for (int i = 0; i < Singleton<RingModel>.instance.count; i++)
        {
            allringindex.Add(i);
        }
    }

    void OnDestroy()
    {
    }

    void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
              GameEvent.WEDDINGRING_VIEW_OPEN, this);
        m_gridIntContents.resourceGrid.Reset();
        m_gridIntContents.resourceGrid.refreshCount = Singleton<RingModel>.instance.count;
        m_gridIntContents.intContents = allringindex;
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
              GameEvent.WEDDINGRING_VIEW_CLOSE);
    }

    public void RefreshRingInfo(int currentRingLv, string cost)
    {
        // Sprite names are the level zero-padded to two digits, so level 3 shows sprite 03 and the
        // next ring shows 04.
        m_currentLvRingPic.spriteName = currentRingLv.ToString().PadLeft(2, '0');
        m_nextLvRIngPic.spriteName = (currentRingLv + 1).ToString().PadLeft(2, '0');
        m_lblUpdateRingNeedPrice.text = cost;

        m_gridIntContents.resourceGrid.RefreshCells();
        // The upgrade section is hidden at the last level: with 10 ring entries, level 9 hides it.
        m_Show.SetActive(currentRingLv != Singleton<RingModel>.instance.count-1);
    }

    public void EnableGlodIcon(bool isEnabel)
    {
        m_GlodIcon.SetActive(isEnabel);
    }

    public void EnableDiamondIcon(bool isEnabel)
    {
        m_DiamondIcon.SetActive(isEnabel);
    }

    public void EnableUpgradeButton(bool isEnable)
    {
        // Button state changes only while the upgrade section is shown, so at the last level the
        // call does nothing.
        if (m_Show.activeSelf)
        {
            m_UpgradeButton.isEnabled = isEnable;
            m_UpgradeButtonText.effectColor = isEnable ? UIHelper.BUTTON_COLOR_YELLOW : UIHelper.BUTTON_COLOR_GREY;
        }
    }

    private void OnUpdateRingButtonClicked()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.WERRINGRING_ON_UPDATERINGBUTTON_CLICKED);
    }

    public void PlayUpdateRingSucceedEffect()
    {
        EnableUpgradeButton(false);
        m_UpgradeEffect.SetActive(true);
        m_Tips.SetActive(false);
        float playDuration = EffectDuration.GetEffectDuration(m_UpgradeEffect);
        // Invoke finds the callback by its name string, so renaming OnFinishedUpdateRingEffect
        // stops the effect from ending.
        Invoke("OnFinishedUpdateRingEffect", playDuration);
    }

    private void OnFinishedUpdateRingEffect()
    {
        m_UpgradeEffect.SetActive(false);
        m_Tips.SetActive(true);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WERRINGRING_REFRESH_RINGINFO);
    }
}
