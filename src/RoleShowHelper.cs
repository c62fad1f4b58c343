/*
 * Connects avatar objects to a RenderShow and strips parts of a RoleInfo or AvatarInfo according
 * to a RoleShowRule. Each Link overload does nothing when either argument is null.
 */
using UnityEngine;

public class RoleShowHelper : MonoBehaviour
{
    /// <summary>
    /// 驱动渲染端显示
    /// </summary>
    static public void Link( MJHand mjHand, RenderShow show )
    {
        if (mjHand != null && show != null)
        {
            show.avatar = mjHand.gameObject;
        }
    }

    static public void Link( GameObject go, RenderShow show )
    {
        if (go != null && show != null)
        {
            show.avatar = go;
        }
    }

    /// <summary>
    /// Besides handing over the object, places the role's 2D UI relative to the show's transform,
    /// shows the avatar and moves it to the show's current layer.
    /// </summary>
    static public void Link( RoleGroup roleGroup, RenderShow show, Transform uiNode = null )
    {
        if ( roleGroup != null && show != null)
        {
            show.avatar = roleGroup.gameObject;

            roleGroup.Update2DUIPos( show.transform, uiNode, false );
            roleGroup.SetAvatarShowState( true );
            roleGroup.SetLayer( show.currentLayer );
        }
    }

    /// <summary>
    /// Changes roleInfo in place: avatars the rule hides are dropped, which is why the later steps
    /// check the main avatar for null. Slots 19 and 20 are hidden through RestPart, each call
    /// running its own Refresh, and VIP and membership levels are set to 0.
    /// </summary>
    static public void ChangeByShowRule( RoleShowRule rule, RoleInfo roleInfo )
    {
        if (rule != null)
        {
            if (!rule.M_bIsShowMain)
            {
                roleInfo.SetMainAvatarEmpty();
            }
            if (!rule.M_bIsShowBaby)
            {
                roleInfo.SetBabyAvatarEmpty();
            }
            if (roleInfo.M_MainAvatar != null)
            {
                if (!rule.M_bIsShowDJ)
                {
                    roleInfo.M_MainAvatar.RestPart( 19 );
                }
                if (!rule.M_bIsShowBadge)
                {
                }
                if (!rule.M_bIsShowHost)
                {
                    roleInfo.M_MainAvatar.RestPart( 20 );
                }
                if ( !rule.M_bIsShowVIPEffect )
                {
                    roleInfo.M_MainAvatar.VIPLevel = 0;
                }
                if ( !rule.M_bIsShowMembershipEffect )
                {
                    roleInfo.M_MainAvatar.Membership = 0;
                }
            }
        }
    }

    /// <summary>
    /// Same per-avatar steps as the RoleInfo overload, applied to one avatar; nothing happens when
    /// either argument is null.
    /// </summary>
    static public void ChangeByShowRule( RoleShowRule rule, AvatarInfo mainAvatar )
    {
        if (rule != null && mainAvatar != null)
        {
            if (!rule.M_bIsShowDJ)
            {
                mainAvatar.RestPart( 19 );
            }
            if (!rule.M_bIsShowBadge)
            {
            }
            if (!rule.M_bIsShowHost)
            {
                mainAvatar.RestPart( 20 );
            }
            if (!rule.M_bIsShowVIPEffect)
            {
                mainAvatar.VIPLevel = 0;
            }
            if (!rule.M_bIsShowMembershipEffect)
            {
                mainAvatar.Membership = 0;
            }
        }
    }
}
