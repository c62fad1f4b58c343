using UnityEngine;

public class FriendsBlogPersonCardView : BaseView
{
    [SerializeField]
    private UILabel m_LblID;
    [SerializeField]
    private UILabel m_LblNickname;
    [SerializeField]
    private UILabel m_LblSubname;
    [SerializeField]
    private UILabel m_LblSubname1;
    [SerializeField]
    private UISprite m_Gender;
    [SerializeField]
    private UISprite m_Gender1;
    [SerializeField]
    private UILabel m_LblAddress;
    [SerializeField]
    private UILabel m_LblProvince;
    [SerializeField]
    private UILabel m_LblCity;
    [SerializeField]
    private UILabel m_LblPersonInfo;
    [SerializeField]
    private UILabel m_LblPersonInfo1;
    [SerializeField]
    private UILabel m_LblBirthDay;
    [SerializeField]
    private UILabel m_LblYear;
    [SerializeField]
    private UILabel m_LblMonth;
    [SerializeField]
    private UILabel m_LblDay;
    [SerializeField]
    private UILabel m_LblSGName;
    [SerializeField]
    private UILabel m_LblFamilyName;
    [SerializeField]
    private UILabel m_LblEmotionState;
    [SerializeField]
    private UILabel m_LblEmotionState1;

    [SerializeField]
    private GameObject m_ObjEditBtn;
    [SerializeField]
    private GameObject m_ObjSaveBtn;
    [SerializeField]
    private GameObject m_ObjNoEdit;
    [SerializeField]
    private GameObject m_ObjEdit;

    [SerializeField]
    private UIBaseDataView[] m_EditsDataView;
    [SerializeField]
    private GameObject[] m_EditObj;
    [SerializeField]
    private UIPopupGrid m_PopupGridGender;
    [SerializeField]
    private UIButtonTween m_GenderTween;
    [SerializeField]
    private UIPopupGrid m_PopupGridEmotion;
    [SerializeField]
    private UIButtonTween m_EmotionTween;

    private EditContent m_EditContent;

    private bool m_PopupGridGenderState;

    private int m_GenderSelectIndex;

    private int m_EmotionSelectIndex;

    [SerializeField]
    private GameObject m_mySelfMarkToBtn;

    [SerializeField]
    private GameObject m_mySelfMark;

    [SerializeField]
    private GameObject m_otherMark;

    [SerializeField]
    private ResourceLoad[] m_Mark1;

    [SerializeField]
    private ResourceLoad[] m_Mark2;

    [SerializeField]
    private Popup m_openOtherMark1;

    [SerializeField]
    private Popup m_openOtherMark2;

    [SerializeField]
    private UISprite m_Vip;

    [SerializeField]
    private UISprite m_MemberVip;

    #region MonoBehaviour

