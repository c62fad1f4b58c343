/*
 * Beauty shop view that announces itself to the controller on Awake and again on OnDestroy. It
 * shows each of its two features as either a grey or a lit object, and turns any popup completion
 * into an effect-layer event.
 */
using UnityEngine;

public class BeautyShopView : BaseView
{
    [SerializeField]
    private GameObject m_EffectInsetObjOfGrey;

    [SerializeField]
    private GameObject m_EffectInsetObjOfLight;

    [SerializeField]
    private GameObject m_AvatarEvolveObjOfGrey;

    [SerializeField]
    private GameObject m_AvatarEvolveObjOfLight;

    [SerializeField]
    private Popup m_EvolvePopup;

    [SerializeField]
    private Popup m_EffectInsetPopup;

    #region 初始化数据
    void Awake()
    {
        // Both popups share one handler, so finishing either raises the same effect-layer event;
        // the matching -= calls in OnDestroy stop a destroyed view from being called back.
        m_EvolvePopup.PopupFinished += OnPopupFinished;
        m_EffectInsetPopup.PopupFinished += OnPopupFinished;
        GameEventControl.instance.TriggerEvent(GameEvent.BEAUTYSHOP_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        m_EvolvePopup.PopupFinished -= OnPopupFinished;
        m_EffectInsetPopup.PopupFinished -= OnPopupFinished;
        GameEventControl.instance.TriggerEvent(GameEvent.BEAUTYSHOP_VIEW_CLOSE);
    }

    /// <summary>
    /// 设置效果镶嵌开启还是关闭
    /// </summary>
    /// <param name="active"></param>
    public void SetEffectInsetOpenOrClose(bool active)
    {
        // The grey and lit objects are set opposite to each other, so exactly one of the pair is
        // active; true shows the lit one and false the grey one.
        m_EffectInsetObjOfGrey.SetActive(!active);
        m_EffectInsetObjOfLight.SetActive(active);
    }

    /// <summary>
    /// 设置形象进化开启还是关闭
    /// </summary>
    /// <param name="active"></param>
    public void SetAvatarEvolveOpenOrClose(bool active)
    {
        m_AvatarEvolveObjOfGrey.SetActive(!active);
        m_AvatarEvolveObjOfLight.SetActive(active);
    }
    #endregion

    void OnGreyClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.BEAUTYSHOP_NOT_OPEN);
    }

    void OnPopupFinished(GameObject obj)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SET_EFFECT_LAYER);
    }

}
