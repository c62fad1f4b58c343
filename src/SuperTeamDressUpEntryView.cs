/*
 * Shows the team's dress-up slots for assignment. Awake wires grid selection through the base Init
 * and announces the view with an open event; OnDestroy unhooks everything, deletes the preview
 * role and raises a close event. Clicks on a cell's add or delete button become create or delete
 * events that carry the slot index. The role methods forward to SuperTeamRoles, which holds one
 * displayed player per slot.
 */
using UnityEngine;

/// <summary>
/// 战队装扮分配界面
/// </summary>
public class SuperTeamDressUpEntryView : SuperTeamDressUpBaseView
{
    [SerializeField]
    private Popup M_DressUp;
    [SerializeField]
    private GameObject m_CommitBtnObj;
    [SerializeField]
    private UIChangeButton m_CommitBtn;
    [SerializeField]
    private GameObject m_TweenObj;
    [SerializeField]
    private SuperTeamRoles m_teamRole;

    private void Awake()
    {
        Init();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUPENTRY_VIEW_OPEN, this);
    }
    private void OnDestroy()
    {
        Close();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUPENTRY_VIEW_CLOSE);
    }
    protected override void ItemSelected(object content, Transform tran)
    {
        // Buttons are told apart by GameObject name, so renaming them in the prefab silently stops
        // routing.
        if (tran.name == "AddBtn")
        {
            // Content is unboxed as int and then narrowed to byte, so slot indices above 255 would
            // wrap. The dress-up popup opens once the create event has been raised.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_VIEW_CREATE, (byte)(int)content);
            M_DressUp.Open();
        }
        else if (tran.name == "DelBtn")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUPENTRY_ITEM_DELETE, (byte)(int)content);
        }
    }
    private void OnComitAvatarActionClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_COMIT_AVATAR_MOTION_CLICK);
    }
    /// <summary>
    /// Shows or hides the tween object according to whether committing is possible.
    /// </summary>
    public void RefreshTweenBtn(bool canCommit)
    {
        m_TweenObj.SetActive(canCommit);
    }
    public void RefreshCommitBtn(bool active)
    {
        m_CommitBtnObj.SetActive(active);
    }
    /// <summary>
    /// 点击帮助按钮事件
    /// </summary>
    private void OnHelpClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_CREATE, SuperTeamShowTutorial.MemberDressUp);
    }

    public void PlayMotion(int itemcode, int slot)
    {
        // Note the swapped argument order: SuperTeamRoles takes the slot first, then the item
        // code.
        m_teamRole.PlayShowMotion(slot, itemcode);
    }
    public void CreateRole(AvatarInfo avatarInfo, int slot)
    {
        m_teamRole.CreatePlayer(avatarInfo, slot);
    }
    public void ClearRoles()
    {
        m_teamRole.ClearRoles();
    }
    public void LinkRender(RenderShow rendershow,int slot)
    {
        m_teamRole.LinkRenderShow(slot, rendershow);
    }
}
