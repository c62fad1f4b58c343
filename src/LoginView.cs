/*
 * Login screen view. Awake raises LOGIN_VIEW_OPEN with this view, and destruction raises
 * LOGIN_VIEW_CLOSE; a control registered for these events then drives the view. Start asks for the
 * game notice and opens the notice panel only when the text differs from the copy saved in
 * PlayerPrefs, then saves the new text, so each distinct notice pops up once per device. The
 * public methods let the controller set the version and server labels.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// 登录界面类.
/// </summary>
public class LoginView : BaseView
{
    /// <summary>
    /// 资源版本文本.
    /// </summary>
    [SerializeField]
    private UILabel m_ResourcesLabel;

    /// <summary>
    /// 服务器文本.
    /// </summary>
    [SerializeField]
    private UILabel m_WebLabel;
    
    /// <summary>
    /// 服务器列表界面.
    /// </summary>
    [SerializeField]
    private GameObject m_PanelPatchList;

    [SerializeField]
    private GameObject m_PanelGameNotice;

    [SerializeField]
    private UILabel m_LabelGameNotice;


    private RequestErrorCode m_RequestErrorCode;
    /// <summary>
    /// The component is added on first access; the null check also treats a destroyed component as
    /// missing and adds a new one.
    /// </summary>
    private RequestErrorCode M_RequestErrorCode
    {
        get
        {
            if (m_RequestErrorCode == null)
            {
                m_RequestErrorCode = gameObject.AddComponent<RequestErrorCode>();
            }
            return m_RequestErrorCode;
        }
    }

    private void Awake()
    {
        //发送GameEvent.LOGIN_VIEW_OPEN的Event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOGIN_VIEW_OPEN, this);
    }

    private void Start()
    {
        M_RequestErrorCode.UpdateCurFailureStep(Flow.Invaild, ErrorCode.GameNotice, string.Empty, (title, error) =>
        {
            // The label is always updated, even when the panel stays closed.
            m_LabelGameNotice.text = error;
            string strResult = UnityEngine.PlayerPrefs.GetString("GameNotice");
            // Example: saved "A" and received "A" keeps the panel closed; received "B" opens it
            // and saves "B" for next time.
            if(error != strResult)
            {
                OpenGameNoticeView();
                UnityEngine.PlayerPrefs.SetString("GameNotice", error);
            }
        });
    }

    private void OnDestroy()
    {
        //发送GameEvent.LOGIN_VIEW_CLOSE的Event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOGIN_VIEW_CLOSE);
    }

    /// <summary>
    /// 初始化版本信息部件.
    /// </summary>
    /// <param name="resVer"></param>
    public void InitVersionWidgets(string resVer)
    {
        // The version string goes into the label's param field, not into its text.
        m_ResourcesLabel.param = resVer;
    }

    /// <summary>
    /// 刷新网络文本.
    /// </summary>
    /// <param name="value"></param>
    public void RefreshWebLabel(string value)
    {
        m_WebLabel.text = value;
    }

    /// <summary>
    /// 打开服务器列表.
    /// </summary>
    private void OpenPatchDlg()
    {
        //发送GameEvent.SERVERLIST_VIEW_CREATE的Event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SERVERLIST_VIEW_CREATE, m_PanelPatchList);
    }

    private void OpenGameNoticeView()
    {
        SetGameObjectActive(m_PanelGameNotice, true);
    }

    private void CloseGameNoticeView()
    {
        SetGameObjectActive(m_PanelGameNotice, false);
    }
}
