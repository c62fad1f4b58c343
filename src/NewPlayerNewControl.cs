/*
 * Runs the new-character screen. It registers handlers for the view's lifecycle, for UI clicks and
 * for server replies, and keeps the chosen nickname, gender and suit index between those handlers.
 * The player picks a gender, then moves to a suit screen with one role preview, and confirming
 * sends CharCreateReq. A zero create result requests a channel. The channel reply sends the chosen
 * suit through SelectAvatarReq, and a zero avatar result requests character info. Other create
 * results show a prompt, and results of three or more return to login once the notice is closed.
 * Previews are built from semicolon-separated default part strings held by GlobalManager.
 */
using UnityEngine;

public class NewPlayerNewControl : BaseViewControl<NewPlayerNewView>
{
    /// <summary>
    /// Filled either by a name submit or by a random draw, and sent as it stands by
    /// OnSelectAllConfirm.
    /// </summary>
    string m_NickName = string.Empty;
    Gender m_GenderSelected = Gender.Male;
    /// <summary>
    /// Column index into the current gender's part tables. -1 means no suit is chosen, and then
    /// OnChannelSelAck sends an empty list.
    /// </summary>
    int suitSelected = -1;


    public NewPlayerNewControl()
    {

    }
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.NEWPLAYERNEW_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.NEWPLAYERNEW_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.NEWPLAYERNEW_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.NEWPLAYER_NAME_SUBMIT, OnNameSubmit);
        AddSingleViewEvent(GameEvent.NEWPLAYER_RANDOMNAME_CLICK, OnRandomNameClick);
        AddSingleViewEvent(GameEvent.NEWPLAYER_CREATECONFIRM_CLICK, OnCreatConfirmClick);
        AddSingleViewEvent(GameEvent.NEWPLAYER_GENDER_CLICK, OnButtonGenderClick);
        AddSingleViewEvent(GameEvent.NEWPLAYER_SUIT_CLICK, OnSelectSuitClick);
        AddSingleViewEvent(GameEvent.NEWPLAYER_CREATPLAYER_ACK, OnCharCreateAck);
        AddSingleViewEvent(GameEvent.NEWPLAYER_SELECTALLCONFIRM_CLICK, OnSelectAllConfirm);
        AddSingleViewEvent(GameEvent.CHANNEL_SEL_ACK, OnChannelSelAck);
        AddSingleViewEvent(GameEvent.NEWPLAYER_SELECTAVATAR_ACK, OnSelectAvatarAck);
        AddSingleViewEvent(GameEvent.NEWPLAYER_RETURNCONFIRMGENDER_CLICK, OnReturnConfirmGenderClick);
    }

    /// <summary>
    /// When present, objs[0] must be a boxed bool. The flag is stored on the shared data before the
    /// room switch is triggered.
    /// </summary>
    protected override void OnCreateView(params object[] objs)
    {
        if (objs.Length > 0)
        {
            DataShortcut.M_NewPlayerNewData.M_RoleCreated = (bool)objs[0];
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateNewPlayerNew);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // InitData builds the name patterns and part tables and then calls this callback
            // before it returns, so the random name drawn below already has its tables.
            DataShortcut.M_NewPlayerNewData.InitData(() =>
            {
                acn.ShowSelectGender();

                CreatPlayerFemale(Singleton<GlobalManager>.instance.defaultFemaleAvatarParts.Split(';'));
                CreatPlayerMale(Singleton<GlobalManager>.instance.defaultMaleAvatatParts.Split(';'));
                // The draw uses whichever gender is held at this point, which is Male after
                // construction or Reset.
                OnRandomNameClick();
                HideSceneLoad.ShowScene = true;

            });

            DataShortcut.M_InterActiveCommunityData.IsFirstEnter = true ;
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("NewPlayerNew View Missing!");
        }
    }

    protected override void OnUpdate()
    {


    }

    /// <summary>
    /// Only gender and suit return to their starting values; the nickname is kept.
    /// </summary>
    public override void Reset()
    {
        m_GenderSelected = Gender.Male;
        suitSelected = -1;
    }

    void OnNameSubmit(params object[] objs)
    {
        m_NickName = objs[0].ToString();
    }

    void OnButtonGenderClick(params object[] obj)
    {
        m_GenderSelected = (Gender)((int)obj[0]);
    }

    void OnRandomNameClick(params object[] objs)
    {
        // The name is shown in the view right away, and it replaces any name submitted earlier.
        m_NickName = DataShortcut.M_NewPlayerNewData.GetRandomName(m_GenderSelected);
        acn.SetName(m_NickName);
    }


    void OnCharCreateAck(params object[] objs)
    {
        // A result of 0 continues to channel entry. Results 1 and 2 show a prompt and stay on this
        // screen. Any other value shows a notice and then returns to login.
        int result = (int)objs[0];
        if (result == 0)
        {
            // The waiting indicator shown here is hidden again in OnChannelSelAck.
            SingletonBehaviour<GameMainControl>.instance.ShowWaiting();
            NewPlayerMessage.NewPlayerEnterChannelReq();
        }
        else if (result == 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_NEW_PLAYER_CHAR_CREAT_ACK_TIP2], "Notice");

        }
        else if (result == 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_200], "Notice");
        }
        else
        {
            LanguageKey[] languageKeys = new LanguageKey[]{LanguageKey.LANGUUAGE_KEY_201, LanguageKey.LANGUUAGE_KEY_202,
                                                           LanguageKey.LANGUUAGE_KEY_203, LanguageKey.LANGUUAGE_KEY_204, LanguageKey.LANGUUAGE_KEY_205};

            if (languageKeys.Length > 0)
            {
                // Results from 3 upward map onto the five keys and are clamped at the last one:
                // result 3 gives index 0, and result 9 gives Min(6, 4) = 4.
                int index = Mathf.Min(result - 3, languageKeys.Length - 1);
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[languageKeys[index]],
                                                                NoticeDlgState.STATE_OK_ONLY, () =>
                {
                    Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLogin);
                });
            }
            else
            {
                Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLogin);
            }
        }
    }

    void OnChannelSelAck(params object[] objs)
    {
        acn.ShowSelectSuit();
        SingletonBehaviour<GameMainControl>.instance.HideWaiting();

        // With no suit chosen, the request goes out with an empty item list.
        if (suitSelected == -1)
        {
            NewPlayerMessage.SelectAvatarReq(new System.Collections.Generic.List<int>());
        }
        else
        {
            NewPlayerMessage.SelectAvatarReq(DataShortcut.M_NewPlayerNewData.GetSuit(m_GenderSelected, suitSelected));
        }
    }

    void OnSelectSuitClick(params object[] objs)
    {
        // objs[1] is a boxed bool that tells selection from deselection. objs[0] is read only when
        // selecting.
        if ((bool)objs[1])
        {
            suitSelected = (int)objs[0];
            acn.RoleEquip(DataShortcut.M_NewPlayerNewData.GetSuit(m_GenderSelected, suitSelected));
        }
        else
        {
            suitSelected = -1;
            // Gender value 0 takes the female defaults and any other value takes the male ones.
            // Each part is re-equipped one at a time because the suit no longer applies.
            string[] parts = (int)m_GenderSelected == 0 ? Singleton<GlobalManager>.instance.defaultFemaleAvatarParts.Split(';') :
                                                            Singleton<GlobalManager>.instance.defaultMaleAvatatParts.Split(';');

            foreach (string p in parts)
            {
                // int.Parse throws on any non-numeric entry, including an empty one left by a
                // trailing semicolon.
                acn.RoleEquip(int.Parse(p));
            }
        }
    }

    /// <summary>
    /// Moves from gender choice to the suit screen. It builds a single preview for the chosen
    /// gender in place of the two gender previews.
    /// </summary>
    void OnCreatConfirmClick(params object[] objs)
    {
        acn.ShowSelectSuit();
        acn.PlaySuitTweenScale(m_GenderSelected);
        acn.PlayChuangJianButtonTween();
        CreatPlayer((int)m_GenderSelected == 0 ? Singleton<GlobalManager>.instance.defaultFemaleAvatarParts.Split(';') :
                                                                Singleton<GlobalManager>.instance.defaultMaleAvatatParts.Split(';'), m_GenderSelected);
        acn.SetGenderButtonBGs(m_GenderSelected);
    }

    void OnSelectAllConfirm(params object[] objs)
    {
        // Sends whatever nickname is held at this moment, whether submitted or random.
        NewPlayerMessage.CharCreateReq(m_NickName, m_GenderSelected);
    }

    void OnReturnConfirmGenderClick(params object[] objs)
    {
        // Restores the gender screen and rebuilds both previews, giving the same state that
        // OnInitView sets up.
        acn.ShowSelectGender();
        acn.ResetTweenAndSuits();
        CreatPlayerFemale(Singleton<GlobalManager>.instance.defaultFemaleAvatarParts.Split(';'));
        CreatPlayerMale(Singleton<GlobalManager>.instance.defaultMaleAvatatParts.Split(';'));
    }

    void OnSelectAvatarAck(params object[] objs)
    {
        // A code of 0 requests character info; any other code is turned into text by
        // MessageErrorHandler.
        int iRet = (int)objs[0];
        if (iRet == 0)
        {
            UserMessage.XG_CHARINFO_REQ();
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(iRet), "Notice");
        }
        
    }

    /// <summary>
    /// playerParts needs at least five numeric entries, which are passed in order. Extra entries
    /// are ignored, and fewer than five throw.
    /// </summary>
    void CreatPlayer(string[] playerParts, Gender gender)
    {
        RoleInfo roleInfo = new RoleInfo();
        roleInfo.InitMainRoleInfo(gender, string.Empty);
        roleInfo.EquipMainRoleDefaultParts(int.Parse(playerParts[0]),
                                            int.Parse(playerParts[1]),
                                            int.Parse(playerParts[2]),
                                            int.Parse(playerParts[3]),
                                            int.Parse(playerParts[4]));
        acn.CreatRoleSelected(roleInfo);
    }

    /// <summary>
    /// Parses the parts the same way CreatPlayer does, with the gender fixed to Female, and passes
    /// the result to the view's female slot.
    /// </summary>
    void CreatPlayerFemale(string[] playerParts)
    {
        RoleInfo roleFemale = new RoleInfo();
        roleFemale.InitMainRoleInfo(Gender.Female, string.Empty);
        roleFemale.EquipMainRoleDefaultParts(int.Parse(playerParts[0]),
                                            int.Parse(playerParts[1]),
                                            int.Parse(playerParts[2]),
                                            int.Parse(playerParts[3]),
                                            int.Parse(playerParts[4]));
        acn.CreatRoleFemale(roleFemale);
    }

    /// <summary>
    /// Parses the parts the same way CreatPlayer does, with the gender fixed to Male, and passes
    /// the result to the view's male slot.
    /// </summary>
    void CreatPlayerMale(string[] playerParts)
    {
        RoleInfo roleMale = new RoleInfo();
        roleMale.InitMainRoleInfo(Gender.Male, string.Empty);
        roleMale.EquipMainRoleDefaultParts(int.Parse(playerParts[0]),
                                            int.Parse(playerParts[1]),
                                            int.Parse(playerParts[2]),
                                            int.Parse(playerParts[3]),
                                            int.Parse(playerParts[4]));
        acn.CreatRoleMale(roleMale);
    }
}
