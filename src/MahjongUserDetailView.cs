/*
 * Fills a player-detail panel from a MahjongUserDetail record and owns two 3D previews, a role
 * avatar and a mahjong hand. Each preview is built through RoleFactory and linked to its own
 * RenderShow. Awake announces the view on the game event bus with itself as payload, so outside
 * code can reach it and call the Refresh methods. OnDestroy deletes both previews and announces
 * the close, and a click toggle switches which of the two renders is enabled.
 */
using UnityEngine;

public class MahjongUserDetailView : BaseView
{
    [SerializeField]
    private MJPaiWall         m_paiWall;
    [SerializeField]
    private UILabel           m_ID;
    [SerializeField]
    private UILabel           m_nickName;
    [SerializeField]
    private UIPhoto           m_head;
    [SerializeField]
    private UISprite          m_headFrame;
    [SerializeField]
    private UILabel           m_severName;
    [SerializeField]
    private UILabel           m_Cash;
    [SerializeField]
    private UILabel           m_totalGameCount;
    [SerializeField]
    private UILabel           m_totalWinCount;
    [SerializeField]
    private UILabel           m_maxFan;
    [SerializeField]
    private UILabel           m_huType;

    [SerializeField]
    private RoleShowRule      m_ShowRule;
    [SerializeField]
    private RenderShow        m_RenderShowPlayer;
    [SerializeField]
    private RenderShow        m_RenderShowHand;

    [SerializeField]
    private UISprite m_Shou;
    [SerializeField]
    private UISprite m_Ren;

    RoleGroup                  m_RoleGroup;
    MJHand                     m_MJHand;

    /// <summary>
    /// Starts true, so the first OnChangeRenderShowClick switches to the hand render.
    /// </summary>
    bool m_ShowPlayer = true;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGUSERDETAIL_VIEW_OPEN, this);
    }
    void OnDestroy()
    {
        // Releases whatever RefreshAvatar and CreateMJHand last created; this view holds them only
        // in these two fields.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        SingletonBehaviour<RoleFactory>.instance.DeleteMJHand(m_MJHand);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGUSERDETAIL_VIEW_CLOSE);
    }

    /// <summary>
    /// 刷新牌墙
    /// </summary>
    /// <param name="info"></param>
    public void RefreshPaiWall(MahjongWallInformation info)
    {
        m_paiWall.SetMJPaiWall(info);
    }
    /// <summary>
    /// 渲染显示
    /// </summary>
    void OnChangeRenderShowClick()
    {
        m_ShowPlayer = !m_ShowPlayer;

        m_RenderShowPlayer.enabled = m_ShowPlayer;
        m_RenderShowHand.enabled = !m_ShowPlayer;

        // The sprites run opposite to the renders: m_Shou is visible while the avatar render is
        // on, and m_Ren while the hand render is on.
        m_Ren.alpha = m_ShowPlayer ? 0 : 1;
        m_Shou.alpha = m_ShowPlayer ? 1 : 0;
    }
    /// <summary>
    /// 刷新基础信息界面
    /// </summary>
    /// <param name="detail"></param>
    public void RefreshBaseInfo(MahjongUserDetail detail)
    {
        m_ID.text          = "ID:" + detail.Uid;
        m_nickName.text    = detail.NickName;
        m_head.textureName = detail.Head;

        m_headFrame.spriteName = detail.HeadFrame.ToString();
        m_severName.text   = detail.ServerName;
        m_Cash.text        = CommonUtil.ForMatCoinNumber(detail.Coins);

        m_totalGameCount.text = UserMgr.getInstance.languageReader[LanguageKey.MJ_USERDETAIL_TOTALGAMECOUNT] + detail.TotalGameCount;

        // Zero games shows a no-data text instead of dividing by zero. Otherwise the float ratio
        // is printed with the "0%" format, so 2 wins in 3 games gives 0.6667 and "67%".
        m_totalWinCount.text = detail.TotalGameCount == 0 ? UserMgr.getInstance.languageReader[LanguageKey.MJ_USERDETAIL_NO_WINNING_DATA] : UserMgr.getInstance.languageReader[LanguageKey.MJ_USERDETAIL_WINNING_PROBABILITY] + ((float)detail.TotalWinCount / (float)detail.TotalGameCount).ToString("0%");

        m_maxFan.text      = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MJ_USERDETAIL_MAXFANRATE], detail.MaxFan);
        m_huType.text      = UserMgr.getInstance.languageReader[LanguageKey.MJ_USERDETAIL_MAXFANTYPE] + MJCalEvdevanShuiCell.getDescByHuType((ENUM_HU_TYPE)detail.HuType);
        // The best hand's wall is filled through the same path that RefreshPaiWall uses.
        RefreshPaiWall(detail.MaxFanPai);
    }
    /// <summary>
    /// 刷新头像信息
    /// </summary>
    /// <param name="roleInfo"></param>
    public void RefreshAvatar(RoleInfo roleInfo)
    {
        // The old avatar is deleted first, so calling this again replaces it; with null, only the
        // delete runs.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);

        if (roleInfo != null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShowPlayer, null);
        }
    }
    /// <summary>
    /// 刷新手牌信息
    /// </summary>
    /// <param name="mjInfo"></param>
    public void CreateMJHand(MJHandAvatarInfo mjInfo)
    {
        SingletonBehaviour<RoleFactory>.instance.DeleteMJHand(m_MJHand);

        if (mjInfo != null)
        {
            // Works like RefreshAvatar, but the new hand starts its motion before it is linked to
            // the hand render.
            m_MJHand = SingletonBehaviour<RoleFactory>.instance.CreateMJHand(mjInfo, null);
            m_MJHand.PlayMotionByParts();
            RoleShowHelper.Link(m_MJHand, m_RenderShowHand);
        }
    }
}
