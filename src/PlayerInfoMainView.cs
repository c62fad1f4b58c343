/*
 * Unity component for the player info bar. It announces itself each time it is enabled or
 * disabled, and it shows the nickname, level, photo, VIP and membership sprites from the local
 * user's detail. It decides which click areas and currency icons are live by combining inspector
 * flags with the player's VIP state. Its click handlers raise creation events for other views
 * before opening the matching popup, except the coin click, which only raises an event and leaves
 * the opening to the controller.
 */
using UnityEngine;

public class PlayerInfoMainView : BaseView
{
    /// <summary>
    /// 玩家昵称
    /// </summary>
    public UILabel M_UserName;

    /// <summary>
    /// 玩家等级(显示的时候素需要V x)
    /// </summary>
    public UILabel M_UserLevel;

    /// <summary>
    /// 头像
    /// </summary>
    public UIPhoto M_UserPhoto;

    /// <summary>
    /// vip等级
    /// </summary>
    public UISprite M_Vip;

    /// <summary>
    /// 尊贵vip
    /// </summary>
    public UISprite M_SVip;

    [SerializeField]
    private BoxCollider m_BoxPhoto;

    [SerializeField]
    private BoxCollider m_BoxEnergy;

    [SerializeField]
    private BoxCollider m_BoxGold;

    [SerializeField]
    private BoxCollider m_BoxDiammond;

    [SerializeField]
    private BoxCollider m_BoxVip;

    [SerializeField]
    private BoxCollider m_BoxMemVip;

    [SerializeField]
    private BoxCollider m_BoxRelaxation;

    [SerializeField]
    private UISprite m_SpriteGold;

    [SerializeField]
    private UISprite m_SpriteDiammond;

    [SerializeField]
    private UISprite m_SpriteEnergy;

    /// <summary>
    /// 面板开启时是否充值开启玩家信息
    /// </summary>
    [SerializeField]
    private bool m_BPhoto = true;

    /// <summary>
    /// 面板开启时是否充值能量面板
    /// </summary>
    [SerializeField]
    private bool m_BEnergy = true;

    /// <summary>
    /// 面板开启时是否充值充值金币面板
    /// </summary>
    [SerializeField]
    private bool m_BGold = true;

    /// <summary>
    /// 面板开启时是否充值钻石面板
    /// </summary>
    [SerializeField]
    private bool m_BDiammond = true;

    /// <summary>
    /// 面板开启时是否充值Vip开启玩家信息
    /// </summary>
    [SerializeField]
    private bool m_BVip = true;

    /// <summary>
    /// 面板开启时是否充值尊贵Vip开启玩家信息
    /// </summary>
    [SerializeField]
    private bool m_BMemVip = true;

    /// <summary>
    /// 面板开启时是否开启休闲币面板
    /// </summary>
    [SerializeField]
    private bool m_BRelaxation = true;

    /// <summary>
    /// Chooses the panel that InitView shows: Energy shows m_Energy, CasualMoney shows
    /// m_CasualMoney, and any other value hides both.
    /// </summary>
    [SerializeField]
    private PlayerInfoMainType m_Type;

    [SerializeField]
    private GameObject m_Energy;

    [SerializeField]
    private GameObject m_CasualMoney;

    [SerializeField]
    private Popup m_PlayerPopup;

    [SerializeField]
    private Popup m_VipPopup;

    [SerializeField]
    private Popup m_MemberPopup;

    [SerializeField]
    private Popup m_RelaxationCoin;

    /// <summary>
    /// vip数字前面的字符
    /// </summary>
    private const string m_Num = "vipnew";

    /// <summary>
    /// 会员等级前面的字符
    /// </summary>
    private const string m_sVip = "vip";

    private void Awake()
    {
        // Starts with no texture until RefreshHead assigns the user's head.
        M_UserPhoto.textureName = string.Empty;
    }

    private void OnEnable()
    {
        // Raised from OnEnable, so the open event repeats every time the object is re-enabled, not
        // just once.
        GameEventControl.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_VIEW_CLOSE, this);
    }

    /// <summary>
    /// 设置子物体上的BoxColliderActive
    /// </summary>
    /// <param name="hasVip">有VIP才能打开</param>
    /// <param name="hasMemVip">有会员VIP才能打开</param>
    public void SetBoxColliderActive(bool hasVip, bool hasMemVip)
    {
        m_BoxPhoto.enabled = m_BPhoto;
        m_BoxEnergy.enabled = m_BEnergy;
        m_BoxGold.enabled = m_BGold;
        m_BoxDiammond.enabled = m_BDiammond;
        // The VIP and member areas also need the player's state: m_BVip true with hasVip false
        // leaves the VIP collider off.
        m_BoxVip.enabled = m_BVip && hasVip;
        m_BoxMemVip.enabled = m_BMemVip && hasMemVip;
        // This collider is the only optional reference here; the others are used without a null
        // check.
        if(m_BoxRelaxation != null)
        {
            m_BoxRelaxation.enabled = m_BRelaxation;
        }

        m_SpriteGold.enabled = m_BGold;
        m_SpriteDiammond.enabled = m_BDiammond;
        m_SpriteEnergy.enabled = m_BEnergy;
    }

    public void InitView()
    {
        m_Energy.SetActive(m_Type == PlayerInfoMainType.Energy);
        m_CasualMoney.SetActive(m_Type == PlayerInfoMainType.CasualMoney);
    }

    public void RefreshInfo()
    {
        // tInfo is not checked for null here; the controller calls this only after its own null
        // check.
        UserDetail tInfo = DataShortcut.GetMyDatail();
        M_UserName.text = tInfo.M_NickName;
        M_UserLevel.text = "V" + tInfo.M_Level.ToString();
        RefreshHead(tInfo.strHeadTime);

        int showVip = tInfo.M_VIPLevel;
        // VIP level 3 yields sprite vipnew3 at full alpha; a level of 0 or below hides the sprite
        // by alpha and keeps the old sprite name.
        if (showVip > 0)
        {
            M_Vip.alpha = 1f;
            M_Vip.spriteName = m_Num + showVip;
        }
        else
        {
            M_Vip.alpha = 0f;
        }

        // Set regardless of value, so membership 0 selects sprite vip0.
        M_SVip.spriteName = m_sVip + tInfo.M_Membership.ToString();
    }

    public void RefreshHead(string head)
    {
        M_UserPhoto.textureName = head;
    }

    private void OnClickPlayer()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, DataShortcut.GetMyDatail().M_NickName);
        m_PlayerPopup.Open();
    }

    private void SetStartCheckOfVip()
    {
        // The enum is passed as an int, so the receiver gets VipState.VIP as its numeric value.
        GameEventControl.instance.TriggerEvent(GameEvent.RECHARGEENTRY_VIEW_CREATE, (int)RechargeEntryView.VipState.VIP);
        m_VipPopup.Open();
    }

    private void SetStartCheckOfMember()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.RECHARGEENTRY_VIEW_CREATE, (int)RechargeEntryView.VipState.MEMVIP);
        m_MemberPopup.Open();
    }

    private void OnRelaxationCoinClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.MAHJONGLOBBY_COIN_CLICK);
    }

    public void OnRelaxationCoinOpen()
    {
        m_RelaxationCoin.Open();
    }
}
