/*
 * Holds one child's display and experience state: a name, an avatar whose default parts are chosen
 * by gender, experience, level and a shown flag. Init builds the avatar and identity, while
 * InitExp and UpdateExp only overwrite the experience figures. The item methods pass straight
 * through to the avatar.
 */
using UnityEngine;

//添加孩子时 回传的层到角色层的属性
public class BabyDetail : BaseData
{
    public string m_UserName = string.Empty;
    AvatarInfo m_AvatarInfo = new AvatarInfo();
    public int m_nExp = 0;//经验值

    int m_ChangeNameTimes;
    int m_Type;//type=0为孩子一，type=1为孩子二
    bool m_bIsShow = false;

    int m_Level;//孩子等级
    int m_Exptimes;//孩子今天获取经验的次数 已经达到上限20次
    int m_Buytimes;//孩子今天购买经验的次数 已经达到上限6次
    int m_CurMaxExp;//孩子当前等级的经验池上限
    public BabyDetail()
    {
    }
    public void Reset()
    {
    }

    public string M_UserName { get { return m_UserName; } }        //角色名
    public Gender M_Gender { get { return m_AvatarInfo.M_Gender; } } //性别
    public int M_nExp { get { return m_nExp; } }//经验值
    public string M_NickName { get { return m_AvatarInfo.M_Name; } }//自己的昵称

    /// <summary>
    /// Rebuilds the avatar in a fixed order: name and gender first, then default parts picked from
    /// that gender, then the item list is emptied, and Refresh runs last so it sees the final
    /// parts. Experience level, counters and pool cap are not touched here; InitExp sets them.
    /// </summary>
    public void Init(int type, string userName, byte gender,int exp, string babyname, int changeNameTimes, byte isHide)
    {
        m_AvatarInfo.Init((Gender)gender,babyname);
        m_AvatarInfo.SetDefaultParts(AvatarUtil.GetDefaultBabyPartBySex((int)m_AvatarInfo.M_Gender));
        m_AvatarInfo.ClearItemList();

        m_AvatarInfo.Refresh();
        m_UserName = userName;

        m_nExp = exp;
        m_ChangeNameTimes = changeNameTimes;
        m_Type = type;

        // The flag arrives inverted: isHide 0 makes the child shown, and any other value, such as
        // 1, hides it.
        SetShowState(isHide);
    }

    /// <summary>
    /// Replaces every experience figure at once from the incoming values; UpdateExp later refreshes
    /// only exp, level and cap, leaving the daily counters as set here.
    /// </summary>
    public void InitExp(int type,int sex,int exp,int expTimes,int buyTimes,int level,int curMaxExp)
    {
        m_Type = type;
        m_nExp = exp;
        m_Exptimes = expTimes;
        m_Buytimes = buyTimes;
        m_Level = level;
        m_CurMaxExp = curMaxExp;
    }

    public void UpdateExp(int exp, int level, int curMaxExp)
    {
        m_nExp = exp;
        m_Level = level;
        m_CurMaxExp = curMaxExp;
    }

    public void SetShowState(byte value)
    {
        m_bIsShow = value == 0;
    }

    public bool M_IsShow
    {
        get
        {
            return m_bIsShow;
        }
    }

    public bool HasItem(int itemcode)
    {
        return m_AvatarInfo.IsEquip(itemcode);
    }

    public void AddItem(int itemcode,int quality,int effectItemCode)
    {
        m_AvatarInfo.EquipItem(itemcode,quality,effectItemCode);
    }

    public void RemoveItem(int itemcode)
    {
        m_AvatarInfo.UnEquipItem(itemcode);
    }

    public AvatarInfo GetAvatarInfo()
    {
        return m_AvatarInfo;
    }

    public void SetBabyType(int type)
    {
        m_Type = type;
    }

    public int GetType()
    {
        return m_Type;
    }

    /// <summary>
    /// Keeps the current gender, taking it from the avatar before it is re-initialised, and stores
    /// the server-supplied rename count as given rather than adding to it.
    /// </summary>
    public void ChangeName(string babyName, int changeNameTimes)
    {
        m_AvatarInfo.Init(M_Gender, babyName);
        m_ChangeNameTimes = changeNameTimes;
    }

    public int GetChangeNameTimes()
    {
        return m_ChangeNameTimes;
    }

    //孩子等级
    public int M_Level
    {
        get
        {
            return m_Level;
        }
    }

    //孩子当前等级经验容器上限
    public int M_CurMaxExp
    {
        get
        {
            return m_CurMaxExp;
        }
    }
}
