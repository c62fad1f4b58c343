/*
 * Keeps static avatar lookup data built from GlobalManager configuration and item information:
 * default part item codes for baby avatars by sex and for adult avatars, the motion priority list,
 * and a per-part table of skeleton bone names and rotation angles used to attach accessory parts.
 * Each Init method fills its static arrays and has to run before the matching getter, because the
 * getters return the stored arrays directly. PartProperty is the record kept in that table.
 * GetParts separately turns an item's lt string into part slot numbers.
 */
using UnityEngine;

/// <summary>
/// Holds the bone names one part attaches to, with either one rotation per bone or a single
/// rotation for all of them.
/// </summary>
class PartProperty
{
    private PlayerPart m_PlayerPart;
    private string[] m_BonesName;
    private Vector3[] m_Angles;

    public PartProperty(PlayerPart part, string[] bonesName, Vector3 angle)
    {
        m_PlayerPart = part;
        m_BonesName = bonesName;
        // A single angle becomes a one-element array, so GetAngle with an index above 0 logs an
        // error and returns zero for such entries. For example, HandBand lists two bones but only
        // one angle.
        m_Angles = new Vector3[] { angle };
    }

    public PartProperty(PlayerPart part, string[] bonesName, Vector3[] angles)
    {
        m_PlayerPart = part;
        m_BonesName = bonesName;
        m_Angles = angles;
    }

    /// <summary>
    /// Maps a raw part number to its PartType. Rider gives Other, the fifteen listed body parts
    /// give Bone, and every other value, including numbers outside the enum, keeps the Appendent
    /// default.
    /// </summary>
    public static PartType GetPartType(int part)
    {
        PartType type = PartType.Appendent;

        // The labels from Hair to LeftRing have no body of their own and fall through to the Hand
        // case, so all of them become Bone.
        switch ((PlayerPart)part)
        {
            case PlayerPart.Hair:
            case PlayerPart.Face:
            case PlayerPart.Coat:
            case PlayerPart.Pants:
            case PlayerPart.Shoes:
            case PlayerPart.RightHand:
            case PlayerPart.Pack:
            case PlayerPart.Glasses:
            case PlayerPart.Mouth:
            case PlayerPart.Mark:
            case PlayerPart.Necklace:
            case PlayerPart.RightRing:
            case PlayerPart.LeftHand:
            case PlayerPart.LeftRing:

            case PlayerPart.Hand:
                type = PartType.Bone;
                break;
            case PlayerPart.Rider:
                type = PartType.Other;
                break;
        }

        return type;
    }

    public string[] GetBonesName()
    {
        return m_BonesName;
    }

    /// <summary>
    /// A missing index is not thrown. It is logged and answered with Vector3.zero, which callers
    /// cannot tell apart from a real zero rotation.
    /// </summary>
    public Vector3 GetAngle(int index)
    {
        if (m_Angles.Length > index)
        {
            return m_Angles[index];
        }

        Singleton<LogManager>.instance.DebugLogError("GetAngle Error");
        return Vector3.zero;
    }
}

public class AvatarUtil
{
    /// <summary>
    /// Stays null until InitMotionPrior runs, and GetMotionPrior returns it as is.
    /// </summary>
    static int[] m_MotionPrior;
    /// <summary>
    /// Indexed by (int)PlayerPart with 30 slots. Slots not filled by InitPartsBoneProrperty stay
    /// null, which GetDependBoneName and GetPartAngle treat as "no binding". A part number of 30 or
    /// more throws.
    /// </summary>
    static PartProperty[] m_PartsBoneProrperty = new PartProperty[30];
    /// <summary>
    /// Baby defaults are five slots indexed by PlayerPart values 0 to 4. The two adult arrays below
    /// are replaced entirely by InitDefaultParts.
    /// </summary>
    static int[] m_DefaultManBabyParts = new int[5];
    static int[] m_DefaultWomenBabyParts = new int[5];
    static int[] m_DefaultManParts = new int[5];
    static int[] m_DefaultWomenParts = new int[5];

    public static void InitDefaultAvatarData()
    {
        // Passes 1 for the boy array and 0 for the girl array. GetDefaultBabyPartBySex compares
        // against Gender.Male, so these numbers have to match that enum.
        InitDefaultBabyPartsBySex(1, m_DefaultManBabyParts); //男娃
        InitDefaultBabyPartsBySex(0, m_DefaultWomenBabyParts); //女娃
        InitDefaultParts();
    }

