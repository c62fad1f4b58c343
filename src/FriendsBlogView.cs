/*
 * Main blog screen: five menu checkboxes switch panels, and clicks go to the controller as game
 * events, while public setters let the controller push state back. One home page object is shared,
 * and it is moved under either the self or the other home page container whenever that tab is
 * checked. The first page is hidden by moving it to (999,999,0) rather than by deactivating it.
 * Float effects are loaded through the object creation system, and the last loaded item code is
 * kept so that a repeated request does nothing.
 */
using UnityEngine;

/// <summary>
/// 朋友圈主界面
/// </summary>
public class FriendsBlogView : BaseView {
	
	// << 菜单项 >>
	// 1) 头像
	[SerializeField] private UIPhoto Head ;

	/// <summary>
	/// Checking this box opens the player's own home page through OnCheckboxHead.
	/// </summary>
	[SerializeField] private UICheckbox m_CheckBoxHead;
	// 2) 首页
	[SerializeField] private UICheckbox m_CheckBoxFirstPage;
	[SerializeField] private UICheckbox m_CheckBoxWrite;
	// 3) 他人主页
	[SerializeField] private UICheckbox m_CheckBoxHomePage;
	// 4) 排行榜
	[SerializeField] private UICheckbox m_CheckBoxRank;
	
	
	[SerializeField] private GameObject m_HomePageObj;
	[SerializeField] private GameObject m_SelfHomePage;
	[SerializeField] private GameObject m_ObjFirstPage;
	[SerializeField] private GameObject m_CommentRight;
	[SerializeField] private GameObject m_ObjWrite; 
	[SerializeField] private GameObject m_OtherHomePage;
	[SerializeField] private GameObject m_ObjRank;

	// << 菜单项 >>
	// 2) 首页
	[SerializeField] private GameObject m_FirstPageDot;
	// 3) 他人主页
	[SerializeField] private GameObject m_HomePageDot;
	
	// 动态筛选对象
	[SerializeField] private UIDataView m_DynamicDataView;
	// << 动态选项 >>
	// 动态选项
	[SerializeField] private GameObject m_OptionPanel;
	
	// 选中的选项
	[SerializeField] private UILabel m_SelectOption;
	
	// 选中选项 - 更新状态
	[SerializeField] private GameObject m_SelectedOptionDot;
	/// <summary>
	/// Count text beside m_SelectedOptionDot; SetMyDynamicCount sets both together.
	/// </summary>
	[SerializeField] private UILabel m_MyDynamicCount;

    // Gift 礼物
    [SerializeField] private Popup m_GiftSendPanel;

    //转发
    [SerializeField]
    private Popup m_PopupTranfor;
    
    [SerializeField]
    private Popup m_PopupComment;
    [SerializeField]
    private Popup m_PopupReplyComment;
    [SerializeField]
    private Popup m_PopupGiftBoxPanel;

    [SerializeField]
    private FriendsBlogDressUpCell skindress;
    [SerializeField]
    private FriendsBlogDressUpCell mydress;
    [SerializeField]
    private Popup m_PhotoPreview;


    [SerializeField]
    private Popup m_Report;
    /// <summary>
    /// Handle of the float effect last played, passed back to the object creation system to unload
    /// it.
    /// </summary>
    private ObjectCreateControl esControl;
    /// <summary>
    /// Item code of the float effect on show, where 0 means none; UpdateFloat compares against it
    /// to skip reloading the same code.
    /// </summary>
    private int m_ItemCode = 0;
    /// <summary>
    /// 初始化
    /// </summary>
	void Awake () 
	{
		
		// Subscribed here and unsubscribed in OnDestroy, so a destroyed view leaves no handler on
		// the data view.
		m_DynamicDataView.ItemClicked += OnDynamicSwitchItemClicked;
        m_DynamicDataView.DataCollection = DataShortcut.M_FriendsBlogData.GetDynamicFilterData();

		// The controller receives this view instance as the event argument.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_VIEW_OPEN, this);
		
		AddCheckBoxChange();
		
	}
	
	/// <summary>
	/// 析构函数
	/// </summary>
	void OnDestroy()
	{
		// Handlers are cleared before the close event, so no checkbox change raised after this
		// point calls back into the view.
		RemoveCheckBoxChange();
		
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_VIEW_CLOSE);
		
