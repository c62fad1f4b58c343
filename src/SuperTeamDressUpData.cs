/*
 * Shared state for team dress-up: the per-slot roles loaded from the server, a commit flag,
 * per-category lists of shared motions, the role being edited and its chosen motions. InitData
 * must run before the slot methods, which read m_DressUp, and InitRoleInfo must run before
 * M_RoleAvatarInfo or HasAvatarOrMotion, which read m_RoleInfo. Slot writers expect InitDressUp to
 * have created the slot first.
 */
using System.Collections.Generic;
using System;

public class SuperTeamDressUpData : BaseData
{
    public const int MAX_DRESSUP_ROLE = 8;
    
    /// <summary>
    /// Maps slot number to role; it is null until InitData runs and again after Reset.
    /// </summary>
    Dictionary<int, SuperTeamAvatarMotionInfo> m_DressUp;
    byte m_CommitFlag;
    /// <summary>
    /// Stays 255 until a slot is chosen.
    /// </summary>
    byte m_SelectSlot = 255;

    /// <summary>
    /// For each category, the default motion followed by each distinct shared motion in the order
    /// added.
    /// </summary>
    Dictionary<SuperTeamShopType, List<int>> m_ShareAction = new Dictionary<SuperTeamShopType, List<int>>();

    RoleInfo m_RoleInfo;
    List<int> m_SmallTypeHides;

    /// <summary>
    /// Motions picked in the editor, one per category.
    /// </summary>
    SuperTeamAvatarMotionInfo m_SelectAvatarMotion = new SuperTeamAvatarMotionInfo();

    public SuperTeamDressUpData()
        : base()
    {

    }

    public void Reset()
    {
        m_DressUp = null;
    }

    public void InitSelectAvatarMotion()
    {
        m_SelectAvatarMotion.Clear();
        // Relies on the enum values from Walk up to End being contiguous.
        for (SuperTeamShopType motionType = SuperTeamShopType.Walk; motionType < SuperTeamShopType.End; motionType++)
        {
            m_SelectAvatarMotion.AddMotion(GetDefaultMotion(motionType));
        }
    }

    public void InitData()
    {
        // Keeps existing slots when called again; only Reset discards them.
        if (m_DressUp == null)
        {
            m_DressUp = new Dictionary<int, SuperTeamAvatarMotionInfo>();
        }
    }

    public bool HasAvatar()
    {
        return m_DressUp.Count > 0;
    }

    public List<int> GetDressUpList()
    {
        int max = 0;
        // Finds the highest slot key; gaps below it are still listed.
        foreach (KeyValuePair<int, SuperTeamAvatarMotionInfo> info in m_DressUp)
        {
            if (info.Key >= max)
            {
                max = info.Key;
            }
        }

        List<int> slots = new List<int>();

        for (int i = 0; i <= max; i++)
        {
            slots.Add(i);
        }

        // One empty slot is offered for a new role while uncommitted, when at least one role
        // exists and the next number is below 8. Keys {0, 2} give [0, 1, 2, 3], keys reaching 7
        // give no extra, and an empty map gives [0] alone.
        if (!IsCommit() && m_DressUp.Count > 0 && max + 1 < MAX_DRESSUP_ROLE)
        {
            slots.Add(max + 1);
        }

        return slots;
    }

    public void InitDressUp(byte slot)
    {
        if (!m_DressUp.ContainsKey((int)slot))
        {
            m_DressUp.Add((int)slot, new SuperTeamAvatarMotionInfo());
        }
    }

    public void SetDefalutAvatar(byte slot, List<int> defalutAvatars, Gender gender)
    {
        // Throws KeyNotFoundException if InitDressUp has not created the slot; AddMotion and
        // AddAvatar below do the same.
        SuperTeamAvatarMotionInfo info = m_DressUp[(int)slot];
        info.SetDefalutAvatars(defalutAvatars, gender);
    }

