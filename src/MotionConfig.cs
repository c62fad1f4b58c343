/// <summary>
/// Static table of animation clip names and resource folder paths, picked by gender, an is-baby
/// flag or a pairing of two genders. Idle lookups pick one of eight arrays. The two-person lookups
/// branch four ways: male-male, female-female, male-female, and any other pair, which gets the
/// mixed names in swapped order. Returned arrays are the shared static instances, so editing an
/// element changes it for every later lookup.
/// </summary>
public class MotionConfig
{
    public const string CONST_MOTION_RES_PATH = "Motion/";

    public const string CONST_WEDDING_MOTION_RES_PATH = "Motion/";

    public const string CONST_ITEM_MOTION_RES_PATH = "Motion/Item";

    public const string CONST_CHANGEMODE_MOTION_RES_PATH = "Motion/ChangeMode";

    /// <summary>
    /// The fades in DanceMotionControl and FixedMotionControl pass 0.3f directly, so this constant
    /// does not drive them.
    /// </summary>
    public const float CONST_CrossFadeTime = 0.3f;
    #region 静态动作

    #region 待机动画模型
    #region 模型待机动作
    static readonly string[] ManIdleAnimNames = new string[] { "dz_man_daiji01" };
    static readonly string[] WomanIdleAnimNames = new string[] { "dz_woman_daiji01" };
    /// <summary>
    /// Baby idle lists hold five clips, against one for adults.
    /// </summary>
    static readonly string[] BabyManIdleAnimNames = new string[] { "man_body_01", "man_body_02", "man_body_03", "man_body_04", "man_body_05" };
    static readonly string[] BabyWomanIdleAnimNames = new string[] { "woman_body_01", "woman_body_02", "woman_body_03", "woman_body_04", "woman_body_05" };
    #endregion

    #region 结婚时待机
    static readonly string[] ManIdleAnimNamesEx = new string[] { "man_daiji_00" };
    static readonly string[] WomanIdleAnimNamesEx = new string[] { "woman_daiji_00" };
    static readonly string[] BabyManIdleAnimNamesEx = new string[] { "man_body_01" };
    static readonly string[] BabyWomanIdleAnimNamesEx = new string[] { "woman_body_01" };
    #endregion
    #endregion

    #region 舞会动作
    /// <summary>
    /// DanceMotionControl indexes these by a cast MotionFlag; both arrays hold nine names in
    /// matching order, so one flag picks each gender's counterpart clip.
    /// </summary>
    public static readonly string[] maleMotions = new string[] { "man_wubu", "man_miss", "m_kaichang", "m_jieshu", "m_yaobaidaiji", "m_zhanshi_1", "m_zhanshi_2", "m_zhanshi_3", "m_shenglizhanshi" };
    public static readonly string[] femaleMotions = new string[] { "woman_wubu", "woman_miss", "w_kaichang", "w_jieshu", "w_yaobaidaiji", "w_zhanshi_1", "w_zhanshi_2", "w_zhanshi_3", "w_shenglizhanshi" };
    #endregion
    #region 结婚动作
    #endregion

    #region 贺喜动作
    #region 夫妻-情侣 贺喜动作
    static readonly string[] WeddingMotions_MM_L = new string[] { "wedding_MM_L" };
    static readonly string[] WeddingMotions_MM_R = new string[] { "wedding_MM_R" };
    static readonly string[] WeddingMotions_WW_L = new string[] { "wedding_WW_L" };
    static readonly string[] WeddingMotions_WW_R = new string[] { "wedding_WW_R" };
    static readonly string[] WeddingMotions_MW_ML = new string[] { "wedding_MW_M" };
    static readonly string[] WeddingMotions_MW_WR = new string[] { "wedding_MW_W" };
    #endregion
    #endregion

    #region 才艺动作
    #region 才艺动作-单人
    static readonly string[] TalentSingleMotions = new string[] { "woman_talent_00", "man_talent_00" };
    #endregion

    #region 才艺动作-双人
    static readonly string[] TalentDoubleMotions = new string[] { "pose_MM_L_0", "pose_MM_R_0", "pose_WW_L_0", "pose_WW_R_0", "pose_man_qing_0", "pose_woman_qing_0" };
    #endregion
    #endregion
    #endregion
    #region 双人动作
    static readonly string[] CoupleMotions = new string[] { "wedding_MM_ManL", "wedding_MM_ManR", "wedding_WW_WomanL", "wedding_WW_WomanR", "wedding_MW_Man", "wedding_MW_Woman" };

