/*
 * A dress-up shop screen that turns clicks into game events and lets other code fill in its
 * product list and its previews. OnEnable attaches OnCellClick to the grid's ItemSelected and
 * raises the open event with the view itself. OnDisable detaches the handler, raises the close
 * event and deactivates the object. Two pages share the screen: RefreshItems switches from the
 * type-check page to the product list, and OnReturnBtnClick switches back, or hides the whole view
 * when the list is not showing. The Update, Open and SetContent methods only push item codes,
 * visibility flags and text into preview widgets; none of them raises an event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendsDressUpView : BaseView
{
    #region Serialized Fields

    /// <summary>
    /// Its ItemSelected event is the only route into OnCellClick in this class, and the handler is
    /// attached only while the object is enabled.
    /// </summary>
    [SerializeField]
    UIResourceGrid m_Grid;

    /// <summary>
    /// <para>发饰，眼睛，特效，槽位头部</para>
    /// </summary>
    [SerializeField]
    List<GameObject> m_CheckBoxBtn;

    /// <summary>
    /// 用于绑定列表
    /// </summary>
    [SerializeField]
    GridIntContents m_GridInContent;

    /// <summary>
    /// 游戏币
    /// </summary>
    [SerializeField]
    UILabel m_GCash;

    /// <summary>
    /// 人民币
    /// </summary>
    [SerializeField]
    UILabel m_MCash;

    /// <summary>
    /// 类型选择预览界面
    /// </summary>
    [SerializeField]
    GameObject m_CheckPage;

    /// <summary>
    /// 商品列表界面
    /// </summary>
    [SerializeField]
    GameObject m_ProductsList;

    /// <summary>
    /// 道具名称
    /// </summary>
    [SerializeField]
    UILabel m_DressName;

    /// <summary>
    /// 预览头像框
    /// </summary>
    [SerializeField]
    FriendsBlogDressUpCell[] m_headFrame;

    /// <summary>
    /// 预览皮肤
    /// </summary>
    [SerializeField]
    FriendsBlogDressUpCell m_skin;

    /// <summary>
    /// 预览舞蹈
    /// </summary>
    [SerializeField]
    FriendsBlogDressUpCell m_dy;
    /// <summary>
    /// OpenDy toggles this container, but m_dy's item code is set separately by UpdateDy, so hiding
    /// the panel does not change the code.
    /// </summary>
    [SerializeField]
    GameObject m_dyPanel;

    /// <summary>
    /// 预览评论相框
    /// </summary>
    [SerializeField]
    FriendsBlogDressUpCell m_comment;
    /// <summary>
    /// OpenComment toggles this container; UpdateCom sets m_comment's code on its own, so
    /// visibility and content change independently.
    /// </summary>
    [SerializeField]
    GameObject m_commentPanel;

    /// <summary>
    /// 预览
    /// </summary>
    [SerializeField]
    UIPhoto[] m_photos;

    /// <summary>
    /// 預覽
    /// </summary>
    [SerializeField]
    UILabel[] m_times;

    /// <summary>
    /// 预览
    /// </summary>
    [SerializeField]
    UILabel[] m_names;
    #endregion

    #region Unity Messages

    void OnEnable()
    {
        m_Grid.ItemSelected += OnCellClick;        
        // The view passes itself with the open event, so the receiver gets a reference to this
        // instance.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        m_Grid.ItemSelected -= OnCellClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_VIEW_CLOSE);
        // Calling SetActive(false) here leaves this object inactive even when only a parent was
        // disabled, so re-enabling the parent alone does not show it again.
        gameObject.SetActive(false);
    }
    #endregion

    #region Methods
    /// <summary>
    /// 列表内容点击
    /// </summary>
    /// <param name="content"></param>
    /// <param name="trans"></param>
    protected void OnCellClick(object content, Transform trans)
    {
        // The clicked child's name picks the event. Each branch casts content to int, so the grid
        // must bind int contents. A name that matches none of the three raises nothing.
        if (trans.name.Equals("ButtonCell"))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, (int)content);
        }
        else if (trans.name.Equals("ButtonBuy"))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_BUYNOW_CLICK, (int)content);
        }
        else if (trans.name.Equals("ButtonUse"))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUP_USE_CLICK, (int)content);
        }
    }

    /// <summary>
    /// 刷新列表状态
    /// </summary>
    /// <param name="items"></param>
    /// <param name="name"></param>
    public void RefreshItems(List<int> items, string name)
    {
        // Switches from the type-selection page to the product list before filling the list.
        m_CheckPage.SetActive(false);
        m_ProductsList.SetActive(true);
        // The grid is reset first, then given the new list and its count as refreshCount; for
        // example, 12 ids set refreshCount to 12. A null list fails at items.Count after
        // intContents has already been set to null.
        m_GridInContent.resourceGrid.Reset();
        m_GridInContent.intContents = items;
        m_GridInContent.resourceGrid.refreshCount = items.Count;
        m_DressName.text = name;
    }
    /// <summary>
    /// 刷新列表
    /// </summary>
    public void RefreshCell()
    {
        // Redraws the existing cells without touching the bound list or its count.
        m_Grid.RefreshCells();
    }
    #endregion

    #region Button Callbacks
    /// <summary>
    /// 类型按钮
    /// </summary> 
    public void TypeBtnClick(GameObject btn)
    {
        // IndexOf gives the button's zero-based slot and the event carries that value plus one, so
        // the first button sends 1. A button not in m_CheckBoxBtn gives -1 and so sends 0.
        int index = m_CheckBoxBtn.IndexOf(btn);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_TYPEBTN_CLICK, index + 1);
    }

    public void InitMoney(int gold, int diamond)
    {
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void OnReturnBtnClick()
    {
        // activeInHierarchy serves as the page state. While the product list shows, Return goes
        // back to the check page and closes the preview. Otherwise it hides the whole view and
        // asks the blog home page to reset.
        if (m_ProductsList.activeInHierarchy)
        {
            m_CheckPage.SetActive(true);
            m_ProductsList.SetActive(false);           
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_CLOSE);
        }
        else
        {
            // Deactivating the active object runs OnDisable, which also detaches the grid handler
            // and raises FRIENDSDRESSUP_VIEW_CLOSE.
            gameObject.SetActive(false);         
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_RESET_VIEW);            
        }
    }
    #endregion

    #region Preview Dress Up
    /// <summary>
    /// 更新头像框预览
    /// </summary>
    /// <param name="itemCode"></param>
    public void UpdateHeadFrame(int itemCode)
    {
        // Every head-frame preview cell receives the same item code.
        foreach (var item in m_headFrame)
        {
            item.M_ItemCode = itemCode;
        }
    }

    /// <summary>
    /// 更新皮肤预览
    /// </summary>
    /// <param name="itemCode"></param>
    public void UpdateSkin(int itemCode)
    {
        m_skin.M_ItemCode = itemCode;
    }

    /// <summary>
    /// 是否开舞蹈
    /// </summary>
    /// <param name="show"></param>
    public void OpenDy(bool show)
    {
        m_dyPanel.SetActive(show);
    }

    /// <summary>
    /// 预览舞蹈
    /// </summary>
    /// <param name="itemCode"></param>
    public void UpdateDy(int itemCode)
    {
        m_dy.M_ItemCode = itemCode;
    }

    /// <summary>
    /// 是否开评论
    /// </summary>
    /// <param name="show"></param>
    public void OpenComment(bool show)
    {
        m_commentPanel.SetActive(show);
    }

    /// <summary>
    /// 预览评论相框
    /// </summary>
    /// <param name="itemCode"></param>
    public void UpdateCom(int itemCode)
    {
        m_comment.M_ItemCode = itemCode;
    }

    /// <summary>
    /// 设置预览内容
    /// </summary>
    /// <param name="nickname"></param>
    /// <param name="head"></param>
    /// <param name="time"></param>
    public void SetContent(string nickname,string head,string time)
    {
        // Every time label, name label and photo gets the same values, so all preview slots show
        // one user; head is used as a texture name.
        foreach (var time1 in m_times)
        {
            time1.text = time;
        }

        foreach (var name in m_names)
        {
            name.text = nickname;
        }

        foreach (var photo in m_photos)
        {
            photo.textureName = head;
        }
    }
    #endregion
}
