/*
 * Drives the blog home page panel: inspector-wired widgets display data that other code pushes in
 * through public setters, and most clicks are only reported as GameEvent triggers. OnEnable sets
 * the cover download path, subscribes to history visitor clicks and announces the page opening.
 * OnDisable hides the menu, friend photo, attention button and gift slots, shows the photo node
 * again, unsubscribes, and announces closing. The social, card, gift ranking, dressup and settings
 * sub-panels follow one pattern: showing a panel fires FRIENDSBLOGHOMEPAGE_OTHER_VIEW_CLOSE and
 * hides the mark panel. OnViewResetClick returns the tab checkboxes to the start box, and gift and
 * mark setters switch between fixed slot layouts.
 */
using UnityEngine;

/// <summary>
/// Shows values passed to it and turns user actions into GameEvent triggers instead of changing
/// blog data itself.
/// </summary>
public class FriendsBlogHomePageView : BaseView
{
    /// <summary>
    /// 封面区域背景
    /// </summary>
    [SerializeField]
    private UIPhoto m_CoverImg;

    /// <summary>
    /// 封面碰撞体
    /// </summary>
    [SerializeField]
    private BoxCollider m_CoverColl;
    /// <summary>
    /// 博主照片
    /// </summary>
    [SerializeField]
    private UIPhoto m_Photo;
    /// <summary>
    /// 昵称
    /// </summary>
    [SerializeField]
    private UILabel m_Nickname;
    /// <summary>
    /// 副昵称
    /// </summary>
    [SerializeField]
    private UILabel m_Subname;
    /// <summary>
    /// 个人ID
    /// </summary>
    [SerializeField]
    private UILabel m_MemberId;
    /// <summary>
    /// 性别
    /// </summary>
    [SerializeField]
    private UISprite m_Gender;
    /// <summary>
    /// 个性签名
    /// </summary>
    [SerializeField]
    private UILabel m_PersonInfo;
    /// <summary>
    /// 关注数量
    /// </summary>
    [SerializeField]
    private UILabel m_AttentionNum;
    /// <summary>
    /// 粉丝数量
    /// </summary>
    [SerializeField]
    private UILabel m_FansNum;
    /// <summary>
    /// 访客
    /// </summary>
    [SerializeField]
    private UILabel m_VisitNum;

    /// <summary>
    /// 我的名片包含(头部信息，人物照片)
    /// </summary>
    [SerializeField]
    private GameObject m_PanelCard;
    /// <summary>
    /// 社交好友界面
    /// </summary>
    [SerializeField]
    private GameObject m_ObjSocial;
    /// <summary>
    /// 标识
    /// </summary>
    [SerializeField]
    private GameObject m_ObjMarkPanel;
    /// <summary>
    /// 默认关闭界面的checkBox
    /// </summary>
    [SerializeField]
    private UICheckbox m_CheckBoxStart;
    /// <summary>
    /// 社交好友CheckBox
    /// </summary>
    [SerializeField]
    private UICheckbox m_CheckBoxSocial;
    /// <summary>
    /// 我的照片CheckBox
    /// </summary>
    [SerializeField]
    private UICheckbox m_CheckBoxCard;
    /// <summary>
    /// 礼物CheckBox
    /// </summary>
    [SerializeField]
    private UICheckbox m_CheckBoxGift;
    /// <summary>
    /// 设置CheckBox
    /// </summary>
    [SerializeField]
    private UICheckbox m_CheckBoxSetting;
    /// <summary>
    /// 形象装扮
    /// </summary>
    [SerializeField]
    private UICheckbox m_CheckBoxDressup;

    /// <summary>
    /// 好友装扮
    /// </summary>
    [SerializeField]
    private GameObject m_FriendsDressUp;
    /// <summary>
    /// 好友照片
    /// </summary>
    [SerializeField]
    private GameObject m_FriendsPhoto;

    /// <summary>
    /// 博客自己设置 
    /// </summary>
    [SerializeField]
    private GameObject m_Setting;

