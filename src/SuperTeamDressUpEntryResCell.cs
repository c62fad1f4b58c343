/*
 * Drives one slot cell in the team dress-up assignment list. The slot index comes from the grid
 * receiver's content, and the slot's avatar/motion info is looked up from the dress-up data. The
 * add/delete buttons, the three motion buttons and the render view are switched on or off by two
 * things: whether the slot holds data, and whether the dress-up is committed. Clicking a motion
 * button raises a play-motion event with the slot's motion code, or with a gender-based default
 * when that code is 0. Activation, and any refresh of a filled slot, raise a link-render event
 * that binds this cell's RenderShow to the slot.
 */
using UnityEngine;
/// <summary>
/// 队伍装扮资源单元
/// </summary>
public class SuperTeamDressUpEntryResCell : ResourceCell
{
    [SerializeField]
    private GameObject m_AddBtn;
    [SerializeField]
    private GameObject m_DelBtn;
    [SerializeField]
    private GameObject m_ShowRenderShow;
    [SerializeField]
    private UIChangeButton m_WalkBtn;
    [SerializeField]
    private UIChangeButton m_DisplayBtn;
    [SerializeField]
    private UIChangeButton m_ShowBtn;
    [SerializeField]
    private UILabel m_Slot;
    [SerializeField]
    private RenderShow m_renderShow;

    /// <summary>
    /// 获取数据key
    /// </summary>
    private int GetKey()
    {
        // Content holds a boxed int slot index (zero-based); the cast throws if it holds any other
        // type.
        return (int)_ResourceGridReadReceiver.content;
    }
    /// <summary>
    /// 刷新值
    /// </summary>
    public override void RefreshValue()
    {
        int key = GetKey();
        RefreshItem(key);
    }
    /// <summary>
    /// 获取数据
    /// </summary>
    protected virtual SuperTeamAvatarMotionInfo GetData(int item)
    {
        return DataShortcut.M_SuperTeamDressUpData.GetDressUpInfo(item);
    }
    /// <summary>
    /// 获取昵称
    /// </summary>
    protected virtual string GetNickname(int item)
    {
        return DataShortcut.GetMyDetail().M_NickName;
    }
    /// <summary>
    /// 判断能否修改
    /// </summary>
    protected virtual bool IsCommit()
    {
        return DataShortcut.M_SuperTeamDressUpData.IsCommit();
    }
    /// <summary>
    /// 刷新数据
    /// </summary>
    protected virtual void RefreshItem(int item)
    {
        SuperTeamAvatarMotionInfo data = GetData(item);
        bool commit = IsCommit();

        // The motion buttons are enabled only for a filled slot, because OnItemSelect reads the
        // slot's data without a null check.
        bool IsNotEmpty = data != null;
        m_WalkBtn.isEnabled = IsNotEmpty;
        m_DisplayBtn.isEnabled = IsNotEmpty;
        m_ShowBtn.isEnabled = IsNotEmpty;
        // The label is one-based: slot 0 shows "1".
        int key = GetKey() + 1;
        m_Slot.text = key.ToString();

        // In an empty slot the preview and delete button are hidden, and the add button shows only
        // while the dress-up is not committed.
        if (data == null)
        {
            m_ShowRenderShow.SetActive(false);
            if (m_DelBtn != null) m_DelBtn.SetActive(false);
            m_AddBtn.SetActive(!commit);
        }
        else
        {
            // Here data is non-null, so the preview is shown, add is hidden, and delete shows only
            // while not committed.
            m_ShowRenderShow.SetActive(data != null);
            if (m_AddBtn != null) m_AddBtn.SetActive(data == null && !commit);
            if (m_DelBtn != null) m_DelBtn.SetActive(data != null && !commit);

            // key - 1 turns the label number back into the zero-based slot, the same value
            // OnActive sends.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_LINKRENDERSHOW, m_renderShow, key - 1);
        }

    }
    /// <summary>
    /// 点击
    /// </summary>
    public override void OnItemSelect(Transform tran)
    {
        int key = GetKey();
        SuperTeamAvatarMotionInfo data = GetData(key);

        if (tran == m_WalkBtn.transform)
        {
            // A code of 0 means no motion of this type is assigned; for example, a slot with no
            // walk falls back to the gender's default walk.
            int motionCode = data.GetMotionCode(SuperTeamShopType.Walk);
            if (motionCode == 0)
            {
                motionCode = GetDefaultMotion(SuperTeamShopType.Walk);
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_PLAYMOTIONCLICK, motionCode, key);

        }
        else if (tran == m_DisplayBtn.transform)
        {
            int motionCode = data.GetMotionCode(SuperTeamShopType.Display);
            if (motionCode == 0)
            {
                motionCode = GetDefaultMotion(SuperTeamShopType.Display);
            }

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_PLAYMOTIONCLICK, motionCode, key);

        }
        else if (tran == m_ShowBtn.transform)
        {
            int motionCode = data.GetMotionCode(SuperTeamShopType.Show);
            if (motionCode == 0)
            {
                motionCode = GetDefaultMotion(SuperTeamShopType.Show);
            }

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_PLAYMOTIONCLICK, motionCode, key);
        }

    }
    /// <summary>
    /// 获取默认动作
    /// </summary>
    private int GetDefaultMotion(SuperTeamShopType motionType)
    {
        // The gender comes from the role found by nickname. The base GetNickname returns the local
        // player's nickname whatever the slot, so overriding it changes whose default is used.
        Gender gender = DataShortcut.M_UserData.GetRoleInfoByNickName(GetNickname(GetKey())).M_MainAvatar.M_Gender;
        switch (motionType)
        {
            case SuperTeamShopType.Walk:
                return gender == Gender.Female ? Singleton<GlobalManager>.instance.superTeamDefaultWomanWalk : Singleton<GlobalManager>.instance.superTeamDefaultmanWalk;
            case SuperTeamShopType.Display:
                return gender == Gender.Female ? Singleton<GlobalManager>.instance.superTeamDefaultWomanDisplay : Singleton<GlobalManager>.instance.superTeamDefaultmanDisplay;
            case SuperTeamShopType.Show:
                return gender == Gender.Female ? Singleton<GlobalManager>.instance.superTeamDefaultWomanShow : Singleton<GlobalManager>.instance.superTeamDefaultmanShow;
            // Types other than Walk, Display and Show have no default and yield 0.
            default:
                return 0;
        }
    }
    /// <summary>
    /// 关闭时调用
    /// </summary>
    public override void OnInactive()
    {

    }
    /// <summary>
    /// 激活时调用
    /// </summary>
    public override void OnActive()
    {
        int key = GetKey();
        // Sends the zero-based slot directly, matching the key - 1 used in RefreshItem.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_LINKRENDERSHOW, m_renderShow, key);
    }
    private void OnDisable()
    {
        // Detaches the avatar from this cell's render view while disabled; the link-render event
        // binds it again on the next activation or refresh.
        m_renderShow.avatar = null;
    }
}