    private static void InitDefaultBabyPartsBySex(int sex, int[] parts)
    {
        for (int i = 0; i < parts.Length; i++)
        {
            if (i <= 4)
            {
                string prefix = sex == (int)Gender.Male ? "boy" : "girl";
                // The config key is the prefix, an underscore and the PlayerPart member name for
                // index i. Its value has to be an integer string, otherwise int.Parse throws and
                // initialisation stops partway.
                parts[i] = int.Parse(Singleton<GlobalManager>.instance[prefix + "_" + (PlayerPart)i].value);
            }
            else
            {
                parts[i] = 0;
            }
        }
    }

    static void InitDefaultParts()
    {
        // The result's length comes from the config string rather than the initial five slots.
        m_DefaultManParts = CommonUtil.GetArrayByString(Singleton<GlobalManager>.instance.defaultMaleAvatatParts);
        m_DefaultWomenParts = CommonUtil.GetArrayByString(Singleton<GlobalManager>.instance.defaultFemaleAvatarParts);
    }

    public static int[] GetDefaultBabyPartBySex(int sex)
    {
        // Any sex value other than Gender.Male returns the girl defaults.
        return sex == (int)Gender.Male ? m_DefaultManBabyParts : m_DefaultWomenBabyParts;
    }

    public static string GetMaterialNameByGender(Gender gender, bool isBaby)
    {
        // Any gender other than Female falls back to the male resource names, both here and in the
        // two texture lookups below.
        if (isBaby) return gender == Gender.Female ? "400002_girl_face" : "400001_boy_face";
        return (gender == Gender.Female ? "100029_woman_face" : "100027_man_face");
    }

    public static string GetHappyTexNameByGender(Gender gender, bool isBaby)
    {
        // For babies the happy texture name is the same as the normal one, so only adults get a
        // separate happy face texture.
        if (isBaby) return gender == Gender.Female ? "400002_girl_face_01" : "400001_boy_face_01";
        return gender == Gender.Female ? "100029_woman_face_z" : "100027_man_face_z";
    }

    public static string GetNormalTexNameByGender(Gender gender, bool isBaby)
    {
        if (isBaby) return gender == Gender.Female ? "400002_girl_face_01" : "400001_boy_face_01";
        return gender == Gender.Female ? "100029_woman_face" : "100027_man_face";
    }

    public static void InitMotionPrior()
    {
        string priority = Singleton<GlobalManager>.instance.MotionPriority;
        // MotionPriority is a ';'-separated integer list, kept in its original order; "3;1;2"
        // becomes {3, 1, 2}. An empty segment, such as one left by a trailing ';', makes int.Parse
        // throw.
        string[] prioritys = priority.Split(';');
        m_MotionPrior = new int[prioritys.Length];
        for (int i = 0; i < prioritys.Length; i++)
        {
            m_MotionPrior[i] = int.Parse(prioritys[i]);
        }
    }

    public static int[] GetMotionPrior()
    {
        return m_MotionPrior;
    }