    /// <summary>
    /// 自己的父节点容器
    /// </summary>
    [SerializeField]
    private GameObject m_SelfObj;
    /// <summary>
    /// 他人的父节点容器
    /// </summary>
    [SerializeField]
    private GameObject m_OtherObj;
    /// <summary>
    /// 历史访客界面
    /// </summary>
    [SerializeField]
    private GameObject m_HistoryVisit;
    /// <summary>
    /// 历史访客列表(DataView)
    /// </summary>
    [SerializeField]
    private UIBaseDataView m_HistoryVisitDataView;
    /// <summary>
    /// 更多按钮界面
    /// </summary>
    [SerializeField]
    private GameObject m_MenuObj;
    /// <summary>
    /// 屏蔽操作文字显示
    /// </summary>
    [SerializeField]
    private UILabel m_LblForbidden;

    /// <summary>
    /// 礼物排行榜列表容器
    /// </summary>
    [SerializeField]
    private GameObject m_GiftRankList;

    /// <summary>
    /// 头像装扮
    /// </summary>
    [SerializeField]
    private FriendsBlogDressUpCell[] m_headframe;

    /// <summary>
    /// 权重值
    /// </summary>
    [SerializeField]
    private UILabel m_weightLabel;

    /// <summary>
    /// 礼物图标父节点
    /// </summary>
    [SerializeField]
    private GameObject[] m_giftObjs;

    /// <summary>
    /// 礼物图片
    /// </summary>
    [SerializeField]
    private UIPhoto[] m_giftPhotos;
    /// <summary>
    /// 礼物头像
    /// </summary>
    [SerializeField]
    private ResourceLoad[] m_giftAvatars;

    /// <summary>
    /// 关注精灵图
    /// </summary>
    [SerializeField]
    private UISprite m_AttentionSprite;

    /// <summary>
    /// 礼物红点
    /// </summary>
    [SerializeField]
    private GameObject m_GiftDot;

    /// <summary>
    /// 自己留白的
    /// </summary>
    [SerializeField]
    private GameObject m_mySelfMark;
    /// <summary>
    /// 自己标识点击添加特效
    /// </summary>
    [SerializeField]
    private GameObject m_AddSelfMark;


    /// <summary>
    /// 别人留白节点
    /// </summary>
    [SerializeField]
    private GameObject m_otherMark;

    /// <summary>
    /// 自己标识1 和 自己标识大图1
    /// </summary>
    [SerializeField]
    private ResourceLoad[] m_Mark1;

    /// <summary>
    /// 自己标识2 和 自己标识大图2
    /// </summary>
    [SerializeField]
    private ResourceLoad[] m_Mark2;

    /// <summary>
    /// 其他人可打开[0]
    /// </summary>
    [SerializeField]
    private Popup m_openOtherMark1;
    /// <summary>
    /// 其他人可打开[1]
    /// </summary>
    [SerializeField]
    private Popup m_openOtherMark2;

    /// <summary>
    /// 照片节点
    /// </summary>
    [SerializeField]
    private GameObject m_PhotoObj;
    /// <summary>
    /// 关注按钮父节点
    /// </summary>
    [SerializeField]
    private GameObject m_AttentionObj;

    /// <summary>
    /// 所有小红点节点
    /// </summary>
    [SerializeField]
    private GameObject[] m_FansRedPoint;
    
    /// <summary>
    /// 弹窗口已打开
    /// </summary>
    private bool m_PopupGridOpen = false;

