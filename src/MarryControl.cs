/// <summary>
/// Marriage proposals made from a player's menu: sends the proposal, asks the player to answer a
/// proposal that arrives, and shows the outcome of the player's own one, a wedding invitation,
/// the love letter purchase and the lifted proposal ban. It has no view of its own.
/// </summary>
public class MarryControl : BaseViewControl<BaseView>
{
    private string m_Proposer = string.Empty;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, OnMarryButtonClick);
        AddCustomerEvent(GameEvent.MARRIAGE_MARRY_ACK, OnMarryAck);
        AddCustomerEvent(GameEvent.MARRIAGE_BUYLOVELETTER, OnBuyLoveLetter);
        AddCustomerEvent(GameEvent.MARRIAGE_CLOSEPANEL, OnBuyLoveLetterAck);
        AddCustomerEvent(GameEvent.MARRIAGE_CANCELFORBIDDEN, OnCancelForbidden);
        AddCustomerEvent(GameEvent.MARRIAGE_ALLOWREQUEST, OnCancelForbiddenAck);
        AddCustomerEvent(GameEvent.MARRIAGE_SHOWINVITE, OnShowInvite);
    }

    protected override void OnInitView(params object[] objs)
    {
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        m_Proposer = string.Empty;
    }

    private void OnMarryButtonClick(params object[] objs)
    {
        string nickName = (string)objs[0];
        // A married player, or one proposing to themself, gets a prompt and sends nothing.
        if (DataShortcut.GetMyDatail().IsMarried() || nickName == DataShortcut.GetMyDatail().M_NickName)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_MRGAPP_ACK_TIP1], -250f);
            return;
        }
        MarryMessage.MG_MRGAPP_REQ(nickName);
    }

    private void OnMarryAck(params object[] objs)
    {
        int result = (int)objs[0];
        string nickName = (string)objs[1];
        if (result == 0)
        {
            // A proposal from nickName: OK accepts it, cancel refuses it.
            m_Proposer = nickName;
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
                string.Format(UserMgr.getInstance.languageReader[LanguageKey.SCENE_MARRY_MARRY], nickName),
                OnAcceptProposal, OnRefuseProposal);
        }
        else if (result >= 1 && result <= 3)
        {
            // Results 1 to 3 map to STATE_MARRY_MG_MRGAPP_ACK_TIP2 to TIP4.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_MARRY_MG_MRGAPP_ACK_TIP" + (result + 1)], -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
        }
    }

    private void OnAcceptProposal()
    {
        MarryMessage.MG_MRGACP_REQ(m_Proposer, 1);
    }

    private void OnRefuseProposal()
    {
        MarryMessage.MG_MRGACP_REQ(m_Proposer, 0);
    }

    private void OnBuyLoveLetter(params object[] objs)
    {
        MarryMessage.MR_BUY_LOVEBOOK_REQ();
    }

    private void OnBuyLoveLetterAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
        }
    }

    private void OnCancelForbidden(params object[] objs)
    {
        MarryMessage.MR_CANCEL_FORBIDDEN_REQ();
    }

    private void OnCancelForbiddenAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
        }
    }

    private void OnShowInvite(params object[] objs)
    {
        string nickName = (string)objs[0];
        PromptDlg.getInstance.initSimple(string.Format(UserMgr.getInstance.languageReader[LanguageKey.SCENE_MARRY_MY_MARRY_TIP1], nickName), -250f);
    }
}
