/*
 * Baby home screen view. Enabling raises BABYHALL_VIEW_OPEN with itself; disabling raises the
 * close event and deletes the role group. CreatePlayer builds the player role group once, later
 * only swapping the baby avatar, and links it to both render targets. The rest sets labels, sprite
 * alphas and slider values, or switches the adopt and bag panels.
 */
using UnityEngine;
/// <summary>
/// 宝贝首页界面
/// </summary>
public class BabyHallView : BaseView
{
    #region Property

    [SerializeField]
    private RoleShowRule m_RoleShowRule;

    [SerializeField]
    private RenderShow m_RenderShow;
    [SerializeField]
    private RenderShow m_BagRenderShow;
    [SerializeField]
    private UISprite m_ShowSprite;

    [SerializeField]
    private UILabel m_BabyName;
    [SerializeField]
    private UISprite m_Female;
    [SerializeField]
    private UISprite m_Male;

    [SerializeField]
    private UILabel m_Level;
    [SerializeField]
    private UILabel m_Exp;
    [SerializeField]
    private UISlider m_Slider;

    [SerializeField]
    private GameObject m_PanelBabyAdopt;

    [SerializeField]
    private GameObject m_PanelBabyBag;

    [SerializeField]
    private Popup m_PopupStage;
    #endregion

    #region MonoBehaviour
    private void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYHALL_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYHALL_VIEW_CLOSE);
        // Releases the role group created by CreatePlayer when the view goes inactive.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroupMain);
    }
    #endregion

    #region Public
    RoleGroup m_RoleGroupMain;
    public void CreatePlayer()
    {
        RoleInfo roleInfo = DataShortcut.M_UserData.GetMyRoleInfo(true);

        // Only the first call creates the role group. Later calls keep it and replace just the
        // BABY_1 avatar with the current info.
        if (m_RoleGroupMain == null)
        {
            //主角
            m_RoleGroupMain = SingletonBehaviour<RoleFactory>.instance.CreateRoles(roleInfo, null, m_RoleShowRule);
        }
        else
        {
            m_RoleGroupMain.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.BABY_1, roleInfo.M_BabyAvatar);
        }

        // Both links run on every call, so the hall and bag render targets show the same role
        // group.
        RoleShowHelper.Link(m_RoleGroupMain, m_RenderShow);
        RoleShowHelper.Link(m_RoleGroupMain, m_BagRenderShow);
    }

    public void RefreshBabyName(string nickName)
    {
        m_BabyName.text = nickName;
    }

    public void RefreshBabyGender(Gender gender)
    {
        // Each sprite is visible only for its own gender; any other value hides both.
        m_Female.alpha = gender == Gender.Female ? 1f : 0f;
        m_Male.alpha = gender == Gender.Male ? 1f : 0f;
    }
    #region 闯关
    private void OnExploreClick()
    {
        m_PopupStage.Open();
    }
    #endregion

    public void RefreshBabyExp(string level, string exp, float levelSlider)
    {
        m_Level.text = level;
        m_Exp.text = exp;
        // Expects a fraction from 0 to 1, as computed by BabyHallControl.RefreshBabyExp.
        m_Slider.sliderValue = levelSlider;
    }

    public void RefreshBabyShow(bool show)
    {
        m_ShowSprite.alpha = show ? 1f : 0f;
    }

    private void OnClickShowBabyBtn()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_ONCLICKSHOWBABY);
    }

    public void OnBabyAdoptShowActive(bool show)
    {
        SetGameObjectActive (m_PanelBabyAdopt, show);
    }

    private void OnBabyPackageClick()
    {
        SetGameObjectActive(m_PanelBabyBag, true);
    }

    private void OnPackageBackClick()
    {
        SetGameObjectActive(m_PanelBabyBag, false);
        // Hides the bag panel and then raises BABYBAG_CLOSE so listeners can react to the bag
        // closing.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYBAG_CLOSE);
    }
    #endregion
}