		m_DynamicDataView.ItemClicked -= OnDynamicSwitchItemClicked;
        m_ItemCode = 0;
	}
	
	/// <summary>
	/// 菜单筛选选框
	/// </summary>
	public void AddCheckBoxChange()
	{
		// Plain assignment rather than +=, so each checkbox holds exactly one handler and a second
		// call does not stack them.
		m_CheckBoxHead.onStateChange =  OnCheckboxHead;
        m_CheckBoxFirstPage.onStateChange = OnCheckboxFirstPage;
		m_CheckBoxWrite.onStateChange = OnCheckboxWrite;
		m_CheckBoxHomePage.onStateChange = OnCheckboxHomePage;
		m_CheckBoxRank.onStateChange = OnCheckboxRank;
	}
	/// <summary>
	/// 移除选框事件
	/// </summary>
	public void RemoveCheckBoxChange()
	{
		m_CheckBoxHead.onStateChange = null;
		m_CheckBoxFirstPage.onStateChange = null;
		m_CheckBoxWrite.onStateChange = null;
		m_CheckBoxHomePage.onStateChange = null;
		m_CheckBoxRank.onStateChange = null;
	}
	/// <summary>
	/// 搜索身边的新动态
	/// </summary>
	void SearchNearSometingNew()
	{
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
									  .TriggerEvent(GameEvent.FRIENDSBLOG_SEARCHSOMETING);
	}
	public  void SetSkin(int itemCode)
	{
	    skindress.M_ItemCode = itemCode;
	}
	public  void SetHeadFrame(int itemCode)
	{

        mydress.M_ItemCode = itemCode;
	}
    public void SetHeadPhoto(string picName)
    {
        Head.textureName = picName;
    }

	/// <summary>
	/// 点击头像
	/// </summary>
	void OnCheckboxHead(bool state)
	{
		if(state)
		{
			Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance
										.TriggerEvent(GameEvent.FRIENDSBLOG_SELF_HOME_PAGE_CLICK);
			
			// The home page object is shared with the other-home-page tab, so it is reparented
			// under whichever tab was checked last.
			m_HomePageObj.transform.SetParent(m_SelfHomePage.transform);
		

			// When the container is already active, the object is switched off and then on, so
			// Unity runs its OnDisable and OnEnable again after the move.
			if(m_SelfHomePage.activeInHierarchy)
			{
				m_HomePageObj.SetActive(false);
			}

			m_HomePageObj.SetActive(true);
		}
	

        // This runs for both states, so unchecking hides the container together with the shared
        // object it may hold.
        m_SelfHomePage.SetActive(state);
	}
	
	void OnCheckboxHomePage(bool state)
	{
		if(state)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
										.TriggerEvent(GameEvent.FRIENDSBLOG_OTHER_HOME_PAGE_CLICK);

			// Same reparent-and-reactivate sequence as OnCheckboxHead, with the other home page as
			// the container.
			m_HomePageObj.transform.SetParent(m_OtherHomePage.transform);

			
			if(m_OtherHomePage.activeInHierarchy)
			{
				m_HomePageObj.SetActive(false);
			}
			
			m_HomePageObj.SetActive(true);
		}

        m_OtherHomePage.SetActive(state);
	}
	
	/// <summary>
	/// 点击首页
	/// </summary>
	void OnCheckboxFirstPage(bool state)
	{
        if (state)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
                                        .TriggerEvent(GameEvent.FRIENDSBLOGLIST_EVENTS, state);
			// After its first activation the object stays active; checking and unchecking only
			// move it between the origin and the off-screen position set below.
			if(! m_ObjFirstPage.activeInHierarchy)
			{
				m_ObjFirstPage.SetActive(true);
			}
			m_ObjFirstPage.transform.localPosition =new Vector3(0,0,0);
			m_CommentRight.SetActive(true);
        }
        else
        {
			m_ObjFirstPage.transform.localPosition =new Vector3(999,999,0);
			m_CommentRight.SetActive(false);
        }
        // The option panel closes on every first page change, checked or not.
        m_OptionPanel.SetActive(false);
    }
	
	void OnCheckboxWrite(bool state)
	{
        m_ObjWrite.SetActive(state);
	}
	
	void OnCheckboxRank(bool state)
	{
        m_ObjRank.SetActive(state);
	}
	
	/// <summary>
	/// 设置首页和 "Ta的" 主页 的提示小红点状态
	/// </summary>
	public void SetDotState(bool firstPageDotState, bool homePageDotState)
	{
		m_FirstPageDot.SetActive(firstPageDotState);
		m_HomePageDot.SetActive(homePageDotState);
	}
	
	void OnDynamicSwitchItemClicked(int cellIndex, int dataIndex, string message)
	{
		m_OptionPanel.SetActive(false);
		
		
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
									.TriggerEvent(GameEvent.FRIENDSBLOG_SELECT_DYNAMICOPTION, cellIndex);
	}
	
	public void SetOptionName(string optionName)
	{
		m_SelectOption.text = optionName;
	}
	
	public void SetMyDynamicCount(int dCount)
	{
        // e.g. 3 shows the dot and the text "3"; 0 or a negative count hides the dot and clears
        // the text.
        bool isActive = dCount > 0;
        m_SelectedOptionDot.SetActive(isActive);
        m_MyDynamicCount.text = isActive ? dCount.ToString() : string.Empty;
    }
	
	public void OnSelectedOptionClick()
	{
        // Only the current open state is reported; opening or closing is left to the event's
        // handler, which can call SetSelectPanelActive.
        bool isActieve = m_OptionPanel.activeInHierarchy;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
            .TriggerEvent(GameEvent.FRIENDSBLOG_DYNAMIC_OPEN_OPTIONPANEL, isActieve);
	}

    public void SetSelectPanelActive(bool active, bool[] dots = null)
    {
        m_OptionPanel.SetActive(active);
    }

	public void OnOptionClick(GameObject obj)
	{
		m_OptionPanel.SetActive(false);
		// This raises the same event as OnDynamicSwitchItemClicked, but with the clicked object's
		// name instead of a cell index.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
									.TriggerEvent(GameEvent.FRIENDSBLOG_SELECT_DYNAMICOPTION, obj.name);
	}
	
	void CloseOption()
	{
		m_OptionPanel.SetActive(false);
	}
	
	// -----------------------------------------	
	/// <summary>
	/// Called by Control
	/// </summary>
	public void OnFirstPageChecked()
	{
		// Panel switching is left to the checkbox's state change handler and is not done here.
		m_CheckBoxFirstPage.isChecked = true;
	}
	public void OnSelfHomePageChecked()
	{
		m_CheckBoxHead.isChecked = true;
	}
	
	
	public void OnHomePageOtherChecked()
	{
        // If the other home page is already active, the shared object is cycled off and on before
        // the box is checked, so its OnDisable and OnEnable run again.
        if(m_OtherHomePage.activeSelf)
        {
            m_HomePageObj.SetActive(false);
            m_HomePageObj.SetActive(true);
        }
		m_CheckBoxHomePage.isChecked = true;
	}
	
	public void OpenGiftView(int dynamicId, long memberid)
	{
		// The gift view is given the dynamic and member first, and only then does its popup open.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
										  .TriggerEvent(GameEvent.FRIENDSGIFT_VIEW_CREATE, dynamicId, memberid);
		m_GiftSendPanel.Open();
	}

    public void OnTranforViewOpen()
    {
        m_PopupTranfor.Open();
    }
    
    public void OnCommentViewOpen()
    {
        m_PopupComment.Open();
    }

    public void OnGiftBoxPanelOpen()
    {
        m_PopupGiftBoxPanel.Open();
    }

    public void OnReplyCommentViewOpen()
    {
        m_PopupReplyComment.Open();
    }

    public void OnPhotoPreviewViewOpen()
    {
        m_PhotoPreview.Open();
    }
   public void UpdateFloat(int itemCode)
    {
        // e.g. with m_ItemCode 5, UpdateFloat(5) does nothing, UpdateFloat(7) unloads the effect
        // for 5 and plays 7, and UpdateFloat(0) unloads it and plays nothing.
        if (m_ItemCode == itemCode)
            return;
        UnLoadFloat();
        m_ItemCode = itemCode;

        if(itemCode == 0)
        {
            return;
        }
        // The item code's decimal string names the effect loaded from the
        // "EffectPrefab/FriendsBlog" path.
        esControl = Singleton<ObjectCreateSystem>.instance.Play(itemCode.ToString(), "EffectPrefab/FriendsBlog", 0.0f, null);
    }
    private void  UnLoadFloat()
    {
        Singleton<ObjectCreateSystem>.instance.UnLoad(esControl);
    }


   public  void OnReportViewOpen()
   {
       m_Report.Open();
   }
}
