using UnityEngine;

/// <summary>
/// Names of the capsule-lottery effect prefabs (folder EffectPrefab/Niudan_Eft) and where they are
/// placed. allEffect lists every one, so all are loaded when the screen is created.
/// </summary>
public static class NiuDanEffectConfig
{
    public const string EFT_ONE_OPEN = "Eft_NiuDan_OneOpen";
    public const string EFT_TEN_OPEN = "Eft_NiuDan_TenOpen";
    public const string EFT_ONE_CARD = "Eft_NiuDan_OneCard";
    public const string EFT_TEN_CARD = "Eft_NiuDan_TenCard";
    public const string EFT_PAO = "Eft_NiuDan_Pao";
    public const string EFT_YANHUA = "Eft_NiuDan_YanHua";
    public const string EFT_FENJIE = "Eft_NiuDan_FenJie";
    /// <summary>
    /// The egg effects by colour: blue, purple, orange.
    /// </summary>
    public const string EFT_LAN = "Eft_NiuDan_Lan";
    public const string EFT_ZI = "Eft_NiuDan_Zi";
    public const string EFT_CHENG = "Eft_NiuDan_Cheng";

    public static readonly Vector3 ONE_CARD_EFT_POS = Vector3.zero;
    public static readonly Vector3 TEN_CARD_EFT_POS = Vector3.zero;
    public static readonly Vector3 EGG_EFT_POS = Vector3.zero;

    public static readonly string[] allEffect = new string[]
    {
        EFT_ONE_OPEN, EFT_TEN_OPEN, EFT_ONE_CARD, EFT_TEN_CARD, EFT_PAO, EFT_YANHUA, EFT_FENJIE,
        EFT_LAN, EFT_ZI, EFT_CHENG,
    };
}
