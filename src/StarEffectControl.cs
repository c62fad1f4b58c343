/// <summary>
/// 时装升星特效pop。
/// </summary>
public class StarEffectControl : BaseViewControl<StarEffectView>
{
    StarEffectView _view { get { return acn; } }
    /// <summary>
    /// Pending-popup flag. It is set when a qualifying star-fashion ack arrives and cleared once
    /// the popup is shown, so an ack that arrives before the view exists is replayed from
    /// OnInitView.
    /// </summary>
    bool m_ShouldPlayEffect;

    protected override void OnInit()
    {
        // The control starts active; EFFECT_ACTIVE can switch it off or back on later.
        SetActive(true);
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.STAREFFECT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.STAREFFECT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.STAREFFECT_VIEW_CLOSE);

        AddCustomerEvent(GameEvent.SHOP_STARFASHION_ACK, OnSHStarFashionAck);
        AddCustomerEvent(GameEvent.EFFECT_ACTIVE, OnActiveEvent);
    }

    void OnActiveEvent(params object[] objs) 
    {
        // The first argument must be a boxed bool, or the cast throws.
        bool active = (bool)objs[0];
        SetActive(active);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (_view != null)
        {
        }
        else
        {
            LogManager.instance.DebugLogError("StarEffect View Missing!");
        }
        // This replays any effect requested while no view existed; when nothing is pending it does
        // nothing.
        PlayStarEffect();
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    void OnSHStarFashionAck(params object[] objs)
    {
        // The popup is requested only while the control is active and the player's level has
        // reached CanPlayStarEftLevelLimit; otherwise the ack is ignored and nothing is queued.
        if (IsActive() && DataShortcut.GetMyDatail().M_Level >= GlobalManager.instance.CanPlayStarEftLevelLimit)
        {
            m_ShouldPlayEffect = true;
            PlayStarEffect();
        }
    }

    void PlayStarEffect()
    {
        // Without a view the flag stays set, so the popup waits for the next OnInitView and is not
        // lost.
        if (_view != null && m_ShouldPlayEffect)
        {
            _view.PopupStarEft();
            m_ShouldPlayEffect = false;
        }
    }

}
