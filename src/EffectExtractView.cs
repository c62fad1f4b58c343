/*
 * Drives a screen with a 3D role preview, a left slot for an avatar item, a right slot for an
 * effect item, a cost label, a tips popup, an insert-confirm dialog and a timed success dialog. A
 * controller updates the display through the public methods. The view does not act on the user's
 * clicks. It forwards them as GameEvent triggers through the global event singleton. Awake
 * announces the view with itself as the argument, and OnDestroy announces the close and releases
 * the role. CreatRole has to run before RefreshRoleEquip or any avatar drag, because only
 * CreatRole assigns the role group.
 */
using System.Collections;
using UnityEngine;

public class EffectExtractView : BaseView
{
    /// <summary>
    /// Assigned only in CreatRole. RefreshRoleEquip and OnAvatarDrag dereference it, so they depend
    /// on CreatRole having run first.
    /// </summary>
    private RoleGroup m_RoleGroup;
    [SerializeField]
    private RoleShowRule m_ShowRule;
    [SerializeField]
    private RenderShow m_RenderShow;
    [SerializeField]
    private ResourceLoad m_LoadIcon1;
    [SerializeField]
    private ResourceLoad m_LoadIcon2;
    [SerializeField]
    private UILabel m_CostForExtract;
    [SerializeField]
    private UILabel m_LeftSelectName;
    [SerializeField]
    private UILabel m_RightSelectName;
    [SerializeField]
    private UILabel labelStarFasion;
    [SerializeField]
    private UISprite spriteStarFasion;
    [SerializeField]
    private GameObject m_SuccessDlg;
    [SerializeField]
    private UISprite m_SelectItemEvolveLevel;
    [SerializeField]
    private ResourceLoad m_LoadIconOfSuccessDlg;
    [SerializeField]
    private UILabel m_GetAvatarName;
    [SerializeField]
    private UISprite m_GetAvatarEvolveLevel;
    [SerializeField]
    private UILabel m_LeftChoiceLabel;
    [SerializeField]
    private UILabel m_RightChoiceLabel;
    [SerializeField]
    private GameObject m_Tips;
    [SerializeField]
    private GameObject m_InsetConfirmObj;
    [SerializeField]
    private UIEventListener m_BtnAvatarRotate;
    [SerializeField]
    private GameObject m_Effect;
    [SerializeField]
    private TweenAlpha[] m_AlphaTweens;
    [SerializeField]
    private TweenPosition[] m_PosTweens;
    [SerializeField]
    private TweenScale m_ScaleTween;

    private void Awake()
    {
        m_BtnAvatarRotate.onDrag += new UIEventListener.VectorDelegate(OnAvatarDrag);
        // The view itself is the only event argument, so listeners get a reference to this
        // instance when it opens.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTEXTRACT_VIEW_OPEN, new object[] { this });
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTEXTRACT_VIEW_CLOSE, new object[] { });
        // The role group came from RoleFactory in CreatRole, so it is handed back to the factory
        // when the view goes away.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);

