/*
 * Base view for the state rank board. It wires the back button and rank-type tabs, binds each
 * ranking list and the player's own-entry list to collections from the rank data, and turns clicks
 * into game events for a controller to handle. Lists and tabs are paired by index, so list i, self
 * list i and checkbox i all stand for RankListType i. RefreshDataview shows only the pair for the
 * current type. It also holds the displayed role group and a rule tip that the popup mask closes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// c国战排行榜View页面，依据不同服的分级排行进行更改，基础文件
/// </summary>
public class StateRankBaseView : BaseView
{
    /// <summary>
    /// 所有文字数据列表
    /// </summary>
    [SerializeField]
    protected List<UIBaseDataView> m_DataView = new List<UIBaseDataView>();

    /// <summary>
    /// Own-entry lists, one per rank type, indexed in step with m_DataView.
    /// </summary>
    [SerializeField]
    protected List<UIDataView> m_SelfDataView = new List<UIDataView>();

    /// <summary>
    /// 未上榜面板
    /// </summary>
    [SerializeField]
    private GameObject m_NoRankPanel;

    /// <summary>
    /// 返回按钮
    /// </summary>
    [SerializeField]
    private UIEventListener m_backBtn;
    /// <summary>
    /// 玩家规则
    /// </summary>
    [SerializeField]
    private RoleShowRule roleShowRule;
    /// <summary>
    /// 渲染
    /// </summary>
    [SerializeField]
    private RenderShow renderShow;
    /// <summary>
    /// 排序按钮，标签，默认为0：边缘战况
    /// </summary>
    [SerializeField]
    protected List<GameObject> m_CheckBox;
    /// <summary>
    /// 分享按钮
    /// </summary>
    [SerializeField]
    private GameObject m_ShareBtn;

    /// <summary>
    /// Opened by OnUserDetailClick after the user detail event is raised.
    /// </summary>
    [SerializeField]
    private Popup m_PopupUserDetail;

    /// <summary>
    /// Rule tip panel; OnTipsClick shows it and MaskSelected hides it.
    /// </summary>
    [SerializeField]
    private GameObject m_Tips;
    [SerializeField]
    private UILabel m_TipsLabel;

    /// <summary>
    /// 从parent下面初始化各种UI函数
    /// </summary>
    protected virtual void Init()
    {
        if (m_ShareBtn != null)
        {
            m_ShareBtn.SetActive(false);
        }
        if(m_backBtn != null)
        {
            m_backBtn.onClick = OnBackBtnClick;
        }
        // Null checkbox entries are skipped, but they keep their index, so the remaining tabs
        // still map to the right rank type.
        for (int i = 0; i < m_CheckBox.Count; i++)
        {
            if (m_CheckBox[i])
            {
                UIEventListener.Get(m_CheckBox[i]).onClick = this.OnButtonClick;
            }
        }
    }
    
    /// <summary>
    /// 点击事件
    /// </summary>
    /// <param name="btn"></param>
    private void OnButtonClick(GameObject btn)
    {
        // The tab's position is cast straight to RankListType, so the list order must match the
        // enum order; a button not in the list gives -1.
        int index = m_CheckBox.IndexOf(btn);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_RANKTYPE_CLICK, (StateRankData.RankListType)index);
    }
    /// <summary>
    /// 获取当前排序，国服和台服的数据类型列表为默认
    /// </summary>
    /// <returns></returns>
    protected virtual StateRankData.RankSort GetCurSort()
    {
        // Default sort for the collections bound in InitDataView; subclasses override it to choose
        // another.
        return StateRankData.RankSort.Total;
    }


    /// <summary>
    /// 初始化数据列表并添加点击事件，需要被继承
    /// </summary>
    /// <param name="needTouchItem"></param>
    public virtual void InitDataView(bool needTouchItem = true)
    {
        for (int i = 0; i < m_DataView.Count; i++)
        {
            if (m_DataView[i])
            {
                // Handlers are attached with +=, so calling this again without RemoveDataViewDel
                // subscribes them a second time.
                m_DataView[i].DataCollection = DataShortcut.M_StateRankData.GetStateRankDataCollection(GetCurSort(), (StateRankData.RankListType)i);
                m_DataView[i].ItemSelected += SelectItem;
                if (needTouchItem)
                {
                    m_DataView[i].ItemTouched += TouchItem;
                }
            }
            
            // m_SelfDataView is read with the same index, so it needs at least as many entries as
            // m_DataView.
            if (m_SelfDataView[i])
            {
                m_SelfDataView[i].DataCollection = DataShortcut.M_StateRankData.GetSelfDataCollection(GetCurSort(), (StateRankData.RankListType)i);
                m_SelfDataView[i].ItemSelected += this.SelectSelf;
            }
        }
        // The current rank type's enum value is used directly as the checkbox index to pre-check
        // its tab.
        m_CheckBox[(int)DataShortcut.M_StateRankData.CurRankType].GetComponent<UICheckbox>().startsChecked = true;
        

    }
    /// <summary>
    /// 触摸事件
    /// </summary>
    /// <param name="ceilindex"></param>
    /// <param name="dataindex"></param>
    /// <param name="msg"></param>
    protected void TouchItem(int ceilindex, int dataindex, string msg)
    {
        // Only the data index is forwarded; the cell index and message are dropped.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_TOUCH_LIST_CLICK, dataindex);
    }
    /// <summary>
    /// 点击自己列表事件
    /// </summary>
    /// <param name="cellindex"></param>
    /// <param name="dataIndex"></param>
    /// <param name="msg"></param>
    protected void SelectSelf(int cellindex, int dataIndex, string msg)
    {
        // The trailing 0 marks a click in the player's own list; SelectItem raises the same event
        // with 1.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_ITEM_READ_CLICK, dataIndex, 0);
    }
    /// <summary>
    /// 点击别人列表事件
    /// </summary>
    /// <param name="cellindex"></param>
    /// <param name="dataIndex"></param>
    /// <param name="msg"></param>
    protected void SelectItem(int cellindex, int dataIndex, string msg)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_ITEM_READ_CLICK, dataIndex, 1);
    }
    /// <summary>
    /// 隐藏未上榜
    /// </summary>
    public void HideNoRankPanel()
    {
        m_NoRankPanel.SetActive(false);
    }
    /// <summary>
    /// 显示未上榜
    /// </summary>
    public void ShowNoRankPanel()
    {
        m_NoRankPanel.SetActive(true);
    }
    /// <summary>
    /// 刷新数据视图
    /// </summary>
    public virtual void RefreshDataview()
    {
        // Only the list pair whose index equals the current rank type stays active; all other
        // pairs are hidden.
        int active = (int)DataShortcut.M_StateRankData.CurRankType;
        for (int i = 0; i < m_DataView.Count; i++)
        {
            m_DataView[i].gameObject.SetActive(active == i);
            m_SelfDataView[i].gameObject.SetActive(active == i);
        }
    }
    /// <summary>
    /// 去除数据中监听的点击事件
    /// </summary>
    public virtual void RemoveDataViewDel(bool haveTouchItem = true)
    {
        // Pass the same flag that InitDataView used, or TouchItem stays subscribed.
        for (int i = 0; i < m_DataView.Count; i++)
        {
            if (m_DataView[i])
            {
                m_DataView[i].ItemSelected -= SelectItem;
                if (haveTouchItem)
                {
                    m_DataView[i].ItemTouched -= TouchItem;
                }
            }
            if (m_SelfDataView[i])
            {
                m_SelfDataView[i].ItemSelected -= SelectSelf;
            }
        }
    }
    /// <summary>
    /// 点击返回
    /// </summary>
    /// <param name="go"></param>
    public virtual void OnBackBtnClick(GameObject go)
    {
        Singleton<PictureChatManager>.instance.ClearTasks();
        // After the handler is cleared, further clicks on the back button do nothing, so the
        // back-scene event is raised once.
        m_backBtn.onClick = null;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_SCENE);
        
    }

    /// <summary>
    /// 玩家角色
    /// </summary>
    private RoleGroup m_RoleGroup;

    /// <summary>
    /// Releases the displayed role group and clears the reference.
    /// </summary>
    public void DeleteRole()
    {
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        m_RoleGroup = null;
        //RenderShow中用到了写死的脚步声音效PlayFSound，所以内部存在一个AudioClip对象，就是DataShortcut.roleAudio中的一个clip
        //需要赋空，否则会影响其他引用它的对象的生命周期，如缓存的Avatar。
        renderShow.avatar = null;
    }

    public void CreatRole(RoleInfo roleInfoMain, RoleInfo roleInfoPartner = null)
    {
        // Any existing group is deleted before the new one is made, so the view holds at most one;
        // the new group is then linked to renderShow.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles(roleInfoMain, roleInfoPartner, roleShowRule);
        RoleShowHelper.Link(m_RoleGroup, renderShow);
    }

    private void OnUserDetailClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.USER_DETAIL_CLICK);
        m_PopupUserDetail.Open();
    }

    private void OnTipsClick()
    {
        if(m_TipsLabel != null)
        {
            // The key is the current sort's text, upper-cased, plus _RANK_RULE_TIP; a sort whose
            // text is Total reads TOTAL_RANK_RULE_TIP.
            m_TipsLabel.text = UserMgr.getInstance.languageReader[DataShortcut.M_StateRankData.CurRanakSort.ToString().ToUpper() + "_RANK_RULE_TIP"];
        }
        SetGameObjectActive(m_Tips, true, "Notice");
        // Removed first so opening again before closing keeps one handler, which MaskSelected
        // removes when it hides the tip.
        PopupMask.MaskSelected -= MaskSelected;
        PopupMask.MaskSelected += MaskSelected;
    }

    private void MaskSelected()
    {
        // Acts only while the tip is visible, then unsubscribes itself, so later mask selections
        // no longer reach it.
        if (m_Tips.activeSelf)
        {
            SetGameObjectActive(m_Tips, false);
            PopupMask.MaskSelected -= MaskSelected;
        }
    }
}
