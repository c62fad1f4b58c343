/*
 * Runs the family member management panel: it turns row clicks, identified by data index, into
 * promote, demote, kick, transfer and cancel-transfer requests, and applies successful replies to
 * the shared family data. Opening fills both money labels and the member count, binds the manager
 * collection, then calls UpdateManagerColletion. Promote and demote are sent at once. Kick and
 * transfer first show a confirmation, carry the member ID through the dialog as text, and keep it
 * in m_ReqMemberID, so the reply handler knows which member to pass on. Currency changes reach the
 * labels through USER_PROPERTY_CHANGE.
 */
using UnityEngine;
using System;

public class MyFamilyManagerControl : BaseViewControl<MyFamilyManagerView>
{
    MyFamilyManagerView m_View { get { return acn; } }
    #region Info
    /// <summary>
    /// Index of the row last acted on.
    /// </summary>
    private int m_DataIndex;
    /// <summary>
    /// Member ID of the last confirmed kick or transfer request, used when its reply arrives.
    /// </summary>
    private int m_ReqMemberID;
    #endregion

    #region Method
    protected override void OnInit()
    {
        
    }
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MYFAMILYMANAGER_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MYFAMILYMANAGER_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MYFAMILYMANAGER_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, new EventHandler(PropertyChange));
        AddSingleViewEvent(GameEvent.MYFAMILYMANAGER_PROMOTE_CLICK, new EventHandler(OnPromoteClick));
        AddSingleViewEvent(GameEvent.MYFAMILYMANAGER_DEMOTE_CLICK, new EventHandler(OnDemoteClick));
        AddSingleViewEvent(GameEvent.MYFAMILYMANAGER_KICK_CLICK, new EventHandler(OnKickClick));
        AddSingleViewEvent(GameEvent.MYFAMILYMANAGER_TRANSFER_CLICK, new EventHandler(OnTransferClick));
        AddSingleViewEvent(GameEvent.MYFAMILYMANAGER_TRANSFER_CANCEL_CLICK, new EventHandler(OnTransferCancelClick));
        AddSingleViewEvent(GameEvent.MYFAMILY_KICK_MEMBER_ACK, new EventHandler(OnKickMemberAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_TRANSFER_MASTER_ACK, new EventHandler(OnTransferMasterAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_CANCEL_TRANSFER_ACK, new EventHandler(OnCancelTransferAck));
    }
    protected override void OnCreateView(params object[] objs)
    {
    }
    protected override void OnInitView(params object[] objs)
    {
        if (m_View != null)
        {
            // Both balances are pushed separately on open; later changes arrive through
            // PropertyChange.
            m_View.OnRefreshMoney(userProperty.GCash, DataShortcut.GetMyDetail().M_GoldCash);
            m_View.OnRefreshMoney(userProperty.MCash, DataShortcut.GetMyDetail().M_DiamondCash);
            FamilyData familyData = DataShortcut.M_FamilyData;
            m_View.OnRefreshMemberCount(familyData.GetFamilyMemberCount(DataShortcut.GetMyDetail().GetFamilyID()));
            m_View.OnRefreshDataView(familyData.GetManagerColletion());
            familyData.UpdateManagerColletion();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("MyFamilyManager View Missing!");
        }
    }
    protected override void OnUpdate()
    {

    }
    public override void Reset()
    {
        
    }
    private void PropertyChange(params object[] objs)
    {
        // objs[0] is the property as a boxed int and objs[1] its new value; the view ignores
        // properties other than GCash and MCash.
        int property = (int)objs[0];
        int value = (int)objs[1];
        m_View.OnRefreshMoney((userProperty)property, value);
    }
    private void OnPromoteClick(params object[] objs)
    {
        m_DataIndex = (int)objs[0];
        int memberID;
        string memberName;
        // The row's data index is resolved to a member ID in the manager collection, and the
        // request is sent immediately with no confirmation.
        DataShortcut.M_FamilyData.GetManagerUserInfo(m_DataIndex, out memberID, out memberName);
        FamilyMessage.OnFamilyPromotedToManagerReq(memberID);
    }
    private void OnDemoteClick(params object[] objs)
    {
        m_DataIndex = (int)objs[0];
        int memberID;
        string memberName;
        DataShortcut.M_FamilyData.GetManagerUserInfo(m_DataIndex, out memberID, out memberName);
        FamilyMessage.OnFamilyReduceedToMemberReq(memberID);
    }
    private void OnKickClick(params object[] objs)
    {
        m_DataIndex = (int)objs[0];
        int memberID;
        string memberName;
        DataShortcut.M_FamilyData.GetManagerUserInfo(m_DataIndex, out memberID, out memberName);
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_4],
                   new NoticeDlgControl.NoticeBtnClickWithParam(OnKickCallOk), null, false, string.Empty, string.Empty, string.Empty, null, null, false);
        // SetParam runs after the dialog is popped and attaches the member ID as text. The
        // dialog's callback type takes a string, which OnKickCallOk parses back.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().SetParam(memberID.ToString());
    }
    public void OnKickCallOk(string what)
    {
        // int.Parse throws on text that is not an integer. The ID is stored before sending so
        // OnKickMemberAck can use it. Only one pending ID is kept, so a newer confirmation
        // replaces an older one.
        int memberID = int.Parse(what);
        m_ReqMemberID = memberID;
        FamilyMessage.OnFamilyKickMemberReq(memberID);
    }
    private void OnTransferClick(params object[] objs)
    {
        m_DataIndex = (int)objs[0];
        int memberID;
        string memberName;
        DataShortcut.M_FamilyData.GetManagerUserInfo(m_DataIndex, out memberID, out memberName);
        // The confirmation text is the localized format string filled by string.Format with the
        // member's name; the ID travels separately through SetParam.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_FAMILY_TRANSFER_DLG_TIP], memberName),
                   new NoticeDlgControl.NoticeBtnClickWithParam(OnTransferCallOk), null, false, string.Empty, string.Empty, string.Empty, null, null, false);
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().SetParam(memberID.ToString());
    }
    public void OnTransferCallOk(string what)
    {
        int memberID = int.Parse(what);
        m_ReqMemberID = memberID;
        FamilyMessage.OnFamilTransferMasterReq(memberID);
    }
    private void OnTransferCancelClick(params object[] objs)
    {
        m_DataIndex = (int)objs[0];
        int memberID;
        string memberName;
        DataShortcut.M_FamilyData.GetManagerUserInfo(m_DataIndex, out memberID, out memberName);
        // Cancel carries no member ID: the dialog shows the name, and its parameterless callback
        // sends a bare cancel request.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, string.Format(UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_98], memberName),
                   new NoticeDlgControl.NoticeBtnClick(OnTransferCancelCallOk), null, false, string.Empty, string.Empty, null, null);
    }
    public void OnTransferCancelCallOk()
    {
        FamilyMessage.OnFamilCancelTransferReq();
    }
    private void OnKickMemberAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            // Only code 0 changes data, and the stored m_ReqMemberID is passed rather than the row
            // index.
            DataShortcut.M_FamilyData.RemoveColletionByUserIndex(m_ReqMemberID);
        }
    }
    private void OnTransferMasterAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            // On success, m_ReqMemberID is passed to ChangeTransferUserIndex; a successful cancel
            // passes 0 to the same call.
            DataShortcut.M_FamilyData.ChangeTransferUserIndex(m_ReqMemberID);
            
        }
    }
    private void OnCancelTransferAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            DataShortcut.M_FamilyData.ChangeTransferUserIndex(0);
        }
    }
    #endregion
}
