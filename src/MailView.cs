/*
 * Shows the mail list and the selected mail, and turns every list or button click into a game
 * event for the controller. While enabled, the list is bound to the mail data collection and each
 * widget has its handler; OnDisable removes the same set. The controller fills the detail area
 * through the public methods. ClearnMailInfo empties and hides it, SetMailModel shows it,
 * RefreshSelectedMail fills it, and the button methods set which actions are offered. The sender
 * kept by RefreshSelectedMail goes out with the accept, refuse and add-friend clicks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mail box: the mail list, the selected mail (sender, title, content, attachments) and its
/// buttons. It raises MAIL_VIEW_OPEN with itself when enabled and the click events that
/// MailControl answers.
/// </summary>
public class MailView : BaseView
{
    [SerializeField]
    private UIDataView m_MailList;
    [SerializeField]
    private GridIntContents m_AttachmentGrid;
    [SerializeField]
    private GameObject m_MailInfo;
    [SerializeField]
    private GameObject m_AttachmentPanel;
    [SerializeField]
    private UILabel m_LblSender;
    [SerializeField]
    private UILabel m_LblTitle;
    [SerializeField]
    private UILabel m_LblContent;
    [SerializeField]
    private UILabel m_LblHasRead;
    [SerializeField]
    private UILabel m_LblNoRead;
    [SerializeField]
    private UIEventListener m_BtnClose;
    [SerializeField]
    private UIEventListener m_BtnGetAttachment;
    [SerializeField]
    private UIEventListener m_BtnGetAll;
    [SerializeField]
    private UIEventListener m_BtnDelete;
    [SerializeField]
    private UIEventListener m_BtnDeleteAll;
    [SerializeField]
    private UIEventListener m_BtnAccept;
    [SerializeField]
    private UIEventListener m_BtnRefuse;
    [SerializeField]
    private UIEventListener m_BtnDivorce;
    [SerializeField]
    private UIEventListener m_BtnAddFriend;

    /// <summary>
    /// Sender of the selected mail. It is empty until RefreshSelectedMail runs and is emptied again
    /// by ClearnMailInfo, so an accept or refuse click made with no mail selected sends an empty
    /// string.
    /// </summary>
    private string m_Sender = string.Empty;

    private void OnEnable()
    {
        // The collection is fetched again on every enable, so the list binds to whatever the mail
        // data holds at that moment.
        m_MailList.DataCollection = DataShortcut.M_MailData.GetMailDataCollection();
        m_MailList.ItemClicked += OnMailClick;
        m_BtnClose.onClick += OnCloseClick;
        m_BtnGetAttachment.onClick += OnGetAttachmentClick;
        m_BtnGetAll.onClick += OnGetAllClick;
        m_BtnDelete.onClick += OnDeleteClick;
        m_BtnDeleteAll.onClick += OnDeleteAllClick;
        m_BtnAccept.onClick += OnAcceptClick;
        m_BtnRefuse.onClick += OnRefuseClick;
        m_BtnDivorce.onClick += OnDivorceClick;
        m_BtnAddFriend.onClick += OnAddFriendClick;
        // The detail area is cleared before MAIL_VIEW_OPEN is raised, so a listener that selects a
        // mail on open is not overwritten afterwards.
        ClearnMailInfo();
        Trigger(GameEvent.MAIL_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        // These are exactly the handlers added in OnEnable. A handler left subscribed here would
        // be added a second time on the next enable and then fire twice per click.
        m_MailList.ItemClicked -= OnMailClick;
        m_BtnClose.onClick -= OnCloseClick;
        m_BtnGetAttachment.onClick -= OnGetAttachmentClick;
        m_BtnGetAll.onClick -= OnGetAllClick;
        m_BtnDelete.onClick -= OnDeleteClick;
        m_BtnDeleteAll.onClick -= OnDeleteAllClick;
        m_BtnAccept.onClick -= OnAcceptClick;
        m_BtnRefuse.onClick -= OnRefuseClick;
        m_BtnDivorce.onClick -= OnDivorceClick;
        m_BtnAddFriend.onClick -= OnAddFriendClick;
        Trigger(GameEvent.MAIL_VIEW_CLOSE);
    }

    /// <summary>
    /// Forwards the event to the shared game event control. The extra values arrive as an object
    /// array, so listeners read them in the order they are passed here.
    /// </summary>
    private static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    public string getMailSend()
    {
        return m_Sender;
    }

    public void RefreshReadInfo(string hasRead, string noRead)
    {
        m_LblHasRead.text = hasRead;
        m_LblNoRead.text = noRead;
    }

    public void ClearnMailInfo()
    {
        m_Sender = string.Empty;
        m_LblSender.text = string.Empty;
        m_LblTitle.text = string.Empty;
        m_LblContent.text = string.Empty;
        // Hiding the container hides the whole detail area. HideAllButton then puts the action
        // buttons back to their default, with accept, refuse and divorce off and delete on.
        m_MailInfo.SetActive(false);
        HideAllButton();
    }

    public void SetMailModel(bool hasAttachment)
    {
        // The detail area becomes visible, and the attachment panel shows only when the mail has
        // attachments.
        m_MailInfo.SetActive(true);
        m_AttachmentPanel.SetActive(hasAttachment);
    }

    public void RefreshSelectedMail(string sender, string title, string content)
    {
        m_Sender = sender;
        m_LblSender.text = sender;
        m_LblTitle.text = title;
        m_LblContent.text = content;
    }

    /// <summary> The attachments of the selected mail, by their index in it. </summary>
    public void SetAttachmentList(List<int> indexes)
    {
        // The grid is reset and given the new count before its contents are set and its cells
        // refreshed. Calling RefreshCells without Reset could leave cells from the previously
        // selected mail.
        m_AttachmentGrid.resourceGrid.Reset();
        m_AttachmentGrid.resourceGrid.refreshCount = indexes.Count;
        m_AttachmentGrid.intContents = indexes;
        m_AttachmentGrid.resourceGrid.RefreshCells();
    }

    public void HideAllButton()
    {
        m_BtnAccept.gameObject.SetActive(false);
        m_BtnRefuse.gameObject.SetActive(false);
        m_BtnDivorce.gameObject.SetActive(false);
        // Delete is the default action, so the controller calls HideDeleteButton and the Show
        // methods after this to adapt the buttons to the mail type.
        m_BtnDelete.gameObject.SetActive(true);
    }

    public void HideDeleteButton()
    {
        m_BtnDelete.gameObject.SetActive(false);
    }

    public void ShowAcceptButton()
    {
        m_BtnAccept.gameObject.SetActive(true);
    }

    public void ShowRefuseButton()
    {
        m_BtnRefuse.gameObject.SetActive(true);
    }

    public void ShowDivorceButton()
    {
        m_BtnDivorce.gameObject.SetActive(true);
    }

    public void ResetView()
    {
        // Resets the list display and then empties the detail area, so no mail stays selected.
        m_MailList.ViewReset();
        ClearnMailInfo();
    }

    public void PopupNoticeDlg(string languageKey, NoticeDlgControl.NoticeBtnClick confirm, NoticeDlgState state)
    {
        // The message is looked up by its language key in the user's language reader. The dialog
        // has an empty title, and the confirm callback is passed through unchanged.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[languageKey], state, confirm);
    }

    public void OpenVIPTip()
    {
        Trigger(GameEvent.VIPRECHARGE_VIEW_CREATE);
    }

    private void OnMailClick(int cellIndex, int dataIndex, string message)
    {
        // One row click raises two events in this order: touch first, then read. Both carry the
        // data index, which is the mail's position in the collection, not the visible cell index.
        Trigger(GameEvent.MAIL_TOUCH_LIST_CLICK, dataIndex);
        Trigger(GameEvent.MAIL_READ_CLICK, dataIndex);
    }

    private void OnCloseClick(GameObject go)
    {
        // Deactivating the object runs OnDisable, which unsubscribes the handlers and raises
        // MAIL_VIEW_CLOSE.
        gameObject.SetActive(false);
    }

    private void OnGetAttachmentClick(GameObject go)
    {
        Trigger(GameEvent.MAIL_GET_ATTACHMENT_CLICK);
    }

    private void OnGetAllClick(GameObject go)
    {
        Trigger(GameEvent.MAIL_GET_ALL_ATTACHMENT_CLICK);
    }

    private void OnDeleteClick(GameObject go)
    {
        Trigger(GameEvent.MAIL_DELETE_CLICK);
    }

    private void OnDeleteAllClick(GameObject go)
    {
        Trigger(GameEvent.MAIL_DELETEALL_CLICK);
    }

    private void OnAcceptClick(GameObject go)
    {
        Trigger(GameEvent.MAIL_ACCEPT_CLICK, m_Sender);
    }

    private void OnRefuseClick(GameObject go)
    {
        Trigger(GameEvent.MAIL_REFUSE_CLICK, m_Sender);
    }

    private void OnDivorceClick(GameObject go)
    {
        // Divorce sends no arguments, unlike accept, refuse and add-friend, which carry the stored
        // sender.
        Trigger(GameEvent.MAIL_MARRYDIVORCE_CLICK);
    }

    private void OnAddFriendClick(GameObject go)
    {
        Trigger(GameEvent.MAIL_ADDFRIEND_MARRYDIVORCE_CLICK, m_Sender);
    }
}
