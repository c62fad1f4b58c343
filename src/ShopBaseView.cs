/*
 * The shared base for shop screens: a scrollable item grid, a rotatable preview of a role, and
 * buttons. Awake records the list's starting position and clip range so that RefreshShopList can
 * put the list back there whenever new item codes arrive. Button and checkbox actions become game
 * events, while dragging rotates the role directly. A grid click is routed by the clicked child's
 * name and carries the cell's item code. CreatRole rebuilds the preview and RefreshRoleAvatar
 * updates it, and both adjust the camera offset and field of view for the avatar.
 */
using System.Collections.Generic;
using UnityEngine;
public class ShopBaseView : BaseView
{
    [SerializeField]
    private GameObject objShopList;
    [SerializeField]
    private UILabel m_LabelNoItem;
    [SerializeField]
    private UICheckbox checkBoxGender;
    [SerializeField]
    private UIEventListener m_BtnAvatarRotate;
    [SerializeField]
    private GameObject m_PanelWaiting;
    [SerializeField]
    private UIEventListener m_BtnRevert;
    [SerializeField]
    private RoleShowRule m_ShowRule;
    /// <summary>
    /// Awake sets it to perspective, and ChangeCameraSize sets its offset and field of view.
    /// </summary>
    [SerializeField]
    protected RenderShow m_RenderShow;

    [SerializeField]
    private UIEventListener m_ButtonEixt;

    /// <summary>
    /// Null until CreatRole receives a non-null RoleInfo. While it is null, dragging and
    /// RefreshRoleAvatar do nothing.
    /// </summary>
    protected RoleGroup m_RoleGroup;

    //用于还原shoplist的lcoalposition
    private Vector3 m_DraggableVec;
    /// <summary>
    /// Recorded in Awake together with m_DraggableVec, before any scrolling, as the state
    /// RefreshShopList restores.
    /// </summary>
    private Vector4 m_DraggableClipping;

    

    private UIResourceGrid m_ResGridShopList;
    protected UIResourceGrid resGridShopList
    {
        get
        {
            // The component is looked up once on first use and reused after that.
            if (m_ResGridShopList == null)
            {
                m_ResGridShopList = objShopList.GetComponent<UIResourceGrid>();
            }
            return m_ResGridShopList;
        }
    }

    private GridIntContents m_GridContentsShopList;
    protected GridIntContents girdContentsShopList
    {
        get
        {
            if (m_GridContentsShopList == null)
            {
                m_GridContentsShopList = objShopList.GetComponent<GridIntContents>();
            }
            return m_GridContentsShopList;
        }
    }

    private void Awake()
    {
        m_RenderShow.orthographic = false;
        m_DraggableVec = objShopList.transform.localPosition;
        m_DraggableClipping = objShopList.GetComponent<UIPanel>().clipRange;
        checkBoxGender.onStateChange += OnCheckBoxGender;
        m_BtnAvatarRotate.onDrag += OnAvatarDrag;
        resGridShopList.ItemSelected += OnCellClick;
        m_BtnRevert.onClick += OnBtnRevertClick;
        // The exit button is optional, so it is wired only when assigned, both here and in
        // OnDestroy.
        if (m_ButtonEixt != null)
        {
            m_ButtonEixt.onClick += OnButtonExitClick;
        }

        // The recharge classes receive the waiting panel only when one is assigned; otherwise
        // their static references are left unchanged.
        if (m_PanelWaiting != null)   // 横屏版不能连通  所以else判断方式不适用
        {
            RechargeDialog.PanelWaiting = m_PanelWaiting;
            RechargeAppStore.PanelWaiting = m_PanelWaiting;
        }
    }
    private void OnDestroy()
    {
        checkBoxGender.onStateChange -= OnCheckBoxGender;
        m_BtnAvatarRotate.onDrag -= OnAvatarDrag;
        resGridShopList.ItemSelected -= OnCellClick;
        m_BtnRevert.onClick -= OnBtnRevertClick;
        if (m_ButtonEixt != null)
        {
            m_ButtonEixt.onClick -= OnButtonExitClick;
        }
    }
    #region interface
    public void RefreshShopList(List<int> itemList)
    {
        // The new codes are assigned, the position and clip range restored, and then the grid is
        // reset and told how many cells to build. For example, an empty list gives refreshCount 0
        // and shows the no-item label.
        girdContentsShopList.intContents = itemList;
        objShopList.transform.localPosition = m_DraggableVec;
        objShopList.GetComponent<UIPanel>().clipRange = m_DraggableClipping;
        resGridShopList.Reset();
        resGridShopList.refreshCount = itemList.Count;
        if (itemList.Count == 0)
        {
            m_LabelNoItem.alpha = 1;
        }
        else
        {
            m_LabelNoItem.alpha = 0;
        }
    }
    public void RefreshShopCells()
    {
        // Redraws the existing cells without changing the list, for example after a purchase
        // changes what the cells show.
        resGridShopList.RefreshCells();
    }
    public void SetCheckBoxGenderState(bool state)
    {
        checkBoxGender.SetState(state);
    }