    public void AddMotion(byte slot, int itemCode)
    {
        SuperTeamAvatarMotionInfo info = m_DressUp[(int)slot];
        // Keyed by the item's small type, replacing any earlier motion of that category in the
        // slot.
        info.AddMotion((SuperTeamShopType)ItemInformationManager.instance[itemCode].smallType, itemCode);
    }

    public void AddAvatar(byte slot, int itemCode, int quality, int effectItemCode)
    {
        SuperTeamAvatarMotionInfo info = m_DressUp[(int)slot];
        info.AddAvatarInfo(itemCode, quality, effectItemCode);
    }

    public void RemoveInfo(byte slot)
    {
        m_DressUp.Remove((int)slot);
    }

    public byte M_SelectSlot
    {
        get { return m_SelectSlot; }
        set { m_SelectSlot = value; }
    }

    public void ChangeCurMotion(SuperTeamShopType motionType, int itemCode)
    {
        // Stores under the given category rather than the item's own small type.
        m_SelectAvatarMotion.AddMotion(motionType, itemCode);
    }

    public List<int> GetSelectCurMotions()
    {
        return m_SelectAvatarMotion.GetMotions();
    }

    public SuperTeamAvatarMotionInfo GetDressUpInfo(int slot)
    {
        // Returns null for slots with no role, such as gaps or the extra empty slot.
        return m_DressUp.ContainsKey(slot) ? m_DressUp[slot] : null;
    }

    public void SetCommitFlag(byte commitFlag)
    {
        m_CommitFlag = commitFlag;
    }

    public void SetCommitFlagEnd()
    {
        m_CommitFlag = (byte)SuperTeamStateEnum.IsComit;
    }

    public bool IsCommit()
    {
        return m_CommitFlag == (byte)SuperTeamStateEnum.IsComit;
    }

    public void AddShareAction(int itemCode)
    {
        SuperTeamShopType teamShopType = (SuperTeamShopType)ItemInformationManager.instance[itemCode].smallType;
        // A category's first motion seeds its list with the gender default, and the Contains check
        // then lists every code, the default included, once.
        if (!m_ShareAction.ContainsKey(teamShopType))
        {
            m_ShareAction.Add(teamShopType, new List<int>());
            m_ShareAction[teamShopType].Add(GetDefaultMotion(teamShopType));
        }

        if (!m_ShareAction[teamShopType].Contains(itemCode))
        {
            m_ShareAction[teamShopType].Add(itemCode);
        }
    }

    int GetDefaultMotion(SuperTeamShopType motionType)
    {
        // Defaults come from global settings by the player's own gender; categories other than
        // Walk, Display and Show give 0.
        Gender gender = DataShortcut.GetMyDetail().M_Gender;
        switch (motionType)
        {
            case SuperTeamShopType.Walk:
                return gender == Gender.FEMALE ? GlobalManager.instance.superTeamDefaultWomanWalk : GlobalManager.instance.superTeamDefaultmanWalk;
            case SuperTeamShopType.Display:
                return gender == Gender.FEMALE ? GlobalManager.instance.superTeamDefaultWomanDisplay : GlobalManager.instance.superTeamDefaultmanDisplay;
            case SuperTeamShopType.Show:
                return gender == Gender.FEMALE ? GlobalManager.instance.superTeamDefaultWomanShow : GlobalManager.instance.superTeamDefaultmanShow;
            default:
                return 0;
        }
    }

