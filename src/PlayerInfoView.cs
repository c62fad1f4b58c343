/*
 * Drives a player-profile panel built from NGUI widgets. Outside code pushes data in through the
 * public Refresh and Show methods, and the panel's button, tab and input handlers mostly turn user
 * actions back into GameEvent notifications on the shared event singleton instead of acting
 * directly. RefreshPlayerInfo stores the shown UserDetail in m_userDetail, which the flower, city
 * and praise handlers read later, so it must run before those handlers fire. Tab handlers call
 * RefreshCheckPanel to show one sub-panel and then raise that tab's event. Adding a photo runs
 * from an album cell tap through the platform picker, a file read and an upload coroutine, and
 * ends in a success or failure event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// 玩家信息主界面 所有显示合集
/// </summary>
public class PlayerInfoView : BaseView
{
    #region Constant
    /// <summary>
    /// Sprite name prefixes with the numeric level appended directly: Membership 3 gives "vip3" and
    /// VIPLevel 2 gives "vipnew2"; Reset uses 0 for both.
    /// </summary>
    private const string CONST_MEMBER = "vip";
    private const string CONST_VIP = "vipnew";
    /// <summary>
    /// Text prefixes for rank labels ("No.5") and level labels ("Lv.12"); CONST_B joins a current
    /// and a total value, as in "80/200".
    /// </summary>
    private const string CONST_NO = "No.";
    private const string CONST_LV = "Lv.";
    private const string CONST_B = "/";
    #endregion

    #region Properties and Components
    //关于角色频道 
    /// <summary>
    /// 关于角色频道
    /// </summary>
    public UILabel M_LabelChannelInfo;
    /// <summary>
    /// Click target and background of the channel label; ShowChannelInfo disables the collider and
    /// grays the sprite whenever joining the shown location is not offered.
    /// </summary>
    [SerializeField]
    BoxCollider m_channelBoxColl;
    [SerializeField]
    UISlicedSprite m_channelSprite;

    //关于按钮层
    /// <summary>
    /// 如果是自己或清空则会隐藏
    /// </summary>
    [SerializeField]
    GameObject m_LeftBtn;

    //关于弹窗
    /// <summary>
    /// 私聊弹窗
    /// </summary>
    [SerializeField]
    Popup m_popupChatDialog;

    //关于第一行
    /// <summary>
    /// 头像
    /// </summary>
    [SerializeField]
    UIPhoto m_photo;
    /// <summary>
    /// Enabled only when the shown profile is the local player's own, so only the own avatar reacts
    /// to taps.
    /// </summary>
    [SerializeField]
    BoxCollider m_PhotoBoxCollider;
    /// <summary>
    /// 昵称
    /// </summary>
    [SerializeField]
    UILabel m_nickName;
    /// <summary>
    /// 签名
    /// </summary>
    [SerializeField]
    UILabel m_signature;
    /// <summary>
    /// 省直辖市
    /// </summary>
    [SerializeField]
    GameObject m_ObjCityEdit;
    /// <summary>
    /// Prefilled with the stored city by OpenCityClick; its text is sent unchanged by
    /// OnConfirmCityClick.
    /// </summary>
    [SerializeField]
    UIInput m_CityInput;
    [SerializeField]
    UILabel m_LblCity;
    /// <summary>
    /// 玩家GS信息
    /// </summary>
    [SerializeField]
    UILabel m_LblDisplayID;
    [SerializeField]
    UILabel m_LblServerName;
    [SerializeField]
    UISprite m_numberVip;
    [SerializeField]
    UISprite m_vip;

    //关于标签1页
    [SerializeField]
    GameObject[] m_checkBoxPanel;

    //关于标签2页
    [SerializeField]
    GameObject m_threePanel;
    //填写签名输入框
    [SerializeField]
    GameObject m_signatureEdit;
    /// <summary>
    /// Holds the signature being edited; OnClickCloseSignature filters and checks this text before
    /// raising the save event.
    /// </summary>
    [SerializeField]
    UIInput m_signatureEditInput;

    //关于标签3页
    //关于主页
    [SerializeField]
    UILabel m_baseLv;
    [SerializeField]
    UILabel m_baseLvValue;
    [SerializeField]
    UISlider m_baseLvSlider;

    [SerializeField]
    UILabel m_baseCharmLv;
    [SerializeField]
    UILabel m_baseCharmValue;
    [SerializeField]
    UISlider m_baseCharmSlider;

    [SerializeField]
    UILabel m_baseSkillLv;
    [SerializeField]
    UILabel m_baseStarSkillLv;
    [SerializeField]
    UILabel m_baseStarSkillRank;

    [SerializeField]
    UILabel m_baseCoupleNo;
    [SerializeField]
    GameObject m_baseCoupleShow;
    [SerializeField]
    UIPhoto m_baseCouplePhoto;
    [SerializeField]
    UISprite m_CoupleHeadFrame;
	/// <summary>
	/// 配偶昵称
	/// </summary>
	[SerializeField]
    UILabel m_baseCoupleNickName;
    [SerializeField]
    UISprite m_baseCoupleNumberVip;
    [SerializeField]
    UISprite m_baseCoupleVip;
    [SerializeField]
    UILabel m_baseCoupleLv;
    [SerializeField]
    UISlider m_baseCoupleSlider;
    [SerializeField]
    UILabel m_baseCoupleValue;

    [SerializeField]
    GameObject m_baseFamilyShow;
    [SerializeField]
    UILabel m_baseFamilyName;
    [SerializeField]
    UILabel m_baseFamilyNo;
    [SerializeField]
    UILabel m_baseFamilyLevel;

	//关于超玩团身份


	[SerializeField]
    GameObject m_HasSuperGroup;
    [SerializeField]
    GameObject m_NoSuperGroup;
    [SerializeField]
    UILabel m_SuperGroupName;
    [SerializeField]
    UILabel m_SuperGroupRank;
    [SerializeField]
    UILabel m_SuperGroupPraiseValue;
    [SerializeField]
    UILabel m_SuperGroupShowRank;
    [SerializeField]
    UILabel m_SuperGroupAppell;
    [SerializeField]
    UILabel m_SuperGroupSelfPraiseValue;
    [SerializeField]
    UILabel m_SuperGroupSelfPraisedCnt;
    [SerializeField]
    UISprite m_SuperGroupPraisedCnt1;
    [SerializeField]
    UISprite m_SuperGroupPraisedCnt10;
    [SerializeField]
    UISprite m_SuperGroupPraisedCnt100;
    [SerializeField]
    UILabel m_SuperGroupPraisedCnt10Cost;
    [SerializeField]
    UILabel m_SuperGroupPraisedCnt100Cost;

    //关于排行榜
    [SerializeField]
    UILabel m_rankMoney;
    [SerializeField]
    UILabel m_rankCouple;
    [SerializeField]
    UILabel m_RankWedding;
    [SerializeField]
    UILabel m_RankSpeaker;
    [SerializeField]
    UILabel m_rankLv;
    [SerializeField]
    UILabel m_rankCharm;

    /// <summary>
    /// Badge grid, filled either from the local player's list by RefreshBadge or from the selected
    /// player's data by RefreshOtherBadge.
    /// </summary>
    [SerializeField]
    GridIntContents m_badgeIntContents;

    //关于省市三
    [SerializeField]
    GridStringContents m_threeStringContents;

    //关于相册
    [SerializeField]
    GridIntContents m_photoIntContents;

    //关于用户中心
    [SerializeField]
    UISprite m_UCVip;
    [SerializeField]
    UISprite m_coupleUCVip;


    #region Album

    //相册
    [SerializeField]
    UIResourceGrid M_PhotoResGrid;
    
    //全屏图界面
	[SerializeField]
    GameObject m_fullPhotoPanel;
	[SerializeField]
    UIExtendPhoto m_fullPhotoTexture;
	#endregion//相册

    //关于检票器
    [SerializeField]
    UICheckbox m_CheckBoxPhoto;

    //Gs列表面板
    [SerializeField]
    GameObject[] m_ObjGSHide;

    //CheckBoxRank
    [SerializeField]
    Transform m_CheckBoxRankTrans;
    [SerializeField]
    Vector3 m_CheckBoxRankPos;


    //关于3D模型
    [SerializeField]
    UITexture m_RenderTexture;
    [SerializeField]
    RoleShowRule m_RoleShowRule;
    [SerializeField]
    RenderShow m_RenderShow;
    [SerializeField]
    Transform m_RenderShowUINode;
    /// <summary>
    /// Models made by CreatePlayer; kept so the next CreatePlayer call and DestroyRole (run from
    /// OnDisable) can delete them.
    /// </summary>
    private RoleGroup m_RoleGroup;

    //关于情侣页
    /// <summary>
    /// 有详细的情侣信息
    /// </summary>
    [SerializeField]
    GameObject m_DetailCoupleShow;
    /// <summary>
    /// 没有情侣
    /// </summary>
    [SerializeField]
    GameObject m_NoCoupleShow;

    //关于 情侣页的关系面板
    [SerializeField]
    UILabel m_Couple_My_NickName;
    [SerializeField]
    UIPhoto m_Couple_My_Photo;
    [SerializeField]
    UISprite m_Couple_My_HeadFrame;
    [SerializeField]
    UILabel m_Couple_My_Signature;

    [SerializeField]
    UILabel m_Couple_Couple_NickName;
    [SerializeField]
    UIPhoto m_Couple_Couple_Photo;
    [SerializeField]
    UISprite m_Couple_Couple_HeadFrame;
    [SerializeField]
    UILabel m_Couple_Couple_Signature;

    [SerializeField]
    UISprite m_Couple_LV_Photo;
    [SerializeField]
    UILabel m_Couple_LV_Level;
    [SerializeField]
    UISlider m_Couple_LV_Slider;
    [SerializeField]
    UILabel m_Couple_LV_Value;

    //关于切换头像
    [SerializeField]
    GameObject m_HeadPic;

    /// <summary>
    /// Objects that ShowOtherView switches on or off together.
    /// </summary>
    [SerializeField]
    GameObject[] m_OtherViews;

    [SerializeField]
    GameObject m_MainView;
    /// <summary>
    /// Shown by OnRefreshSuperGroup while clicking is turned off, that is while m_CanClick is
    /// false.
    /// </summary>
    [SerializeField]
    GameObject m_BoxCollider;

    [SerializeField]
    GameObject m_HideGiftBtn;

    [SerializeField]
    GameObject m_UI;

    /// <summary>
    /// 举报玩家
    /// </summary>
    [SerializeField]
    Popup m_ReportPopup;

    [SerializeField]
    GameObject m_ReportObj;

    //关于备注好友
    [SerializeField]
    UIEventListener m_RemarkCommitBtn;
    /// <summary>
    /// Remark field; shown only for friends by RefreshRemark, and its submit is forwarded by
    /// RemarkSubmit.
    /// </summary>
    [SerializeField]
    UIInput m_RemarkInput;

    /// <summary>
    /// 有麻将数据
    /// </summary>
    [SerializeField]
    GameObject m_HasMJ;
    [SerializeField]
    /// <summary>
    /// 无麻将数据
    /// </summary>
    GameObject m_NoMJ;

    /// <summary>
    /// 赠送花朵对话框
    /// </summary>
    [SerializeField]
    Popup m_SendFlowerDlg;

    [SerializeField]
    PopupClose m_PopupClose;

    [SerializeField]
    MJPaiWall m_MJPaiWall;

    [SerializeField]
    UILabel m_MJCash;
    [SerializeField]
    UILabel m_MJTotalGameCount;
    [SerializeField]
    UILabel m_MJTotalWinCount;
    [SerializeField]
    UILabel m_MJMaxFan;
    [SerializeField]
    UILabel m_MJHuType;
    #endregion
    #region Override Function

    /// <summary>
    /// The profile last passed to RefreshPlayerInfo; null until that call, and read by the flower,
    /// city and praise handlers.
    /// </summary>
    private UserDetail m_userDetail;
    /// <summary>
    /// Set when AddPhotoNew opens the picker and cleared by onAddPhotoSucess, so a photo callback
    /// starts an upload only if this view asked for the pick.
    /// </summary>
    bool m_IsAddPhoto = false;
    private int m_UploadFinishCount;
    /// <summary>
    /// When false, IsSelf reports false even for the local player and OnRefreshSuperGroup shows
    /// m_BoxCollider; changed through SetCanClick.
    /// </summary>
    private bool m_CanClick = true;

    /// <summary>
    /// Clears the header through Reset before announcing the open event, so listeners that fill the
    /// panel in response write over blank fields instead of stale ones. Each handler added here is
    /// removed in OnDisable. Without that pairing every reopen would add another copy, and one
    /// photo or remark action would run several times.
    /// </summary>
    void OnEnable()
    {
        Reset();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_OPEN, this);
        PlatformListener.OnTakePhotoSuccessHandler += OnTakePhotoSuccessHandler;
        M_PhotoResGrid.ItemSelected += SelectPhoto;
        //备注好友
        m_RemarkInput.onSubmit += RemarkSubmit;
        m_RemarkCommitBtn.onClick += OnRemarkCommitBtnClick;
    }

    /// <summary>
    /// Releases the 3D role models first, then announces the close and detaches the handlers added
    /// in OnEnable. Clearing startsChecked undoes the photo-tab default that RefreshPlayerInfo
    /// sets.
    /// </summary>
    void OnDisable()
    {
        DestroyRole();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CLOSE, this);
        PlatformListener.OnTakePhotoSuccessHandler -= OnTakePhotoSuccessHandler;
        M_PhotoResGrid.ItemSelected -= SelectPhoto;
        //备注好友
        m_RemarkInput.onSubmit -= RemarkSubmit;
        m_RemarkCommitBtn.onClick -= OnRemarkCommitBtnClick;
        m_CheckBoxPhoto.startsChecked = false;
    }

    /// <summary>
    /// Puts the header into its empty state: action buttons hidden, avatar tap off, texts blank,
    /// membership and VIP sprites at level 0 ("vip0", "vipnew0"), the user-center mark transparent
    /// and the render view without an avatar.
    /// </summary>
    void Reset()
    {
        RefreshBtnActive(false);

        m_PhotoBoxCollider.enabled = false;

        m_photo.textureName = string.Empty;
        m_nickName.text = string.Empty;
        m_numberVip.spriteName = CONST_MEMBER + 0;
        m_vip.spriteName = CONST_VIP + 0;
        m_signature.text = string.Empty;
        m_LblCity.text = string.Empty;
        // 用户中心
        m_UCVip.alpha = 0;
        m_RenderShow.avatar = null;
    }
    #endregion

    #region Update
    void Update()
    {
    }

    /// <summary>
    /// Polls the native picker for a finished JPG save and acts only while m_IsAddPhoto is set;
    /// onAddPhotoSucess then clears the flag, so the upload starts once.
    /// </summary>
    void CheckIphoneImage()
    {
        if (m_IsAddPhoto)
        {
            if (ImagePicker.IsSaveImageJPGFinish())//IPHONE
            {
                onAddPhotoSucess();
            }
        }
    }

    public bool GetCanClick()
    {
        return m_CanClick;
    }

    public void SetCanClick(bool canClick)
    {
        m_CanClick = canClick;
    }

    public void ShowOtherView(bool isShow)
    {
        // Applies the same active state to every entry of m_OtherViews.
        for (int i = 0; i < m_OtherViews.Length; i++)
        {
            m_OtherViews[i].SetActive(isShow);
        }
    }

    public void ShowMainView(bool isShow)
    {
        m_MainView.SetActive(isShow);
    }

    public void SetMainViewPostion(float z)
    {
        // Changes only the z of the main view's local position and keeps x and y.
        m_MainView.transform.localPosition = new Vector3(m_MainView.transform.localPosition.x, m_MainView.transform.localPosition.y, z);
    }

    public void SetMainViewPostion(Vector2 vec)
    {
        // Assigning a Vector2 to localPosition converts it to a Vector3 with z = 0, so this
        // overload also resets depth, unlike the float overload.
        m_MainView.transform.localPosition = vec;
    }

    public void SetUIShow(bool isShow)
    {
        m_UI.SetActive(isShow);
    }

    #endregion

    #region OnClick
    /// <summary>
    /// 是否是自己
    /// </summary>
    /// <returns></returns>
    private bool IsSelf()
    {
        // Compares the nickname selected in common data with the local player's nickname. The
        // m_CanClick term means that when clicks are off, the own profile is handled like another
        // player's for editing checks and button visibility.
        return DataShortcut.M_CommonData.GetSelectNickName() == DataShortcut.GetMyDatail().M_NickName && m_CanClick;
    }

    /// <summary>
    /// 去聊天室
    /// </summary>
    void OnClickChaseRoom()
    {
        // Passes the selected player's nickname and the selected GS code to the room-join
        // listener.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_ONCLICK_GOROOM, DataShortcut.M_CommonData.GetSelectNickName(),DataShortcut.M_CommonData.M_SelectGSCode);
    }

    /// <summary>
    /// 刷新频道信息
    /// </summary>
    /// <param name="lineState"></param>
    /// <param name="type"></param>
    /// <param name="wPlanetID"></param>
    /// <param name="wChannelID"></param>
    public void ShowChannelInfo(string nickName, LineState lineState, ChaseRoomType type, int wPlanetID, int wChannelID, int roomID)
    {
		// Offline players get the localized offline text with the label gray and not clickable;
		// the online branch builds the label from the room type.
		if(lineState == LineState.Offline)
		{
			M_LabelChannelInfo.text = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP2];
			m_channelBoxColl.enabled = false;
			m_channelSprite.color = Color.gray;
		}
		else
		{
            // Compares with the local player's M_MemberName: on one's own profile the label stays
            // gray and not clickable, since there is nothing to join.
            bool ownIsSelf = DataShortcut.GetMyDetail().M_MemberName == nickName;
			m_channelBoxColl.enabled = !ownIsSelf;
			m_channelSprite.color = ownIsSelf ? Color.gray : Color.white;

            string postfix = string.Empty;
            // A room-number line is added only when roomID is not -1. For example, roomID 12 gives
            // a line break plus the formatted room text; some cases below replace it.
            if (roomID != -1) { postfix = "\n" + string.Format(UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_ROOMNUM], roomID); }
			switch(type)
			{
			// None clears any room suffix and disables the click even for another online player,
			// so the label ends up empty.
			case ChaseRoomType.None:
				postfix = string.Empty;
                m_channelBoxColl.enabled = false;
                m_channelSprite.color = Color.gray;
				break;
            case ChaseRoomType.Channel:
            case ChaseRoomType.BaseRoom:
                ChannelData channelData = DataShortcut.M_ChannelData;
                // Negative planet or channel ids give an empty label even when a room suffix was
                // built. Otherwise, for example planet 1, channel 3 and room 12, the label becomes
                // the channel name followed by the room line. The ushort casts run only for
                // non-negative ids.
                postfix = (wPlanetID < 0 || wChannelID < 0) ? string.Empty : channelData.GetChannelName((ushort)wPlanetID, (ushort)wChannelID) + postfix;
				break;
			case ChaseRoomType.MJRoom:
                // Mahjong rooms show the localized mode text followed by any room-number line.
                postfix = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_MODE_BLOODY_BATTLE] + postfix;
				break;
            case ChaseRoomType.InterActiveCommunity:
                // The community case drops the room-number suffix and uses roomID to look up the
                // community name, shown on its own line under the channel text.
                postfix = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_INTER_ACTIVE_CHANNEL] + "\n" + Singleton<CommunityChannelModel>.instance.getCommunityName(roomID);
			    break;
            }
            M_LabelChannelInfo.text = postfix;
		}
    }

    /// <summary>
    /// 私聊
    /// </summary>
    void OnClickPrivateChat()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_PRIVATECHAT);
    }
	/// <summary>
	/// 赠送花朵
	/// </summary>
	void OnClickSendFlower()
	{
        // Raises the create event with the stored profile's nickname before opening the dialog, so
        // RefreshPlayerInfo must have set m_userDetail. A missing dialog only skips the open.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_CREATE, m_userDetail.M_NickName);
        if (m_SendFlowerDlg != null)
        {                  
            m_SendFlowerDlg.Open();
        }
    }

    /// <summary>
    /// 调戏
    /// </summary>
    void OnClickTease()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_TEASE);
    }

    /// <summary>
    /// 结婚
    /// </summary>
    void OnClickSendMarry()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_SENDMARRY);
    }

    public void RefreshBtnActive(bool isShow)
    {
        m_LeftBtn.SetActive(isShow);
    }

    /// <summary>
    /// 签名
    /// </summary>
    void OnClickSignature()
    {
        // Editing handlers like this one act only on the own profile, as decided by IsSelf, and
        // leave the rest to the event listener.
        if (IsSelf())
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_SIGNATURE);
        }
    }

    void OnClickCloseSignature()
    {
        // The signature goes through the shared text filter first. Any "*" in the result counts as
        // rejected content, and the save is refused with the same prompt used for color codes.
        string signature = UserMgr.getInstance.filterProcess(m_signatureEditInput.text);
        if (signature.Contains("*"))
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SIGN_COLOR_ERROR], -250);
            return;
        }
        // Also rejects any bracketed run of exactly six hex digits, such as "[ff0000]" or
        // "[A1b2C3]", the form NGUI labels read as a color change. "[ff00]" and "[ff00000]" pass
        // because the count must be exactly six.
        Regex regex = new Regex(@"\[[a-fA-F0-9]{6}\]", RegexOptions.Compiled);
        MatchCollection mc = regex.Matches(signature);
        if (mc.Count > 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SIGN_COLOR_ERROR], -250);
            return;
        }
        // Only a signature that passed both checks reaches the event; on rejection the edit panel
        // is not closed here, so the player can correct the text.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_CLOSE_SIGNATURE,signature);
    }

    /// <summary>
    /// 省
    /// </summary>
    void OnClickProvince()
    {
        if (IsSelf())
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_PROVINCE);
        }
    }

    void OpenCityClick()
    {
        // Prefills the editor with the stored city, which needs m_userDetail to be set by
        // RefreshPlayerInfo.
        if(IsSelf())
        {
            SetGameObjectActive(m_ObjCityEdit,true);
            m_CityInput.text = m_userDetail.city;
        }
    }

    void OnConfirmCityClick()
    {
        // Sends the raw input text with no filtering and closes the editor at once, without
        // waiting for a reply.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_CONFIRM_CITY_CLICK, m_CityInput.text);

        SetGameObjectActive(m_ObjCityEdit,false);
    }

    /// <summary>
    /// 星座
    /// </summary>
    void OnClickConstellation()
    {
        if (IsSelf())
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_CONSTELLATION);
        }
    }

    void OnClickThreeClose()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_CLOSE_THREE);
    }

    /// <summary>
    /// 基本 0
    /// </summary>
    void OnClickBaseInfo(bool active)
    {
        // Checkbox callbacks run for both checking and unchecking; only the newly checked tab
        // acts, so each tab switch shows one panel and raises one event.
        if (active)
        {
            RefreshCheckPanel(CheckBoxPanel.Base);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_BASE);
        }
    }

    /// <summary>
    /// 情侣 1
    /// </summary>
    void OnClickCoupleInfo(bool active)
    {
        if (active)
        {
            RefreshCheckPanel(CheckBoxPanel.Couple);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_COUPLE);
        }

    }

    /// <summary>
    /// 照片 2
    /// </summary>
    void OnClickPhoto(bool active)
    {
        if (active)
        {
            RefreshCheckPanel(CheckBoxPanel.Photo);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_PHOTO);
        }
    }

    /// <summary>
    /// 排行榜 3
    /// </summary>
    void OnClickRank(bool active)
    {
        if (active)
        {
            RefreshCheckPanel(CheckBoxPanel.Rank);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_RANK);
        }
      
    }

    /// <summary>
    /// 超玩团
    /// </summary>
    /// <param name="active"></param>
    void OnClickSuperGroup(bool active)
    {
        if (active)
        {
            // Super group and friends blog follow the same pattern; the enum value picks the panel
            // index in RefreshCheckPanel.
            RefreshCheckPanel(CheckBoxPanel.SuperGroup);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_SUPER_GROUP_DETAIL_CLICK);
        }
    }

    void OnFriendsblogClick(bool state)
    {
        if(state)
        {
            RefreshCheckPanel(CheckBoxPanel.FriendsBlog);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_FRIENDSBLOG_CLICK);
        }
    }
    #endregion

    #region Refresh
    public void RefreshPrivateChat()
    {
        m_popupChatDialog.Open();
    }

    /// <summary>
    /// 刷新检票器
    /// </summary>
    /// <param name="checkBoxPanel"></param>
    public void RefreshCheckPanel(CheckBoxPanel checkBoxPanel)
    {
        // Activates only the panel whose array index equals the enum's integer value and hides the
        // others. A value outside the array hides every panel, so the enum order must match the
        // order of m_checkBoxPanel.
        for (int i = 0; i < m_checkBoxPanel.Length; i++)
        {
            m_checkBoxPanel[i].SetActive((int)checkBoxPanel == i ? true : false);
        }
    }

    /// <summary>
    /// 刷新玩家信息
    /// </summary>
    /// <param name="userDetail"></param>
    public void RefreshPlayerInfo(UserDetail userDetail)
    {
        // Action buttons show only on another player's profile, and the avatar tap works only on
        // one's own.
        bool isSelf = IsSelf();
        RefreshBtnActive(!isSelf);

		m_PhotoBoxCollider.enabled = IsSelf();

        // Stored before the labels are updated, so later handlers use this profile.
        m_userDetail = userDetail;
        // 头像
        m_photo.textureName = userDetail.strHeadTime;

        // 时装
        int dressCode = userDetail.GetDressItemCodeByType(DressUpType.PeopleInformation);

        m_nickName.text = userDetail.M_NickName;
        // Membership and VIP levels become sprite names; for example Membership 2 gives "vip2" and
        // VIPLevel 5 gives "vipnew5".
        m_numberVip.spriteName = CONST_MEMBER + userDetail.GetAvatarInfo().Membership;
        m_vip.spriteName = CONST_VIP + userDetail.GetAvatarInfo().VIPLevel;
        RefreshSign(userDetail.GetSignature());

        RefreshGSInfo(userDetail.M_DisplayID, userDetail.M_ServerName);
        RefreshCityInfo(userDetail.city);
        RefreshRemark(userDetail);


        // 用户中心
        switch (userDetail.GetUCVip())
        {
            // User-center codes 1 and 2 pick a sprite and make it visible. Any other value, 0
            // included, hides the mark through alpha 0 and keeps the previous sprite name.
            case 1://9shou    图片标识为9
                m_UCVip.alpha = 1;
                m_UCVip.spriteName = "9";
                break;
            case 2://360
                m_UCVip.alpha = 1;
                m_UCVip.spriteName = "360";
                break;
            default:
                m_UCVip.alpha = 0;
                break;
        }
		// A GS code of 0, or one equal to the current server's code, keeps the m_ObjGSHide objects
		// visible. Any other code hides them and moves the rank checkbox to the fixed local
		// position (-320, -72, 0).
		if (userDetail.M_GSCode == 0 || userDetail.M_GSCode == Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode){
			OnGsHide(false);
		} else {
			OnGsHide(true);
			m_CheckBoxRankTrans.localPosition = new Vector3(-320f,-72f,0f);
		}
        // Each refresh returns the panel to the photo tab, both as checkbox default and as shown
        // panel, and raises the photo tab's event.
        m_CheckBoxPhoto.startsChecked = true;//预先设定为相片
        OnClickPhoto(true);
    }

    void OnGsHide(bool hasGS)
    {
        // A true argument hides every object in m_ObjGSHide, and false shows them.
        for (int i = 0, size = m_ObjGSHide.Length; i < size; ++i)
        {
            m_ObjGSHide[i].SetActive(!hasGS);
        }
    }

    /// <summary>
    /// 刷新签名
    /// </summary>
    /// <param name="signature"></param>
    public void RefreshSign(string signature)
    {
        m_signature.text = signature;
    }
    public void RefreshRemark(UserDetail userDetail)
    {
        // Any nonzero isFriend shows the remark field filled with the stored remark; for
        // non-friends the field is hidden and its text is left as it was.
        if(userDetail.isFriend != 0)
        {
            m_RemarkInput.text = userDetail.Remark;
            m_RemarkInput.gameObject.SetActive(true);
        }
        else
        {
            m_RemarkInput.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新GS 区名
    /// </summary>
    public void RefreshGSInfo(int displayID, string serverName)
    {
        // A displayID of 0 shows the localized no-display text instead of "0"; OnCopyDisplayClick
        // later copies whichever text is shown.
        m_LblDisplayID.text = displayID != 0 ? displayID.ToString() : UserMgr.getInstance.languageReader[LanguageKey.SOCIAL_NO_DISPLAY];
        m_LblServerName.text = serverName;
    }

    /// <summary>
    /// 刷新City显示
    /// </summary>
    /// <param name="cityName"></param>
    public void RefreshCityInfo(string cityName)
    {
        m_LblCity.text = cityName;
    }

    /// <summary>
    /// 刷新相册
    /// </summary>
    /// <param name="photoCount"></param>
    public void RefreshPhoto(int photoCount)
    {

        // A changed count resets the grid and rebuilds it with the new number of cells; an
        // unchanged count only redraws the existing cells. Going from 4 to 5 photos rebuilds,
        // while 5 to 5 only refreshes content.
        if (photoCount != m_photoIntContents.resourceGrid.resourceCount)
        {
            m_photoIntContents.resourceGrid.Reset();
            m_photoIntContents.resourceGrid.refreshCount = photoCount;
        }
        else
        {
            m_photoIntContents.resourceGrid.RefreshCells();
        }
    }

    /// <summary>
    /// 刷新基本
    /// </summary>
    public void RefreshBaseInfo(UserDetail userDetail,UserDetail coupleDetail)
    {
        #region 刷新等级
        m_baseLv.text = CONST_LV + userDetail.M_Level.ToString();
        // Experience inside the current level is this level's table total minus the previous
        // level's. For example, GetExp(5) = 1000 and GetExp(4) = 600 give 400, and a GetLvExp of
        // 100 shows "100/400" with the slider at 0.25.
        int showExp = Singleton<ExpMangager>.instance.GetExp(userDetail.M_Level)
            - Singleton<ExpMangager>.instance.GetExp(userDetail.M_Level - 1);
        m_baseLvValue.text = userDetail.GetLvExp() + CONST_B + showExp;
        m_baseLvSlider.sliderValue = (float)userDetail.GetLvExp() / (float)showExp;
        #endregion

        #region 刷新魅力值
        m_baseCharmLv.text = CONST_LV + userDetail.byCharmLv.ToString();
        // The table value at the current charm level is used as the upper bound of the bar.
        int nextCharmLvCharm = Singleton<CharmTableData>.instance.GetCharm(userDetail.byCharmLv);

        // At the highest charm level the bar is full and the label shows that value over itself,
        // as in "5000/5000".
        if (userDetail.byCharmLv == Singleton<CharmTableData>.instance.M_MaxCharmLv)
        {
            m_baseCharmSlider.sliderValue = 1.0f;
            m_baseCharmValue.text = nextCharmLvCharm + CONST_B + nextCharmLvCharm;
        }
        else
        {
            // Below the top, progress is the combined charm (GB plus MB) minus the previous
            // level's value, over the gap between both table values. Previous 100, current-level
            // value 300 and a total of 180 give "80/200" and 0.4; the float form of actual prints
            // integral values without decimals.
            int previousCharmLvCharm = Singleton<CharmTableData>.instance.GetCharm((byte)(userDetail.byCharmLv - 1));
            int actualCharm = userDetail.GetCharmGB() + userDetail.GetCharmMB() - previousCharmLvCharm;
            m_baseCharmSlider.sliderValue = actualCharm * 1.0f / (nextCharmLvCharm - previousCharmLvCharm);
            m_baseCharmValue.text = (actualCharm * 1.0f) + CONST_B + (nextCharmLvCharm - previousCharmLvCharm);
        }
        #endregion

        #region 刷新技能值
        m_baseSkillLv.text = userDetail.GetAllStar().ToString();
        #endregion

        #region 刷新明星
        m_baseStarSkillLv.text = userDetail.GetAvatarStar().ToString();

        // A star-rank display of -1 means no rank and shows the localized text; any other value is
        // shown after "No." as is, without the +1 that RefreshRank adds.
        m_baseStarSkillRank.text = userDetail.GetAvatarStarRankDisplay() == -1 ? UserMgr.getInstance.languageReader[LanguageKey.STAR_UP_5]
            : CONST_NO + userDetail.GetAvatarStarRankDisplay();
        #endregion

        // The couple block of the base tab is refreshed from the same two profiles.
        RefrshCouple(userDetail,coupleDetail);
        
    }

    /// <summary>
    /// 刷新情侣页
    /// </summary>
    /// <param name="userDetail"></param>
    /// <param name="coupleDetail"></param>
    public void RefreshCouplePanel(UserDetail userDetail,UserDetail coupleDetail)
    {
        // Couple state 0 shows the no-couple object, and states 1 and 2 share the detailed view;
        // any other value leaves both objects as they were.
        switch (userDetail.GetCoupleState())
        {
            case 0:
                m_DetailCoupleShow.SetActive(false);
                m_NoCoupleShow.SetActive(true);
                break;
            case 1:
            case 2:
                //基本信息
                m_DetailCoupleShow.SetActive(true);
                m_NoCoupleShow.SetActive(false);
                ShowCouplePanelInfo(userDetail,coupleDetail);

                #region 情侣经验
                // A next-level value of 0 is treated as the top level: the bar is full and shows
                // localized text instead of numbers.
                if (userDetail.GetNextLvCoupleValue() == 0)
                {
                    m_Couple_LV_Slider.sliderValue = 1.0f;
                    m_Couple_LV_Value.text = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP3];
                }
                else
                {
                    // Progress is measured from the previous level's value. Previous 200, next 500
                    // and current 350 give actual 150 over 300, shown as "150/300" with the slider
                    // at 0.5.
                    float actual = userDetail.GetCoupleValue() - userDetail.GetPreviousLvCoupleValue();
                    float next = userDetail.GetNextLvCoupleValue() - userDetail.GetPreviousLvCoupleValue();

                    m_Couple_LV_Value.text = actual + CONST_B + next;
                    m_Couple_LV_Slider.sliderValue = actual / next;
                }
                #endregion
                
                break;
        }
    }

    /// <summary>
    /// 刷新情侣信息
    /// </summary>
    /// <param name="userDetail"></param>
    /// <param name="coupleDetail"></param>
    void ShowCouplePanelInfo(UserDetail userDetail, UserDetail coupleDetail)
    {
        //自己
        m_Couple_My_NickName.text = userDetail.M_NickName;
        m_Couple_My_Photo.textureName = userDetail.strHeadTime;
        m_Couple_My_HeadFrame.spriteName = userDetail.GetDressItemCodeByType(DressUpType.HeadFrame).ToString();
        m_Couple_My_Signature.text = userDetail.GetSignature();

        //配偶
        m_Couple_Couple_NickName.text = userDetail.coupleName;
        // The partner's name comes from the own profile's coupleName, so it shows even when
        // coupleDetail is null; photo, frame and signature then fall back to empty strings.
        m_Couple_Couple_Photo.textureName = coupleDetail == null ? string.Empty : coupleDetail.strHeadTime;
        m_Couple_Couple_HeadFrame.spriteName = coupleDetail == null ? string.Empty : coupleDetail.GetDressItemCodeByType(DressUpType.HeadFrame).ToString();

        //情侣属性信息
        m_Couple_LV_Level.text = CONST_LV + userDetail.GetCoupleLevel().ToString();
        m_Couple_Couple_Signature.text = coupleDetail == null ? string.Empty : coupleDetail.GetSignature();

        string tempStr = string.Empty;
        // Ring levels below 10 get a leading zero to form the sprite name: level 7 gives "07" and
        // level 12 gives "12".
        if (userDetail.ringLevel < 10)
        {
            tempStr = "0" + userDetail.ringLevel;
        }
        else
        {
            tempStr = userDetail.ringLevel.ToString();
        }

        m_Couple_LV_Photo.spriteName = tempStr;
    }

    /// <summary>
    /// 刷新情侣
    /// </summary>
    public void RefrshCouple(UserDetail userDetail, UserDetail coupleDetail)
    {
        // State 0 hides the partner block and shows the no-couple label; states 1 and 2 fill the
        // block through ShowCouple, which hides that label again.
        switch (userDetail.GetCoupleState())
        {
            case 0:
                m_baseCoupleShow.SetActive(false);
                m_baseCoupleNo.alpha = 1;

                break;
            case 1:
            case 2:
                ShowCouple(userDetail, coupleDetail);

                GlobalManager.GlobalData constant = Singleton<GlobalManager>.instance["present_concentric_lvup"];
                int curStairValue = constant == null ? 70 : int.Parse(constant.value);
                // Same progress rule and top-level case as in RefreshCouplePanel, written to the
                // base tab's bar and label.
                if (userDetail.GetNextLvCoupleValue() == 0)
                {
                    m_baseCoupleSlider.sliderValue = 1.0f;
                    m_baseCoupleValue.text = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP3];
                }
                else
                {
                    float actual = userDetail.GetCoupleValue() - userDetail.GetPreviousLvCoupleValue();
                    float next = userDetail.GetNextLvCoupleValue() - userDetail.GetPreviousLvCoupleValue();

                    m_baseCoupleValue.text = actual + CONST_B + next;
                    m_baseCoupleSlider.sliderValue = actual / next;
                }

                // The partner's user-center mark uses the same code mapping as the own mark in
                // RefreshPlayerInfo.
                switch (coupleDetail.GetUCVip())
                {
                    case 1://9shou    图片标识为9
                        m_coupleUCVip.alpha = 1;
                        m_coupleUCVip.spriteName = "9";
                        break;
                    case 2://360
                        m_coupleUCVip.alpha = 1;
                        m_coupleUCVip.spriteName = "360";
                        break;
                    default:
                        m_coupleUCVip.alpha = 0;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// 刷新家族
    /// </summary>
    /// <param name="hasFamily"></param>
    public void RefreshFamily(bool hasFamily, string familyName, int familyLv)
    {
        // Shows either the family block or the no-family label; name and level are written only
        // when a family exists, for example level 3 gives "Lv.3".
        m_baseFamilyShow.SetActive(hasFamily);
        m_baseFamilyNo.alpha = hasFamily ? 0 : 1;

        if (hasFamily)
        {
            m_baseFamilyName.text = familyName;
            m_baseFamilyLevel.text = CONST_LV + familyLv;
        }
    }
    
    void GotoSuperGroup()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_NOTICE_VIEW_CLICK);
    }

    //赠送超玩团点赞
    void OnPraiseOneClick()
    {
        // Praise handlers send a choice index (0, 1 or 2 for the one, ten and hundred buttons)
        // with the shown player's userIndex from m_userDetail.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, 0, m_userDetail.userIndex);
    }

    void OnPraiseTenClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, 1, m_userDetail.userIndex);
    }

    void OnPraiseHunClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, 2, m_userDetail.userIndex);
    }

    public void OnRefreshSuperGroup(bool hasGroup,string groupName,int groupRank,int groupPraiseValue,string appell,int selfPraiseValue,int selfPraisedCnt,int showRank)
    {
        // The blocking object follows the click state first, then either the group view or the
        // no-group view is shown.
        m_BoxCollider.SetActive(!m_CanClick);
        m_HasSuperGroup.SetActive(hasGroup);
        m_NoSuperGroup.SetActive(!hasGroup);
        if (hasGroup)
        {
            m_SuperGroupName.text = groupName;
            // Ranks of 0 or less show the localized no-rank text; a positive rank is shown as is,
            // so 8 gives "No.8".
            m_SuperGroupRank.text = groupRank > 0 ? CONST_NO + groupRank : UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1];
            // An empty or null title is replaced by the localized default before it is shown.
            if (string.IsNullOrEmpty(appell))
            {
                appell = UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPELL_VALUE2];
            }
            m_SuperGroupShowRank.text = showRank > 0 ? CONST_NO + showRank : UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1];
            m_SuperGroupAppell.text = appell;
            // The ten and hundred button captions insert the diamond costs from the global
            // settings into localized formats.
            m_SuperGroupPraisedCnt10Cost.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_PRAISE_CNT10_COST], Singleton<GlobalManager>.instance.M_SuperGroupPraiseSDiamond);
            m_SuperGroupPraisedCnt100Cost.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_PRAISE_CNT100_COST], Singleton<GlobalManager>.instance.M_SuperGroupPraiseBDiamond);
            // Remaining count and praise values are written through the same public methods that
            // outside code calls for later updates.
            OnRefreshSelfPraiseValue(selfPraisedCnt);
            OnRefreshPraiseValue(groupPraiseValue, selfPraiseValue);
        }
    }

    /// <summary>
    /// 刷新赠送花朵剩余张数
    /// </summary>
    /// <param name="praiseValue"></param>
    public void OnRefreshSelfPraiseValue(int praiseValue)
    {
        m_SuperGroupSelfPraisedCnt.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_LAST_PRAISE], praiseValue);
    }
    /// <summary>
    /// 刷新超玩团人气值
    /// </summary>
    public void OnRefreshPraiseValue(int groupPraiseValue,int selfPraiseValue)
    {
        m_SuperGroupPraiseValue.text = groupPraiseValue.ToString();
        m_SuperGroupSelfPraiseValue.text = selfPraiseValue.ToString();
    }

    public void RefreshSuperGroupBtnState(PraiseBtnType praiseBtnType, bool active)
    {
        // Shows or hides one praise button only through alpha, so the object's active state stays
        // unchanged; unknown types are ignored.
        switch (praiseBtnType)
        {
            case PraiseBtnType.Cnt1:
                m_SuperGroupPraisedCnt1.alpha = active ? 1f : 0f;
                break;
            case PraiseBtnType.Cnt10:
                m_SuperGroupPraisedCnt10.alpha = active ? 1f : 0f;
                break;
            case PraiseBtnType.Cnt100:
                m_SuperGroupPraisedCnt100.alpha = active ? 1f : 0f;
                break;
            default: break;
        }
    }

    /// <summary>
    /// 显示配偶信息界面
    /// </summary>
    /// <param name="userDetail"></param>
    /// <param name="coupleDetail"></param>
    void ShowCouple(UserDetail userDetail, UserDetail coupleDetail)
    {
        m_baseCoupleShow.SetActive(true);

        #region 刷新配偶信息
        // coupleDetail is read without a null check here, so callers in couple states 1 and 2 must
        // pass the partner's profile.
        m_baseCoupleNickName.text = userDetail.coupleName;
        m_baseCouplePhoto.textureName = coupleDetail.strHeadTime;
        m_CoupleHeadFrame.spriteName = coupleDetail.GetDressItemCodeByType(DressUpType.HeadFrame).ToString();

        m_baseCoupleNumberVip.spriteName = CONST_MEMBER + coupleDetail.GetAvatarInfo().Membership;
        m_baseCoupleVip.spriteName = CONST_VIP + coupleDetail.GetAvatarInfo().VIPLevel;
        #endregion
        #region 刷新等级信息
        m_baseCoupleLv.text = CONST_LV + userDetail.GetCoupleLevel().ToString();
        #endregion

        #region 刷新情侣绑定信息
        // Hides the no-couple label that state 0 shows.
        m_baseCoupleNo.alpha = 0;

        #endregion
    }

    /// <summary>
    /// 刷新排行榜
    /// </summary>
    public void RefreshRank(
        short rankLv,
        short rankConsume,
        short rankCharm,
        short rankCouple,
        short songStar,
        int rankWedding,
        int rankSpeaker)
    {
        // Ranks arrive zero-based, with -1 meaning unranked: -1 shows the localized text, 0 shows
        // "No.1" and 4 shows "No.5".
        m_rankLv.text = rankLv == -1 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + (rankLv + 1);
        m_rankCharm.text = rankCharm == -1 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + (rankCharm + 1);
        m_rankMoney.text = rankConsume == -1 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + (rankConsume + 1);
        m_rankCouple.text = rankCouple == -1 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + (rankCouple + 1);
        m_RankWedding.text = rankWedding == -1 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + (rankWedding + 1);
        m_RankSpeaker.text = rankSpeaker == -1 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + (rankSpeaker + 1);
    }

    /// <summary>
    /// 刷新徽章
    /// </summary>
    public void RefreshBadge()
    {
        // The grid is reset before count and contents are set, so the cells are rebuilt from the
        // local player's badge list.
        m_badgeIntContents.resourceGrid.Reset();
        m_badgeIntContents.resourceGrid.refreshCount = Singleton<BadgeSystemManager>.instance.badgeAdornOwnList.Count;
        m_badgeIntContents.intContents = Singleton<BadgeSystemManager>.instance.badgeAdornOwnList;
    }

    public void RefreshOtherBadge()
    {
        m_badgeIntContents.resourceGrid.Reset();
        // Another player's badges come from the badge data stored for the selected nickname, and
        // both count and list come from that object.
        BadgeDetail badge = DataShortcut.M_UserData.GetBadgeDetail(DataShortcut.M_CommonData.GetSelectNickName());
        m_badgeIntContents.resourceGrid.refreshCount = badge.GetEquipCount();
        m_badgeIntContents.intContents = badge.GetBadgesEquiped();
    }

    /// <summary>
    /// 释放模型
    /// </summary>
    public void DestroyRole()
    {
        // Deletes the models held in m_RoleGroup; OnDisable calls this so closing the view drops
        // them.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
    }

	/// <summary>
	/// 隐藏赠送礼物按钮
	/// </summary>
	public void RefreshShield(bool b)
	{
	}

    /// <summary>
    /// 刷新用户社交状态
    /// </summary>
    /// <param name="nRet"></param>
    public void RefreshUserSocialInfo(int nRet)
    {
        // Only result 1 shows a prompt; all other values do nothing here.
        switch (nRet)
        {
            case 1:
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TEASE_ERR_1], -250);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 刷新更改签名状态
    /// </summary>
    /// <param name="signature"></param>
    public void RefreshShowSignature(string signature)
    {
        // Opens the editor with the current signature, which OnClickCloseSignature reads back on
        // save.
        SetGameObjectActive(m_signatureEdit,true);
        m_signatureEditInput.text = signature;
    }

    /// <summary>
    /// 关闭setSignaturePanel
    /// </summary>
    public void RefreshCloseSignature()
    {
        SetGameObjectActive(m_signatureEdit,false);
    }

    /// <summary>
    /// 根据传进来的type显示哪种列表选择面板
    /// </summary>
    /// <param name="type"></param>
    public void RefreshShowThree(int type)
    {
        // Grid size comes from nDesCount whatever the type. Type 0, 1 or 2 then picks the
        // province, city or zodiac list, copied into a new List, and any other type keeps the
        // previous contents.
        SetGameObjectActive(m_threePanel, true);
        m_threeStringContents.resourceGrid.Reset();
        m_threeStringContents.resourceGrid.refreshCount = Singleton<PlayerInfoManger>.instance.nDesCount;
		switch (type)
		{
		case 0:
			m_threeStringContents.stringContents = new List<string>(Singleton<PlayerInfoManger>.instance.strProvince);
			break;
		case 1:
			m_threeStringContents.stringContents = new List<string>(Singleton<PlayerInfoManger>.instance.chooseCity);
			break;
		case 2:
			m_threeStringContents.stringContents = new List<string>(Singleton<PlayerInfoManger>.instance.strZodiac);
			break;
		}
    }

    /// <summary>
    /// 关闭三个list面板
    /// </summary>
    public void RefreshCloseThree()
    {
        // Resets the grid before hiding the panel, so the next RefreshShowThree starts from empty
        // cells.
        m_threeStringContents.resourceGrid.Reset();
        SetGameObjectActive(m_threePanel, false);

    }

    /// <summary>
    /// 重置
    /// </summary>
    public void ResetInfo()
    {
        // Clears the album grid, hides every tab panel and removes the avatar from the render
        // view.
        m_photoIntContents.resourceGrid.Reset();

        for (int i = 0; i < m_checkBoxPanel.Length; i++)
        {
            m_checkBoxPanel[i].SetActive(false);
        }
        m_RenderShow.avatar = null;
    }

    /// <summary>
    /// 创造player
    /// </summary>
    /// <param name="rInfo"></param>
    /// <param name="rInfoCouple"></param>
    public void CreatePlayer(RoleInfo rInfo, RoleInfo rInfoCouple)
    {
        // Deletes the previous models before making new ones for the player and the optional
        // partner, so one group exists at a time; the result is linked to the render view and its
        // UI node.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles(rInfo, rInfoCouple, m_RoleShowRule, true, false);
        RoleShowHelper.Link(m_RoleGroup, m_RenderShow, m_RenderShowUINode);
    }

    #region Album
    void SelectPhoto(object content, Transform trans)
    {
        // The grid's touch index picks the cell, and the name of the tapped child decides the
        // action: "AddButton" opens or adds a photo, "CloseButton" asks for deletion, and any
        // other name is ignored.
        int index = M_PhotoResGrid.touchIndex;
        if (trans.name.Equals("AddButton"))
        {
            AddPhotoNew(index);
        }
        else if (trans.name.Equals("CloseButton"))
        {
            // A missing photo item at that index skips the delete event; otherwise the event
            // carries the item's server file name.
            SocialPhotoItem photoItem = DataShortcut.M_SocialData[index];
            if (photoItem != null)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_DEL_PHOTO, photoItem.GetServerFileName());
            }
        }
    }

    /// <summary>
    /// Scales the loaded full-screen photo so it fits on screen and keeps its aspect ratio.
    /// </summary>
    void FinishLoadFullTexture()
    {
        int width = m_fullPhotoTexture.mainTexture.width;
        int height = m_fullPhotoTexture.mainTexture.height;

        Transform quad = m_fullPhotoTexture.transform;

        Transform root = quad;
        // Walks up to the nearest UIRoot ancestor, or to the topmost parent if there is none, so
        // the bounds are measured in that root's space.
        while (root.parent != null)
        {
            root = root.parent;
            if (root.GetComponent<UIRoot>() != null)
                break;
        }

        Vector3 oldScale = quad.localScale;
        // Sizes the quad to the texture's pixel size for a moment, so the measured bounds reflect
        // the image.
        quad.localScale = new Vector3(width, height, oldScale.z);

        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(root, quad, true);

        // The smaller of the two screen-to-bounds ratios keeps the whole image visible: a 1280x720
        // screen with bounds of 1600x1200 gives min(0.8, 0.6) = 0.6, so an 800x600 texture is
        // scaled to 480x360.
        float ratio = Mathf.Min(Screen.width / b.size.x, Screen.height / b.size.y);

        quad.localScale = new Vector3(width * ratio, height * ratio, oldScale.z);
    }
    /// <summary>
    /// 添参相册
    /// </summary>
	void AddPhotoNew(int index)
	{
        Debug.LogError(1);
        //头像URL,图片文件名,存储路径
        SocialPhotoItem photoItem = DataShortcut.M_SocialData[index];

        // An existing photo at the index opens full screen, loaded from its big URL into a storage
        // folder under the base path for each target user, and FinishLoadFullTexture runs when
        // loading ends. An empty slot starts the platform picker instead.
        if (photoItem != null)
        {
            SetGameObjectActive(m_fullPhotoPanel, true);

            m_fullPhotoTexture.InitData(photoItem.GetBigURL(), photoItem.GetServerFileName(), VersionConfig.GetBasePath() + "Album/" + Singleton<SocialInfoManager>.instance.TargetUserID + "/", FinishLoadFullTexture);
        }
        else
        {
            Debug.LogError(2);
            // Set before the picker starts, so the success callback can tell a pick made here from
            // others.
            m_IsAddPhoto = true;
            AndroidPhotoPickerUtil.StartPhoto("takeGet");
        }
    }


    public void imageEvent()
    {
        // Acts only while the social manager marks a photo as selected, and then only logs.
        if (Singleton<SocialInfoManager>.instance.isSelectSocialPhoto)
        {
            Debug.LogError("send photo msg imageEvent");
        }
    }

	/// <summary>
	/// 关闭全屏照片
	/// </summary>
	void CloseFullScreenPhoto()
	{
        // Clears the texture and restores unit scale, undoing the fit applied by
        // FinishLoadFullTexture.
        m_fullPhotoTexture.textureName = string.Empty;
        SetGameObjectActive(m_fullPhotoPanel, false);
        m_fullPhotoTexture.transform.localScale = new Vector3(1, 1, 1);
    }

    #endregion


    public void RefreshPromptDialog(LanguageKey key)
    {
        PromptDlg.getInstance.initSimple(key, -250);
    }

    void OnTakePhotoSuccessHandler(string json)
    {
        // The JSON payload is not read; the flag check in onAddPhotoSucess decides whether an
        // upload starts.
        onAddPhotoSucess();
    }
    #endregion

    void onAddPhotoSucess()
    {
        if (m_IsAddPhoto)
        {
            Debug.LogError("send photo msg onAddPhotoSucess");
            // The flag is cleared before uploading, so a repeated callback or the polling path
            // does not upload the same pick twice.
            m_IsAddPhoto = false;
            UploadPhoto();
            return;
        }
    }

    public void UploadPhoto()
    {
        // Resets the finish counter and starts the upload coroutine for the fixed target photo
        // path.
        m_UploadFinishCount = 0;

        string path = VersionConfig.GetTagetPhotoFullName();
        StartCoroutine(BeginUpload(path));
    }

    IEnumerator BeginUpload(string path)
    {
        Debug.LogError("BeginUpload");

        using (WWW www = new WWW("file:///" + path))
        {
            yield return www;
            if (www.error == null)
            {
                // The upload URL is the current server's charaddress plus "/upload/thumbimage";
                // the callback sends the returned key to the success or the failure path.
                string url = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress + "/upload/thumbimage";
                WebUploadToFileServer.UploadToGallery(url, www.bytes, delegate(bool isSuccess, string key)
                {
                    if (isSuccess)
                    {
                        UploadSucess(key);
                    }
                    else
                    {
                        UploadFailure(key);
                    }
                });
            }
        }
    }

    //上传图片成功
    private void UploadSucess(string filename)
    {
        Singleton<LogManager>.instance.DebugLog("UploadSucess:" + filename);

        // Announces the new file, adds it to the social data and then raises the finish event with
        // 0; UploadFailure raises the same event with 1 instead.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_PHOTO_CHANGE, filename);

        DataShortcut.M_SocialData.AddPhotoItem(filename);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_UPDATE_PHOTO_FINISH, 0);
    }

    //上传失败
    private void UploadFailure(string filename)
    {
        Singleton<LogManager>.instance.DebugLog("UploadFailure:" + filename);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_UPDATE_PHOTO_FINISH, 1);
    }

    public void UploadDataFail(int uploadType)
    {
        // 1 and 2 pick the voice-sign and the photo error prompt; other values show nothing.
        if (uploadType == 1)
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SOCIAL_INFO_VOICE_SIGN_ERR1], -250);
        else if (uploadType == 2)
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SOCIAL_INFO_PHOTO_ERR1], -250);
    }

    public void updataIcon(string head)
    {
        // Sets the avatar texture on the UIPhoto component of the head picture object.
        UIPhoto photo = m_HeadPic.GetComponent<UIPhoto>();
        photo.textureName = head;
    }

    public void CutWindowsClose()
    {
    }

    public void CameraClose()
    {
        // Closes the file browser at once, then lets CameraClose2 wait a frame before it tears
        // down the camera controller.
        FileBrowser.GetInstance().OnPopupClose();
        StartCoroutine(CameraClose2());
    }

    IEnumerator CameraClose2()
    {
        // Yielding a plain value makes Unity resume the coroutine on the next frame.
        yield return 1;
        if (CamController.GetInstance() != null)
        {
            // Destroys and then closes the controller; both steps are skipped when no instance
            // exists.
            CamController.GetInstance().myDestroy();
            CamController.GetInstance().OnPopupClose();
        }
    }

    void OnShowReportClick()
    {
        // Raises the report event before opening the report popup.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_POPUP_CLICK);
        m_ReportPopup.Open();
    }

    public void ShowReportActive(bool active)
    {
        m_ReportObj.SetActive(active);
    }

    void RemarkSubmit(string remark)
    {
        // Forwards the submitted remark text unchanged to the listener.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_REMARK_COMMIT, remark);
    }

    void OnRemarkCommitBtnClick(GameObject obj)
    {
        // Hides the commit button after a click; a later SetRemarkBtnStateChange(true) from
        // outside shows it again.
        SetRemarkBtnStateChange(false);      
    }

    public void SetRemarkBtnStateChange(bool state)
    {
        m_RemarkCommitBtn.gameObject.SetActive(state);
    }



    void OnCloseViewClick()
    {
        m_PopupClose.Close();
    }


	public void RefreshMJBaseInfo (MahjongUserDetail detail)
	{
        // The coin amount is formatted by the shared coin formatter and placed after the localized
        // caption.
        m_MJCash.text =UserMgr.getInstance.languageReader[LanguageKey.PLAYERINFO_MJ_COIN_TEXT] + CommonUtil.ForMatCoinNumber(detail.Coins);
		m_MJTotalGameCount.text = UserMgr.getInstance.languageReader[LanguageKey.MJ_USERDETAIL_TOTALGAMECOUNT] + detail.TotalGameCount;
        // With no games played the label shows the no-data text, which also keeps the ratio from
        // dividing by zero. Otherwise the win ratio uses the format "0%", so 3 wins in 4 games
        // shows "75%" and 1 in 3 shows "33%".
        m_MJTotalWinCount.text = detail.TotalGameCount==0?UserMgr.getInstance.languageReader[LanguageKey.MJ_USERDETAIL_NO_WINNING_DATA]:UserMgr.getInstance.languageReader[LanguageKey.MJ_USERDETAIL_WINNING_PROBABILITY] + ((float)detail.TotalWinCount / (float)detail.TotalGameCount).ToString("0%");
        m_MJMaxFan.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MJ_USERDETAIL_MAXFANRATE],detail.MaxFan);
        // The hu type number is cast to ENUM_HU_TYPE and turned into its description text.
        m_MJHuType.text = UserMgr.getInstance.languageReader[LanguageKey.MJ_USERDETAIL_MAXFANTYPE] + MJCalEvdevanShuiCell.getDescByHuType((ENUM_HU_TYPE)detail.HuType);
        m_MJPaiWall.SetMJPaiWall(detail.MaxFanPai);		
	}
    /// <summary>
    /// 一键复制GS
    /// </summary>
    void OnCopyDisplayClick()
    {
        // Copies whatever the ID label shows, which is the localized no-display text when the ID
        // is 0, and then confirms with a prompt.
        CommonUtil.CopyToClipBoard(m_LblDisplayID.text);
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_COPY], -250);
    }
}
