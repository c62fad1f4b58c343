/*
 * Runs the new-character creation screen, which has a gender-selection panel and a suit-selection
 * panel; each panel previews roles that RoleFactory builds and links to a RenderShow. The input
 * handlers do no work of their own: each one only raises a GameEvent, and an outside listener
 * answers by calling the public methods here to create preview roles, equip items, set the name,
 * play tweens or switch panels. Handlers are attached in OnEnable and detached in OnDisable, and
 * those two methods also announce that the view has opened or closed. Three RoleGroup fields hold
 * the live preview roles, and each create method deletes the old role before it builds a new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewPlayerNewView : BaseView
{
    [SerializeField]
    private UIEventListener m_ButtonMale;
    [SerializeField]
    private UIEventListener m_ButtonFemale;
    [SerializeField]
    private UIInput m_InputName;
    [SerializeField]
    private UIEventListener m_ButtonRandomName;
    [SerializeField]
    private UIEventListener m_ButtonConfirmGender;

    /// <summary>
    /// The four suit checkboxes report indices 0 to 3, in field order, in NEWPLAYER_SUIT_CLICK.
    /// </summary>
    [SerializeField]
    private UICheckbox m_CheckboxSuit1;
    [SerializeField]
    private UICheckbox m_CheckboxSuit2;
    [SerializeField]
    private UICheckbox m_CheckboxSuit3;
    [SerializeField]
    private UICheckbox m_CheckboxSuit4;

    /// <summary>
    /// m_RenderShowRole displays the selected role; the female and male targets display the two
    /// gender previews.
    /// </summary>
    [SerializeField]
    private RenderShow m_RenderShowRole;
    [SerializeField]
    private RenderShow m_RenderShowFemale;
    [SerializeField]
    private RenderShow m_RenderShowMale;
    /// <summary>
    /// The same rule is passed to every CreateRole call in this view.
    /// </summary>
    [SerializeField]
    private RoleShowRule m_ShowRule;
    [SerializeField]
    private UIEventListener m_ButtonReturnConfirmGender;
    /// <summary>
    /// ResetTweenAndSuits shows every m_TransNormal entry and hides every m_TransChecked entry.
    /// </summary>
    [SerializeField]
    private Transform[] m_TransNormal;
    [SerializeField]
    private Transform[] m_TransChecked;

    //Tween
    [SerializeField]
    private UIButtonTween m_TweenGroupFemaleBG;
    [SerializeField]
    private UIButtonTween m_TweenGroupMaleBG;
    [SerializeField]
    private UIButtonTween m_TweenGroupBGStageShow;
    [SerializeField]
    private UIButtonTween m_TweenGroupBGStageHide;
    [SerializeField]
    private TweenPosition m_TweenChuangJian;
    /// <summary>
    /// ResetTweenAndSuits re-enables and resets each of these tweens.
    /// </summary>
    [SerializeField]
    private TweenPosition[] m_TweenButtonConfirmSuit;

    //object
    [SerializeField]
    private GameObject m_ObjSelectGender;
    [SerializeField]
    private GameObject m_ObjSelectSuit;

    /// <summary>
    /// SetGenderButtonBGs always turns on one of these two arrays and turns off the other.
    /// </summary>
    [SerializeField]
    private GameObject[] m_ObjFemaleButtonBGs;
    [SerializeField]
    private GameObject[] m_ObjMaleButtonBGs;

    /// <summary>
    /// PlaySuitTweenScale reads these arrays' Length, so they must be filled in the inspector even
    /// though they start as null.
    /// </summary>
    [SerializeField]
    private TweenScale[] m_MaleTweenScale = null;

    [SerializeField]
    private TweenScale[] m_FemaleTweenScale = null;


    /// <summary>
    /// Preview roles created by the CreatRole methods; the suit-stage equip and avatar calls act
    /// only on m_RoleGroupSelected.
    /// </summary>
    private RoleGroup m_RoleGroupSelected;
    private RoleGroup m_RoleGroupMale;
    private RoleGroup m_RoleGroupFemale;

    /// <summary>
    /// Each handler added here has a matching removal in OnDisable, so repeated enable and disable
    /// cycles do not stack duplicate handlers.
    /// </summary>
    void OnEnable()
    {
        m_ButtonMale.onClick += OnButtonMaleClick;
        m_ButtonFemale.onClick += OnButtonFemaleClick;
        m_ButtonRandomName.onClick += OnRandomNameClick;
        m_ButtonConfirmGender.onClick += OnCreatConfirmClick;
        m_CheckboxSuit1.onStateChange += OnSuit1Select;
        m_CheckboxSuit2.onStateChange += OnSuit2Select;
        m_CheckboxSuit3.onStateChange += OnSuit3Select;
        m_CheckboxSuit4.onStateChange += OnSuit4Select;
        m_InputName.onSubmit += OnNameInput;

        m_ButtonReturnConfirmGender.onClick += OnReturnConfigGenderClick;

        // The view passes itself as the event argument, and it does so only after all its handlers
        // are attached.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYERNEW_VIEW_OPEN, this);
    }

    /// <summary>
    /// The close event is raised while the handlers are still attached, and they are removed
    /// afterwards.
    /// </summary>
    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYERNEW_VIEW_CLOSE);

        m_ButtonMale.onClick -= OnButtonMaleClick;
        m_ButtonFemale.onClick -= OnButtonFemaleClick;
        m_ButtonRandomName.onClick -= OnRandomNameClick;
        m_ButtonConfirmGender.onClick -= OnCreatConfirmClick;
        m_CheckboxSuit1.onStateChange -= OnSuit1Select;
        m_CheckboxSuit2.onStateChange -= OnSuit2Select;
        m_CheckboxSuit3.onStateChange -= OnSuit3Select;
        m_CheckboxSuit4.onStateChange -= OnSuit4Select;
        m_InputName.onSubmit -= OnNameInput;

        m_ButtonReturnConfirmGender.onClick -= OnReturnConfigGenderClick;
    }

    public void ShowSelectGender()
    {
        m_ObjSelectSuit.SetActive(false);
        m_ObjSelectGender.SetActive(true);
        // Play(true) runs the stage-show tween group forward as the gender panel appears.
        m_TweenGroupBGStageShow.Play(true);
    }

    public void ShowSelectSuit()
    {
        // Both gender preview roles are removed before the suit panel opens, so only
        // m_RoleGroupSelected stays on screen.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroupFemale);
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroupMale);

        m_ObjSelectSuit.SetActive(true);
        m_ObjSelectGender.SetActive(false);
        m_TweenGroupBGStageHide.Play(true);
    }

    /// <summary>
    /// Puts the suit-stage tweens and check marks back to their starting state so the screen can be
    /// shown again.
    /// </summary>
    public void ResetTweenAndSuits()
    {
        for (int i = 0; i < m_TweenButtonConfirmSuit.Length; i++)
        {
            m_TweenButtonConfirmSuit[i].enabled = true;
            m_TweenButtonConfirmSuit[i].Reset();
        }

        for (int i = 0; i < m_TransNormal.Length; i++)
        {
            m_TransNormal[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < m_TransChecked.Length; i++)
        {
            m_TransChecked[i].gameObject.SetActive(false);
        }

        // GetComponentInChildren returns the first TweenScale it finds on the group or its
        // children, so both calls on a group reach the same component.
        m_TweenGroupFemaleBG.GetComponentInChildren<TweenScale>().enabled = true;
        m_TweenGroupFemaleBG.GetComponentInChildren<TweenScale>().Reset();
        m_TweenGroupMaleBG.GetComponentInChildren<TweenScale>().enabled = true;
        m_TweenGroupMaleBG.GetComponentInChildren<TweenScale>().Reset();
    }
    /// <summary>
    /// The tween is reset before it is enabled, so each call replays it from the start.
    /// </summary>
    public void PlayChuangJianButtonTween()
    {
        m_TweenChuangJian.Reset();
        m_TweenChuangJian.enabled = true;
    }

    /// <summary>
    /// Swaps the female preview role: any previous role is deleted first, and a null roleInfo
    /// leaves only that deletion done.
    /// </summary>
    public void CreatRoleFemale(RoleInfo roleInfo)
    {
        if (m_RoleGroupFemale != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroupFemale);
        }
        if (roleInfo != null)
        {
            m_RoleGroupFemale = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);

            // The role is linked to its RenderShow target before AllowScale is called on it.
            RoleShowHelper.Link(m_RoleGroupFemale, m_RenderShowFemale);
            m_RoleGroupFemale.AllowScale();
        }
    }

    /// <summary>
    /// Follows the same replace-then-link steps as CreatRoleFemale, using the male field and the
    /// male RenderShow.
    /// </summary>
    public void CreatRoleMale(RoleInfo roleInfo)
    {
        if (m_RoleGroupMale != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroupMale);
        }
        if (roleInfo != null)
        {
            m_RoleGroupMale = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);

            RoleShowHelper.Link(m_RoleGroupMale, m_RenderShowMale);
            m_RoleGroupMale.AllowScale();
        }
    }

    /// <summary>
    /// Follows the same replace-then-link steps for the role shown on the suit panel; RoleEquip and
    /// RefreshRoleAvatar act on this role.
    /// </summary>
    public void CreatRoleSelected(RoleInfo roleInfo)
    {
        if (m_RoleGroupSelected != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroupSelected);
        }
        if (roleInfo != null)
        {
            m_RoleGroupSelected = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);

            RoleShowHelper.Link(m_RoleGroupSelected, m_RenderShowRole);
            m_RoleGroupSelected.AllowScale();
        }
    }

    /// <summary>
    /// Forwards each code to the single-item overload, which skips zeros; for example, [1001, 0,
    /// 2003] equips two items.
    /// </summary>
    public void RoleEquip(List<int> itemCodes)
    {
        foreach (var itemCode in itemCodes)
        {
            RoleEquip(itemCode);
        }
    }
    /// <summary>
    /// Does not check m_RoleGroupSelected, so CreatRoleSelected must already have built the role; a
    /// code of 0 means no item.
    /// </summary>
    public void RoleEquip(int itemCode)
    {
        if (itemCode != 0)
        {
            m_RoleGroupSelected.Equip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, itemCode);
        }
    }

    /// <summary>
    /// Does nothing until CreatRoleSelected has built a role.
    /// </summary>
    public void RefreshRoleAvatar(AvatarInfo aInfo)
    {
        if (m_RoleGroupSelected != null)
        {
            m_RoleGroupSelected.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, aInfo);
        }
    }

    public void SetName(string name)
    {
        m_InputName.text = name;
    }

    /// <summary>
    /// Any value other than Female takes the male branch.
    /// </summary>
    public void SetGenderButtonBGs(Gender gender)
    {
        if (gender == Gender.Female)
        {
            foreach (var temp in m_ObjFemaleButtonBGs)
            {
                temp.SetActive(true);
            }
            foreach (var temp in m_ObjMaleButtonBGs)
            {
                temp.SetActive(false);
            }
        }
        else
        {
            foreach (var temp in m_ObjFemaleButtonBGs)
            {
                temp.SetActive(false);
            }
            foreach (var temp in m_ObjMaleButtonBGs)
            {
                temp.SetActive(true);
            }
        }
    }


    /// <summary>
    /// The background tween starts at once, and the gender events follow after the coroutine's
    /// delay.
    /// </summary>
    private void OnButtonMaleClick(GameObject obj)
    {
        m_TweenGroupMaleBG.Play(true);
        StartCoroutine(OnGenderButtonClick(Gender.Male));
    }

    /// <summary>
    /// Waits 0.5 s of scaled time, then raises the gender choice before the confirm event, so
    /// listeners get the gender first. Each click starts its own coroutine, so two quick clicks
    /// raise both events twice. If the GameObject is deactivated during the wait, the coroutine
    /// stops and neither event fires.
    /// </summary>
    IEnumerator OnGenderButtonClick(Gender gender)
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_GENDER_CLICK, gender);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_CREATECONFIRM_CLICK);
    }

    private void OnButtonFemaleClick(GameObject obj)
    {
        m_TweenGroupFemaleBG.Play(true);
        StartCoroutine(OnGenderButtonClick(Gender.Female));

    }

    private void OnRandomNameClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_RANDOMNAME_CLICK);
    }

    /// <summary>
    /// Only submitted text is forwarded, and it goes out as the event argument.
    /// </summary>
    private void OnNameInput(string name)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_NAME_SUBMIT, name);
    }

    /// <summary>
    /// This confirm button raises NEWPLAYER_SELECTALLCONFIRM_CLICK, which is a different event from
    /// the NEWPLAYER_CREATECONFIRM_CLICK that the gender buttons raise.
    /// </summary>
    private void OnCreatConfirmClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_SELECTALLCONFIRM_CLICK);
    }

    /// <summary>
    /// Both checking and unchecking raise the event, with the suit index and the new state.
    /// </summary>
    private void OnSuit1Select(bool state)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_SUIT_CLICK, 0, state);
    }
    private void OnSuit2Select(bool state)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_SUIT_CLICK, 1, state);
    }
    private void OnSuit3Select(bool state)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_SUIT_CLICK, 2, state);
    }
    private void OnSuit4Select(bool state)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_SUIT_CLICK, 3, state);
    }
    private void OnReturnConfigGenderClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_RETURNCONFIRMGENDER_CLICK);
    }

    /// <summary>
    /// Each tween is reset before it is enabled so it replays from the start; any value other than
    /// Female plays the male set.
    /// </summary>
    public void PlaySuitTweenScale(Gender gender)
    {
        if (gender == Gender.Female)
        {
            for (int i = 0; i < m_FemaleTweenScale.Length; i++)
            {
                m_FemaleTweenScale[i].Reset();
                m_FemaleTweenScale[i].enabled = true;
            }
        }
        else
        {
            for (int i = 0; i < m_MaleTweenScale.Length; i++)
            {
                m_MaleTweenScale[i].Reset();
                m_MaleTweenScale[i].enabled = true;
            }
        }

    }
}
