/*
 * Drives the fragment compose screen in Unity. It shows four fragment counts and icons, a role
 * model that turns when dragged, a refresh notice, consumable labels and a help tip. User actions
 * are turned into GameEvents: open on Start, close on OnDestroy, product selection and refresh.
 * Start passes this view with the open event, and the public methods set labels and toggle
 * objects. Handlers added in Awake are removed in OnDestroy.
 */
using UnityEngine;

public class FragmentComposeView : BaseView
{
    // icon相关
    [SerializeField]
    private UILabel m_labelHair;
    [SerializeField]
    private UILabel m_labelCloth;
    [SerializeField]
    private UILabel m_labelShoe;
    [SerializeField]
    private UILabel m_labelACC;

    [SerializeField]
    private GameObject m_ObjHair;
    [SerializeField]
    private GameObject m_ObjCloth;
    [SerializeField]
    private GameObject m_ObjShoe;
    [SerializeField]
    private GameObject m_ObjACC;

    [SerializeField]
    private GridIntContents m_intContent;

    // 刷新按钮
    [SerializeField]
    private UIEventListener m_BtnRefresh;

    // 刷新提示
    [SerializeField]
    private GameObject m_Notice;

    // 钻石刷新提示
    [SerializeField]
    private GameObject m_Diamond;

    //祈福令刷新提示
    [SerializeField]
    private GameObject m_PrayTicket;

    // 刷新内容
    [SerializeField]
    private UILabel m_NoticeContent;

    // 消耗品
    [SerializeField]
    private UILabel m_Cosumables;

    [SerializeField]
    private GameObject m_Diamonds;

    [SerializeField]
    private GameObject m_Quan;

    [SerializeField]
    private UILabel m_QuanConsumables;

    // 兑换按钮
    [SerializeField]
    private UIEventListener m_BtnConvert;

    // 底座
    [SerializeField]
    private UIEventListener m_BtnAvatarRotate;

    // 拍拍模型
    private RoleGroup m_RoleGroup;

    // 拍拍模型显示
    [SerializeField]
	private RoleShowRule        m_showRule;

    // 拍拍模型显示对象
	[SerializeField]
	private RenderShow          m_renderShow;


    // 刷新时间
    [SerializeField]
    private UILabel m_FreshTime;


    [SerializeField]
    private UIEventListener m_ButtonShowDetail;

    [SerializeField]
    private GameObject m_ObjActiveTip;

    [SerializeField]
    private UILabel m_TipsText;

    [SerializeField]
    private UILabel m_Help;

    [SerializeField]
    private GameObject m_BottomObj;

    /// <summary>
    /// Subscribes the grid selection, drag and button handlers; OnDestroy removes the same ones.
    /// </summary>
    private void Awake()
    {
        LogManager.instance.DebugLogError("awake++++++++++++++++");
        m_intContent.resourceGrid.ItemSelected += SelectProduct;
        m_BtnAvatarRotate.onDrag += OnAvatarDrag;

        m_ButtonShowDetail.onClick += OnButtonDetailClick;
        m_BtnRefresh.onClick += OnBtnRefreshClick;
    }

