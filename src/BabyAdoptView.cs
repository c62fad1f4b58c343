/*
 * Adoption screen that shows the player and two baby previews and turns clicks into game events
 * for BabyAdoptControl. Enabling and disabling the object raise the open and close events.
 * CreatePlayer rebuilds all three preview roles.
 */
using UnityEngine;

public class BabyAdoptView : BaseView
{
    [SerializeField]
    private RoleShowRule m_RoleShowRule;

    [SerializeField]
    private RenderShow m_RenderShowPlayer;

    [SerializeField]
    private RenderShow m_RenderShowBoy;

    [SerializeField]
    private RenderShow m_RenderShowGirl;

    [SerializeField]
    private GameObject m_AdoptionAnim;

    private RoleGroup m_RoleGroupMain;

    private RoleGroup m_RoleGroupBoy;

    private RoleGroup m_RoleGroupGirl;

    void OnEnable()
    {
        // The open event carries the view itself; the close event carries nothing.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYADOPT_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYADOPT_VIEW_CLOSE);
    }

    public void CreatePlayer()
    {
        RoleInfo roleInfo = DataShortcut.M_UserData.GetMyRoleInfo(true);
        // Each slot deletes its previous role before creating a new one, so repeated calls replace
        // roles rather than add them.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroupMain);
        m_RoleGroupMain = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_RoleShowRule);
        RoleShowHelper.Link(m_RoleGroupMain, m_RenderShowPlayer, null);

        RoleInfo roleBoyInfo = new RoleInfo();
        // Boy is built with 1 and girl with 0, the same values as the gender string in
        // BabyAdoptControl.
        roleBoyInfo.InitBabyInfo(1, "Boy");
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroupBoy);
        m_RoleGroupBoy = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleBoyInfo, true, m_RoleShowRule);
        RoleShowHelper.Link(m_RoleGroupBoy, m_RenderShowBoy, null);

        RoleInfo roleGirlInfo = new RoleInfo();
        roleGirlInfo.InitBabyInfo(0, "Girl");
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroupGirl);
        m_RoleGroupGirl = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleGirlInfo, true, m_RoleShowRule);
        RoleShowHelper.Link(m_RoleGroupGirl, m_RenderShowGirl, null);
    }

    private void OnBabyAdoptMaleClick()
    {
        // Raises the click event with a gender; BabyAdoptControl answers with a confirmation
        // dialog.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_BABY_ADOPT_CLICK, Gender.Male);
    }

    private void OnBabyAdoptFemaleClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_BABY_ADOPT_CLICK, Gender.Female);
    }


    /// <summary>
    /// 动画展示到模型展示区域或回归到主界面
    /// </summary>
    /// <param name="b">展示隐藏与否</param>
    public void RefreshAdoptionAnim(bool b)
    {
        // True shows the adoption animation and false hides it; BabyAdoptControl.Reset passes
        // false.
        SetGameObjectActive(m_AdoptionAnim, b);
    }

    /// <summary>
    /// 点击动画一段时间后，查询服务器宝宝状态
    /// </summary>
    private void OnClickAdoption()
    {
        // BabyAdoptControl handles this event by requesting the baby's state from the server.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_ONCLICK_ADOPTION);
    }
}
