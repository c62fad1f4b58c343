/*
 * Drives a shop panel of product slots, each with an icon, quality frame, name, price, optional
 * discount and a pray-or-owned toggle, plus a rotatable 3D preview of the player's role. Awake
 * announces the view by raising BLACKMARKET_VIEW_OPEN with itself, and outside code then pushes
 * state in through RefreshViewShow, through RefreshProducts once per slot index, and through
 * PlayAnimationOnOpen, CreateMyPlayer and RefreshRoleEquip. Selections, pray clicks and refresh
 * requests go back out as GameEvent triggers, with the slot index where one applies. The
 * serialized arrays run in parallel and are indexed by slot, and the role model created here is
 * deleted in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// description:黑市界面
/// </summary>
public class BlackMarketShopView : BaseView
{

    /// <summary>
    /// Slot buttons; Awake hooks each one's click, and its position in this array is the slot index
    /// sent with BLACKMARKET_SELECT_PRODUCT.
    /// </summary>
    [SerializeField]
    private GameObject[] m_ProductsSelectBtn;

    /// <summary>
    /// Per-slot frame sprite whose name and height depend on the recommend flag and on whether the
    /// item is equipped.
    /// </summary>
    [SerializeField]
    private UISprite[] m_ProductsRecommendSpr;

    [SerializeField]
    private ResourceLoad[] m_Avatar;

    [SerializeField]
    private UISprite[] m_Quality;

    [SerializeField]
    private GameObject[] m_PrayBtn;

    /// <summary>
    /// Per-slot owned marker, shown exactly when that slot's pray button is hidden.
    /// </summary>
    [SerializeField]
    private GameObject[] m_Haved;

    [SerializeField]
    private UILabel m_ResidueCount;

    [SerializeField]
    private UILabel m_NextRefreshTime;

    [SerializeField]
    private UILabel m_CloseTime;

    [SerializeField]
    private UIResourceGrid m_ResourceGrid;

    [SerializeField]
    private TweenPosition[] m_TweenPositions;

    [SerializeField]
    private TweenAlpha[] m_TweenAlpha;

    [SerializeField]
    private UILabel[] m_ProductNames;

    #region 模型展示相关
    [SerializeField]
    private RoleShowRule m_showRule;

    [SerializeField]
    private RenderShow m_renderShow;

    [SerializeField]
    private UIEventListener m_BtnAvatarRotate;
    #endregion

    [SerializeField]
    private UITweener m_CoinTween;

    [SerializeField]
    private GameObject m_ProductFrame;

    [SerializeField]
    private GameObject m_Effect;

    /// <summary>
    /// Price after discount; m_Price always shows the undiscounted amount.
    /// </summary>
    [SerializeField]
    private UILabel[] m_DiamondCount;

    /// <summary>
    /// Star count label and icon are hidden by setting alpha to 0, not by deactivating them, when
    /// the count is zero.
    /// </summary>
    [SerializeField]
    private UISprite[] m_StarFasionCountSpr;
    [SerializeField]
    private UILabel[] m_StarFasionCount;
    /// <summary>
    /// Refresh tweens; the first element also serves as the busy check in OnRefreshPrayClick, so
    /// the array must not be empty.
    /// </summary>
    [SerializeField]
    private TweenPosition[] m_RefreshTweenPostions;

    [SerializeField]
    private GameObject m_GetAllProducts;

    [SerializeField]
    private GameObject m_RefreshButton;

    /// <summary>
    /// Root object per slot, hidden when RefreshProducts gets itemCode 0.
    /// </summary>
    [SerializeField]
    private GameObject[] m_Products;

    [SerializeField]
    private GameObject m_HelpTip;

    [SerializeField]
    private GameObject[] m_Discount;
    [SerializeField]
    private UISprite[] m_DiscountSpr;
    [SerializeField]
    private UILabel[] m_Price;

    [SerializeField]
    private GameObject m_Notice;

    [SerializeField]
    private UILabel m_NoticeContent;


    [SerializeField]
    private GameObject m_Diamond;

    [SerializeField]
    private GameObject m_PrayTicket;


    /// <summary>
    /// 当前消息确认按钮事件
    /// </summary>
    private BlackMarketShopControl.NoticeBtnClick m_NoticeComfirm;


    /// <summary>
    /// 角色渲染模块
    /// </summary>
    private RoleGroup m_roleGroup;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLACKMARKET_VIEW_OPEN, this);

        m_BtnAvatarRotate.onDrag += OnAvatarDrag;

        foreach (GameObject item in m_ProductsSelectBtn)
        {
            // Assignment replaces any onClick already on the listener instead of adding to it;
            // OnSelectProductClick recovers the slot index from the clicked object.
            UIEventListener.Get(item).onClick = OnSelectProductClick;
        }

    }

    void OnDestroy()
    {

        // Unsubscribing the drag handler and deleting the role group releases what Awake and
        // CreateMyPlayer set up.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLACKMARKET_VIEW_CLOSE);
        m_BtnAvatarRotate.onDrag -= OnAvatarDrag;

        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_roleGroup);
    }
    /// <summary>
    /// 刷新显示
    /// </summary>
    /// <param name="prayCondition">成功率</param>
    /// <param name="nextRefreshTime">下一次刷新时间</param>
    /// <param name="closeTime">关闭时间</param>
    public void RefreshViewShow(string prayCondition, string nextRefreshTime, string closeTime, bool isGetAllProducts)
    {
        m_ResidueCount.text = prayCondition;
        // Text is written only while the label component is enabled; a disabled label is cleared
        // instead.
        m_NextRefreshTime.text = m_NextRefreshTime.enabled ? nextRefreshTime : string.Empty;
        m_CloseTime.text = m_CloseTime.enabled ? closeTime : string.Empty;

        // The refresh button and the all-obtained marker are shown one at a time, never together.
        m_RefreshButton.SetActive(!isGetAllProducts);
        m_GetAllProducts.SetActive(isGetAllProducts);

    }


    /// <summary>
    /// 刷新奖品显示
    /// </summary>
    public void RefreshProducts(int index,int starFasionCount = 0,int DiamondCount = 0,int itemCode = 0,bool isHaved =false,int quality = 0,string product = "",int recommend = 0,int discount = 100,bool isSelect =false)
    {

        // itemCode 0 marks an empty slot: only its root is hidden, so the slot's other widgets
        // keep their old values until it is filled again.
        if (itemCode ==0)
        {
            m_Products[index].SetActive(false);
            return;
        }

        m_Products[index].SetActive(true);
        m_Quality[index].spriteName = "Quality_" + quality;
        m_Haved[index].SetActive(isHaved);
        m_PrayBtn[index].SetActive(!isHaved);
        // The icon resource is looked up by the item code's decimal text, e.g. 10234 becomes
        // "10234".
        m_Avatar[index].resourceName = itemCode.ToString();

        m_ProductNames[index].text = product;

        AvatarInfo avatar = DataShortcut.M_BlackMarketData.M_AvatarInfoRole;//主角信息

        // Highlight state is taken from whether the main role's avatar info has itemCode equipped,
        // overwriting the isSelect argument.
        isSelect = avatar.IsEquip(itemCode);//若该饰品曾被选中过，则为高亮显示

        // Recommend 1 picks the special frame at local y -4.5; any other value picks the normal
        // frame at y 10; x and z are kept.
        if (recommend == 1)
        {
            m_ProductsRecommendSpr[index].spriteName = isSelect ? "teshuban_hl" : "teshuban";
            Vector3 pos1 = m_ProductsRecommendSpr[index].transform.localPosition;
            m_ProductsRecommendSpr[index].transform.localPosition = new Vector3(pos1.x, -4.5f , pos1.z);
        }
        else
        {
            m_ProductsRecommendSpr[index].spriteName = isSelect ? "putongban_hl" : "putongban";
            Vector3 pos1 = m_ProductsRecommendSpr[index].transform.localPosition;
            m_ProductsRecommendSpr[index].transform.localPosition = new Vector3(pos1.x, 10 , pos1.z);
        }


        if (starFasionCount != 0)
        {
            m_StarFasionCount[index].text =starFasionCount.ToString();
            m_StarFasionCount[index].alpha = 1;
            m_StarFasionCountSpr[index].alpha = 1;

        }
        else
        {
            m_StarFasionCount[index].alpha = 0;
            m_StarFasionCountSpr[index].alpha = 0;
        }

        //折扣显示
        if(discount == 100)
        {
            // Discount 100 means full price, so both labels show DiamondCount unchanged.
            m_Discount[index].SetActive(false);
            m_Price[index].text = DiamondCount.ToString();
            m_DiamondCount[index].text = DiamondCount.ToString();
        }
        else
        {
            m_Discount[index].SetActive(true);
            // The sprite name uses the tens digit through integer division, e.g. discount 80 gives
            // "discount8", and 85 also gives "discount8".
            m_DiscountSpr[index].spriteName = "discount" + discount / 10;
            m_Price[index].text = DiamondCount.ToString();
            // The discounted price is truncated: 250 diamonds at discount 80 gives 250*80/100 =
            // 200, and 99 at 85 gives 84.15, shown as 84.
            m_DiamondCount[index].text =((int)((float)DiamondCount * (float)discount / 100)).ToString();
        }

    }


    /// <summary>
    /// 界面打开时展示动画
    /// </summary>
    public void PlayAnimationOnOpen(bool isFirstOpen, bool isGetAllProducts)
    {
        // First open: the effect is hidden and the product frame is shown at once. Later opens: if
        // every product is owned, only the effect is hidden; otherwise the coin tween plays and
        // the frame is shown by OnCoinAniFinish when it ends.
        if (!isFirstOpen)
        {

            if (isGetAllProducts)
            {
                m_Effect.SetActive(false);
            }
            else
            {
                m_CoinTween.Play(true);
                m_CoinTween.onFinishedOnce += OnCoinAniFinish;
            }
          
        }
        else
        {
            m_Effect.SetActive(false);
            m_ProductFrame.SetActive(true);
         
        }
    }

    /// <summary>
    /// 刷新角色穿戴
    /// </summary>
    public void RefreshRoleEquip(AvatarInfo myAvatarInfo)
    {
        // Needs m_roleGroup from CreateMyPlayer; only the main role's avatar is replaced.
        m_roleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, myAvatarInfo);
    }

    /// <summary>
    /// 创建玩家
    /// </summary>
    public void CreateMyPlayer(RoleInfo roleInfo)
    {
        // Any previous model is deleted first so repeated calls do not stack models; with a null
        // roleInfo only this deletion happens.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_roleGroup);
        if (roleInfo != null)
        {
            m_roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_showRule);
            // Links the new role to the render target, then enables scaling and dresses the main
            // role and the baby with the info's two avatars.
            RoleShowHelper.Link(m_roleGroup, m_renderShow,null);
            m_roleGroup.AllowScale();
            m_roleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, roleInfo.M_MainAvatar);
            m_roleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.BABY_1, roleInfo.M_BabyAvatar);
        }
    }



    #region 事件触发
    /// <summary>
    /// 点击祈求更换奖品
    /// </summary>
    public void OnRefreshPrayClick()
    {
        // Clicks are ignored while the first refresh tween is active and enabled, so no new
        // refresh request is raised during the running animation.
        if (m_RefreshTweenPostions[0].isActiveAndEnabled)
        {
            return;
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLACKMARKET_REFRESH_PRAY_CLICK);
    }

    public void RefreshAnimation()
    {
        for (int i = 0, count = m_RefreshTweenPostions.Length; i < count; i++)
        {
            m_RefreshTweenPostions[i].Reset();
            m_RefreshTweenPostions[i].Play(true);
        }

        // Invoke finds the method by its name, so renaming RefreshAnimationTop breaks this;
        // BLACKMARKET_REFRESH_PRODUCTS is raised 1.1 s after the tweens start.
        Invoke("RefreshAnimationTop", 1.1f);
    }

    private void RefreshAnimationTop()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLACKMARKET_REFRESH_PRODUCTS);
    }

    /// <summary>
    /// 开启产品面板动画
    /// </summary>
    private void OnCoinAniFinish(UITweener tween)
    {

        m_ProductFrame.SetActive(true);
    }


    /// <summary>
    /// 选择某一个奖品
    /// </summary>
    private void OnSelectProductClick(GameObject btn)
    {
        // The clicked object is matched by reference, and the loop does not stop at a match, so an
        // object listed twice raises the event once for each position.
        for (int i = 0, count = m_ProductsSelectBtn.Length; i < count; i++)
        {
            if (m_ProductsSelectBtn[i] == btn)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLACKMARKET_SELECT_PRODUCT, i);

            }
        }
    }

    /// <summary>
    /// 祈求更换单个奖品
    /// </summary>
    public void OnPrayBtnClick(GameObject btn)
    {
        // Same lookup as OnSelectProductClick, run against the pray buttons, raising
        // BLACKMARKET_CLICK_PRAY with the slot index.
        for (int i = 0, count = m_PrayBtn.Length; i < count; i++)
        {
            if (m_PrayBtn[i] == btn)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLACKMARKET_CLICK_PRAY, i);
            }
        }
    }

    /// <summary>
    /// 打开二次确认窗口,可用祈求券
    /// </summary>
    public void OpenNotice(string nitice,bool havePrayTicket)
    {
        // The flag chooses the cost icon: the ticket when one is available, otherwise diamonds.
        m_Notice.SetActive(true);
        m_NoticeContent.text = nitice;
        m_Diamond.SetActive(!havePrayTicket);
        m_PrayTicket.SetActive(havePrayTicket);
    }

    /// <summary>
    /// 打开二次确认窗口，不可使用祈求券
    /// </summary>
    public void OpenNotice(string nitice)
    {
        // Both cost icons are hidden in this variant.
        m_Notice.SetActive(true);
        m_NoticeContent.text = nitice;
        m_Diamond.SetActive(false);
        m_PrayTicket.SetActive(false);
    }

    /// <summary>
    /// 确认刷新
    /// </summary>
    public void NoticeComfirm()
    {
        // The panel is closed before the event is raised; BLACKMARKET_SEND_REFRESH_PRAY carries no
        // arguments.
        m_Notice.SetActive(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLACKMARKET_SEND_REFRESH_PRAY);
    }

    /// <summary>
    /// 关闭二次确认窗口
    /// </summary>
    public void closeNotice()
    {
        m_Notice.SetActive(false);
    }

    /// <summary>
    /// 鼠标拖拽使角色旋转
    /// </summary>
    private void OnAvatarDrag(GameObject obj, Vector2 delta)
    {
        // Horizontal drag is negated, so dragging right turns the model by a negative amount; a
        // role group from CreateMyPlayer must exist.
        m_roleGroup.RotatePlayer(-delta.x);
    }
    #endregion


    /// <summary>
    /// 显示刷新时间和关闭时间
    /// </summary>
    public void ShowRefreshTimeAndCloseTime(bool refreshTimeShow, bool closeTimeShow)
    {
        // Toggles the labels' GameObjects, which is separate from the component enabled check in
        // RefreshViewShow.
        m_NextRefreshTime.gameObject.SetActive(refreshTimeShow);
        m_CloseTime.gameObject.SetActive(closeTimeShow);
    }


    public void OnHelpClick()
    {
        m_HelpTip.SetActive(true);
    }

    public void OnCloseHelpClick()
    {
        m_HelpTip.SetActive(false);
    }
}
