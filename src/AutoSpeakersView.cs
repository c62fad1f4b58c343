/*
 * Drives a popup for sending speaker messages through chat. The user picks a use count with add,
 * decrement and max buttons, a scroll bar or a typed number, and the send handler raises an event
 * carrying the message text, the count and a checkbox state. m_CurUseCnt is the one count that
 * every control writes. Each input path updates it, then pushes it to the label, the scroll bar
 * and the button sprites so they agree. Listeners reach the view through the open event raised in
 * Awake and the static instance, and drive the confirm panel and owned-count label from outside.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AutoSpeakersView : BaseView
{
    [SerializeField] PopupClose m_PopupClose;
    [SerializeField] GameObject m_PanelConfirm;
    [SerializeField] UICheckbox m_CheckboxNoConfirm;
    [SerializeField] UILabel m_PanelConfirmContent;
    [SerializeField] UILabel m_PanelCOnfirmCount;
    [SerializeField] UIEventListener m_ButtonCloseConfirmPanel;
    [SerializeField] UILabel m_CntLabel;
    [SerializeField] UISprite m_AddBtn;
    [SerializeField] UISprite m_PlusBtn;
    [SerializeField] UISprite m_MaxBtn;
    [SerializeField] UIScrollBar m_Scrollbar;
    [SerializeField] UIInput m_InputCnt;


    public UIButton btnOK;

    public UIButton btnClose;
    public UILabel btnOKText;
    public UIInput inputText;  
    public UILabel txtOwnedCount;

    UISprite m_SpriteButtonOk = null;

    /// <summary>
    /// Current count chosen in the popup. The buttons keep it between 0 and m_MaxUseCnt, but a
    /// typed number is taken as is.
    /// </summary>
    int m_CurUseCnt = 0;
    int m_MaxUseCnt = 0;

    private int m_iMaxSpeakerCount = 99;
    #region static access
    private static AutoSpeakersView ms_Instance = null;
    public static AutoSpeakersView GetInstance()
    {
        return ms_Instance;
    }
    #endregion

    #region UI Event function
    public void OnConfirmClick()
    {
        // The label only receives int.ToString() output in this class, so Convert.ToInt32 parses
        // it. The same number is taken off the local owned count and reported to ChatManager
        // before the popup closes.
        int iCount = Convert.ToInt32(m_CntLabel.text);

        AutoSpeakersData data = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAutoSpeakersData();
        data.iOwnedSpeakersCount -= iCount;
   
        Singleton<ChatManager>.instance.MinusSpeakers(iCount);  
        CloseDialog();
    }
    #endregion

    #region send button
    void OnOKClick(GameObject obj)
    {
        // Sends the count as label text, not as an int, so listeners get exactly what the user
        // sees.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_BUTTONSEND_CLICK, inputText.text, m_CntLabel.text,cbAddNumber.isChecked);
    }

    #endregion

    public UICheckbox cbAddNumber;

    #region Monobehaviour
    void Awake()
    {
        // Cached here because Update swaps this sprite every frame.
        m_SpriteButtonOk = btnOK.tweenTarget.GetComponent<UISprite>();
        ms_Instance = this;

        m_CheckboxNoConfirm.onStateChange += OnCheckboxNoConfirm;
        m_ButtonCloseConfirmPanel.onClick += HideSendConfirmDlg; 

        // Passes this view so listeners can hold it, and is raised after the handlers above are
        // attached.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_VIEW_OPEN, this);

        // All three buttons share one handler, which tells them apart by comparing the clicked
        // object.
        UIEventListener.Get(m_AddBtn.gameObject).onClick = CntOperate;
        UIEventListener.Get(m_PlusBtn.gameObject).onClick = CntOperate;
        UIEventListener.Get(m_MaxBtn.gameObject).onClick = CntOperate;

        m_Scrollbar.onChange = OnScrollBarChange;

        m_InputCnt.onInputChanged = OnInputDataChange;
    }

    void CntOperate(GameObject btn)
    {
        if (btn == m_AddBtn.gameObject)
        {
            // Add stops at the maximum and decrement stops at zero, so button clicks keep the
            // count in range.
            if (m_CurUseCnt >= m_MaxUseCnt)
            {
                return;
            }

            m_CurUseCnt++;
        }
        else if (btn == m_PlusBtn.gameObject)
        {
            if (m_CurUseCnt <= 0)
            {
                return;
            }

            m_CurUseCnt--;
        }
        else if(btn == m_MaxBtn.gameObject)
        {
            m_CurUseCnt = m_MaxUseCnt;
        }

        // Writing scrollValue can report back through OnScrollBarChange, which recomputes the
        // count with CeilToInt from a float ratio. Restoring the saved value keeps the button
        // result exact.
        var num = m_CurUseCnt;
        SetScrollBarVal();
        m_CurUseCnt = num;

        SetCntLabelVal();
        SetBtnColor();
    }

    void SetBtnColor()
    {
        // Each button shows its alternate sprite when its limit is reached: decrement at zero, and
        // add and max at the maximum.
        m_PlusBtn.spriteName = (m_CurUseCnt == 0) ? "plusan" : "plus";
        m_AddBtn.spriteName = (m_CurUseCnt == m_MaxUseCnt) ? "addan" : "add";
        m_MaxBtn.spriteName = (m_CurUseCnt == m_MaxUseCnt) ? "Maxan" : "Max";
    }

    void OnScrollBarChange(UIScrollBar sb)
    {
        // Rounds up, so any nonzero slider position gives at least one. With a maximum of 10, a
        // value of 0.25 gives CeilToInt(2.5) = 3.
        m_CurUseCnt = Mathf.CeilToInt(sb.scrollValue * m_MaxUseCnt);
        SetCntLabelVal();
        SetBtnColor();
    }

    public void InitMaxCnt()
    {
        // The popup opens at the global maximum, not at zero.
        m_MaxUseCnt = Singleton<GlobalManager>.instance.AutoHornMaxCount;
        m_CurUseCnt = m_MaxUseCnt;
        SetCntLabelVal();
        SetScrollBarVal();
        SetBtnColor();
    }

    private void OnInputDataChange(string str)
    {
        Int32 res = 0;

        // On a failed parse TryParse leaves res at 0, so text such as "abc" clears the field and
        // drives every control to zero. A parsed value above the maximum is kept, not clamped.
        if (!Int32.TryParse(str, out res))
        {
            m_CurUseCnt = 0;
            m_InputCnt.text = string.Empty;

        }

        m_CurUseCnt = res;
        SetScrollBarVal();
        m_CurUseCnt = res;
        SetCntLabelVal();
        SetBtnColor();
    }

    /// <summary>
    /// 使用cnt值显示label
    /// </summary>
    public void SetCntLabelVal()
    {
        m_CntLabel.text = m_CurUseCnt.ToString();
        // Red marks a count above the owned speakers held in the shared game data.
        m_CntLabel.color = (m_CurUseCnt > DataShortcut.M_AutoSpeakeresData.iOwnedSpeakersCount) ? Color.red : Color.white;
    }

    /// <summary>
    /// 使用cnt设置滑动条
    /// </summary>
    public void SetScrollBarVal()
    {
        // Multiplying by 1f forces float division. Integer division would give 0 for any count
        // below the maximum.
        m_Scrollbar.scrollValue = m_CurUseCnt / (m_MaxUseCnt*1f);
    }

    void OpenBuySpeakerCntPanel(GameObject btn)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BAGBATCHUSE_VIEW_CREATE, 900001);
    }

    void OnDestroy()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_VIEW_CLOSE);
        m_CheckboxNoConfirm.onStateChange -= OnCheckboxNoConfirm;
        m_ButtonCloseConfirmPanel.onClick -= HideSendConfirmDlg;
    }

    void Start()
    {
        // Replaces the default of 99 with the global limit.
        m_iMaxSpeakerCount = Singleton<GlobalManager>.instance.autoHornLimit;
        AutoSpeakersData data = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAutoSpeakersData();
    }

    void Update()
    {
        // The && chain stops before Int32.Parse when the label is empty, so the button is enabled
        // only for non-empty text and a count of at least 1.
        btnOK.isEnabled = inputText.text.Length > 0 && m_CntLabel.text.Length > 0 && Int32.Parse(m_CntLabel.text) > 0;
        m_SpriteButtonOk.spriteName = btnOK.isEnabled ? "G_Bt_QueRenDa" : "G_HuiSeBt";
        btnOKText.effectColor = btnOK.isEnabled ? UIHelper.BUTTON_COLOR_PINK : UIHelper.BUTTON_COLOR_GREY;
    
    }
    #endregion

    #region 发送按钮 
    void OnSendConfirmClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_BUTTONSENDCONFIM_CLICK);
    }

    void OnCheckboxNoConfirm(bool check)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_CB_CONFIRM_SELECT, check);
    }

    #endregion

    #region oprate panels
    public void SetLabelLabaCount(int count)
    {
        txtOwnedCount.text = count.ToString();
    }

    public void ShowSendConfirmDlg(string speakerContent, int speakerCount)
    {
        m_PanelConfirm.SetActive(true);
        // The panel is registered with the mask under its own layer name. HideSendConfirmDlg
        // removes it again, so show and hide are meant to be paired.
        PopupMask.instance.Add(m_PanelConfirm.transform, LayerMask.LayerToName(m_PanelConfirm.layer));

        m_PanelConfirmContent.text = speakerContent;
        m_PanelCOnfirmCount.text = speakerCount.ToString();
    }

    /// <summary>
    /// The optional GameObject parameter lets this method serve directly as the close button's
    /// onClick handler.
    /// </summary>
    public void HideSendConfirmDlg(GameObject obj = null)
    {
        m_PanelConfirm.SetActive(false);
        PopupMask.instance.Remove(m_PanelConfirm.transform);
    }

    public void OpenPopupDialog(string message)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, message, NoticeDlgState.STATE_OK_ONLY);
    }

    public void CloseSpeakerPanel()
    {
        m_PopupClose.Close();
    }

    #endregion

    public void ShowPanelBuy()
    {
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(900001, ShopType.Normal, "Dialog1");
    }

    /// <summary>
    /// 购买小喇叭
    /// </summary>
    private void OnPurchaseClick()
    {
        ShowPanelBuy();
    }

    void CloseDialog()
    {
        // Reaches the owning popup through the close button's PopupClose component, which is a
        // different path from CloseSpeakerPanel.
        Popup popup = btnClose.GetComponent<PopupClose>().popupParent;
        popup.ClosePopup();
    }

    private enum eAutoHornClientError
    {
        eAutoHornClientError_LABA_NoUnough = 1,
        eAutoHornClientError_MaxCount = 2,
        eAutoHornClientError_UserMaxCount = 3,
        eAutoHornClientError_IsUsing = 4,
    }

    public void SetUseCnt(int cnt)
    {
        // Changes only the label. m_CurUseCnt, the scroll bar and the sprites keep their old
        // values until the next input.
        m_CntLabel.text = cnt.ToString();
    }
}
