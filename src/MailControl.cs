/*
 * Controller for the mail view. It binds UI click events and server acknowledgement events to
 * handlers, reads and updates the shared MailData through DataShortcut, sends requests through
 * MailMessage, and drives the view. Opening the view clears the cached mail and requests page 1.
 * Reading a mail selects it, and either asks the server for it or shows content that has already
 * been loaded. Successful attachment and delete acknowledgements remove the mail and then re-read
 * whatever mail is at the adjusted selection index. Claim-all is throttled, and scrolling past the
 * middle of the loaded pages requests the next page.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailControl : BaseViewControl<MailView>
{
    MailView mView { get { return acn; } }
    /// <summary>
    /// Time.time at which the last claim-all was confirmed. It pairs with the limit below, which is
    /// in seconds.
    /// </summary>
    float m_SendTime = 0;
    float m_LimitSendTime = 3f;

    protected override void OnInit()
    {

	}

    protected override void AddEvent()
    {
		AddOpenViewEvent(GameEvent.MAIL_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.MAIL_VIEW_CLOSE);
		
		AddSingleViewEvent(GameEvent.MAIL_GET_MAIL_LIST_ACK,		OnGetMailListACK);
		AddSingleViewEvent(GameEvent.MAIL_READ_CLICK,				OnReadMailClick);
		AddSingleViewEvent(GameEvent.MAIL_REFRESH_SELECTED_MAIL_ACK, OnRefreshSelectMailACK);
		AddSingleViewEvent(GameEvent.MAIL_GET_ATTACHMENT_CLICK,		OnRequestMailAttachmentClick);
		AddSingleViewEvent(GameEvent.MAIL_GET_ATTACHMENT_ACK,       OnGetMailAttachmentACK);
		AddSingleViewEvent(GameEvent.MAIL_DELETE_CLICK,				OnRequestDeleteMailClick);
		AddSingleViewEvent(GameEvent.MAIL_DELETE_ACK,               OnDeleteMailACK);
		AddSingleViewEvent(GameEvent.MAIL_DELETEALL_CLICK,			OnRequestDeleteAllMailClick);
		AddSingleViewEvent(GameEvent.MAIL_DELETEALL_ACK,            OnDeleteAllMailACK);
		AddSingleViewEvent(GameEvent.MAIL_UPDATE_STATE_ACK,         OnMailStateACK);
		AddSingleViewEvent(GameEvent.MAIL_GET_ALL_ATTACHMENT_CLICK, OnRequestGetAllAttachmentClick);
		AddSingleViewEvent(GameEvent.MAIL_MARRYDIVORCE_CLICK, OnRequestMarryDivorceClick);
		AddSingleViewEvent(GameEvent.MAIL_ADDFRIEND_MARRYDIVORCE_CLICK, OnRequestAddFriendMarryDivorceClick);
		AddSingleViewEvent(GameEvent.MAIL_REFUSE_CLICK, OnRefuseClick);
		AddSingleViewEvent(GameEvent.MAIL_ACCEPT_CLICK, OnAccpetFunClick);
		AddSingleViewEvent(GameEvent.MAIL_SHOW_POPUP_ACK, ShowPopupDialogACK);
		AddSingleViewEvent(GameEvent.MAIL_TOUCH_LIST_CLICK, OnCheckNeedLoadNextPageClick);
		AddSingleViewEvent(GameEvent.MAIL_VIEW_RESET_ACK, ResetDataViewACK);
		
	}

    protected override void OnInitView(params object[] objs)
    {
        if (null != mView)
        {
            // Cached mails are dropped before page 1 is requested, so the list is rebuilt from the
            // reply.
            DataShortcut.M_MailData.ClearMailData();

            MailMessage.RequestMailList(1);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Mail View Missing!");
        }
    }

	protected override void OnUpdate ()
	{
	}

    public override void Reset()
    {
        DataShortcut.M_MailData.ClearMailData();
    }



    void OnGetMailListACK(params object[] objs)
    {
        // The pending attachment and mail changes are accepted after the counts are shown. The
        // detail pane is emptied when no mail is left.
        DataShortcut.M_MailData.MailAttachAccpetChange();
		mView.RefreshReadInfo(DataShortcut.M_MailData.GetHasReadCount().ToString(), DataShortcut.M_MailData.GetNoReadCount().ToString());
        if (DataShortcut.M_MailData.GetMailDataCollectionCount() == 0)
        {
            mView.ClearnMailInfo();
        }
        DataShortcut.M_MailData.MailCollectionAccpetChange();
    }

    void ResetSelect(int mailId)
    {
        List<int> mailDataCollectionsKey = DataShortcut.M_MailData.GetMailDataCollectionKeys();
        // Every mail is deselected and only the one matching mailId is selected again. Selecting a
        // mail also clears its new flag, and an id with no match leaves no mail selected.
        for (int i = 0; i < mailDataCollectionsKey.Count; i++)
        {
            MailInfo mailInfo = DataShortcut.M_MailData.GetMailInfo(mailDataCollectionsKey[i]);
            mailInfo.SetSelect(false);
            if (mailId == mailInfo.GetMailId())
            {
                mailInfo.SetSelect(true);
            }
        }
        DataShortcut.M_MailData.MailCollectionAccpetChange();
    }

    void OnReadMailClick(params object[] objs)
    {
        int index = (int)objs[0];
        // -1 is the index DealWithRemove leaves when the list empties, so the detail pane is
        // simply cleared.
        if (index == -1)
        {
            mView.ClearnMailInfo();
            return;
        }
        // GetMailIdByIndex also stores the index as the collection's selectIndex, which the delete
        // and attachment acks read back.
        int nMailId = DataShortcut.M_MailData.GetMailIdByIndex(index);
        ResetSelect(nMailId);
        // M_IsRequest turns true only after MailInfo.RefreshMail has stored the mail's type and
        // content. Before that, the mail is requested from the server instead of being shown.
        if (!DataShortcut.M_MailData.GetMailInfo(nMailId).M_IsRequest)
        {
            MailMessage.RequestMailToHasRead(nMailId);
        }
        else
        {
            RefreshMail(nMailId);
        }
    }

    void OnRefreshSelectMailACK(params object[] objs)
    {
        int nMailId = (int)objs[0];
        RefreshMail(nMailId);
    }

    void RefreshMail(int nMailId)
    {
        DataShortcut.M_MailData.SetSelectId(nMailId);
        MailInfo infoMail = DataShortcut.M_MailData.GetMailInfo(nMailId);
        // The attachment area is shown only for mails with attachments that are not Pay mails. The
        // attachment list is still set below for a Pay mail that has attachments.
        bool bHasMailAttachment = infoMail.M_HasAttachment && !(infoMail.M_MailType == MailInfo.MailType.Pay);
        mView.SetMailModel(bHasMailAttachment);
        mView.RefreshSelectedMail(infoMail.M_Sender, infoMail.M_Title, infoMail.M_MailContent);
        if (infoMail.M_HasAttachment)
        {
            mView.SetAttachmentList(infoMail.GetMailAttListKey());
        }
        DataShortcut.M_MailData.MailCollectionAccpetChange();

        // The type-specific buttons are shown after HideAllButton. Types without a case, and
        // System, get no extra buttons.
        mView.HideAllButton();

        switch (infoMail.M_MailType)
        { 
            case MailInfo.MailType.Pay: 
                mView.ShowAcceptButton(); 
                mView.ShowRefuseButton(); 
                break;
            case MailInfo.MailType.System: break;
			case MailInfo.MailType.DivorceByAgreement:
				mView.ShowAcceptButton();
				mView.ShowRefuseButton();
				mView.HideDeleteButton();
				break;

			case MailInfo.MailType.MarrySucceed:
				byte cpstate = DataShortcut.GetMyDatail().GetCoupleState();
				// Opening a MarrySucceed mail sets the couple state to MARRIED, unless it is
				// already DIVORCE.
				DataShortcut.GetMyDatail().SetCoupleState(cpstate == (byte)SharkDef.MarryState.DIVORCE ? (byte)SharkDef.MarryState.DIVORCE : (byte)SharkDef.MarryState.MARRIED);
				break;

			case MailInfo.MailType.MarryEscape:
				// Opening a MarryEscape mail resets the couple state to FREE.
				DataShortcut.GetMyDatail().SetCoupleState((byte)SharkDef.MarryState.FREE);
				break;
			case MailInfo.MailType.Unknown:
				mView.HideDeleteButton();
				break;
			case MailInfo.MailType.Divorce:
				mView.ShowDivorceButton();
				break;

        }
    }

	void OnRequestGetAllAttachmentClick(params object[] objs)
	{
        // For example, if a claim-all was confirmed at Time.time 10, a click at 12 only shows the
        // tip, while a click at 13 proceeds. The timestamp is set only when the dialog is
        // confirmed, so cancelling does not start the wait.
        if (Time.time - m_SendTime < m_LimitSendTime)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.XU_YUAN_LOGIC_OK_BUTTON_CLICK_TIP);
            return;
        }
        if (DataShortcut.M_MailData.GetMailDataCollectionCount() < 1)
        {
			PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_373);
			return;
		}


        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["Mailbox_Confirm"], delegate ()
        {
            m_SendTime = Time.time;
            MailMessage.RequestGetAllMailAttach();
        }, null, false, string.Empty, string.Empty, null, null);
    }

    void OnRequestMailAttachmentClick(params object[] objs)
    {
        MailMessage.RequestGetMailAttach(DataShortcut.M_MailData.GetSelectId());
    }

    void OnGetMailAttachmentACK(params object[] objs)
    {
        // On result 0, the optional second argument is the mail id to remove. Result 1 shows key
        // 382, and any other result shows key 371 plus the result, so a result of 2 shows
        // LANGUUAGE_KEY_373.
        int result = (int)objs[0];

        
        if (result == 0)
        {
            if(objs.Length > 1)
            {
                int mailid = (int)objs[1];
                DataShortcut.M_MailData.DealWithRemove(mailid);
                OnReadMailClick(DataShortcut.M_MailData.GetMailDataCollection().selectIndex);
            }
        }
		else if (result == 1)
		{
            mView.PopupNoticeDlg("LANGUUAGE_KEY_382", null, NoticeDlgState.STATE_CHOOSE);
		}
		else
		{
			mView.PopupNoticeDlg("LANGUUAGE_KEY_" + (371 + result), null, NoticeDlgState.STATE_CHOOSE);
		}
    }

    void OnRequestDeleteMailClick(params object[] objs)
    {
        MailInfo infoMail = DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId());

        // Deleting is offered only for Pay mails or mails with an empty attachment list. The
        // confirm callback reads the selected id again when it runs.
        if (infoMail.M_MailType == MailInfo.MailType.Pay || DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId()).GetMailAttachmentCnt() == 0)
        {
            mView.PopupNoticeDlg("NEWMAIL_DLG_DEL_MAIL_TIP", delegate ()
            {
                MailMessage.RequestDeleteMail(DataShortcut.M_MailData.GetSelectId());
            }, NoticeDlgState.STATE_CHOOSE);
        }
        else
        {
			PromptDlg.getInstance.initSimple(LanguageKey.NEWMAIL_DLG_ML_MAILDELETE_ACK_TIP);
        }
    }

    void OnDeleteMailACK(params object[] objs)
    {
        int result = (int)objs[0];
        int mailid = (int)objs[1];
        
        // Result 0 removes the mail and re-reads the mail at the adjusted index, and result 3
        // shows the delete tip. Any other result shows key 367 plus the result, so a result of 1
        // shows LANGUUAGE_KEY_368.
        if (result == 0)
        {
            DataShortcut.M_MailData.DealWithRemove(mailid);
            OnReadMailClick(DataShortcut.M_MailData.GetMailDataCollection().selectIndex);
        }
		else if (result == 3)
		{
			PromptDlg.getInstance.initSimple(LanguageKey.NEWMAIL_DLG_ML_MAILDELETE_ACK_TIP);
		}
		else
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (367 + result)]);
		}
    }

    void OnRequestDeleteAllMailClick(params object[] objs)
    {
        // No request is sent while the cached list is empty.
        if (DataShortcut.M_MailData.GetMailDataCollectionCount() > 0)
        {
            MailMessage.RequestDeleteAllHasReadMail();
        }
    }

    void OnDeleteAllMailACK(params object[] objs)
    {
        // This only empties the detail pane, and only when the cached list is now empty.
        if (DataShortcut.M_MailData.GetMailDataCollectionCount() == 0)
        {
            mView.ClearnMailInfo();
        }
    }

    void OnMailStateACK(params object[] objs)
    {
        mView.RefreshReadInfo(DataShortcut.M_MailData.GetHasReadCount().ToString(), DataShortcut.M_MailData.GetNoReadCount().ToString());
    }

	void OnRequestMarryDivorceClick(params object[] objs)
	{
		// A divorce is requested only when the shown mail's sender equals the player's couple
		// name.
		if (DataShortcut.GetMyDatail().coupleName == mView.getMailSend())
		{
			MailMessage.RequestDivorce();
		}
		else
		{
			PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_448);
		}
	}


	void OnRequestAddFriendMarryDivorceClick(params object[] objs)
	{
		// The first event argument is passed on as text.
		MailMessage.RequestAttentionIt(objs[0].ToString());
	}

	void OnRefuseClick(params object[] objs)
	{
		MailInfo infoMail = DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId());

		if (infoMail.M_MailType == MailInfo.MailType.Pay)
		{
			// A Pay mail's refusal sends no further arguments. A DivorceByAgreement refusal sends
			// the sender and a state. Other types do nothing.
			MailMessage.RequestRefusePay();
		}
		else if (infoMail.M_MailType == MailInfo.MailType.DivorceByAgreement)
		{
			string sender = objs[0].ToString();
			// The state sent is FREE only when the current couple state is FREE. Any other state,
			// DIVORCE included, sends MARRIED.
			MailMessage.RequestRefuseDivorceByAgreement(sender, DataShortcut.GetMyDatail().GetCoupleState() == (byte)SharkDef.MarryState.FREE ? (byte)SharkDef.MarryState.FREE : (byte)SharkDef.MarryState.MARRIED);
		}

	}

	void OnAccpetFunClick(params object[] objs)
	{
		MailInfo infoMail = DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId());

		// Accept acts only on DivorceByAgreement mails, so accepting a Pay mail does nothing in
		// this handler.
		if (infoMail.M_MailType == MailInfo.MailType.DivorceByAgreement)
		{
			string sender = objs[0].ToString();
			MailMessage.RequestAcceptDivorceByAgreement(sender, DataShortcut.GetMyDatail().GetCoupleState() == (byte)SharkDef.MarryState.FREE ? (byte)SharkDef.MarryState.FREE : (byte)SharkDef.MarryState.MARRIED);
		}
	}

	void ShowPopupDialogACK(params object[] objs)
	{
		// dlgType 1 opens a choose dialog, 2 opens an OK-only dialog, and 3 opens the VIP tip.
		// Other values are ignored, and the message argument is optional.
		int dlgType = (int)objs[0];
		string msg = string.Empty;
		if(objs.Length > 1)
		{
			msg = objs[1].ToString();
		}

		if (dlgType == 1)
		{
			mView.PopupNoticeDlg(msg, null, NoticeDlgState.STATE_CHOOSE);
		}
		else if(dlgType == 2)
		{
			mView.PopupNoticeDlg(msg, null, NoticeDlgState.STATE_OK_ONLY);
		}
		else if(dlgType == 3)
		{
			mView.OpenVIPTip();
		}
	}

	void OnCheckNeedLoadNextPageClick(params object[] objs)
	{
		int index = (int)objs[0];
        // With m_curPage 2 and 40 mails per page, the threshold is 60, so touching index 61
        // requests page 3 while more pages remain.
        if(DataShortcut.M_MailData.GetHasMore() && index > DataShortcut.M_MailData.GetCurPageSendLimitCount())
		{
            MailMessage.RequestMailList(DataShortcut.M_MailData.GetNextPage());
		}
	}

	void ResetDataViewACK(params object[] objs)
	{
		mView.ResetView();
	}
}