    // 选中物品
    void SelectProduct(object content, Transform trans)
    {
        object[] param = new object[2];
        // The first parameter is true when the touched transform is named "DiBan"; the second is
        // the grid's touch index.
        param[0] = trans.name == "DiBan" ? true : false;
        param[1] = m_intContent.resourceGrid.touchIndex;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRAGMENTCOMPOSE_SELECT_PRODUCT, param);
        // Redraws the grid after the event, so the selection state is shown.
        m_intContent.resourceGrid.RefreshCells();
    }

    void Start()
    {
        LogManager.instance.DebugLogError("start++++++++++++++++");
        // Passes this view so the listener can reach it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRAGMENTCOMPOSE_VIEW_OPEN, this);
    }

    public void Refresh()
    {
        m_intContent.resourceGrid.RefreshCells();
    }

    public void CellReset()
    {
        m_intContent.resourceGrid.Reset();
    }

    public void RefreshFourKindsFragmentShow(int fragmentHairItemcode,int fragmentClothItemcode,int fragmentShoeItemcode,int fragmentACCItemcode)
    {
        m_labelHair.text = fragmentHairItemcode.ToString();
        m_labelCloth.text = fragmentClothItemcode.ToString();
        m_labelShoe.text = fragmentShoeItemcode.ToString();
        m_labelACC.text = fragmentACCItemcode.ToString();
    }

    void OnDestroy()
    {
        // Before unsubscribing, announces the close and deletes the role model.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRAGMENTCOMPOSE_VIEW_CLOSE);
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);

        m_BtnAvatarRotate.onDrag -= OnAvatarDrag;
        m_intContent.resourceGrid.ItemSelected -= SelectProduct;

        m_ButtonShowDetail.onClick -= OnButtonDetailClick;
        m_BtnRefresh.onClick -= OnBtnRefreshClick;
        // Removed here too, in case the help tip was still open.
        PopupMask.MaskSelected -= MaskSelected;
    }

    // 点击刷新
    public void OnBtnRefreshClick(GameObject g)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRAGMENTCOMPOSE_REFRESH_NOTICE);
    }

    // 点击了求助
    void OnButtonDetailClick(GameObject g)
    {
        SetGameObjectActive(m_ObjActiveTip, true, "Notice");
        m_TipsText.text = UserMgr.getInstance.languageReader[LanguageKey.FRAGMENTCOMPOSE_HELP];
        m_Help.text = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_465];
        // Removing before adding keeps one subscription on repeated clicks; removing a handler
        // that isn't attached does nothing.
        PopupMask.MaskSelected -= MaskSelected;
        PopupMask.MaskSelected += MaskSelected;
    }

    private void MaskSelected()
    {
        // Only acts while the tip is shown, and unsubscribes once it is hidden.
        if (m_ObjActiveTip.activeSelf)
        {
            SetGameObjectActive(m_ObjActiveTip, false, string.Empty);
            PopupMask.MaskSelected -= MaskSelected;
        }
    }

    // 创建游戏人物
    public void CreateMyPlayer(RoleInfo roleInfo)
    {
        // Any previous model is deleted first. A null roleInfo leaves m_RoleGroup null, which
        // RefreshRoleEquip and OnAvatarDrag do not check.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        m_RoleGroup = null;
        if (roleInfo != null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_showRule);
            RoleShowHelper.Link(m_RoleGroup, m_renderShow, null);
            m_RoleGroup.AllowScale();
        } 
    }

    // 刷新装备
    public void RefreshRoleEquip(AvatarInfo myAvatarInfo)
    {
        m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, myAvatarInfo);
    }

    public void OnThisItemClick()
    {
        LogManager.instance.DebugLogError("convert click ++++++++");
    }

    // 设置刷新提示
    public void OpenRefreshNotice(string nums,bool havePrayTicket,string count)
    {
        SetGameObjectActive(m_Notice, true, string.Empty);
        // nums is a format string: {0} gets one space per character of count and {1} gets count.
        // For example, count "120" gives three spaces and "120".
        m_NoticeContent.text = string.Format(nums, GetDigit(count), count);
        // Shows either the diamond or the pray-ticket icon, never both.
        m_Diamond.SetActive(!havePrayTicket);
        m_PrayTicket.SetActive(havePrayTicket);
    }

    // 设置不能刷新提示
    public void OpenFreeRefreshNotice(string nums)
    {
        SetGameObjectActive(m_Notice, true, string.Empty);
        m_NoticeContent.text = nums;
    }

    public void UpdateItemFragmentNumsAndKinds(string nums,int starID)
    {
        SetGameObjectActive(m_Notice, true, string.Empty);
        m_NoticeContent.text = nums;
        // Each of the four ids shows its own icon; any other id hides all four.
        m_ObjHair.SetActive(starID == 900050);
        m_ObjCloth.SetActive(starID == 900051);
        m_ObjShoe.SetActive(starID == 900052);
        m_ObjACC.SetActive(starID == 900053);

        // Both currency icons are hidden while fragment counts are shown.
        m_Diamond.SetActive(false);
        m_PrayTicket.SetActive(false);
    }

    public void SetActiveFalseforFragmentsIcon()
    {
        m_ObjHair.SetActive(false);
        m_ObjCloth.SetActive(false);
        m_ObjShoe.SetActive(false);
        m_ObjACC.SetActive(false);
    }

    // 设置消耗品界面
    public void SetConsumablesView(string content)
    {
        m_Cosumables.text = content;
    }


    // 设置祈福令消耗界面
    public void SetQuanConsumablesView(string content)
    {
        m_QuanConsumables.text = content;
    }


    // 设置祈福令是否可用
    public void SetPrayTicketObjActive(bool b)
    {
        m_Quan.SetActive(b);
    }

    //设置钻石是否可用
    public void SetDiamondObjActive(bool b)
    {
        m_Diamonds.SetActive(b);
    }

    public void SetFreeTextObjActive(bool b)
    {
        // Toggles the label's whole GameObject, not just its text.
        m_Cosumables.gameObject.SetActive(b);
    }
    public void SetBottomObjActive(bool b)
    {
        m_BottomObj.SetActive(b);
    }

    // 取消刷新
    void ClickCancel()
    {
        LogManager.instance.DebugLogError("cancel");
        SetGameObjectActive(m_Notice, false, string.Empty);
    }

    // 确定刷新
    void ClickOK()
    {
        LogManager.instance.DebugLogError("OK");
        SetGameObjectActive(m_Notice, false, string.Empty);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRAGMENTCOMPOSE_REFRESHOK);
    }

    // 跟新刷新时间
    public void ShowFreshTime(string timeStr)
    {
        m_FreshTime.text = timeStr;
    }

    void OnAvatarDrag(GameObject obj, Vector2 delta)
    {
        // The sign is flipped, so the model turns opposite to the horizontal drag delta.
        m_RoleGroup.RotatePlayer(-(delta.x));
    }

    /// <summary>
    /// Returns as many spaces as str has characters, for example "45" gives two spaces; an empty
    /// str gives an empty string.
    /// </summary>
    private string GetDigit(string str)
    {
        string theStr = string.Empty;
        for(int i = 0; i <str.Length;i++)
        {
            theStr += " ";
        }
        return theStr;
    }
}
