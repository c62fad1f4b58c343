/*
 * Drives water effects and community action sounds for one character object. UpdateEffect unloads
 * both cached effects when the ground state changes. On water it loads two effects once, then
 * shows the first while standing and the second while running. Effects start hidden through
 * LoadFinish, so only UpdateEffect makes them visible. The PlaySound overloads build a sound name
 * from an item code or take a string, then play it from SOUND_PATH on this transform.
 */
using UnityEngine;

/// <summary>
/// 互动社区游戏内特效控制
/// </summary>
public class InterActiveCommunityEffect : MonoBehaviour
{
    private const string EFFECT_PATH = "EffectPrefab/Shequ";

    private const string SOUND_PATH = "SoundEffect/InterActiveCommunity";

    private const int KNEEL_ITEMCODE = 620009;

    private const string VERTIGO = "vertigo";
    /// <summary>
    /// 动作特效assetname
    /// </summary>
    private string m_AssetName = null;

    private RoleGroundState _lastState;

    /// <summary>
    /// Slot 0 holds the standing water effect and slot 1 the running one; null means not loaded.
    /// </summary>
    private ObjectCreateControl[] obcc = new ObjectCreateControl[2];

    public void UpdateEffect(RoleGroundState roleGroundState, bool isRun)
    {
        if (_lastState != roleGroundState)
        {
            _lastState = roleGroundState;
            // Clearing the slots here lets LoadEffect load again for the new state, so effects
            // from the old state do not linger.
            UnloadAll();
        }

        if (roleGroundState == RoleGroundState.Water)
        {
            LoadEffect("001_sp", ref obcc[0]);
            LoadEffect("002_sp", ref obcc[1]);

            // m_Go can be null, so it is checked before toggling.
            if(obcc[0].m_Go != null)
                obcc[0].m_Go.SetActive(!isRun);

            if(obcc[1].m_Go != null)
                obcc[1].m_Go.SetActive(isRun);

        }
    }


    void LoadEffect(string effectName, ref ObjectCreateControl obj)
    {
        // Loads only into an empty slot, so calling this on every update never creates duplicates.
        if (obj == null)
        {
            obj = Singleton<ObjectCreateSystem>.instance.Play(effectName, EFFECT_PATH, transform, 0.0f, LoadFinish);
        }
    }

    void UnloadAll()
    {
        for (int i = 0; i < obcc.Length; ++i)
        {
            Singleton<ObjectCreateSystem>.instance.UnLoad(obcc[i]);
            obcc[i] = null;
        }
    }

    void LoadFinish(GameObject asset, params object[] objs)
    {
        // Each new effect starts hidden, and UpdateEffect decides which one shows.
        asset.SetActive(false);
    }

    /// <summary>
    /// 播放动作声音（只播放指定玩家的声音）
    /// </summary>
    void PlaySoundToMySelf(string name, uint uid)
    {
        if (uid == DataShortcut.M_InterActiveCommunityData.M_Uid)
        {
            SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().Play(name, SOUND_PATH, transform);
        }
        
    }

    /// <summary>
    /// 播放动作语音
    /// </summary>
    public void PlaySound(int itemCode, uint uid)
    {
        var m_Type = Singleton<ActionCardRulesModel>.instance[itemCode].m_Type;
        string soundName = itemCode.ToString();
        // Example: a type 1 item 620008 with gender Male plays "620008Male", while KNEEL_ITEMCODE
        // plays plain "620009".
        if (m_Type == 1)
        {
            if (itemCode != KNEEL_ITEMCODE)
            {
                UserDetail userDetail = DataShortcut.M_InterActiveCommunityData.GetPlayerCharacterInfo(uid).GetUserDetail();
                Gender gender = userDetail.M_Gender;
                soundName += gender.ToString();
            }
            SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().Play(soundName, SOUND_PATH, transform);
        }
        else
        {
            SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().Play(soundName, SOUND_PATH, transform);
        }
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    public void PlaySound(string soundName, uint uid)
    {
        // Only VERTIGO is limited to the uid matching M_Uid, and every other name plays for
        // everyone.
        if(soundName == VERTIGO)
        {
            PlaySoundToMySelf(soundName, uid);
        }
        else
        {
            SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().Play(soundName, SOUND_PATH, transform);
        }
    }
}