    void OnEnable()
    {
        // The cover's download path is refreshed on each enable, before InitWidget or RefreshCover
        // assigns a texture name.
        m_CoverImg.M_DownFilePath = Singleton<GlobalManager>.instance.M_FriendsBlogPhotoUrl;
        // Subscribed here and removed in OnDisable, so repeated enable and disable cycles keep
        // exactly one handler attached.
        m_HistoryVisitDataView.ItemClicked += OnHistoryVisitItemClick;
        //发送博客打开消息
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_OPEN,this);
        //设置小红点可见性
        SetFans(false);
    }

    void OnDisable()
    {
        // Returns the panel to its default layout (menu hidden, own photo shown, friend photo and
        // attention hidden), which is the starting state OnPhotoBtnClick toggles from.
        m_MenuObj.SetActive(false);
        SetGiftDotActive(false);
        m_PhotoObj.SetActive(true);
        m_AttentionObj.SetActive(false);
        m_FriendsPhoto.SetActive(false);
        // An empty array hides all three gift photo slots and avatars through SetGiftPhotos.
        SetGiftPhotos(new string[0]);
        m_HistoryVisitDataView.ItemClicked -= OnHistoryVisitItemClick;
       
        //发送博客关闭消息
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CLOSE);
    }

    /// <summary>
    /// 小红点可见性
    /// </summary>
    public void SetFans(bool show)
    {
        // Applies the same visibility to every red point; an empty array does nothing.
        foreach(var pos in m_FansRedPoint)
        {
            pos.SetActive(show);
        }
    }

    /// <summary>
    /// 初始化博主博客上部分信息
    /// </summary>
    /// <param name="coverImg">封面</param>
    /// <param name="memberId">会员Id</param>
    /// <param name="nickname">昵称</param>
    /// <param name="subname">副昵称</param>
    /// <param name="gender">性别</param>
    /// <param name="personInfo">个人信息</param>
    /// <param name="attentionNum">关注数</param>
    /// <param name="fansNum">粉丝数</param>
    /// <param name="visitNum">受访数</param>
    /// <param name="isAttention">是否关注他人</param>
    /// <param name="isSelf">是否是自己</param>
    /// <param name="weight">权重值</param>
    /// <param name="topFeedingImg">喂食者头像</param>
    public void InitWidget(string coverImg, string photo, long memberId, string nickname, string subname, Gender gender, string personInfo, int attentionNum, int fansNum, int visitNum, bool isAttention, bool isSelf, int weight, string[] topFeedingImg)
    {
        // The texture is cleared before the new name is assigned, the same order RefreshCover
        // uses.
        m_CoverImg.textureName = string.Empty;
        m_CoverImg.textureName = coverImg;
        // The cover collider is enabled only on the owner's own page, so only there can the cover
        // take clicks that lead to the upload event.
        m_CoverColl.enabled = isSelf;
        m_Photo.textureName = string.Empty;
        m_Photo.textureName = photo;
        m_Nickname.text = nickname;
        m_Subname.text = subname;
        // Numbers go into the labels' param values as strings rather than into text.
        m_MemberId.param = memberId.ToString();
        // Any gender other than _FEMALE, including _NONE, shows the "Man" sprite.
        m_Gender.spriteName = gender == Gender._FEMALE ? "woman" : "Man";
        m_PersonInfo.text = personInfo;
        m_AttentionNum.param = attentionNum.ToString();
        m_FansNum.param = fansNum.ToString();
        m_VisitNum.param = visitNum.ToString();
        // The owner and visitor containers are exclusive: exactly one of them is shown.
        m_SelfObj.SetActive(isSelf);
        m_OtherObj.SetActive(!isSelf);
        // Initial setup always shows the Receive ranking text, whereas SetGiftInfo defaults to
        // Send when called without a type.
        SetGiftInfo(weight, topFeedingImg, GiftRankListType.Receive);
        m_AttentionSprite.spriteName = isAttention ? "Bt_Guanzhu" : "Bt_Guanzhu2";
    }

    /// <summary>
    /// 设置礼物数据
    /// </summary>
    /// <param name="weight">权重值</param>
    /// <param name="topFeedingImg">喂食者头像</param>
    /// <param name="type">礼物排行榜类型</param>
    public void SetGiftInfo(int weight, string[] topFeedingImg, GiftRankListType type = GiftRankListType.Send)
    {
        LanguageKey key;
        // Send and Receive map to their own language keys, and any other type, including IceBox,
        // uses the icebox key.
        switch (type)
        {
            case GiftRankListType.Send:
                key = LanguageKey.FRIENDSBLOG_HOME_PAGE_GIFT;
                break;
            case GiftRankListType.Receive:
                key = LanguageKey.FRIENDSBLOG_HOME_PAGE_RECEIVE;
                break;
            default:
                key = LanguageKey.FRIENDSBLOG_HOME_PAGE_ICEBOX;
                break;
        }
        var lanKey = UserMgr.getInstance.languageReader[key];
        // The weight is formatted by CommonUtil.GetWeightString and placed into the localized
        // template's placeholder.
        m_weightLabel.text = string.Format(lanKey, CommonUtil.GetWeightString(weight));
        // The IceBox ranking shows resource avatars; every other type shows downloaded photos, and
        // each setter hides the other layout.
        if (type != GiftRankListType.IceBox)
        {
            SetGiftPhotos(topFeedingImg);
        }
        else
        {
            SetGiftAvatar(topFeedingImg);
        }
    }

    /// <summary>
    /// 刷新名片数据
    /// </summary>
    /// <param name="nickname">副昵称</param>
    /// <param name="personInfo">个性签名</param>
    /// <param name="gender">性别</param>
    public void RefreshWidget(string nickname, string personInfo, Gender gender)
    {   
        // The nickname argument goes to the sub-name label; the main nickname label and photo are
        // left as they are.
        m_Gender.spriteName = gender == Gender._FEMALE ? "woman" : "Man";
        m_Subname.text = nickname;
        m_PersonInfo.text = personInfo;
    }

    /// <summary>
    /// 打开我的名片
    /// </summary>
    void OnCardClick()
    {
       // Only raises the event; the card itself becomes visible when ShowCardView(true) is called.
       Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_CARD_CLICK);
    }

    /// <summary>
    /// 名片节点可见性
    /// </summary>
    public void ShowCardView(bool show)
    {
        // Showing the card closes other views through the event and hides the mark panel; hiding
        // it does nothing else.
        m_PanelCard.SetActive(show);
        if (show)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_OTHER_VIEW_CLOSE);
            m_ObjMarkPanel.SetActive(false);
        }    
    }

    /// <summary>
    /// 照片按钮响应
    /// </summary>
    public void OnPhotoBtnClick()
    {
        // activeInHierarchy also depends on parents. With the friend photo hidden, a click fires
        // the create event, shows the friend photo and attention button and hides the own photo;
        // the next click reverses this without an event.
        bool isactive = m_FriendsPhoto.activeInHierarchy;
        if (!isactive)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSPHOTO_VIEW_CREATE);
        }
        m_FriendsPhoto.SetActive(!isactive);
        m_PhotoObj.SetActive(isactive);
        m_AttentionObj.SetActive(!isactive);
    }

    /// <summary>
    /// 关闭我的名片
    /// </summary>
    void CloseCardView()
    {
        // The tab checkboxes go back to the start box before the card panel is hidden.
        OnViewResetClick();
        m_PanelCard.SetActive(false);
    }

    /// <summary>
    /// 社交好友可见性
    /// </summary>
    /// <param name="state"></param>
    void OnSocialStateChange(bool state)
    {
        // The social panel follows the checkbox state; turning it on closes other views and the
        // mark panel.
        m_ObjSocial.SetActive(state);
        if (state)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_OTHER_VIEW_CLOSE);
            m_ObjMarkPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 社交好友关闭按钮
    /// </summary>
    void OnSocialClose()
    {
        // Resets to the start checkbox first, then hides the social panel.
        OnViewResetClick();
        m_ObjSocial.SetActive(false);
    }

    /// <summary>
    /// 打开标识
    /// </summary>
    public void OnMarkOpen()
    {
        m_ObjMarkPanel.SetActive(true);
    }

    /// <summary>
    /// 关闭标识
    /// </summary>
    void OnMarkClose()
    {
        m_ObjMarkPanel.SetActive(false);
    }

    /// <summary>
    /// 礼物之选择界面礼物点击
    /// </summary>
    /// <param name="state"></param>
    void OnGiftRankListChange(bool state)
    {
        // Opening the gift ranking requests its content, clears the gift red dot and closes other
        // views; unchecking only hides the list.
        m_GiftRankList.SetActive(state);
        if (state)
        {
            m_ObjMarkPanel.SetActive(false);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_VIEW_CREATE);
            // Cleared here, and while the list stays visible SetGiftDotActive keeps the dot hidden
            // even when asked to show it.
            SetGiftDotActive(false);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_OTHER_VIEW_CLOSE);
        }
    }

    /// <summary>
    /// 打开形象装扮界面
    /// </summary>
    /// <param name="check">界面打开判断标识</param>
    void OnFriendsDressUpClick(bool check)
    {
        // The dressup panel follows the checkbox; showing it closes other views and the mark
        // panel.
        m_FriendsDressUp.SetActive(check);
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_OTHER_VIEW_CLOSE);
            m_ObjMarkPanel.SetActive(false);
        }
    }
   
    /// <summary>
    /// 入口，页面全部复位
    /// </summary>
    public void OnViewResetClick()
    {
        // Checking the start checkbox is the single reset point used by both the card and social
        // close handlers.
        m_CheckBoxStart.isChecked = true;      
    }
 
    /// <summary>
    /// 设置
    /// </summary>
    /// <param name="state"></param>
    void OnSettingStateChange(bool state)
    {
        // Settings follow the same pattern: show on check, and on show close other views and the
        // mark panel.
        m_Setting.SetActive(state);
        if (state)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_OTHER_VIEW_CLOSE);
            m_ObjMarkPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 关注博客节点
    /// </summary>
    void OnAttentionStateChange()
    {
        // Attention changes are handled elsewhere through the event; the sprite here changes only
        // when RefreshAttentionState is called.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_ATTENTION_CLICK);
    }

    /// <summary>
    /// 表白之章按钮的添加
    /// </summary>
    void OnFeedStateChange()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_FEED_CLICK);
    }

    /// <summary>
    /// 改变朋友关注状态
    /// </summary>
    /// <param name="isAttention">当前是否在关注此博主</param>
    public void RefreshAttentionState(bool isAttention)
    {
        // Same sprite choice as in InitWidget: "Bt_Guanzhu" when following, "Bt_Guanzhu2"
        // otherwise.
        m_AttentionSprite.spriteName = isAttention ? "Bt_Guanzhu" : "Bt_Guanzhu2";
    }

    /// <summary>
    /// 打开历史访客界面
    /// </summary>
    void OnHistroyVisitClick()
    {
        // Toggles on the object's own active flag, so each click flips the visitor panel.
        m_HistoryVisit.SetActive(!m_HistoryVisit.activeSelf);
    }

    /// <summary>
    /// 关闭历史访客界面
    /// </summary>
    public void OnHistroyVisitViewClose()
    {
        m_HistoryVisit.SetActive(false);
    }

    /// <summary>
    /// 刷新历史访客列表
    /// </summary>
    /// <param name="dataCollection"></param>
    public void InitHistroyVisitDataView(FriendsBlogHistroyVisitorDataCollection dataCollection)
    {
        // Assigning the collection hands the visitor rows to the data view for display.
        m_HistoryVisitDataView.DataCollection = dataCollection;
    }

    /// <summary>
    /// 历史访客点击事件
    /// </summary>
    /// <param name="cellIndex"></param>
    /// <param name="dataIndex"></param>
    /// <param name="msg"></param>
    void OnHistoryVisitItemClick(int cellIndex, int dataIndex, string msg)
    {
        // Only the data index is forwarded; the cell index and message are not used.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_HISTROY_ITEM_CLICK, dataIndex);
    }

    /// <summary>
    /// 屏蔽或者解除屏蔽按钮响应
    /// </summary>
    void OnForbiddenClick()
    {
        // The menu is closed before the event fires, so the menu is already hidden when the event
        // is raised.
        m_MenuObj.SetActive(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_FORBIDDEN_OPER_CLICK);
    }

    /// <summary>
    /// 举报按钮响应
    /// </summary>
    void OnReportClick()
    {
        m_MenuObj.SetActive(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_REPORT_CLICK);
    }

    /// <summary>
    /// 打开更多操作界面
    /// </summary>
    void OnMenuClick()
    {
        // Each click flips the menu's own active state.
        m_MenuObj.SetActive(!m_MenuObj.activeSelf);
    }

    /// <summary>
    /// 刷新屏蔽操作文字显示
    /// </summary>
    /// <param name="forbidden"></param>
    public void RefreshForbidden(string forbidden)
    {
        m_LblForbidden.text = forbidden;
    }

    /// <summary>
    /// 刷新背景图
    /// </summary>
    /// <param name="coverImg"></param>
    public void RefreshCover(string coverImg)
    {
        // Clears before assigning, in the same order InitWidget uses for the cover.
        m_CoverImg.textureName = string.Empty;
        m_CoverImg.textureName = coverImg;
    }

    void OnCoverClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_UPLOAD_COVER_CLICK);    //打开上传封面界面
    }

    /// <summary>
    /// 刷新头像边框
    /// </summary>
    public void SetHeadFrame(int itemCode)
    {
        // Every head frame cell gets the same item code.
        foreach (var c in m_headframe)
        {
            c.M_ItemCode = itemCode;
        }
    }

    /// <summary>
    /// 标识1信息
    /// </summary>
    void OnOtherMark1Click()
    {
        // Passes index 0 and false as an object array for the detail view, then opens the first
        // popup; the second mark passes index 1.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDMARKDETAIL_VIEW_CREATE,new object[]{0,false});
        m_openOtherMark1.Open();
    }

    /// <summary>
    /// 标识2信息
    /// </summary>
    void OnOtherMark2Click()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDMARKDETAIL_VIEW_CREATE, new object[] { 1, false });
        m_openOtherMark2.Open();
    }

    /// <summary>
    /// 刷新标识点击数据
    /// </summary>
    /// <param name="isSelf"></param>
    public void SetMarkUseData(bool isSelf, int markId1, int markId2)
    {
        // Index 0 of each mark array is the owner's display and index 1 the visitor's, so both
        // arrays need at least two entries.
        m_mySelfMark.SetActive(isSelf);
        m_otherMark.SetActive(!isSelf);
        int sltIndex = isSelf ? 0 : 1;
        m_Mark1[sltIndex].gameObject.SetActive(true);
        m_Mark2[sltIndex].gameObject.SetActive(true);
        // The add-mark effect appears only on the owner's page when neither mark id is positive.
        m_AddSelfMark.SetActive(isSelf && markId1 <= 0 && markId2 <= 0);
        // With both ids positive, both slots show their "_s" icons.
        if (markId1 > 0 && markId2 > 0)
        {
            m_Mark1[sltIndex].resourceName = markId1.ToString() + "_s";
            m_Mark2[sltIndex].resourceName = markId2.ToString() + "_s";
        }
        else if (markId1 <= 0 && markId2 <= 0)
        {
            m_Mark1[sltIndex].gameObject.SetActive(false);
            m_Mark2[sltIndex].gameObject.SetActive(false);
        }
        else
        {
            // With exactly one positive id, it is always shown in the first slot, so (0, 205)
            // shows "205_s" in Mark1 and hides Mark2.
            m_Mark2[sltIndex].gameObject.SetActive(false);
            if (markId1 > 0)
            {
                m_Mark1[sltIndex].resourceName = markId1.ToString() + "_s";
            }
            else
            {
                m_Mark1[sltIndex].resourceName = markId2.ToString() + "_s";
            }
        }
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    /// <param name="photoNames"></param>
    public void SetGiftPhotos(string[] photoNames)
    {
        // Always walks three slots, so all three gift arrays need at least three entries. Names
        // past the third are ignored, and 2 names show slots 0 and 1 and hide slot 2.
        for (int i = 0; i < 3; i++)
        {
            // Avatars are hidden in every slot because this layout uses photos only.
            m_giftAvatars[i].gameObject.SetActive(false);
            if (i < photoNames.Length)
            {
                m_giftObjs[i].gameObject.SetActive(true);
                m_giftPhotos[i].textureNameEx = photoNames[i];
            }
            else
            {
                m_giftObjs[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 设置图片成头像显示(冰箱)
    /// </summary>
    /// <param name="avatarNames"></param>
    public void SetGiftAvatar(string[] avatarNames)
    {
        for (int i = 0; i < 3; i++)
        {
            // Photo slots are hidden so only avatars show; avatar slots are hidden first and then
            // shown for each name present.
            m_giftObjs[i].gameObject.SetActive(false);
            m_giftAvatars[i].gameObject.SetActive(false);
            if (i < avatarNames.Length)
            {
                m_giftAvatars[i].gameObject.SetActive(true);
                m_giftAvatars[i].resourceName = avatarNames[i];
            }
            else
            {
                m_giftAvatars[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 设置礼物红点状态
    /// </summary>
    public void SetGiftDotActive(bool state)
    {
        // The dot shows only when requested and the gift ranking list is not visible, so state
        // true with the list open still hides it.
        m_GiftDot.SetActive(!m_GiftRankList.activeInHierarchy && state);
    }
}