    /// <summary>
    /// Registers bone bindings only for the accessory parts listed here; all other slots stay null.
    /// Running it again overwrites the same slots with new objects.
    /// </summary>
    public static void InitPartsBoneProrperty()
    {
        PartProperty prorperty = new PartProperty(PlayerPart.RightHand, new string[] { "Bip01 R Hand" }, new Vector3(0, 0, 0));
        m_PartsBoneProrperty[(int)PlayerPart.RightHand] = prorperty;

        prorperty = new PartProperty(PlayerPart.Wing, new string[] { "Bip01 Spine1" }, new Vector3(270, 90, 0));
        m_PartsBoneProrperty[(int)PlayerPart.Wing
            ] = prorperty;

        prorperty = new PartProperty(PlayerPart.Tail, new string[] { "Bip01 Pelvis" }, new Vector3(270, 90, 0));
        m_PartsBoneProrperty[(int)PlayerPart.
            Tail] = prorperty;


        prorperty = new PartProperty(PlayerPart.Pate, new string[] { "Bip01 HeadNub" }, new Vector3(270, 90, 0));
        m_PartsBoneProrperty[(int)
            PlayerPart.Pate] = prorperty;

        prorperty = new PartProperty(PlayerPart.Shoulder, new string[] { "Bip01 R Clavicle" }, new Vector3(90, 180, 0));
        m_PartsBoneProrperty[(
            int)PlayerPart.Shoulder] = prorperty;

        prorperty = new PartProperty(PlayerPart.Leg, new string[] { "Bip01 L Calf" }, new Vector3(270, 270, 0));
        m_PartsBoneProrperty[(int)PlayerPart.Leg] = prorperty;

        // Horse binds two bones with one angle each: index 0 pairs the left foot with (90, 90, 0)
        // and index 1 pairs the right foot with (-90, -90, 0), read through GetPartAngle(value,
        // index).
        prorperty = new PartProperty(PlayerPart.Horse, new string[] { "Bip01 L Foot", "Bip01 R Foot" },
            new Vector3[] { new Vector3(90, 90, 0), new Vector3(-90, -90, 0) });
        m_PartsBoneProrperty[(int)
            PlayerPart.Horse] = prorperty;
        // HandBand names two bones but gives one angle, so only index 0 has a rotation.
        prorperty = new PartProperty(PlayerPart.HandBand, new string[] { "Bip01 L Finger0", "Bip01 R Finger0" }, new Vector3(0, 0, 0));
        m_PartsBoneProrperty[(int)
            PlayerPart.HandBand] = prorperty;

        // FootHalo and Back get entries with null bone lists. GetDependBoneName therefore returns
        // null for them, while GetPartAngle still finds an entry and returns its zero angle.
        prorperty = new PartProperty(PlayerPart.FootHalo, null, new Vector3(0, 0, 0));
        m_PartsBoneProrperty[(int)PlayerPart.FootHalo] = prorperty;

        prorperty = new PartProperty(PlayerPart.Back, null, new Vector3(0, 0, 0));
        m_PartsBoneProrperty[(int)PlayerPart.Back] = prorperty;

        prorperty = new PartProperty(PlayerPart.LeftHandMoving, new string[] { "Bip01 L Hand" }, new Vector3(0, 180, 90));
        m_PartsBoneProrperty[(int)PlayerPart.LeftHandMoving] = prorperty;

        prorperty = new PartProperty(PlayerPart.RightHandMoving, new string[] { "Bip01 R Hand" }, new Vector3(0, 0, 270));
        m_PartsBoneProrperty[(int)PlayerPart.RightHandMoving] = prorperty;

        prorperty = new PartProperty(PlayerPart.Girdle, new string[] { "Bip01 Spine" }, new Vector3(270, 90, 0));
        m_PartsBoneProrperty[(int)PlayerPart.Girdle] = prorperty;
    }

    /// <summary>
    /// Returns the part slots an item occupies, read from the item's lt field. Returns null for an
    /// unknown item code, or when lt is empty or "0".
    /// </summary>
    public static int[] GetParts(int itemcode)
    {
        ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemcode];
        if (info == null)
        {
            Singleton<LogManager>.instance.DebugLogError("Check Whole Coat Error:" + itemcode);
            return null;
        }

        string ltPart = Singleton<ItemInformationManager>.instance[itemcode].lt;

        if (string.IsNullOrEmpty(ltPart) || ltPart == "0")
        {
            return null;
        }

        // Every segment has to be an integer; a non-numeric segment makes int.Parse throw.
        string[] ltStr = ltPart.Split(';');

        int[] parts = new int[ltStr.Length];

        for (int i = 0; i < ltStr.Length; i++)
        {

            parts[i] = int.Parse(ltStr[i]);

            // -1 stands for "the item's own slot", taken from the last two decimal digits of
            // smallType. With smallType 1203 and lt "5;-1", the result is {5, 3}.
            if (parts[i] ==-1)
            {

                parts[i] = Singleton<ItemInformationManager>.instance[itemcode].smallType % 100;
            }
        }

        return parts;
    }


    /// <summary>
    /// Returns null both for parts with no table entry and for entries registered without bones,
    /// such as FootHalo.
    /// </summary>
    public static string[] GetDependBoneName(int value)
    {
        if (m_PartsBoneProrperty[value] == null || m_PartsBoneProrperty[value].GetBonesName() == null)
        {
            return null;
        }

        return m_PartsBoneProrperty[value].GetBonesName();
    }

    public static Vector3 GetPartAngle(int value)
    {
        if (m_PartsBoneProrperty[value] == null)
        {
            return Vector3.zero;
        }

        // Always asks for the first angle, which covers every entry built with a single angle.
        return m_PartsBoneProrperty[value].GetAngle(0);
    }

    public static Vector3 GetPartAngle(int value, int index)
    {
        if (m_PartsBoneProrperty[value] == null)
        {
            return Vector3.zero;
        }
        return m_PartsBoneProrperty[value].GetAngle(index);
    }


}
