/*
 * Bundles what is shown for one role: a main avatar, an optional baby avatar and a badge detail.
 * CreateRoleInfo and InitMainRoleInfo(AvatarInfo) copy their sources, while
 * InitBabyInfo(AvatarInfo) stores the given instance as is. The equip methods forward to the main
 * or baby AvatarInfo and need it created by an Init call first.
 */
using System.Collections.Generic;

public class RoleInfo
{
    private AvatarInfo m_MainAvatar;
    private AvatarInfo m_BabyAvatar;

    private BadgeDetail m_MainBadgeDetail;


    public RoleInfo()
    {
    }

    public void Reset()
    {

    }

    /// <summary>
    /// Deep-copies each non-null part through its copy constructor; parts that are null stay null.
    /// </summary>
    static public RoleInfo CreateRoleInfo(RoleInfo rInfo)
    {
        RoleInfo info = new RoleInfo();
        if (rInfo.m_MainAvatar != null)
        {
            info.m_MainAvatar = new AvatarInfo(rInfo.m_MainAvatar);
        }
        if (rInfo.m_BabyAvatar != null)
        {
            info.m_BabyAvatar = new AvatarInfo(rInfo.m_BabyAvatar);
        }
        if (rInfo.m_MainBadgeDetail != null)
        {
           info.m_MainBadgeDetail = new BadgeDetail(rInfo.m_MainBadgeDetail);
        }
        return info;
    }

    public AvatarInfo M_MainAvatar { get { return m_MainAvatar; } }
    public AvatarInfo M_BabyAvatar { get { return m_BabyAvatar; } }
    private List<int> M_BadgeList
    {
        get
        {
            if (m_MainBadgeDetail != null)
            {
                return m_MainBadgeDetail.GetBadgesEquiped();
            }
            return null;
        }
    }
    /// <summary>
    /// Always returns a new list, empty when there is no badge detail.
    /// </summary>
    public List<int> GetBadgeList()
    {
        List<int> result = new List<int>();
        if (this.M_BadgeList != null)
        {
            result.AddRange( this.M_BadgeList );
        }
        return result;
    }

    public bool HasBadge()
    {
        return (this.M_BadgeList != null && M_BadgeList.Count > 0);
    }

    public bool HasBaby()
    {
        return m_BabyAvatar != null;
    }

    /// <summary>
    /// Reads slot 20 directly, without the type check AvatarInfo.HasHost applies.
    /// </summary>
    public bool HasHost()
    {
        return m_MainAvatar != null && m_MainAvatar.GetCurParts()[20] != 0;
    }

    public bool HasMainAvatar()
    {
        return m_MainAvatar != null;
    }

    public void SetMainAvatarEmpty()
    {
        m_MainAvatar = null;
    }

    public void SetBabyAvatarEmpty()
    {
        m_BabyAvatar = null;
    }

    public void InitMainRoleInfo(AvatarInfo aInfo )
    {
        m_MainAvatar = new AvatarInfo( aInfo );
    }

    public void InitBadgeInfo( BadgeDetail badgeDetail )
    {
        m_MainBadgeDetail = new BadgeDetail( badgeDetail );
    }

    /// <summary>
    /// Keeps the caller's instance, so later changes through either reference affect both.
    /// </summary>
    public void InitBabyInfo( AvatarInfo aInfo )
    {
        m_BabyAvatar = aInfo;
    }

    /// <summary>
    /// Creates the main avatar on first use; later calls only reset gender and name, keeping parts
    /// and items.
    /// </summary>
    public void InitMainRoleInfo( int gender, string cName )
    {
        if (m_MainAvatar == null)
        {
            m_MainAvatar = new AvatarInfo();
        }
        m_MainAvatar.Init( gender, cName );
    }

    public void InitMainRoleInfo( Gender gender, string cName )
    {
        if (m_MainAvatar == null)
        {
            m_MainAvatar = new AvatarInfo();
        }
        m_MainAvatar.Init( gender, cName );
    }

    /// <summary>
    /// Needs the main avatar to exist; sets defaults, then clears equipped items so only the
    /// defaults show.
    /// </summary>
    public void EquipMainRoleDefaultParts( int hair, int face, int coat, int pants, int shoes )
    {
        m_MainAvatar.SetDefaultParts( hair, face, coat, pants, shoes );
        m_MainAvatar.EquipDefaultAvatar();
    }

    public void EquipMainRoleDefaultParts(List<int> value )
    {
        m_MainAvatar.SetDefaultParts( value );
        m_MainAvatar.EquipDefaultAvatar();
    }

    public void EquipMainRolePart( int itemcode, int quality, int effectItemcode = 0 )
    {
        m_MainAvatar.EquipItem( itemcode, quality, effectItemcode );
    }

    public void UnequipMainrolePart( int itemcode )
    {
        m_MainAvatar.UnEquipItem( itemcode );
    }
    public int[] GetBabyParts()
    {
        return m_BabyAvatar.GetCurParts();
    }

    /// <summary>
    /// Defaults come from the sex; EquipDefaultAvatar then clears any earlier baby items.
    /// </summary>
    public void InitBabyInfo( int sex, string babyName )
    {
        if (m_BabyAvatar == null)
        {
            m_BabyAvatar = new AvatarInfo();
        }
        m_BabyAvatar.Init( sex, babyName );
        m_BabyAvatar.SetDefaultParts( AvatarUtil.GetDefaultBabyPartBySex( sex ) );
        m_BabyAvatar.EquipDefaultAvatar();
    }

    public void SetBabyPart( int value, int quality, int effectItemCode )
    {
        m_BabyAvatar.EquipItem( value, quality, effectItemCode );
    }

    public void MotifyRoleInfoWhenWedding()
    {
        m_MainAvatar.MotifyRoleInfoWhenWedding();
    }
}
