/*
 * Connects the scrolling text messages to game events and the server: a send click is filtered and
 * passed to SuperTeamShowMsg.OnBarrageReq, and the matching acknowledgement closes the send box on
 * acn and puts the confirmed text on screen.
 */
using System;

public class BarrageControl : BaseViewControl<BarrageView>
{
    public BarrageControl() : base()
    { 
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.BARRAGE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.BARRAGE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BARRAGE_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.BARRAGE_ADD_ACK, new EventHandler(OnAddBarrageAck));
        AddSingleViewEvent(GameEvent.BARRAGE_ADD_CLICK, new EventHandler(OnAddBarrageClick));
    }
    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
        }
        else 
        {
            LogManager.instance.DebugLogError("Barrage View Missing!");
        }
    }

    private void OnAddBarrageClick(params object[] objs)
    {
        string content = objs[0].ToString();
        // Nothing is sent when the text still equals the SUPERTEAMSHOW_INFO3 entry, which
        // OpenBarrageSend puts into the input box, or when it is empty or only whitespace.
        if(content == UserMgr.getInstance.languageReader["SUPERTEAMSHOW_INFO3"] || content.Trim().Length == 0)
        {
            return;
        }
        SuperTeamShowMsg.OnBarrageReq(content,DataShortcut.M_SuperTeamShowData.GetRoleInfo(DataShortcut.M_SuperTeamShowData.M_CurrentUserindex).M_UserIndex);
    }

    private void OnAddBarrageAck(params object[] objs)
    {
        // Only the acknowledged text is shown, not the locally typed text, and SetLabel on the
        // view drops it while messages are hidden.
        string content = objs[0].ToString();
        acn.CloseBarrageSend();
        acn.SetLabel(content);
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