    public List<int> GetCurFilterListByDisplayType(DisplayType displayType, bool hasFilter)
    {
        AvatarEvolveData avatarEvolveData = DataShortcut.M_AvatarEvolveData;
        BagData data = DataShortcut.M_BagData;
        // Without a user filter, each evolve chain is cut down to one entry below; Remove on a
        // code absent from the list does nothing.
        List<int> items = data.GetCurFilterListByDisplayType(displayType, false, true, false);
        if (!hasFilter)
        {
            // A worn item always stays and removes whatever was kept before it. An unworn item
            // stays only if nothing is kept yet and the bag has no entry for its next evolution.
            // For chain A→B→C with A and B owned and none worn: A goes because B is in the bag, B
            // stays because C is not, and C goes. If A is worn, A stays and B and C go.
            data.ForeachEvlovetItem((int itemKey, List<int> itemValue) =>
            {
                int equipEvolveItem = 0;
                for (int i = 0, imax = itemValue.Count; i < imax; i ++)
                {
                    int tmpCode = itemValue[i];
                    if (M_RoleAvatarInfo.IsEquip(tmpCode))
                    {
                        if (equipEvolveItem != 0)
                        {
                            items.Remove(equipEvolveItem);
                        }
                        equipEvolveItem = tmpCode;
                    }
                    else
                    {
                        int nextCode = avatarEvolveData.GetNextEvolveItemCode(tmpCode);
                        BagInformation nextItem = DataShortcut.M_BagData.GetBagInfoByItemcode(nextCode);
                        if (equipEvolveItem != 0)
                        {
                            items.Remove(tmpCode);
                        }
                        else if (nextItem != null)
                        {
                            items.Remove(tmpCode);
                        }
                        else
                        {
                            equipEvolveItem = tmpCode;
                        }
                    } 
                }
            });
        }

        return items;
    }

    public List<int> GetShareAction(SuperTeamShopType teamShopType)
    {
        if (m_ShareAction.ContainsKey(teamShopType))
        {
            // Returns a copy so callers can sort it without changing the stored list; an unknown
            // category gets a list holding only its default.
            return new List<int>(m_ShareAction[teamShopType]);
        }
        return new List<int>() { GetDefaultMotion(teamShopType)};
    }

    public void ClearShareAction()
    {
        m_ShareAction.Clear();
    }

    public List<int> M_SmallTypeHides
    {
        get
        {
            if (m_SmallTypeHides == null)
            {
                // Parsed once from the global setting and cached for later calls.
                m_SmallTypeHides = CommonUtil.GetListByString(GlobalManager.instance.M_SuperTeamAvatarSmallTypeHide);
            }
            return m_SmallTypeHides;
        }
    }

    public bool IsHideSmallType(int value)
    {
        return M_SmallTypeHides.Contains(value);
    }

    public void InitRoleInfo()
    {
        m_RoleInfo = new RoleInfo();
        // Starts from the player's current avatar; the loop then removes items the team editor
        // cannot use.
        m_RoleInfo.InitMainRoleInfo(DataShortcut.GetMyDatail().GetAvatarInfo());
        List<int> equipItems = m_RoleInfo.M_MainAvatar.GetEquipItems();
        for (int i = 0; i < equipItems.Count; i++)
        {
            int smallType = ItemInformationManager.instance[equipItems[i]].M_SmallType;
            BagData data = DataShortcut.M_BagData;
            BagInformation bagInfo = data.GetBagInfoByItemcode(equipItems[i]);
            // The bag info is read before the hide check short-circuits; an equipped item
            // missing from the bag is unequipped like a non-forever one.
            if (IsHideSmallType(smallType) || bagInfo == null || !bagInfo.M_IsForever)
            {
                m_RoleInfo.M_MainAvatar.UnEquipItem(equipItems[i]);
            }
        }
    }

    public RoleInfo M_RoleInfo
    {
        get { return m_RoleInfo; }
    }

    public AvatarInfo M_RoleAvatarInfo
    {
        // Throws NullReferenceException until InitRoleInfo has run.
        get { return m_RoleInfo.M_MainAvatar; }
    }

    public bool HasAvatarOrMotion(int itemCode)
    {
        // True when the edited role wears the item or it is a chosen motion; the list sorts use it
        // to put these entries first.
        return m_RoleInfo.M_MainAvatar.GetEquipItems().Contains(itemCode) || m_SelectAvatarMotion.GetMotions().Contains(itemCode);
    }
}
