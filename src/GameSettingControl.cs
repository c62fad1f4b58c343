/*
 * Connects the game-setting view to the shared GameSettingData. When the view initialises or a
 * refresh event fires, every widget is redrawn from that data. Toggle and button events become
 * either save requests or direct calls to the data's setters. Each save request sends the full set
 * of three values: background volume, forbid-invite byte and tip state. The field that did not
 * change is read back from the current data, so a single setting is never sent on its own.
 */
using UnityEngine;

public class GameSettingControl : BaseViewControl<GameSettingView>
{
    #region override method

    protected override void OnInit()
    {

    }

    /// <summary>
    /// The three save handlers are registered with AddCustomerEvent, and none of them read acn.
    /// RefreshUI and OnHelpStateChange do use acn, and they are registered with AddSingleViewEvent.
    /// </summary>
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.GAMESETTING_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.GAMESETTING_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.GAMESETTING_VIEW_CLOSE);

        AddCustomerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, OnForbitInviteStateChange);
        AddCustomerEvent(GameEvent.GAMESETTING_TIP_STATE_CHANGE, OnTipStateChange);
        AddCustomerEvent(GameEvent.GAMESETTING_MUSIC_STATE_CHANGE,OnMusicStateChange);
        AddSingleViewEvent(GameEvent.GAMESETTING_REFRESH, RefreshUI);
        AddSingleViewEvent(GameEvent.GAMESETTING_HELP_STATE_CHANGE,OnHelpStateChange);
        AddSingleViewEvent(GameEvent.GAMESETTING_COPY_CLICK, CopyNickName);
        AddSingleViewEvent(GameEvent.GAMESETTING_PLAYER_COUNT_BTN_CLICK, OnPlayerCountBtnClick);
        AddSingleViewEvent(GameEvent.GAMESETTING_PARTICLE_BTN_CLICK, OnParticleBtnClick);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    /// <summary>
    /// RefreshUI dereferences acn, so it runs only once the view is bound. Otherwise an error is
    /// logged and the widgets keep whatever state they were created with.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            RefreshUI();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("GameSetting View Missing!");
        }
    }

    /// <summary>
    /// The invite widget gets the negation of IsForbidInvite, so its on state means invites are
    /// allowed. HideReplayKitWidgets runs after the replay widgets are refreshed, so they end up
    /// hidden whatever GetReplayKitIsOn returned. objs is not read, which lets this method serve as
    /// an event handler too.
    /// </summary>
    void RefreshUI(params object[] objs)
    {
        acn.RefreshInviteWidgets(!DataShortcut.M_GetGameSettingData.IsForbidInvite());
        acn.RefreshTipWidgets(DataShortcut.M_GetGameSettingData.IsPopupTip());
        acn.RefreshReplayKitWidgets(DataShortcut.M_GetGameSettingData.GetReplayKitIsOn());
        acn.RefreshPlayerCountLevel(DataShortcut.M_GetGameSettingData.M_PlayerCountLevel);
        acn.RefreshSrceenPlayerParticleShow(DataShortcut.M_GetGameSettingData.M_SrceenPlayerParticleShow);
        acn.HideReplayKitWidgets();
    }


    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }
    #endregion

    /// <summary>
    /// Copies the local player's strUserId to the clipboard. It then shows a prompt with the
    /// localized copy-success text, passing -250f straight through to initSimple.
    /// </summary>
    private void CopyNickName(params object[] objs)
    {
        CommonUtil.CopyToClipBoard(DataShortcut.GetMyDatail().strUserId);
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LANGUUAGE_COPY_SUCCESS"], -250f);
    }

    #region custom
    /// <summary>
    /// Does nothing while the guide manager's isInviteOn is false, so no request is sent. objs[0]
    /// must be a boxed int; any other boxed type makes the cast throw. The (byte) casts keep only
    /// the low 8 bits.
    /// </summary>
    private void OnForbitInviteStateChange(params object[] objs)
    {
        if (!SingletonBehaviour<NewPlayerGuideManager>.instance.isInviteOn) return;

        int isChecked = (int)objs[0];
        GameSettingData data = DataShortcut.M_GetGameSettingData;
        GameCommonMessage.OnSaveConfigReq((byte)data.GetBGVolume(), (byte)isChecked, data.GetTipState());
    }

    /// <summary>
    /// Sends the new tip state from objs[0] together with the stored volume and the stored
    /// forbid-invite byte.
    /// </summary>
    private void OnTipStateChange(params object[] objs)
    {
        int tipState = (int)objs[0];
        GameSettingData data = DataShortcut.M_GetGameSettingData;
        GameCommonMessage.OnSaveConfigReq((byte)data.GetBGVolume(), data.GetForbidInviteStateByte(), (byte)tipState);
    }

    /// <summary>
    /// objs is not read. The request carries whatever volume the data holds when the event fires,
    /// plus the other two stored values.
    /// </summary>
    private void OnMusicStateChange(params object[] objs)
    {
        GameSettingData data = DataShortcut.M_GetGameSettingData;
        GameCommonMessage.OnSaveConfigReq((byte)data.GetBGVolume(), data.GetForbidInviteStateByte(), data.GetTipState());
    }
    private void OnHelpStateChange(params object[] objs)
    {
        acn.ShowHelpPanel();
    }

    /// <summary>
    /// Stores the level only in local data. Unlike the toggles above, no save request is sent.
    /// </summary>
    private void OnPlayerCountBtnClick(params object[] objs)
    {
        int level = (int)objs[0];
        DataShortcut.M_GetGameSettingData.SetPlayerCountLevel(level);

    }
    /// <summary>
    /// objs[0] must be a boxed bool. The value is only stored locally and no request is sent.
    /// </summary>
    private void OnParticleBtnClick(params object[] objs)
    {
        bool show = (bool)objs[0];
        DataShortcut.M_GetGameSettingData.SetSrceenPlayerParticleShow(show);
    }
    #endregion
}
