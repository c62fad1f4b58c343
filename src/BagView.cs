/*
 * Drives the backpack screen. On enable it hooks the item grids, the buy-all button and the avatar
 * drag, turns off the 2D camera and plays the opening tweens. On disable it removes those hooks,
 * turns the camera back on and deletes the shown role. Item and category clicks are passed on as
 * GameEventControl events, and outside code feeds results back through RefreshItemList,
 * RefreshRenewalItemList, CreatRole and the label setters. The decoration and prop sub-menus share
 * state: opening one hides the other, and choosing a main category hides both and resets their
 * chosen sub-type to _Last.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagView : BaseView
{
    private Camera m_2DCamera;
    /// <summary>
    /// Looked up by the "2D" layer on first use and then cached. While the lookup finds nothing, or
    /// after the camera is destroyed (Unity's == null is then true), each access searches again.
    /// </summary>
    private Camera M_2DCamera
    {
        get
        {
            if (m_2DCamera == null)
            {
                m_2DCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("2D"));
            }
            return m_2DCamera;
        }
    }

    /// <summary>
    /// Created in CreatRole only while null. OnAvatarDrag and ChangeAvatarInfo need it to exist,
    /// and OnDisable passes it to RoleFactory.DeleteRole.
    /// </summary>
    private RoleGroup m_RoleGroup;

    //刷新显示的物品列表   
    [SerializeField]
    private GridIntContents m_GridIntContents;
    //刷新续费的物品列表
    [SerializeField]
    private GridIntContents m_RenewalGridIntContents;

    //展开动画
    [SerializeField]
    private UITweener[] m_Tweens;
    //显示
    [SerializeField]
    private UICheckbox m_HairCheckbox;
    //显示
    [SerializeField]
    private UILabel m_StarLabel;
    //查看娃娃东西
    [SerializeField]
    private GameObject m_CheckPackage;

    //娃娃展示物品界面
    [SerializeField]
    private GameObject m_BabyPanel;
    /// <summary>
    /// Reset and played forward when OnChangeBtnClick switches to the baby panel.
    /// </summary>
    [SerializeField]
    private TweenPosition m_BabyTween;

    //当前展示物品界面
    [SerializeField]
    private GameObject m_MainPanel;
    //切换阶段
    [SerializeField]
    private UILabel m_ViewStateLabel;

    [SerializeField]
    private UIEventListener m_BtnAvatarRotate;

    [SerializeField]
    private GameObject m_ShareBtn;

    /// <summary>
    /// Chooses how OnTweenFinishedR hides the view: plain SetActive when false, the
    /// SetGameObjectActive helper when true.
    /// </summary>
    [SerializeField]
    private bool m_HaveMask;

    [SerializeField]
    private Popup m_PopupVIP;

    [SerializeField]
    private Popup m_PopupRideCompos;
    [SerializeField]
    private Popup m_PopupStarCompos;
    [SerializeField]
    private Popup m_PopupEffectInset;
    [SerializeField]
    private Popup m_PopFlyChipUp;
    [SerializeField]
    private Popup m_PopupFriendList;
    [SerializeField]
    private Popup m_PopupGarden;

    // 购物车购买按钮&购物车物品操作UI
    [SerializeField]
    private UIEventListener m_ShopBuyAllEvent;
    [SerializeField]
    private GameObject m_ShopBuyAll;

    [SerializeField]
    private GameObject m_ShopCart;

    /// <summary>
    /// Shown when a role is displayed. Hidden when m_noPlayer is set and when the back button is
    /// clicked.
    /// </summary>
    [SerializeField]
    private RoleShowRule m_ShowRule;

    // 组合装礼包
    [SerializeField]
    private UIDraggablePanel m_CheckBoxDragPanel;
    [SerializeField]
    private GameObject m_DecorationRootObj;
    [SerializeField]
    private UICheckbox m_NormalCheckBoxEmpty;
    /// <summary>
    /// Every decoration part checkbox is cleared each time the decoration menu opens, so no part
    /// stays checked from before.
    /// </summary>
    [SerializeField]
    private UICheckbox[] m_CheckBoxsDecoration;
    /// <summary>
    /// Played forward when the decoration menu opens. Played backward when that menu closes or the
    /// prop menu opens.
    /// </summary>
    [SerializeField]
    private TweenPosition m_NormalRootTweenPos;
    [SerializeField]
    private UISprite m_DecorationSprite;
    [SerializeField]
    private GameObject m_Help;
    [SerializeField]
    private GameObject m_Tips;
    [SerializeField]
    private UILabel m_WardrobeName;

    // 道具统计
    [SerializeField]
    private GameObject m_PropRootObj;
    /// <summary>
    /// Cleared each time the prop menu opens, like the decoration checkboxes.
    /// </summary>
    [SerializeField]
    private UICheckbox[] m_CheckBoxsProp;
    [SerializeField]
    private UISprite m_PropSprite;
    [SerializeField]
    private TweenPosition m_PropTweenPos;

    /// <summary>
    /// False shows the main panel and true the baby panel. Only OnChangeBtnClick flips it, and
    /// RefreshViewStateLabel reads it.
    /// </summary>
    private bool m_IsBaby;
    /// <summary>
    /// Fetched from m_MainPanel in OnEnable; OnChangeBtnClick depends on that having run first.
    /// </summary>
    private TweenPosition m_MainTween;

    /// <summary>
    /// Open state of the decoration menu. OnDecorationClick toggles it and HideDecoration forces it
    /// false.
    /// </summary>
    private bool m_IsDecorationClick;
    /// <summary>
    /// Chosen decoration part, or _Last when none is chosen.
    /// </summary>
    private PlayerPart m_SelectDecorationPart;
    /// <summary>
    /// Open state of the prop menu. OnPropClick toggles it and HideProp forces it false.
    /// </summary>
    private bool m_IsPropClick;
    /// <summary>
    /// Chosen prop sub-type, or _Last when none is chosen.
    /// </summary>
    private PropSmallType m_SelectPropType;
         
    [SerializeField]
    private RenderShow m_RenderShowRole;

    //屏蔽人物显示
    [SerializeField]
    private bool m_noPlayer;

    /// <summary>
    /// Multiplier on horizontal drag. At 1, a drag of 20 to the right passes -20 to RotatePlayer.
    /// </summary>
    private float m_Offset = 1;

    private DisplayType m_DisplayType = DisplayType._Last;

    void OnEnable()
    {
        // Assigned with = rather than +=, so each enable replaces the handler instead of stacking
        // a second one.
        m_GridIntContents.resourceGrid.ItemSelected = OnSelectItem;
        // Added here and removed in OnDisable, so each enable/disable pair leaves one
        // subscription.
        m_RenewalGridIntContents.resourceGrid.ItemSelected += OnRenewalSelectItem;
        m_ShopBuyAllEvent.onClick += OnBtnBuyAllClick;

        // Announces the opening and passes this view along with the event.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BAG_VIEW_OPEN, this);

        // The 2D camera stays off while the bag is shown; OnDisable and OnBackBtnClick turn it
        // back on.
        Set2DCameraActive(false);
        RefreshViewStateLabel();
        m_MainTween = m_MainPanel.GetComponent<TweenPosition>();
        for (int i = 0; i < m_Tweens.Length; ++i)
        {
            m_Tweens[1].onFinished = null;
            m_Tweens[i].Play(true);
      
        }

        // The baby-items button is shown only when the user has a baby.
        m_CheckPackage.SetActive(DataShortcut.M_UserData.MyHasBaby());

        // Each time the bag opens it starts with the hair checkbox checked.
        if (!m_HairCheckbox.isChecked)
        {
            m_HairCheckbox.isChecked = true;
        }
        // When no listener is set in the inspector, the one on the role render view is used for
        // rotation drags.
        if (m_BtnAvatarRotate == null)
        {    
            m_BtnAvatarRotate = m_RenderShowRole.GetComponent<UIEventListener>();
        }
        m_BtnAvatarRotate.onDrag += OnAvatarDrag;
        // OnDisable unhooks MaskSelected, so the hook is restored if the tips were still open when
        // the bag closed. Removing it before adding keeps it from being registered twice.
        if (m_Tips.activeSelf)
        {
            PopupMask.MaskSelected -= MaskSelected;
            PopupMask.MaskSelected += MaskSelected;
        }
    }

    void OnDisable()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BAG_VIEW_CLOSE);

        Set2DCameraActive(true);
        // The role created in CreatRole is deleted through RoleFactory when the bag closes.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);

        m_RenewalGridIntContents.resourceGrid.ItemSelected -= OnRenewalSelectItem;
        m_ShopBuyAllEvent.onClick -= OnBtnBuyAllClick;
        // m_BtnAvatarRotate is resolved in OnEnable, so this unhook matches the hook added there.
        m_BtnAvatarRotate.onDrag -= OnAvatarDrag;
        PopupMask.MaskSelected -= MaskSelected;
    }

    private void OnAvatarDrag(GameObject obj, Vector2 delta)
    {
        m_RoleGroup.RotatePlayer(-delta.x * m_Offset);
    }

    /// <summary>
    /// The grid reports which child was clicked. The child named EvolveSprite raises the evolve
    /// event and any other child raises the plain item-select event; both carry the item content.
    /// </summary>
    private void OnSelectItem(object content, Transform trans)
    {
        if (trans.name == "EvolveSprite")
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BAG_EVOLVE_SELECT, content);
        }
        else
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BAG_ITEM_SELECT, content);
        }
    }

    /// <summary>
    /// Dispatches by the clicked child's name. ButtonBuy buys at once, and ButtonCart adds to the
    /// cart and also passes the clicked transform. Any other child counts as item selection.
    /// </summary>
    private void OnRenewalSelectItem(object content,Transform trans)
    {
        if (trans.name == "ButtonBuy")
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_BUYNOW_CLICK, content);
        }
        else if (trans.name == "ButtonCart")
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_ADDTOCART_CLICK, content, trans);
        }
        else
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BAG_ITEM_SELECT, content);
        }
    }

    private void OnBtnBuyAllClick(GameObject obj)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_ALLADDCART_CLICK, obj);
    }

    /// <summary>
    /// Does nothing when no camera is on the 2D layer. Otherwise the Camera and its UICamera are
    /// switched together, so the camera stops both rendering and handling NGUI input.
    /// </summary>
    private void Set2DCameraActive(bool value)
    {
        if(M_2DCamera != null)
        {
            M_2DCamera.enabled = value;
            M_2DCamera.GetComponent<UICamera>().enabled = value;
        }
    }

    #region--- 展示控制 ---

    public void RefreshStarLabel(int value)
    {
        m_StarLabel.text = value.ToString();
    }

    /// <summary>
    /// A different item count rebuilds the grid with Reset and a new refreshCount; for example,
    /// going from 10 to 12 items rebuilds it with 12 cells. The same count only redraws the
    /// existing cells, so changing ids among 10 items causes no rebuild.
    /// </summary>
    public void RefreshItemList(List<int> itemList)
    {
        if (itemList != null && itemList.Count != m_GridIntContents.intContents.Count)
        {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.Reset();
            m_GridIntContents.resourceGrid.refreshCount = itemList.Count;
        }
        else
        {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.RefreshCells();
        }
    }

    // activity effect
    public void OnActivateEffect(bool mChecked)
    {
        // Unchecked calls are ignored, so only the newly chosen category closes both sub-menus and
        // raises BACKPACK_TYPE_SELECT. Hair, Coat, Pants, Shoes and Renewal below follow the same
        // pattern.
        if (mChecked)
        {
            DisplayType type = DisplayType.Effect;
            HideDecoration(type);
            HideProp(type);
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, type);
        }
    }




    // 物品主题包 
    private void OnDecorationClick()
    {
        // Toggles the decoration menu: the first click opens it, and the second closes it and
        // resets the chosen part to _Last. In both cases the sprite becomes opaque and the empty
        // normal checkbox is checked; HideDecoration reverses both.
        m_DecorationSprite.opaque = true;
        m_NormalCheckBoxEmpty.isChecked = true;
        m_IsDecorationClick = !m_IsDecorationClick;
        if (!m_IsDecorationClick)
        {
            m_SelectDecorationPart = PlayerPart._Last;
        }
        OnActivateDecoration(m_IsDecorationClick, DisplayType.Decoration);
    }

    /// <summary>
    /// Closes the decoration menu when another display type is chosen. It passes false to
    /// OnActivateDecoration, which therefore does not call HideProp, so HideProp and HideDecoration
    /// can close each other's menus without recursing.
    /// </summary>
    private void HideDecoration(DisplayType displayType)
    {
        m_IsDecorationClick = false;
        m_SelectDecorationPart = PlayerPart._Last;
        OnActivateDecoration(false, displayType);
        m_DecorationSprite.opaque = false;
        m_NormalCheckBoxEmpty.isChecked = false;
    }

    /// <summary>
    /// 物品主题包
    /// </summary>
    /// <param name="mChecked"></param>
    public void OnActivateDecoration(bool mChecked, DisplayType displayType)
    {
        // With no part chosen, the part-select event is raised with _Last. This also happens when
        // a second click closes the menu, because OnDecorationClick has just reset the part to
        // _Last.
        if (displayType == DisplayType.Decoration && m_SelectDecorationPart == PlayerPart._Last)
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_DECORATION_PART_SELECT, m_SelectDecorationPart);
        }

        // Opening retracts the prop menu and clears every part checkbox, so only one sub-menu can
        // be open.
        if (mChecked)
        {
            m_PropTweenPos.Play(false);

            HideProp(displayType);

            for (int i = 0; i < m_CheckBoxsDecoration.Length; i++)
            {
                m_CheckBoxsDecoration[i].SetState(false);
            }
        }
        // Root visibility and tween direction follow mChecked both ways, so closing plays the
        // normal-root tween backward.
        m_DecorationRootObj.SetActive(mChecked);
        m_NormalRootTweenPos.Play(mChecked);
    }

    /// <summary>
    /// 头发选中监听
    /// </summary>
    /// <param name="mChecked"></param>
    public void OnActivateHair(bool mChecked)
    {

        if (mChecked)
        {
            DisplayType type = DisplayType.Hair;

            HideDecoration(type);
            HideProp(type);
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, type);

        }
    }

    /// <summary>
    /// 上衣选中监听
    /// </summary>
    /// <param name="mChecked"></param>
    public void OnActivateCoat(bool mChecked)
    {
        if (mChecked)
        {
            DisplayType type = DisplayType.Coat;

            HideDecoration(type);
            HideProp(type);
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, type);
        }
    }

    /// <summary>
    /// 裤子选中监听
    /// </summary>
    /// <param name="mChecked"></param>
    public void OnActivatePants(bool mChecked)
    {
        if (mChecked)
        {
            DisplayType type = DisplayType.Pants;

            HideDecoration(type);
            HideProp(type);
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, type);
        }
    }

    /// <summary>
    /// 鞋子选中监听
    /// </summary>
    /// <param name="mChecked"></param>
    public void OnActivateShoes(bool mChecked)
    {
        if (mChecked)
        {
            DisplayType type = DisplayType.Shoes;

            HideDecoration(type);
            HideProp(type);

            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, type);
        }
    }

    /// <summary>
    /// 续费选中监听
    /// </summary>
    /// <param name="mChecked"></param>
    public void OnActivateRemind(bool mChecked)
    {
        if (mChecked)
        {
            // This only raises the category event; switching between the renewal grid and the
            // normal grid is done by RefreshRenewal.
            DisplayType type = DisplayType.Renewal;

            HideDecoration(type);
            HideProp(type);

            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, type);
        }
        
    }


    public void OnActivateDecorationWing(bool check)
    {
        // Each part checkbox stores a fixed PlayerPart and raises the part-select event. The
        // mapping is set in code: for example, Halo selects HandBand, Hand selects Necklace and
        // Face selects Glasses.
        if (check)
        {
            m_SelectDecorationPart = PlayerPart.Wing;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_DECORATION_PART_SELECT, m_SelectDecorationPart);
        }
    }
    public void OnActivateDecorationRider(bool check)
    {
        if (check)
        {
            m_SelectDecorationPart = PlayerPart.Rider;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_DECORATION_PART_SELECT, m_SelectDecorationPart);
        }
    }
    public void OnActivateDecorationHalo(bool check)
    {
        if (check)
        {
            m_SelectDecorationPart = PlayerPart.HandBand;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_DECORATION_PART_SELECT, m_SelectDecorationPart);
        }
    }
    public void OnActivateDecorationHand(bool check)
    {
        if (check)
        {
            m_SelectDecorationPart = PlayerPart.Necklace;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_DECORATION_PART_SELECT, m_SelectDecorationPart);
        }
    }
    public void OnActivateDecorationFace(bool check)
    {
        if (check)
        {
            m_SelectDecorationPart = PlayerPart.Glasses;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_DECORATION_PART_SELECT, m_SelectDecorationPart);
        }
    }
    public void OnActivateDecorationAccessories(bool check)
    {
        if (check)
        {
            m_SelectDecorationPart = PlayerPart.RightHand;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_DECORATION_PART_SELECT, m_SelectDecorationPart);

        }
    }


    // 道具
    private void OnPropClick()
    {
        // Same toggle as OnDecorationClick, for the prop menu; closing it resets the prop type to
        // _Last.
        m_PropSprite.opaque = true;
        m_NormalCheckBoxEmpty.isChecked = true;
        m_IsPropClick = !m_IsPropClick;
        if (!m_IsPropClick)
        {
            m_SelectPropType = PropSmallType._Last;
        }
        OnActivateProp(m_IsPropClick, DisplayType.Prop);
    }

    /// <summary>
    /// Passes false, so OnActivateProp does not call HideDecoration back.
    /// </summary>
    private void HideProp(DisplayType displayType)
    {
        m_IsPropClick = false;
        m_SelectPropType = PropSmallType._Last;
        OnActivateProp(false, displayType);
        m_PropSprite.opaque = false;
        m_NormalCheckBoxEmpty.isChecked = false;
    }

    public void OnActivateProp(bool mChecked, DisplayType displayType)
    {
        // Same _Last rule as the decoration menu, using the prop-type event.
        if(displayType == DisplayType.Prop && m_SelectPropType == PropSmallType._Last)
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_PROP_TYPE_SELECT, m_SelectPropType);
        }

        // Opening plays the normal-root tween backward and hides the decoration menu, so at most
        // one sub-menu is open.
        if (mChecked)
        {
            m_NormalRootTweenPos.Play(false);

            HideDecoration(displayType);

            for (int i = 0; i < m_CheckBoxsProp.Length; i++)
            {
                m_CheckBoxsProp[i].SetState(false);
            }
        }

        m_PropRootObj.SetActive(mChecked);
        m_PropTweenPos.Play(mChecked);
    }


    public void OnActivatePropNormal(bool check)
    {
        // The prop checkbox mapping is also fixed in code: Normal selects ExpDoubleCard, Mat
        // selects UnUse and Ride selects RideMat.
        if (check)
        {
            m_SelectPropType = PropSmallType.ExpDoubleCard;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_PROP_TYPE_SELECT, m_SelectPropType);
        }
    }
    public void OnActivatePropGiftPackage(bool check)
    {
        if (check)
        {
            m_SelectPropType = PropSmallType.GiftPackage;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_PROP_TYPE_SELECT, m_SelectPropType);
        }
    }
    public void OnActivatePropMat(bool check)
    {
        if (check)
        {
            m_SelectPropType = PropSmallType.UnUse;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_PROP_TYPE_SELECT, m_SelectPropType);
        }
    }
    public void OnActivatePropRide(bool check)
    {
        if (check)
        {
            m_SelectPropType = PropSmallType.RideMat;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_PROP_TYPE_SELECT, m_SelectPropType);
        }
    }
    public void OnActivatePropInterActive(bool check)
    {
        if (check)
        {
            m_SelectPropType = PropSmallType.InterActiveActionCard;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_PROP_TYPE_SELECT, m_SelectPropType);
        }
    }
    public void OnActivatePropActivity(bool check)
    {
        if (check)
        {
            m_SelectPropType = PropSmallType.Activity;
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_PROP_TYPE_SELECT, m_SelectPropType);
        }
    }


    /// <summary>
    /// 创建角色显示
    /// </summary>
    /// <param name="roleInfo"></param>
    public void CreatRole(RoleInfo roleInfo)
    {
        // With m_noPlayer set, no role is built and the show rule is hidden.
        if (!m_noPlayer)
        {
            m_ShowRule.gameObject.SetActive(true);
            // A null roleInfo leaves any existing role unchanged.
            if (roleInfo != null)
            {
                // The group is created and linked to the render view only while m_RoleGroup is
                // null; later calls only swap avatars.
                if (m_RoleGroup == null)
                {
                    m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);
                    RoleShowHelper.Link(m_RoleGroup, m_RenderShowRole);
                }

                // The main role and the baby slot are both updated from the same RoleInfo.
                m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, roleInfo.M_MainAvatar);
                m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.BABY_1, roleInfo.M_BabyAvatar);
            }
        }
        else
        {
            m_ShowRule.gameObject.SetActive(false);
        }
    }

    public void ChangeAvatarInfo(AvatarInfo avatarInfo)
    {
        // Needs CreatRole to have built m_RoleGroup first. Only the main role changes; the baby
        // avatar is left as it is.
        m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, avatarInfo);
    }

    #endregion

    #region--- 按钮响应 ---

    public void OnBackBtnClick()
    {
        // Ignored while the view is already hidden, so a back click then does not replay the
        // closing tweens.
        if(!gameObject.activeInHierarchy)
        {
            return;
        }

        // The tweens play backward. The view itself is hidden later, by OnTweenFinishedR, not
        // here.
        for (int i = 0; i < m_Tweens.Length; ++i)
        {
            m_Tweens[1].onFinished = OnTweenFinishedR;
            m_Tweens[i].Play(false);

        }


        // The camera and the role display switch at once, without waiting for the closing tweens.
        Set2DCameraActive(true);
        m_ShowRule.gameObject.SetActive(false);

        // Returns to the normal grid and resets the combo-pack scroll panel to its start position.
        RefreshRenewal(false);

        m_CheckBoxDragPanel.ResetPosition();
    }

    void OnTweenFinishedR(UITweener tween)
    {
        if(!m_HaveMask)
        {
            gameObject.SetActive(false);
        }
        else
        {
            SetGameObjectActive(gameObject, false);
        }
        // Clears its own callback, so a later forward play of the same tween does not hide the
        // view again.
        tween.onFinished = null;
    }

    void OnTweenFinishedF(UITweener tween) 
    {
        Set2DCameraActive(false);
    }

    void OnChangeBtnClick()
    {
        // m_IsBaby still holds the old state here. True means going back to the main panel, which
        // replays the main tween from its start and asks for the filter to be refreshed.
        if(m_IsBaby)
        {
            m_BabyTween.Reset();
            m_BabyPanel.SetActive(false);


            m_MainTween.Reset();
            m_MainTween.Play(true);
            m_MainPanel.SetActive(true);

            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_REFRESHFILTER);
        }
        else
        {
            m_MainPanel.SetActive(false);

            // The baby panel opens only when the user has a baby.
            if (DataShortcut.M_UserData.MyHasBaby())
            {
                m_BabyTween.Reset();
                m_BabyTween.Play(true);
                m_BabyPanel.SetActive(true);

            }

            // Switching to the baby side also leaves renewal mode.
            RefreshRenewal(false);
        }

        // Flipped after the branch, and the label is then updated to show the new side.
        m_IsBaby = !m_IsBaby;
        RefreshViewStateLabel();
    }

    void RefreshViewStateLabel()
    {
        // The text comes from the language table: the fairy key on the baby side, the player key
        // otherwise.
        m_ViewStateLabel.text = UserMgr.getInstance.languageReader[m_IsBaby ? LanguageKey.BAG_MAIN_FAIRY_BTN : LanguageKey.BAG_MAIN_PLAYER_BTN];
    }

    public void PopupVip()
    {
        m_PopupVIP.Open();
    }

    public void PopupRideCompos()
    {
        m_PopupRideCompos.Open();
    }
    public void PopupStarCompose()
    {
        m_PopupStarCompos.Open();
    }
    public void PopupEffectInset()
    {
        m_PopupEffectInset.Open();
    }
    public void PopupFlyChipUp()
    {
        m_PopFlyChipUp.Open();
    }
    public void PopupFriendList()
    {
        m_PopupFriendList.Open();
        // Also tells the social view to start on the Friends tab.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SOCIAL_INIT_FIRST_STATE, SocialChatType.Friends);
    }

    public void PopupGarden()
    {
        m_PopupGarden.Open();
    }

    public void RefreshRenewal(bool active)
    {
        // Exactly one of the two grids is visible: true shows the renewal grid with buy-all and
        // cart, false shows the normal grid alone.
        m_ShopBuyAll.SetActive(active);
        m_ShopCart.SetActive(active);

        m_GridIntContents.gameObject.SetActive(!active);
        m_RenewalGridIntContents.gameObject.SetActive(active);
    }

    public void RefreshRenewalItemList(List<int> itemList)
    {
        // Same rebuild-or-redraw rule as RefreshItemList, applied to the renewal grid.
        if (itemList != null && itemList.Count != m_RenewalGridIntContents.intContents.Count)
        {
            m_RenewalGridIntContents.intContents = itemList;
            m_RenewalGridIntContents.resourceGrid.Reset();
            m_RenewalGridIntContents.resourceGrid.refreshCount = itemList.Count;
        }
        else
        {
            m_RenewalGridIntContents.intContents = itemList;
            m_RenewalGridIntContents.resourceGrid.RefreshCells();
        }
    }

    //帮助相关

    public void SetHelpActive(bool active)
    {
        m_Help.SetActive(active);
    }

    /// <summary>
    /// Hooks the mask click once, removing any earlier hook. MaskSelected unhooks itself after hiding
    /// the tips, and OnDisable unhooks it while the bag is closed.
    /// </summary>
    void OnTipsClick()
    {
        SetGameObjectActive(m_Tips, true, "Notice");

        PopupMask.MaskSelected -= MaskSelected;
        PopupMask.MaskSelected += MaskSelected;
    }

    void MaskSelected()
    {
        // Acts only while the tips are shown: it hides them and unhooks itself, so a later mask
        // click does nothing until OnTipsClick hooks it again.
        if (m_Tips.activeSelf)
        {
            SetGameObjectActive(m_Tips, false);

            PopupMask.MaskSelected -= MaskSelected;
        }
    }

    public void SetWardrobeName(string WardrobeName)
    {
        // The label is optional; without it, this does nothing.
        if (m_WardrobeName != null)
        {
            m_WardrobeName.text = WardrobeName;
        }
    }
    #endregion

}
