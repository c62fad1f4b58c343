/// <summary>
/// Controller without a view that listens for a ladder team invite, shows a confirm dialog naming
/// the inviter, and answers the invite using the team id stored in the ladder data.
/// </summary>
public class CommonControl : BaseControl 
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.LADDER_INVITE_MSG_TEAM_ADD, LadderNoticeOpen);
    }

    public override void Reset()
    {
    }

    protected override void OnUpdate()
    {
    }

    private void LadderNoticeOpen(params object[] objs)
    {
        // The event's first argument must be the inviter's nickname as a string.
        string nickName = (string)objs[0];
        string msg = string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Invite], nickName);
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, msg, OnLadderOkClick, OnLadderCancelClick);
    }

    private void OnLadderOkClick()
    {
        int teamId = DataShortcut.M_LadderData.M_inviter.teamId;
        // OK sends 0 and cancel sends 1 as the first argument, both with the stored inviter's team
        // id.
        LadderMessage.LM_INVITE_TEAM_ACCEPT_REQ(0, teamId);
    }

    private void OnLadderCancelClick()
    {
        int teamId = DataShortcut.M_LadderData.M_inviter.teamId;
        LadderMessage.LM_INVITE_TEAM_ACCEPT_REQ(1, teamId);
    }
}
