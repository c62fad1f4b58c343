/*
 * Runs a single modal notice dialog. A ShowNoticeDlg overload stores the title, content, button
 * texts, layer and callbacks, then loads one of three panel prefabs and instantiates it in
 * OnDlgLoadFinish. The view raises NOTICEDLG_VIEW_OPEN from its Awake, and OnInitView then pushes
 * the stored state onto the view held in acn. Button clicks come back as game events. Each click
 * handler destroys the panel, clears the stored callbacks and then runs the plain or the
 * with-param callback. A Show call made while acn is set only logs an error, and isLoad blocks a
 * second load while one is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NoticeDlgControl : BaseViewControl<NoticeDlgView>
{

    private const string Default_Layer = "Notice";
    private string m_LayerName = Default_Layer;
    /// <summary>
    /// The string passed to the with-param callbacks. It is read when a button is clicked, not when
    /// the dialog is shown.
    /// </summary>
    private string m_CallBackParam = string.Empty;

    private string m_Title;
    private string m_Content;
    // false为粉色按钮，true为黄色按钮
    private bool m_isYellow;
    private string m_ConfirmContent = string.Empty;
    private string m_CancelContent = string.Empty;
    /// <summary>
    /// STATE_CHOOSE shows OK and cancel, STATE_OK_ONLY only the OK button, centred; STATE_NO_BTN
    /// hides both buttons.
    /// </summary>
    private NoticeDlgState m_NoticeState = NoticeDlgState.STATE_CHOOSE;

    /// <summary>
    /// When its type is LeftTime, OnInitView starts a countdown that rewrites the content text and
    /// then closes the dialog.
    /// </summary>
    private NoticeExtraParam m_ExtraParam;

    public delegate void NoticeBtnClick();
    public delegate void NoticeBtnClickWithParam(string param = "");

    /// <summary>
    /// There are two callback pairs. The plain overloads set the plain pair and null the with-param
    /// pair, and the with-param overloads do the reverse, so after any Show call only one pair is
    /// live.
    /// </summary>
    NoticeBtnClick m_ConfirmClick;
    NoticeBtnClick m_CancleClick;
    NoticeBtnClickWithParam m_ConfirmClickWithParam;
    NoticeBtnClickWithParam m_CancelClickWithParam;

    public delegate void NotHintCheck(bool check);

    /// <summary>
    /// A non-null handler makes the "not hint" checkbox visible (see OnInitView) and receives every
    /// toggle of it.
    /// </summary>
    NotHintCheck m_NotHintCheck;
    /// <summary>
    /// The checked state the checkbox starts with. Only the with-param overloads set it; Reset
    /// clears it.
    /// </summary>
    bool m_IsNotHintCheck;
    protected override void OnInit()
    {
        SetActive(true);
    }

    protected override void AddEvent()
    {
        // The open and close events are raised by the view's Awake and OnDestroy. The confirm,
        // cancel and check events come from the view's handlers.
        AddOpenViewEvent(GameEvent.NOTICEDLG_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.NOTICEDLG_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.NOTICEDLG_BTNCONFIRM_CLICK, OnBtnConfirmClick);
        AddSingleViewEvent(GameEvent.NOTICEDLG_BTNCANCLE_CLICK, OnBtnCancleClick);
        AddSingleViewEvent(GameEvent.NOTICEDLG_CLOSE_CLICK, OnCloseView);
        AddSingleViewEvent(GameEvent.NOTICEDLG_NOT_HINT_CHECK, OnNotHintCheck);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // The checkbox is shown exactly when a NotHintCheck handler was supplied.
            SetNoticeDlgContent(m_Title, m_Content, m_ConfirmContent, m_CancelContent, m_NotHintCheck != null);
            SetNoticeLayer(m_LayerName);
            acn.SetDlgType(m_NoticeState);
            acn.SetButtonColorShow(m_isYellow);
            // This must run after the content is set, because the countdown builds its text from
            // m_Content.
            SetExtraContent();
            acn.SetCheckBox(m_IsNotHintCheck);
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        m_LayerName = Default_Layer;
        m_NoticeState = NoticeDlgState.STATE_CHOOSE;
        m_ExtraParam = null;
        m_ConfirmContent = string.Empty;
        m_CancelContent = string.Empty;
        m_NotHintCheck = null;
        // Clearing isLoad lets the next Show call load a prefab again.
        isLoad = false;
        m_IsNotHintCheck = false;
        // All three prefabs are unloaded because the one that was loaded depends on the type
        // argument of the last Show call.
        Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/PanelNoticeDlg", "PanelNoticeDlg", OnDlgLoadFinish);
        Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/PanelNoticeDlg_FriendBlog", "PanelNoticeDlg_FriendBlog", OnDlgLoadFinish);
        Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/PanelRelaxationCoinDlg", "PanelRelaxationCoinDlg", OnDlgLoadFinish);
    }

    public void ShowNoticeDlg(string title, string content, NoticeDlgState noticeState, NoticeBtnClick confirmCallBack = null, string confirmContent = "", NotHintCheck notHintCheck = null, int type = 0, NoticeExtraParam extraParam = null)
    {
        // m_NoticeState changes only here, in the with-param state overload and in Reset.
        // Overloads without a state argument reuse whatever state was last set.
        m_NoticeState = noticeState;

        ShowNoticeDlg(title, content, Default_Layer, confirmCallBack, null, confirmContent, string.Empty, notHintCheck, type, extraParam);
    }

    public void ShowNoticeDlg(string title, string content, NoticeBtnClick confirmCallBack = null, NoticeBtnClick CancelCallBack = null, string confirmContent = "", string cancelContent = "", NotHintCheck notHintCheck = null, int type = 0, NoticeExtraParam extraParam = null)
    {
        ShowNoticeDlg(title, content, Default_Layer, confirmCallBack, CancelCallBack, confirmContent, cancelContent, notHintCheck, type, extraParam);
    }
    // isYellow == false为粉色按钮，true为黄色按钮
    public void SetButtonColor(bool isYellow)
    {
        m_isYellow = isYellow;
    }

    public void ShowNoticeDlg(string title, string content, string layerName, NoticeBtnClick confirmCallBack = null, NoticeBtnClick CancelCallBack = null, string confirmContent = "", string cancelContent = "", NotHintCheck notHintCheck = null, int type = 0, NoticeExtraParam extraParam = null)
    {
        // If a second call arrives before the view has opened, acn is still null. Its values
        // replace the stored ones, but LoadNoticeDlg returns early, so no second panel is created.
        if (acn == null)
        {
            m_Title = title;
            m_Content = content;
            m_LayerName = layerName;
            m_ConfirmClick = confirmCallBack;
            m_CancleClick = CancelCallBack;
            // Nulling the with-param pair stops a callback left over from an earlier with-param
            // call from firing on this dialog.
            m_ConfirmClickWithParam = null;
            m_CancelClickWithParam = null;
            m_ConfirmContent = confirmContent;
            m_CancelContent = cancelContent;
            m_NotHintCheck = notHintCheck;
            LoadNoticeDlg(type);
            m_ExtraParam = extraParam;
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("NoticeDlg Already Exist!");
        }
    }

    //Start extra
    public void ShowNoticeDlg(string title, string content, NoticeDlgState noticeState, NoticeBtnClickWithParam confirmCallBack = null, string what = "",string confirmContent = "", NotHintCheck notHintCheck = null, int type = 0, NoticeExtraParam extraParam = null)
    {
        // This hands Default_Layer and a null cancel callback to the layer overload, so this form
        // offers no cancel action.
        m_NoticeState = noticeState;
        m_ConfirmContent = confirmContent;
        m_CallBackParam = what;

        ShowNoticeDlg(title, content, Default_Layer, confirmCallBack, null, what, confirmContent, string.Empty, notHintCheck, type, extraParam);
    }

    public void ShowNoticeDlg(string title, string content, NoticeBtnClickWithParam confirmCallBack = null, NoticeBtnClickWithParam CancelCallBack = null, string what = "", string confirmContent = "", string cancelContent = "", NotHintCheck notHintCheck = null, int type = 0, NoticeExtraParam extraParam = null, bool isNotHintCheck = false)
    {
        ShowNoticeDlg(title, content, Default_Layer, confirmCallBack, CancelCallBack, what, confirmContent, cancelContent, notHintCheck, type, extraParam, isNotHintCheck);
    }

    public void ShowNoticeDlg(string title, string content, string layerName, NoticeBtnClickWithParam confirmCallBack = null, NoticeBtnClickWithParam CancelCallBack = null, string what = "", string confirmContent = "", string cancelContent = "", NotHintCheck notHintCheck = null, int type = 0, NoticeExtraParam extraParam = null, bool isNotHintCheck = false)
    {
        if (acn == null)
        {
            m_Title = title;
            m_Content = content;
            m_LayerName = layerName;
            m_ConfirmClick = null;
            m_CancleClick = null;
            m_CallBackParam = what;
            m_ConfirmClickWithParam = confirmCallBack;
            m_CancelClickWithParam = CancelCallBack;
            m_ConfirmContent = confirmContent;
            m_CancelContent = cancelContent;
            m_NotHintCheck = notHintCheck;
            // This overload family is the only path that sets the initial checkbox state; the
            // plain family keeps the previous value.
            m_IsNotHintCheck = isNotHintCheck;
            LoadNoticeDlg(type);
            m_ExtraParam = extraParam;
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("NoticeDlg Already Exist!");
        }        
    }
    //End extra

    public void SetCallBackParam(string param)
    {
        // This can be called after Show and before a click, because the click handlers copy
        // m_CallBackParam at click time.
        m_CallBackParam = param;
    }

    /// <summary>
    /// True from the moment a load is requested until UnloadPanelRes or Reset clears it.
    /// </summary>
    bool isLoad;
    private void LoadNoticeDlg(int type = 0)
    {
        if (isLoad)
        {
            return;
        }
        isLoad = true;
        // AssetManager is a shared singleton, so its folder is set again before each load.
        Singleton<AssetManager<GameObject>>.instance.folder = "Data";

        // Type 0 loads PanelNoticeDlg and type 2 loads PanelRelaxationCoinDlg. Any other value,
        // for example 1, loads PanelNoticeDlg_FriendBlog.
        if (type == 0)
        {
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "Prefabs/PanelNoticeDlg", "PanelNoticeDlg", OnDlgLoadFinish);
        }
        else if (type == 2)
        {
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "Prefabs/PanelRelaxationCoinDlg", "PanelRelaxationCoinDlg", OnDlgLoadFinish);
        }
        else
        {
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "Prefabs/PanelNoticeDlg_FriendBlog", "PanelNoticeDlg_FriendBlog", OnDlgLoadFinish);
        }
    }

    /// <summary>
    /// Empty button strings leave the prefab's own button labels unchanged, because the view skips
    /// them.
    /// </summary>
    private void SetNoticeDlgContent(string title, string content, string btnConfirmContent, string btnCancelContent, bool showNotHint)
    {
        if (acn != null)
        {
            acn.SetDlgTitle(title);
            acn.SetDlgContent(content);
            acn.SetBtnContent(btnConfirmContent, btnCancelContent);

            acn.SetNotHint(showNotHint);
        }
    }

    private void SetNoticeLayer(string layerName)
    {
        if (acn != null)
        {
            acn.SetDlgLayer(layerName);
        }
    }

    private void SetExtraContent()
    {
        if (m_ExtraParam != null && m_ExtraParam.M_ExtraType == NoticeDlgExtraType.LeftTime)
        {
            acn.StartCoroutine(StartLeftTime());
        }
    }

    /// <summary>
    /// The countdown recomputes whole seconds left every 0.3 s and shows m_Content, then the
    /// number, then the extra suffix. Because the float-to-int cast truncates toward zero, leftTime
    /// stays 0 until about one second past the end time. Only then does the loop end and close the
    /// dialog.
    /// </summary>
    IEnumerator StartLeftTime()
    {
        float endTime = m_ExtraParam.M_LeftTime + Time.time;
        int leftTime = (int)(endTime - Time.time);
        while (leftTime >= 0)
        {
            leftTime = (int)(endTime - Time.time);
            yield return new WaitForSeconds(0.3f);
            string content = m_Content + leftTime + m_ExtraParam.M_Content;
            acn.SetDlgContent(content);
        }
        // This closes the dialog without running any callback.
        OnCloseView();
    }

    private void OnDlgLoadFinish(GameObject asset, params object[] objs)
    {
        // Instantiating runs the view's Awake, which raises NOTICEDLG_VIEW_OPEN and leads to
        // OnInitView.
        GameObject.Instantiate(asset);
    }

    #region View Event

    private void OnBtnConfirmClick(params object[] objs)
    {
        // The panel is destroyed before any callback runs, so a callback that opens a new notice
        // finds isLoad already false.
        UnloadPanelRes();

        NoticeBtnClick confirmClick = m_ConfirmClick;
        NoticeBtnClickWithParam confirmClickWithParam = m_ConfirmClickWithParam;
        string callBackParam = m_CallBackParam;
        // Each callback is cleared before it runs so that a repeated event cannot call it
        // twice.
        m_ConfirmClick = null;
        // m_CallBackParam is cleared only when a with-param callback was stored; a plain confirm
        // leaves it as it was.
        if (confirmClickWithParam != null)
        {
            m_ConfirmClickWithParam = null;
            m_CallBackParam = string.Empty;
        }
        if (confirmClick != null)
        {
            confirmClick();
        }
        if (confirmClickWithParam != null)
        {
            confirmClickWithParam(callBackParam);
        }
    }

    private void OnBtnCancleClick(params object[] objs)
    {
        // This mirrors OnBtnConfirmClick for the cancel pair: destroy the panel, take copies,
        // clear the fields, then invoke.
        UnloadPanelRes();

        NoticeBtnClick cancleClick = m_CancleClick;
        NoticeBtnClickWithParam cancelClickWithParam = m_CancelClickWithParam;
        string callBackParam = m_CallBackParam;
        m_CancleClick = null;
        if (cancelClickWithParam != null)
        {
            m_CancelClickWithParam = null;
            m_CallBackParam = string.Empty;
        }

        if (cancleClick != null)
        {
            cancleClick();
        }

        if (cancelClickWithParam != null)
        {
            cancelClickWithParam(callBackParam);
        }
    }

    /// <summary>
    /// This dismisses the dialog and drops every stored callback and the extra parameter, without
    /// invoking any of them. The countdown uses it too.
    /// </summary>
    private void OnCloseView(params object[] objs)
    {
        UnloadPanelRes();
        m_ConfirmClick = null;
        m_ConfirmClickWithParam = null;
        m_CancleClick = null;
        m_CancelClickWithParam = null;
        m_CallBackParam = string.Empty;
        m_NotHintCheck = null;
        m_ExtraParam = null;
    }

    void UnloadPanelRes()
    {
        // DestroyImmediate runs the view's OnDestroy at once, which removes the popup mask and
        // raises NOTICEDLG_VIEW_CLOSE. acn must be non-null here.
        GameObject.DestroyImmediate(acn.gameObject);
        isLoad = false;
    }
    #endregion


    #region Not Hint Check

    private void OnNotHintCheck(params object[] objs)
    {
        // The view sends the checkbox state as a single boxed bool in objs[0].
        bool check = (bool)objs[0];

        if (m_NotHintCheck != null)
        {
            m_NotHintCheck(check);
        }
    }
    #endregion
}

/// <summary>
/// Holds optional extras for a notice. Until SetLeftTime is called, M_ExtraType keeps the enum's
/// default value.
/// </summary>
public class NoticeExtraParam
{   
    private NoticeDlgExtraType m_ExtraType;
    public NoticeDlgExtraType M_ExtraType { get { return m_ExtraType; } }

    private int m_LeftTime;
    public int M_LeftTime { get { return m_LeftTime; } }

    private string m_Content = string.Empty;
    public string M_Content { get { return m_Content; } }

    public void SetLeftTime(int leftTime, string content)
    {
        // SetLeftTime is the only way to set these values. M_LeftTime is in seconds and content is
        // appended after the number.
        m_ExtraType = NoticeDlgExtraType.LeftTime;
        m_LeftTime = leftTime;
        m_Content = content;
    }
}
