/*
 * Holds two dress-up views built on a shared base. The base hooks grid selection and
 * drag-to-rotate in Init and unhooks them in Close, so subclasses call Init in Awake and Close in
 * OnDestroy. It also keeps a single preview RoleGroup linked to a RenderShow. Showing a motion
 * clears old effects, starts room effects parsed from direct data, waits for the latest effect
 * end, then plays the motion list, whose completion calls PlayShowMotion again so the show loops.
 * The derived view turns checkbox and button callbacks into game events, slides between the avatar
 * and motion category panels with a tween, and offers refresh methods for money, stars and the
 * grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战队装扮基类
/// </summary>
public class SuperTeamDressUpBaseView : BaseView
{
    [SerializeField]
    protected GridIntContents m_GridIntContents;
    [SerializeField]
    private RoleShowRule m_RoleShowRule;
    [SerializeField]
    private RenderShow m_RenderShow;
    [SerializeField]
    private PopupClose m_PopupClose;
    [SerializeField]
    private UIEventListener m_RoleRotateEvent;

    /// <summary>
    /// The one preview role. CreateRole sets it, and rotation, motion and avatar changes all use it
    /// without a null check.
    /// </summary>
    private RoleGroup m_RoleGroup;

    /// <summary>
    /// The running wait-then-play coroutine; it is stopped before a new show starts, so only one
    /// loop drives the role.
    /// </summary>
    private Coroutine coroutine;

    protected void Init()
    {
        m_GridIntContents.resourceGrid.ItemSelected += ItemSelected;
        if (m_RoleRotateEvent != null)
        {
            m_RoleRotateEvent.onDrag += OnAvatarDrag;
        }
    }
    protected void Close()
    {
        // Undoes the subscriptions made in Init and also deletes the preview role.
        m_GridIntContents.resourceGrid.ItemSelected -= ItemSelected;
        if (m_RoleRotateEvent != null)
        {
            m_RoleRotateEvent.onDrag -= OnAvatarDrag;
        }
        DeleteRole();
    }
    /// <summary>
    /// 点击单元格
    /// </summary>
    protected virtual void ItemSelected(object content, Transform tran){ }
    /// <summary>
    /// 修改数据
    /// </summary>
    public void RefreshItemList(List<int> itemList)
    {
        // When the item count changes, the grid is reset and given the new count before the list
        // is assigned; for example, going from 10 to 8 items resets the grid. With the same count,
        // the list is swapped and the cells are redrawn. A null list takes the else branch.
        if (itemList != null && itemList.Count != m_GridIntContents.intContents.Count)
        {
            m_GridIntContents.resourceGrid.Reset();
            m_GridIntContents.resourceGrid.refreshCount = itemList.Count;
            m_GridIntContents.intContents = itemList;
        }
        else
        {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.RefreshCells();
        }
    }
    /// <summary>
    /// 添加角色
    /// </summary>
    public void CreateRole(RoleInfo roleInfo)
    {
        // A role is created only when none exists, so later calls are ignored; use
        // ChangeAvatarInfo to alter a role that is already shown.
        if (roleInfo != null && m_RoleGroup == null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_RoleShowRule);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShow, null);
        }
    }
    /// <summary>
    /// 拖动角色
    /// </summary>
    private void OnAvatarDrag(GameObject obj, Vector2 delta)
    {
        // Only the horizontal drag counts, and its sign is flipped before rotating the player.
        m_RoleGroup.RotatePlayer(-delta.x);
    }
    /// <summary>
    /// 删除角色
    /// </summary>
    public void DeleteRole()
    {
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
    }
    /// <summary>
    /// 播放动作
    /// </summary>
    public void PlayShowMotion(int itemCode)
    {
        // Code 0 returns before the running loop is stopped, so the current show keeps playing.
        if(itemCode == 0)
        {
            return;
        }
        //停止协程
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        //清除特效
        m_RoleGroup.ClearEffects(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        m_RoleGroup.ResetMotionControl(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);

        //表情、特效
        if (itemCode != 0)
        {
            List<DirectInfo> directInfos = Singleton<DirectModel>.instance.GetDirectListByType(itemCode, DirectModel.DirectType.RoomEffect);
            float maxEnd = 0;
            for(int i = 0; i < directInfos.Count;i ++)
            {
                // param2 holds "end;delay" in seconds; for example, "2.5;0.5" gives end 2.5 and
                // delay 0.5, and a missing part stays 0. float.Parse throws on text it cannot
                // read.
                string[] effects = directInfos[i].param2.Split(';');
                float delay = 0, end = 0;
                if (effects.Length > 0)
                {
                    end = float.Parse(effects[0]);
                }
                if (effects.Length > 1)
                {
                    delay = float.Parse(effects[1]);
                }
                // maxEnd keeps the latest effect end. With effects ending at 1.0 and 2.5, the
                // motions start after 2.5 seconds; with no effects they start after a zero wait.
                if (maxEnd < end)
                {
                    maxEnd = end;
                }
                m_RoleGroup.PlayEffect(ObjectPathConfig.EFFECT_MOTION_PATH, directInfos[i].param, delay, end, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
            }
            coroutine = StartCoroutine(PlayMotion(maxEnd, itemCode));
        }
    }

    private IEnumerator PlayMotion(float waitTime, int itemcode)
    {
        yield return new WaitForSeconds(waitTime);
        // Motion names for the item come from the show data.
        string[] motions = DataShortcut.M_SuperTeamShowData.GetMotionListByItemCode(itemcode).ToArray();
        // The completion callback replays the whole show with the same code, which makes it loop
        // until another code is played.
        m_RoleGroup.PlayMotionList(motions,()=>{
            PlayShowMotion(itemcode);
        }, "Motion/Item");
    }

    /// <summary>
    /// 修改储存的角色数据
    /// </summary>
    public void ChangeAvatarInfo(AvatarInfo avatarInfo)
    {
        // Replaces the main role's avatar on the existing group; it requires CreateRole to have
        // run first.
        m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, avatarInfo);
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseView()
    {
        m_PopupClose.Close();
    }
}
/// <summary>
/// 队伍装扮界面
/// </summary>
public class SuperTeamDressUpView : SuperTeamDressUpBaseView
{
    /// <summary>
    /// Slides the category panel; its forward end position selects the avatar checkboxes in
    /// PlayTweenFinish.
    /// </summary>
    [SerializeField]
    private TweenPosition m_Tween;
    [SerializeField]
    private GameObject m_AvatarCheckBoxRoot;
    [SerializeField]
    private GameObject m_MotionCheckBoxRoot;
    [SerializeField]
    private UILabel m_LblGold;
    [SerializeField]
    private UILabel m_LblDiamond;
    [SerializeField]
    private UILabel m_LblStar;
    [SerializeField]
    private UICheckbox m_CheckHair;
    [SerializeField]
    private UICheckbox m_CheckWalk;
    [SerializeField]
    private Popup m_PopupVIP;

    private void Awake()
    {
        Init();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_VIEW_OPEN, this);
    }
    private void OnDestroy()
    {
        Close();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_VIEW_CLOSE);
    }
    /// <summary>
    /// 弹出vip界面
    /// </summary>
    public void PopupVip()
    {
        m_PopupVIP.Open();
    }
    /// <summary>
    /// 选择
    /// </summary>
    protected override void ItemSelected(object content, Transform tran)
    {
        // A click on the evolve sprite opens bag evolve selection; any other part of a cell
        // selects the item for dress-up.
        if(tran.name == "EvolveSprite")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAG_EVOLVE_SELECT, content);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_ITEM_SELECT, content);

        }
    }
    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshItems()
    {
        // Redraws the cells only, without touching the count or the list, unlike RefreshItemList.
        m_GridIntContents.resourceGrid.RefreshCells();
    }
    /// <summary>
    /// 装扮
    /// </summary>
    private void OnActivateDecoration(bool mChecked)
    {
        // Checkbox callbacks fire on both check and uncheck; only the box that became checked
        // raises an event, so switching categories sends one event.
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_AVATAR_TYPE_SELECT, DisplayType.Decoration);
        }
    }
    /// <summary>
    /// 头发
    /// </summary>
    private void OnActivateHair(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_AVATAR_TYPE_SELECT, DisplayType.Hair);
        }
    }
    /// <summary>
    /// 外套
    /// </summary>
    private void OnActivateCoat(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_AVATAR_TYPE_SELECT, DisplayType.Coat);
        }
    }
    /// <summary>
    /// 裤子
    /// </summary>
    private void OnActivatePants(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_AVATAR_TYPE_SELECT, DisplayType.Pants);
        }
    }
    /// <summary>
    /// 鞋子
    /// </summary>
    private void OnActivateShoes(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_AVATAR_TYPE_SELECT, DisplayType.Shoes);
        }
    }
    private void OnActivateWalk(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_MOTION_TYPE_SELECT, SuperTeamShopType.Walk);
        }
    }
    private void OnActivateDisplay(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_MOTION_TYPE_SELECT, SuperTeamShopType.Display);
        }
    }
    private void OnActivateShow(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_MOTION_TYPE_SELECT, SuperTeamShopType.Show);
        }
    }
    /// <summary>
    /// 点击马甲
    /// </summary>
    private void OnAvatarClick(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_AVATAR_CLICK);
            // Opening the avatar tab plays the tween forward, and the motion tab plays it in
            // reverse.
            m_Tween.Play(true);
        }
    }
    /// <summary>
    /// 点击动作
    /// </summary>
    private void OnMotionClick(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_MOTION_CLICK);
            m_Tween.Play(false);
        }
    }
    /// <summary>
    /// 修改为headDecoration,包含头发部件时使用，用与定位
    /// </summary>
    public void CheckHair()
    {
        // This is skipped when the box is already checked, so the checkbox state is set only once.
        if (!m_CheckHair.isChecked)
        {
            m_CheckHair.isChecked = true;
            m_CheckHair.startsTween = true;
        }
    }
    /// <summary>
    /// 修改为walk,动作包含走路时使用，用与定位
    /// </summary>
    public void CheckWalk()
    {
        if (!m_CheckWalk.isChecked)
        {
            m_CheckWalk.isChecked = true;
            m_CheckWalk.startsTween = true;
        }
    }
    /// <summary>
    /// Tween播放完毕
    /// </summary>
    private void PlayTweenFinish()
    {
        // An exact float match with the tween's end y means the panel finished going forward,
        // which shows the avatar checkboxes; any other position shows the motion ones.
        bool showAvatarCheckBox = m_Tween.transform.localPosition.y == m_Tween.to.y;
        m_AvatarCheckBoxRoot.SetActive(showAvatarCheckBox);
        m_MotionCheckBoxRoot.SetActive(!showAvatarCheckBox);
    }
    /// <summary>
    /// 修改金额
    /// </summary>
    public void RefreshMoney(userProperty property, int value)
    {
        // Properties other than GCash and MCash are ignored.
        switch (property)
        {
            case userProperty.GCash:
                m_LblGold.text = value.ToString();
                break;
            case userProperty.MCash:
                m_LblDiamond.text = value.ToString();
                break;
        }
    }
    /// <summary>
    /// 点击帮助按钮事件
    /// </summary>
    private void OnHelpClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_CREATE, SuperTeamShowTutorial.MemberDressUp);
    }
    /// <summary>
    /// 刷新星星
    /// </summary>
    /// <param name="value"></param>
    public void RefreshStarLabel(int value)
    {
        // Shows the star count as given.
        m_LblStar.text = value.ToString();
    }
    /// <summary>
    /// 点击提交
    /// </summary>
    private void OnCommitClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_COMMIT_CLICK);
    }
}