    #endregion

    #region 会员动画

    public static string GetMembershipMotionNameByGender(Gender gender)
    {
        // Any Gender other than Female gets the man name.
        return gender == Gender.Female ? "VIP_woman" : "VIP_man";
    }
    #endregion
    #region 动画获取

    #region 待机动作
    public static string[] GetIdleAnimNames(Gender gender, bool isBaby)
    {
        // isBaby is checked before gender; GetIdleAnimNamesEx picks the same way from the one-clip
        // lists.
        if (isBaby)
        {
            return gender == Gender.Female ? BabyWomanIdleAnimNames : BabyManIdleAnimNames;
        }
        return gender == Gender.Female ? WomanIdleAnimNames : ManIdleAnimNames;
    }

    public static string[] GetIdleAnimNamesEx(Gender gender, bool isBaby)
    {
        if (isBaby)
        {
            return gender == Gender.Female ? BabyWomanIdleAnimNamesEx : BabyManIdleAnimNamesEx;
        }
        return gender == Gender.Female ? WomanIdleAnimNamesEx : ManIdleAnimNamesEx;
    }
    #endregion

    #region 结婚
    public static void GetWeddingAnimNames(Gender gender1, Gender gender2, out string[] motionList1, out string[] motionList2)
    {
        // For same-gender pairs the first person gets the _R list and the second the _L list.
        if (gender1 == Gender.Male && gender2 == Gender.Male)
        {
            motionList1 = WeddingMotions_MM_R;
            motionList2 = WeddingMotions_MM_L;
        }
        else if (gender1 == Gender.Female && gender2 == Gender.Female)
        {
            motionList1 = WeddingMotions_WW_R;
            motionList2 = WeddingMotions_WW_L;
        }
        else if (gender1 == Gender.Male && gender2 == Gender.Female)
        {
            motionList1 = WeddingMotions_MW_ML;
            motionList2 = WeddingMotions_MW_WR;
        }
        else
        {
            // A Female first and Male second land here, so gender1 still gets "wedding_MW_W" and
            // each person keeps their own gender's clip.
            motionList1 = WeddingMotions_MW_WR;
            motionList2 = WeddingMotions_MW_ML;
        }
    }
    #endregion

    #region 才艺动作
    public static string GetTalentAnimNameByGender(Gender gender)
    {
        // Index 0 holds the woman clip, index 1 the man clip.
        return gender == Gender.Female ? TalentSingleMotions[0] : TalentSingleMotions[1];
    }

    public static void GetTalentAnimNames(Gender gender1, Gender gender2, out string motion1, out string motion2)
    {
        // Indices go in pairs: 0 and 1 for male-male, 2 and 3 for female-female, 4 and 5 for
        // mixed; the else branch swaps 4 and 5 for a Female first.
        if (gender1 == Gender.Male && gender2 == Gender.Male)
        {
            motion1 = TalentDoubleMotions[0];
            motion2 = TalentDoubleMotions[1];
        }
        else if (gender1 == Gender.Female && gender2 == Gender.Female)
        {
            motion1 = TalentDoubleMotions[2];
            motion2 = TalentDoubleMotions[3];
        }
        else if (gender1 == Gender.Male && gender2 == Gender.Female)
        {
            motion1 = TalentDoubleMotions[4];
            motion2 = TalentDoubleMotions[5];
        }
        else
        {
            motion1 = TalentDoubleMotions[5];
            motion2 = TalentDoubleMotions[4];
        }
    }
    #endregion

    #region 双人动作

    /// <summary>
    /// Same pairing scheme as GetTalentAnimNames, applied to CoupleMotions.
    /// </summary>
    public static void GetCoupleAnimNames(Gender gender1, Gender gender2, out string motion1, out string motion2)
    {
        if (gender1 == Gender.Male && gender2 == Gender.Male)
        {
            motion1 = CoupleMotions[0];
            motion2 = CoupleMotions[1];
        }
        else if (gender1 == Gender.Female && gender2 == Gender.Female)
        {
            motion1 = CoupleMotions[2];
            motion2 = CoupleMotions[3];
        }
        else if (gender1 == Gender.Male && gender2 == Gender.Female)
        {
            motion1 = CoupleMotions[4];
            motion2 = CoupleMotions[5];
        }
        else
        {
            motion1 = CoupleMotions[5];
            motion2 = CoupleMotions[4];
        }
    }
    #endregion

    #endregion
}