    void OnEnable()
    {
        m_PopupGridGender.ItemSelected += GenderItemSelected;
        m_PopupGridGender.enabled = false;
        m_PopupGridEmotion.ItemSelected += EmotionItemSelected;
        m_PopupGridEmotion.enabled = false;
        for (int i = 0; i < m_EditsDataView.Length; i++)
        {
            m_EditsDataView[i].ItemClicked += ItemClicked;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPERSONCARD_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        m_PopupGridGender.ItemSelected -= GenderItemSelected;
        m_PopupGridEmotion.ItemSelected -= EmotionItemSelected;
        for (int i = 0; i < m_EditsDataView.Length; i++)
        {
            m_EditsDataView[i].ItemClicked -= ItemClicked;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPERSONCARD_VIEW_CLOSE);
        gameObject.SetActive(false);
    }

    #endregion

    public void ClearView()
    {
        RefreshObjState(true);
        m_ObjEditBtn.SetActive(false);
    }

    public void RefreshCardWidget(long id, string nickname, string subName, Gender gender, string address, string personInfo, string birthDay, byte memberVip,byte chargeVip,
        string sgName, string familyName, EmotionState emotionState, bool isSelf)
    {
        m_LblID.text = id.ToString();
        m_LblNickname.text = nickname;
        m_LblSubname.text = subName;
        m_Gender.spriteName = (int)gender == 0 ? "Woman" : "Man";
        m_LblAddress.text = address;
        m_LblPersonInfo.text = personInfo;
        m_LblBirthDay.text = birthDay;
        m_MemberVip.spriteName = "vip" + memberVip;
        m_Vip.spriteName = "vipnew" + chargeVip;
        m_LblSGName.text = sgName;
        m_LblFamilyName.text = familyName;
        m_LblEmotionState.text = SetEmotionState(emotionState);
        //状态(自己状态有修改资料按钮 好友状态无)
        m_ObjEditBtn.SetActive(isSelf);

    }

    private void OnOtherMark1Click()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDMARKDETAIL_VIEW_CREATE, 0, false);
        m_openOtherMark1.Open();
    }

    private void OnOtherMark2Click()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDMARKDETAIL_VIEW_CREATE, 1, false);
        m_openOtherMark2.Open();
    }

    public void RefeshMarkUseWidget(bool isSelf, int markId1, int markId2)
    {
        m_mySelfMarkToBtn.SetActive(isSelf);
        m_mySelfMark.SetActive(isSelf);
        m_otherMark.SetActive(!isSelf);

        int markType = isSelf ? 0 : 1;
        m_Mark1[markType].gameObject.SetActive(true);
        m_Mark2[markType].gameObject.SetActive(true);
        //均有
        if (markId1 > 0 && markId2 > 0)
        {
            m_Mark1[markType].resourceName = markId1.ToString() + "_s";
            m_Mark2[markType].resourceName = markId2.ToString() + "_s";
        }
        else if (markId1 <= 0 && markId2 <= 0)
        {
            m_Mark1[markType].gameObject.SetActive(false);
            m_Mark2[markType].gameObject.SetActive(false);
        }
        else
        {
            m_Mark2[markType].gameObject.SetActive(false);
            if (markId1 > 0)
            {
                m_Mark1[markType].resourceName = markId1.ToString() + "_s";
            }
            else
            {
                m_Mark1[markType].resourceName = markId2.ToString() + "_s";
            }
        }
    }

    private string SetEmotionState(EmotionState emtionState)
    {
        string emtionStateStr = string.Empty;
        switch (emtionState)
        {
            case EmotionState.Secret:
                emtionStateStr = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_PROVINCE_TIP1];
                break;
            case EmotionState.Single:
                emtionStateStr = UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_EMOTION_SINGLE];
                break;
            case EmotionState.ToLove:
                emtionStateStr = UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_EMOTION_TO_LOVE];
                break;
            case EmotionState.InLove:
                emtionStateStr = UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_EMOTION_IN_LOVE];
                break;
        }
        return emtionStateStr;
    }

    #region Event

    private void OnCardIDCopyClick()
    {
        CopyContent(m_LblID.text);
    }

    private void OnCardNicknameCopyClick()
    {
        CopyContent(m_LblNickname.text);
    }

    private void OnCardIntroductionCopyClick()
    {
        CopyContent(m_LblPersonInfo.text);
    }

    private void OnCardSuperGroupCopyClick()
    {
        CopyContent(m_LblSGName.text);
    }

    private void OnCardFamilyCopyClick()
    {
        CopyContent(m_LblFamilyName.text);
    }

    private void CopyContent(string content)
    {
#if UNITY_3_5 || UNITY_4_1 || UNITY_4_2
        return;
#endif
        CommonUtil.CopyToClipBoard(content);
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_COPY], -250);
    }

    /// <summary>
    /// 编辑态编辑资料事件
    /// </summary>
    private void OnEditClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPERSONCARD_EDIT_CLICK);
        RefreshObjState(false);
    }

    /// <summary>
    /// 编辑态保存资料事件
    /// </summary>
    private void OnSaveClick()
    {
        string address = m_LblProvince.text == m_LblCity.text ? m_LblProvince.text : m_LblProvince.text + m_LblCity.text;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPERSONCARD_SAVE_CLICK, m_LblSubname1.text, m_GenderSelectIndex,
        address, m_LblPersonInfo1.text, m_LblYear.text,
        m_LblMonth.text, m_LblDay.text, m_EmotionSelectIndex);
    }

    /// <summary>
    /// 只读状态切换
    /// </summary>
    /// <param name="state">只读</param>
    public void RefreshObjState(bool state)
    {
        m_ObjNoEdit.SetActive(state);
        m_ObjEdit.SetActive(!state);
        m_ObjEditBtn.SetActive(state);
        m_ObjSaveBtn.SetActive(!state);
    }

    /// <summary>
    /// 编辑态刷新数据
    /// </summary>
    public void RefreshEditWidget(Gender gender, string subname, string personInfo, string province, string city,
        string year, string month, string day, EmotionState emotion)
    {
        m_LblSubname1.text = subname;
        m_Gender1.spriteName = (int)gender == 0 ? "Woman" : "Man";
        m_LblPersonInfo1.text = personInfo;
        m_LblProvince.text = province;
        m_LblCity.text = city;
        m_LblYear.text = year.ToString();
        m_LblMonth.text = month.ToString();
        m_LblDay.text = day.ToString();
        m_LblEmotionState1.text = SetEmotionState(emotion);

        m_GenderSelectIndex = (int)gender;
        m_EmotionSelectIndex = (int)emotion;
    }

    private void GenderItemSelected(GameObject selection)
    {
        if (selection != null)
        {
            m_GenderSelectIndex = int.Parse(selection.transform.name);
            m_Gender1.spriteName = m_GenderSelectIndex == 0 ? "Woman" : "Man";
        }
        RefreshGenderPopupGrid(false);
    }

    private void OnGenderEditClick()
    {
        SetSelectEditContent(EditContent.None);
        RefreshGenderPopupGrid(!m_PopupGridGenderState);
    }

    public void RefreshGenderPopupGrid(bool open)
    {
        m_PopupGridGenderState = open;
        m_GenderTween.Play(open);
        m_PopupGridGender.enabled = open;
    }

    private void EmotionItemSelected(GameObject selection)
    {
        if (selection != null)
        {
            m_EmotionSelectIndex = int.Parse(selection.transform.name);
            m_LblEmotionState1.text = SetEmotionState((EmotionState)m_EmotionSelectIndex);
        }
        RefreshEmotionPopupGrid(false);
    }

    private void OnEmotionEditClick()
    {
        SetSelectEditContent(EditContent.None);
        RefreshEmotionPopupGrid(!m_PopupGridGenderState);
    }

    public void RefreshEmotionPopupGrid(bool open)
    {
        m_PopupGridGenderState = open;
        m_EmotionTween.Play(open);
        m_PopupGridEmotion.enabled = open;
    }

    private void OnProvinceClick()
    {
        RefreshSelectEditContent(EditContent.Province);
    }

    private void OnCityClick()
    {
        RefreshSelectEditContent(EditContent.City);
    }

    private void OnYearsClick()
    {
        RefreshSelectEditContent(EditContent.Year);
    }

    private void OnMonthsClick()
    {
        RefreshSelectEditContent(EditContent.Month);
    }

    private void OnDaysClick()
    {
        RefreshSelectEditContent(EditContent.Day);
    }

    #endregion

    #region 通用方法

    private void RefreshSelectEditContent(EditContent editContent)
    {
        m_EditContent = editContent;
        if (m_EditObj[(int)editContent].activeSelf == true)
        {
            SetSelectEditContent(EditContent.None);
        }
        else
        {
            SetSelectEditContent(m_EditContent);
        }
    }

    #endregion

    #region 地址

    public void RefreshProvince(string province)
    {
        m_LblProvince.text = province;
    }

    public void RefreshCity(string city)
    {
        m_LblCity.text = city;
    }

    public void InitAddressDataView(FriendsBlogAddressDataCollection province, FriendsBlogAddressDataCollection city)
    {
        m_EditsDataView[0].DataCollection = province;
        m_EditsDataView[1].DataCollection = city;
    }

    #endregion

    #region 生日

    public void RefreshYear(string year)
    {
        m_LblYear.text = year;
    }

    public void RefreshMonth(string month)
    {
        m_LblMonth.text = month;
    }

    public void RefreshDay(string day)
    {
        m_LblDay.text = day;
    }

    public void InitBirthDayDataView(FriendsBlogBirthDayDataCollection years, FriendsBlogBirthDayDataCollection months, FriendsBlogBirthDayDataCollection days)
    {
        m_EditsDataView[2].DataCollection = years;
        m_EditsDataView[3].DataCollection = months;
        m_EditsDataView[4].DataCollection = days;
    }

    #endregion

    private void ItemClicked(int cellIndex, int dataIndex, string msg)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPERSONCARD_EDIT_ITEM_CLICK, m_EditContent, dataIndex);
    }

    public void SetSelectEditContent( EditContent editContent)
    {
        for (int i = 0; i < m_EditObj.Length; i++)
        {
            m_EditObj[i].SetActive((int)editContent == i);
        }
    }
}
