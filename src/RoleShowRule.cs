/*
 * Holds display switches for a role view as Unity inspector fields;
 * RoleShowHelper.ChangeByShowRule reads the main, baby, DJ, host, VIP and membership flags.
 */
using UnityEngine;

public class RoleShowRule : MonoBehaviour
{
    //是否全部显示
    public bool M_bIsShowMain = true;
    public bool M_bIsShowDefaultMemberShipEffect = false;

    public bool M_bIsShowBaby = true;
    public bool M_bIsShowBabyName = false;
    public bool M_bIsShowPlayerName = false;
    //是否显示徽章
    public bool M_bIsShowBadge = true;
    //是否戴帽子
    public bool M_bIsShowDJ = true;
    //是否带斧头
    public bool M_bIsShowHost = true;
    //显示VIP效果
    [HideInInspector]
    public bool M_bIsShowVIPEffect = true;
    //显示会员效果
    public bool M_bIsShowMembershipEffect = true;
    //显示会员画面动作
    public bool M_bShowMembershipMotion = false;
    //是否隐藏背部UI
    public bool M_bIsHideBack = false;
    //显示WorldName功能
    public bool M_blsShowServerName = false;

    //控制情侣是否显示
    public bool M_bIsShowCouple = true;

    //控制RenderShow是否要应该转转
    public bool M_bShouldRotate = true;

    //头顶上的部分
    public Vector3 m_UIDisplayPos = new Vector3(0f, 0.2f, 0f);

    //是否跟随在脚部特效
    public bool M_bFollowFootAura = false;
    /// <summary>
    /// Stays 150: it has no setter and Init doesn't copy it.
    /// </summary>
    private float m_2DUIPos = 150;
    public float M_2DUIPos
    {
        get
        {
            return m_2DUIPos;
        }
    }

    /// <summary>
    /// Returns m_UIDisplayPos, which is public and set by Init.
    /// </summary>
    public Vector3 GetMainUIDisplayPos(  )
    {
        return m_UIDisplayPos;
    }

    /// <summary>
    /// Copies another rule's settings field by field, except that the VIP effect is always switched
    /// off and m_2DUIPos keeps its own value.
    /// </summary>
    public void Init( RoleShowRule rule )
    {
        this.M_bIsShowMain = rule.M_bIsShowMain;
        this.M_bIsShowBaby = rule.M_bIsShowBaby;
        this.M_bIsShowBadge = rule.M_bIsShowBadge;
        this.M_bIsShowDJ = rule.M_bIsShowDJ;
        this.M_bIsShowHost = rule.M_bIsShowHost;
        this.M_bIsShowDefaultMemberShipEffect = rule.M_bIsShowDefaultMemberShipEffect;
        this.M_bIsShowVIPEffect = false;
        this.M_bIsShowMembershipEffect = rule.M_bIsShowMembershipEffect;
        this.M_bIsShowBabyName = rule.M_bIsShowBabyName;
        this.M_bIsShowPlayerName = rule.M_bIsShowPlayerName;
        this.M_blsShowServerName = rule.M_blsShowServerName;
        this.M_bIsShowCouple = rule.M_bIsShowCouple;
        this.M_bShouldRotate = rule.M_bShouldRotate;
        this.M_bShowMembershipMotion = rule.M_bShowMembershipMotion;
        this.M_bIsHideBack = rule.M_bIsHideBack;
        this.m_UIDisplayPos = rule.m_UIDisplayPos;
        this.m_BackScaleFactor = rule.m_BackScaleFactor;
        this.M_bFollowFootAura = rule.M_bFollowFootAura;
    }
    /// <summary>
    /// Copied by Init like the fields above it.
    /// </summary>
    public float m_BackScaleFactor = 1.0f;
}