        // A new delegate instance removes the earlier subscription because delegate equality
        // compares target and method, not identity.
        m_BtnAvatarRotate.onDrag -= new UIEventListener.VectorDelegate(OnAvatarDrag);
        // Detaches the tips handler in case the tips popup was still open when the view was
        // destroyed. Removing a handler that is not attached has no effect.
        PopupMask.MaskSelected -= new System.Action(MaskSelected);
    }

    public void RefreshRoleEquip(AvatarInfo myAvatarInfo)
    {
        m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, myAvatarInfo);
    }

    public void CreatRole(RoleInfo roleInfo)
    {
        // The first call builds the role and links it to the render target. Later calls reuse the
        // same group and only swap the main avatar.
        if (m_RoleGroup == null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShow, null);
        }
        else
        {
            m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, roleInfo.M_MainAvatar);
        }
    }

    /// <summary>
    /// Fills the left slot. The icon resource is the item code as text, so 1203 becomes "1203". The
    /// placeholder label shows only while active is false. Level 3 selects sprite "Lv3" and makes
    /// it visible. Level 0 keeps the previous sprite name but hides it through alpha.
    /// </summary>
    public void OnSelectAvatar(int itemCode, bool active, string name, int level)
    {
        m_LoadIcon1.resourceName = itemCode.ToString();
        m_LoadIcon1.gameObject.SetActive(active);
        m_LeftSelectName.text = name;
        if (level != 0)
        {
            m_SelectItemEvolveLevel.spriteName = "Lv" + level;
        }
        m_LeftChoiceLabel.gameObject.SetActive(!active);
        m_SelectItemEvolveLevel.alpha = level > 0 ? 1 : 0;
    }

    /// <summary>
    /// Same pattern as the left slot, without a level badge. When active is false, the placeholder
    /// label replaces the icon.
    /// </summary>
    public void OnSelectEffect(int itemCode, bool active, string name)
    {
        m_LoadIcon2.resourceName = itemCode.ToString();
        m_LoadIcon2.gameObject.SetActive(active);
        m_RightChoiceLabel.gameObject.SetActive(!active);
        m_RightSelectName.text = name;
    }

    public void RefreshMaterialsCost(string cost, bool isEnough)
    {
        m_CostForExtract.text = cost;
        // Green means the player can afford the extraction, red means they cannot.
        m_CostForExtract.color = isEnough ? Color.green : Color.red;
    }

    private void OnBuyMaterialClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTEXTRACT_BUY_MATERIAL_CLICK, new object[] { });
    }

    public void ShowStar(int num)
    {
        labelStarFasion.text = num.ToString();
    }

    public void ShowEffect()
    {
        m_Effect.SetActive(true);
    }

    /// <summary>
    /// Must be started as a coroutine. It waits for the effect to finish, then hides the effect,
    /// fills the dialog, replays the tweens and only then shows the dialog. The sprite name follows
    /// level, but its visibility follows active alone.
    /// </summary>
    public IEnumerator ShowSuccessDlgActive(int level, bool active, int itemCode, string name)
    {
        // effect time 2.2
        yield return new WaitForSeconds(2.2f);
        m_Effect.SetActive(false);
        m_LoadIconOfSuccessDlg.resourceName = itemCode.ToString();
        m_GetAvatarName.text = name;
        if (level != 0)
        {
            m_GetAvatarEvolveLevel.spriteName = "Lv" + level;
        }
        m_GetAvatarEvolveLevel.alpha = active ? 1 : 0;
        for (int i = 0; i < m_AlphaTweens.Length; i++)
        {
            TweenAlpha ta = m_AlphaTweens[i];
            // Resetting before Play makes each tween start from its beginning again when a
            // previous success already ran it.
            ta.Reset();
            ta.Play(true);
        }
        for (int i = 0; i < m_PosTweens.Length; i++)
        {
            TweenPosition ta = m_PosTweens[i];
            ta.Reset();
            ta.Play(true);
        }
        m_ScaleTween.Reset();
        m_ScaleTween.Play(true);
        SetGameObjectActive(m_SuccessDlg, true);
    }

    private void CloseSuccessDlg()
    {
        SetGameObjectActive(m_SuccessDlg, false);
    }

    private void OnInsetClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTEXTRACT_INSET_CLICK, new object[] { });
    }

    private void OnTipsClick()
    {
        SetGameObjectActive(m_Tips, true, "Notice");
        // Any earlier subscription is removed first so the handler is attached once; MaskSelected
        // detaches it on every mask click.
        PopupMask.MaskSelected -= new System.Action(MaskSelected);
        PopupMask.MaskSelected += new System.Action(MaskSelected);
    }

    /// <summary>
    /// Serves as a one-shot handler. The mask may be clicked after the tips were already closed, so
    /// it checks before hiding them, and it always detaches itself.
    /// </summary>
    private void MaskSelected()
    {
        if (m_Tips.activeSelf)
        {
            SetGameObjectActive(m_Tips, false);
        }
        PopupMask.MaskSelected -= new System.Action(MaskSelected);
    }

    private void OnOffClothClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTEXTRACT_OFF_CLOTH, new object[] { });
    }

    private void OnOffEffectClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTEXTRACT_OFF_EFFECT, new object[] { });
    }

    public void CloseConfirmInsetDlg()
    {
        SetGameObjectActive(m_InsetConfirmObj, false);
    }

    private void OnConfirmInsetClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTEXTRACT_INSET_REQ, new object[] { });
    }

    public void OpenConfirmInsetDlg()
    {
        SetGameObjectActive(m_InsetConfirmObj, true);
    }

    private void OnAvatarDrag(GameObject obj, Vector2 delta)
    {
        // Rotates only while the render target is enabled. The sign is inverted, so dragging right
        // by 10 passes -10 to RotatePlayer.
        if (m_RenderShow.enabled)
        {
            m_RoleGroup.RotatePlayer(-delta.x);
        }
    }

    public void SetEffectLayout()
    {
        // Moves the effect object's hierarchy onto the "Eft" layer.
        CommonUtil.ChangeLayer(m_Effect.transform, "Eft");
    }
}
