/*
 * Holds one dress-up role: an optional avatar built from default parts plus equipped items, and a
 * map from motion category to one motion item code. SetDefalutAvatars must run before
 * AddAvatarInfo, because it creates the avatar that AddAvatarInfo equips into. Motions can be
 * stored with or without an avatar, and HasRole counts either one.
 */
using System.Collections.Generic;
using System;

public class SuperTeamAvatarMotionInfo
{
    AvatarInfo m_AvatarInfo;
    /// <summary>
    /// Holds one item code per category; storing again under the same category replaces the earlier
    /// code.
    /// </summary>
    Dictionary<SuperTeamShopType, int> m_Motions = new Dictionary<SuperTeamShopType, int>();

    public SuperTeamAvatarMotionInfo()
    {

    }

    public void SetDefalutAvatars(List<int> avatars, Gender gender)
    {
        m_AvatarInfo = new AvatarInfo();
        m_AvatarInfo.SetDefaultParts(avatars);
        m_AvatarInfo.Init(gender, "Default");
    }

    public void AddAvatarInfo(int itemCode, int quality, int effectItemCode)
    {
        m_AvatarInfo.EquipItem(itemCode, quality, effectItemCode);
    }

    public void AddMotion(int itemCode)
    {
        // The category comes from the item's small type in the item table, so the item decides its
        // own slot.
        SuperTeamShopType teamShopType = (SuperTeamShopType)ItemInformationManager.instance[itemCode].smallType;
        m_Motions[teamShopType] = itemCode;
    }

    public void AddMotion(SuperTeamShopType type, int itemCode)
    {
        if (!m_Motions.ContainsKey(type))
        {
            m_Motions.Add(type, itemCode);
        }
        m_Motions[type] = itemCode;
    }

    public void Clear()
    {
        // Only the avatar is dropped and stored motions stay, so HasRole remains true while any
        // motion is held.
        m_AvatarInfo = null;
    }

    public bool HasRole
    {
        get { return m_AvatarInfo != null || m_Motions.Count > 0; }
    }

    public AvatarInfo M_AvatarInfo
    {
        get { return m_AvatarInfo; }
    }

    public bool ContainsMotion(SuperTeamShopType superTeamShopType)
    {
        return m_Motions.ContainsKey(superTeamShopType);
    }

    public void SetMotionCode(SuperTeamShopType superTeamShopType, int itemCode)
    {
        if (m_Motions.ContainsKey(superTeamShopType))
        {
            m_Motions[superTeamShopType] = itemCode;
        }
        else
        {
            m_Motions.Add(superTeamShopType, itemCode);
        }
    }

    public int GetMotionCode(SuperTeamShopType type)
    {
        // Returns 0 when the category has no motion.
        return ContainsMotion(type) ? m_Motions[type] : 0;
    }

    public List<int> GetMotions()
    {
        List<int> motions = new List<int>();
        foreach (KeyValuePair<SuperTeamShopType, int> motion in m_Motions)
        {
            // Two categories may hold the same code, which is listed once: Walk=7, Show=7 and
            // Display=9 give [7, 9].
            if (!motions.Contains(motion.Value))
            {
                motions.Add(motion.Value);
            }
        }
        return new List<int>(motions);
    }

    public bool M_IsAdd
    {
        get { return !HasRole; }
    }
}
