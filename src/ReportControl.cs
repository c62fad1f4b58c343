/*
 * Shows a report popup for a player, team or blog post and sends the report when it is confirmed.
 * The create event's arguments are stored in m_Objs, and later handlers read them by index.
 * OnInitView shows the reported nickname, and the confirm click picks a sender by report type and
 * then closes the view. Head-photo and team-flag reports are posted as forms to the current
 * server's report address, and blog reports go through FriendsBlogMsg. A successful report shows a
 * prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReportControl : BaseViewControl<ReportView>
{
    /// <summary>
    /// Index 0 holds the report type as a boxed int and index 1 the reported nickname; the later
    /// slots depend on the type.
    /// </summary>
    private object[] m_Objs;

    public ReportControl()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.REPORT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.REPORT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.REPORT_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.REPORT_CONFIRM_CLICK, OnConfirmClick);

    }

    protected override void OnCreateView(params object[] objs)
    {
        // Kept so that OnInitView and OnConfirmClick can read the create-time arguments; the objs
        // they receive themselves are ignored.
        m_Objs = objs;
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.RefreshReportNickname((string)m_Objs[1]);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Report View Missing!");
        }

    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        // After Reset, a new create event must store arguments before the init or confirm handlers
        // index into m_Objs.
        m_Objs = null;
    }

    private void OnConfirmClick(params object[] objs)
    {
        // m_Objs[0] is unboxed as int and then converted. A type outside the three cases sends
        // nothing, but the view is still closed below.
        switch ((ReportType)(int)m_Objs[0])
        {
            case ReportType.HeadPhoto:
                ReportHeadPhoto();
                break;
            case ReportType.SuperTeamFlag:
                ReportSuperTeamFlag();
                break;
            case ReportType.FriendsBlog:
                ReportFriendsBlog();
                break;
        }
        acn.OnCloseView();
    }

    private void ReportHeadPhoto()
    {
        // reportAddress is the base URL the form is posted to, and address is sent as the server
        // field.
        ServerInfo info = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID);
        string reportAddress = info.reportAddress;
        string address = info.address;
        // Slot 2 must be a boxed int uid, and slots 3 to 5 must be the signature, head and album
        // strings; the nickname comes from slot 1.
        WWWForm form = new WWWForm();
        //服务器
        form.AddField("server", address);
        //	uid : “”,                               //本方(被举报方)的平台Uid
        form.AddField("uid", (int)m_Objs[2]);
        //nickname : “”,			          //本方(被举报)的昵称
        form.AddField("nickname", (string)m_Objs[1]);
        //signature : “”,			          // 被举报方签名
        form.AddField("signature", (string)m_Objs[3]);
        //head : “”,                             //头像地址
        form.AddField("head", (string)m_Objs[4]);
        //album : “”,                             //相册
        form.AddField("album", (string)m_Objs[5]);
        
        // StartCoroutine runs BeginUpload up to its first yield at once, so the upload call is
        // made before OnConfirmClick closes the view.
        acn.StartCoroutine(BeginUpload(reportAddress + "/report", form.data));
    }

    private void ReportSuperTeamFlag()
    {
        ServerInfo info = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID);
        string reportAddress = info.reportAddress;
        string address = info.address;
        // Slot 2 must be a boxed int group id, slot 3 the team name and slot 4 the picture
        // address.
        WWWForm form = new WWWForm();
        //服务器
        form.AddField("server", address);
        //groupid : 1000,			          //本方(被举报方)的平台GroupID
        form.AddField("groupid", (int)m_Objs[2]);
        //本方(被举报)的战队名字
        form.AddField("groupname", (string)m_Objs[3]);
        //pic : “”,                             //头像地址
        form.AddField("pic", (string)m_Objs[4]);
        
        acn.StartCoroutine(BeginUpload(reportAddress + "/sg/sgreport", form.data));
    }

    /// <summary>
    /// The coroutine only starts the upload and yields once; the result arrives later in the
    /// callback. Success shows a localized prompt, and failure is only logged.
    /// </summary>
    IEnumerator BeginUpload(string url, byte[] bytes)
    {
        Singleton<LogManager>.instance.DebugLog("BeginUpload 1");
        WebUploadToFileServer.UploadToGallery(url, bytes, delegate(bool isSuccess, string key)
        {
            Singleton<LogManager>.instance.DebugLogError("isSuccess : " + isSuccess + " ,key: " + key);
            if (isSuccess)
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["REPORT_SUCCESS"], -250f);
            }
        });
        yield return 1;
    }
    private void ReportFriendsBlog()
    {
        // Slots 1 to 13 are passed in order, with slot 2 a boxed long and slot 13 a List<string>.
        // A slot of the wrong type throws before any request is sent.
        FriendsBlogMsg.OnReportReq((long)m_Objs[2], (string)m_Objs[1], (string)m_Objs[3], (string)m_Objs[4], (string)m_Objs[5], (int)m_Objs[6], (string)m_Objs[7], (int)m_Objs[8], (string)m_Objs[9], (int)m_Objs[10], (int)m_Objs[11], (string)m_Objs[12], (List<string>)m_Objs[13], (bool success) =>
        {
            if (success)
            {
                PromptDlg.getInstance.initSimple(LanguageKey.REPORT_SUCCESS, -250f);
            }
        });
    }

    private static System.Action<bool> _callback;
    
}