    public void CreatRole(RoleInfo roleInfo)
    {
        // The current role is always deleted first. A null roleInfo creates no new role.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        if (roleInfo != null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);
            ChangeCameraSize(roleInfo.M_MainAvatar);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShow);
            m_RoleGroup.AllowScale();
        }
    }
    public void RefreshRoleAvatar(AvatarInfo aInfo)
    {
        if (m_RoleGroup != null)
        {
            ChangeCameraSize(aInfo);
            m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, aInfo);
        }
    }
    private void ChangeCameraSize(AvatarInfo aInfo)
    {
        // The host check comes before the gender check, so it wins: a male avatar with a host gets
        // field of view 45 and a Y offset of 0.35, not 35 and 0.3.
        if (aInfo.HasHost())
        {
            m_RenderShow.avatarOffset = new Vector3(0,0.35f,-1.15f);
            m_RenderShow.cameraFieldOfView = 45;
        }
        else if (aInfo.M_Gender == Gender.Male)
        {
            m_RenderShow.avatarOffset = new Vector3(0, 0.3f, -1.15f);
            m_RenderShow.cameraFieldOfView = 35;
        }
        else
        {
            m_RenderShow.avatarOffset = new Vector3(0, 0.32f, -1.15f);
            m_RenderShow.cameraFieldOfView = 38;
        }
    }
    #endregion
    #region onclick
    private void OnCheckBoxGender(bool isChecked)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_CHANGEGENDER_CLICK, isChecked);
    }
    //角色还原
    private void OnBtnRevertClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_REVERT_CLICK);
    }
    //角色旋转

    private void OnAvatarDrag(GameObject obj, Vector2 delta)
    {
        if (m_RoleGroup != null)
        {
            // The horizontal drag is negated before it is passed on as the rotation.
            m_RoleGroup.RotatePlayer(-delta.x);
        }
    }

	protected virtual void OnButtonExitClick(GameObject obj)
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_EXIT_CLICK);
	}

    protected virtual void OnCellClick(object content, Transform trans)
    {
        // The branch is chosen by the exact name of the clicked child, and a name that matches no
        // branch raises nothing. content must be a boxed int for the casts. The cart branch also
        // passes the transform.
        if (trans.name.Equals("ButtonCell"))
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, (int)content);
        }
        else if (trans.name.Equals("ButtonCart"))
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_ADDTOCART_CLICK, (int)content,trans);
        }
        else if (trans.name.Equals("ButtonBuy"))
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_BUYNOW_CLICK, (int)content);
        }
        else if (trans.name.Equals("ButtonDetail"))
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_ITEMDETAIL_CLICK, (int)content);
        }
        else if (trans.name.Equals("ButtonUse"))
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.WEDDING_SHOPLISTUSE_CLICK, (int)content);
        }
        else if (trans.name.Equals("ButtonDuiHuan"))
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_DUIHUAN_CLICK, (int)content);
        }
    }
    #endregion
}
