/*
 * Compose screen view: it shows the product grid, a role preview, up to six condition rows with
 * their costs, the refresh time and the currency labels, and reports clicks to listeners as
 * GameEvents. Awake announces the view and hooks the grid's selection; Start raises the create
 * event and sets the shared popup parent. RefreshTime hides every condition row. RefreshView then
 * shows only the rows that the product's configuration marks as active.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComposeView : BaseView {
	enum ProductFlag { PanelComposeOpen, OpenAnimate }


    [SerializeField]
    private GameObject[] m_Products;
    [SerializeField]
	private List<GameObject> m_Conditions;
	[SerializeField]
	private GameObject m_PopupParent;
	[SerializeField]
	private RoleShowRule m_showRule;
	[SerializeField]
	private Vector3 m_posRole;
	[SerializeField]
	private RenderShow m_renderShow;
	[SerializeField]
    private GridIntContents m_intContent;
	[SerializeField]
	private string m_refresh;
    [SerializeField]
    private GameObject m_Consume;
    [SerializeField]
    private GameObject m_Unconsume;
    [SerializeField]
    private UILabel[] m_conditions;
	[SerializeField]
    private ResourceLoad m_avatarRewardKey;
	[SerializeField]
	private UILabel m_costValue;
    [SerializeField]
    private BoxCollider m_CompelectCollider;
	[SerializeField]
    private UISprite m_CompelectSpr;
    [SerializeField]
    private UISprite m_CompelectSprGrey;
	[SerializeField]
    private UILabel m_RefreshTime;
    [SerializeField]
    private Popup m_GameHelpPopup;
    [SerializeField]
    private UILabel m_GoldLabel;
    [SerializeField]
    private UILabel m_DiamondLabel;
    [SerializeField]
    private UILabel m_SureBtn;
    //--------------------------------成员--------------------------

    private RoleGroup m_roleGroup;
	//-------------------------------属性---------------------------------
	public int M_GoldLabel {
		set { m_GoldLabel.text = value.ToString(); }
	}
    public int M_DiamondLabel {
        set { m_DiamondLabel.text = value.ToString(); }
    }
	// Use this for initialization
	void Awake () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.COMPOSE_VIEW_OPEN, this);
		// Subscribed in Awake so that every selection made after the view exists reaches
		// SelectProduct.
		m_intContent.resourceGrid.ItemSelected += SelectProduct;
	}
	void SelectProduct(object content, Transform trans){
        object[] args = new object[2];
        // The first argument tells listeners whether the clicked transform is the one named
        // "DiBan"; the second is the grid's selected index.
        args[0] = trans.name == "DiBan" ? true : false;
        args[1] = m_intContent.resourceGrid.selectionIndex;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.COMPOSE_SELECT_PRODUCT, args);
        m_intContent.resourceGrid.RefreshCells();
	}
    public void Refresh()
    {
        m_intContent.resourceGrid.RefreshCells();
    }
    
    void OnDestroy() {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.COMPOSE_VIEW_CLOSE, this);
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_roleGroup);
	}

	private void Start()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSE_VIEW_CREATE);
		// popupParent is static, so every Popup opened afterwards uses this view's parent object.
		Popup.popupParent = m_PopupParent;
	}
	
	public void CreateMyPlayer(RoleInfo roleInfo)
	{
		// Any previous preview role is removed first; with a null roleInfo the view ends up with
		// no role.
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_roleGroup);
		m_roleGroup = null;

        if (roleInfo != null)
        {
            m_roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_showRule);
            RoleShowHelper.Link(m_roleGroup, m_renderShow, null);
            m_roleGroup.AllowScale();
        }
	}
    public void RefreshRoleEquip(AvatarInfo myAvatarInfo)
    {
        // Needs a role created by CreateMyPlayer; if m_roleGroup is null this throws
        // NullReferenceException.
        m_roleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, myAvatarInfo);
    }

    private void OnComposeOneKeyCompleteClick()
    {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.COMPOSE_ONEKEY_COMPELECT);
    }

    private void OnComposeRefreshClick()
    {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.COMPOSE_REFRESH_TIME);
    }

    private void OnComposeBackClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SCENE_BACK_TO_LAST_MAIN);
	}
	
	public void OnComposeExchangeClick()
	{
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMPOSE_EXCHANGE);
	}
	
	public void OpenHelpDlg()
	{
		m_GameHelpPopup.Open();
	}

	public void RefreshTime(string refreshTime) {
        m_RefreshTime.param = refreshTime;
        // Both condition lists must hold at least six entries, because rows 0 to 5 are always
        // addressed.
        for (int index = 0; index < 6; index++) {
            m_Conditions[index].SetActive(false);
        }
	}

	public void RefreshView(ComposeData.ComposeProductInfo ComposeProduct, ComposeInformationModel.ComposeInformation composeInformation) {
        for (int index = 0; index < 6; index++)
        {
            m_conditions[index].text = ComposeProduct.GetCondition(index);
            m_Conditions[index].SetActive(composeInformation.GetConditionActive(index));
        }

		// Exactly one of the consume and no-cost objects is shown, depending on whether costValue
		// is zero.
		m_Consume.SetActive(composeInformation.costValue != 0);
		m_Unconsume.SetActive(composeInformation.costValue == 0);
        // The cost key's number doubles as the icon resource name, the same way material icons use
        // item codes.
        m_avatarRewardKey.resourceName = composeInformation.costKey.ToString();
		m_costValue.text = composeInformation.costValue.ToString();
        m_CompelectCollider.enabled = ComposeProduct.M_CompelectColliderActive;
        m_CompelectSpr.alpha = ComposeProduct.M_ComposeSpriteAlpha;
        m_CompelectSprGrey.alpha = ComposeProduct.M_ComposeSpriteGreyAlpha;
        // The button text outline turns yellow only when the complete sprite is fully opaque.
        m_SureBtn.effectColor = m_CompelectSpr.alpha == 1 ? UIHelper.BUTTON_COLOR_YELLOW : UIHelper.BUTTON_COLOR_GREY;
	}
    public void RefreshProducts(int count)
    {
        // The grid is reset and resized only when the product count changes; otherwise the
        // existing cells are refreshed in place.
        if (count != m_intContent.resourceGrid.resourceCount)
        {
            m_intContent.resourceGrid.Reset();
            m_intContent.resourceGrid.refreshCount = count;
        }
        else
        {
            m_intContent.resourceGrid.RefreshCells();
        }
    }
}
