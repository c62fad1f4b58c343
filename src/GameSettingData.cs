/*
 * Holds the client settings. The constructor loads them from a ten-line text file, and the file is
 * rewritten in full from every field when a persisting setter or WriteSetting runs; tip state and
 * the plain volume and invite setters change memory only. The player count is derived from the
 * player count level by indexing a semicolon-separated list held by CommunityGlobalManager, and
 * each change is broadcast as a GameEvent. Separately, first-entry help state is kept per user and
 * per scene in PlayerPrefs; IsFirstEnter must run before HelpFinish because it sets the scene and
 * flag that HelpFinish reads.
 */
using System;
using System.IO;
using UnityEngine;

public class GameSettingData : BaseData
{
    /// <summary>
    /// Stored under VersionConfig.GetBasePath(), one value per line in the order WriteGameSetting
    /// uses.
    /// </summary>
    private const string CONST_GAME_SETTING_FILENAME = "GameSetting.txt";

    /// <summary>
    /// The 50 defaults survive when the file is absent or stops before the volume lines.
    /// </summary>
    private int m_BGVolume = 50;
    private int m_SoundVolume = 50;
    private byte m_ForbidInviteState;
    private bool m_ReplayKitIsOn = true;
    private int m_HideSceneFlag;
    private int m_StopCameraFlag;
    private byte m_TipState;
    private int m_HideEffect;
    private int m_ClickMode;
    private int m_PlayerCount;
    /// <summary>
    /// Level 1 is what the constructor uses when the file has no ninth line.
    /// </summary>
    private int m_PlayerCountLevel = 1;
    /// <summary>
    /// Set by IsFirstEnter; MyKey and HelpSpriteName both read it.
    /// </summary>
    private GameHelpScene m_CurrentScene;
    private bool m_IsFirstEnter;

    private bool m_SrceenPlayerParticleShow = true;

    public GameSettingData()
    {
        // ReadGameSetting may already derive the count from a stored level; the second call below
        // then finds no change and fires no event.
        ReadGameSetting();

        SetPlayerCount(m_PlayerCountLevel);
    }

    public byte GetTipState()
    {
        return m_TipState;
    }

    public bool IsPopupTip()
    {
        return m_TipState == 1;
    }



    public void SetTipState(bool state)
    {
        SetTipState(state ? (byte)1 : (byte)0);
    }

    public void SetTipState(byte state)
    {
        m_TipState = state;
    }

    public bool IsForbidInvite()
    {
        return m_ForbidInviteState == 1;
    }

    public byte GetForbidInviteStateByte()
    {
        return m_ForbidInviteState;
    }

    public void SetForbidInviteState(byte State)
    {
        m_ForbidInviteState = State;
    }

    /// <summary>
    /// Returns the stored int unchanged, as a float, so 50 gives 50f rather than a 0–1 fraction.
    /// </summary>
    public float GetBGVolume()
    {
        return m_BGVolume;
    }

    /// <summary>
    /// Does not write the file; only WriteSetting persists both volumes.
    /// </summary>
    public void SetBGVolumn(int bgVolumn)
    {
        m_BGVolume = bgVolumn;
    }

    public float GetSoundVolume()
    {
        return m_SoundVolume;
    }

    public void SetSoundVolume(int volume)
    {
        m_SoundVolume = volume;
    }

    public bool GetReplayKitIsOn()
    {
        return m_ReplayKitIsOn;
    }

    public void SetReplayKitIsOn(bool isOn)
    {
        m_ReplayKitIsOn = isOn;
        WriteGameSetting();
    }

    public void SetPlayerCountLevel(int level)
    {
        m_PlayerCountLevel = level;
        WriteGameSetting();
        SetPlayerCount(level);
    }

    private void SetPlayerCount(int level)
    {
        // With the list "2;4;6", level 1 gives 4, and level 3 gives 0 because only three entries
        // exist; an entry that is not an integer makes int.Parse throw.
        string[] player_count_str_array =  Singleton<CommunityGlobalManager>.instance.M_InterActivePlayerCount.Split(';');
        int player_count          = player_count_str_array.Length > level ? int.Parse(player_count_str_array[level]) : 0;
        // The count starts at 0, so the first nonzero result fires the refresh event, even during
        // construction.
        if (m_PlayerCount != player_count)
        {
            m_PlayerCount = player_count;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_REFRESH_PLAYER_COUNT, m_PlayerCount);
        }
    }



    public void SetSrceenPlayerParticleShow(bool show)
    {
        m_SrceenPlayerParticleShow = show;
        WriteGameSetting();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_REFRESH_PARTICLE, m_SrceenPlayerParticleShow);
    }

    public void Reset()
    {
    }

    public int M_HideEffect { get { return m_HideEffect; } }
    public int M_HideSceneFlag { get { return m_HideSceneFlag; } }
    public int M_StopCameraFlag { get { return m_StopCameraFlag; } }
    public int M_ClickMode { get { return m_ClickMode; } }
    public int M_PlayerCountLevel { get { return m_PlayerCountLevel; } }
    public int M_PlayerCount { get { return m_PlayerCount; } }
    public bool M_SrceenPlayerParticleShow { get { return m_SrceenPlayerParticleShow; } }

    public void SetClickMode(int value)
    {
        m_ClickMode = value;
        WriteGameSetting();
    }

    public void SetHideEffect(int value)
    {
        m_HideEffect = value;
        WriteGameSetting();
    }

    public void SetHideSceneFlag(int value)
    {
        m_HideSceneFlag = value;
        WriteGameSetting();
    }

    public void SetStopCameraFlag(int value)
    {
        m_StopCameraFlag = value;
        WriteGameSetting();
    }

    /// <summary>
    /// Sets both volumes and persists them along with every other field.
    /// </summary>
    public void WriteSetting(int musicValue = 50, int soundValue = 50)
    {
        m_BGVolume = musicValue;
        m_SoundVolume = soundValue;

        WriteGameSetting();
    }

    /// <summary>
    /// Each value is read only if Peek shows more text, so a shorter file keeps the defaults for
    /// the fields after its last line. Any line that is not a number makes Parse throw.
    /// </summary>
    private void ReadGameSetting()
    {
        string file_name = VersionConfig.GetBasePath() + CONST_GAME_SETTING_FILENAME;

        if (File.Exists(file_name))
        {
            StreamReader sr = new StreamReader(file_name);

            if (sr.Peek() >= 0) 
            { 
                m_HideSceneFlag = int.Parse(sr.ReadLine()); 
            }

            if (sr.Peek() >= 0) 
            { 
                m_StopCameraFlag = int.Parse(sr.ReadLine()); 
            }

            if (sr.Peek() >= 0) 
            { 
                m_BGVolume = int.Parse(sr.ReadLine()); 
            }

            if (sr.Peek() >= 0) 
            { 
                m_SoundVolume = int.Parse(sr.ReadLine());
            }

            if (sr.Peek() >= 0)
            {
                m_ForbidInviteState = byte.Parse(sr.ReadLine());
            }

            if (sr.Peek() >= 0)
            {
                // Parsed as a byte, so a stored value above 255 throws even though the field is an
                // int.
                m_HideEffect = byte.Parse(sr.ReadLine());
            }

            if (sr.Peek() >= 0)
            {
                m_ReplayKitIsOn = int.Parse(sr.ReadLine()) == 1;
            }

            if (sr.Peek() >= 0)
            {
                m_ClickMode = int.Parse(sr.ReadLine());
            }

            if (sr.Peek() >= 0)
            {
                m_PlayerCountLevel = int.Parse(sr.ReadLine());

                // Can raise GAMESETTING_REFRESH_PLAYER_COUNT while the object is still being
                // constructed.
                SetPlayerCount(m_PlayerCountLevel);
            }

            if (sr.Peek() >= 0) 
            {
                m_SrceenPlayerParticleShow = int.Parse(sr.ReadLine()) == 1;
            }

            sr.Close();
            sr.Dispose();
        }
    }

    /// <summary>
    /// Both branches give a writer that replaces the file's content, so the file ends up holding
    /// just these ten lines, whose order must match ReadGameSetting.
    /// </summary>
    private void WriteGameSetting()
    {
        StreamWriter sw;
        string file_name = VersionConfig.GetBasePath() + CONST_GAME_SETTING_FILENAME;

        FileInfo t = new FileInfo(file_name);
        if (!t.Exists)
        {
            sw = t.CreateText();
        }
        else
        {
            sw = new StreamWriter(file_name);
        }

        sw.WriteLine(m_HideSceneFlag);
        sw.WriteLine(m_StopCameraFlag);
        sw.WriteLine(m_BGVolume);
        sw.WriteLine(m_SoundVolume);
        sw.WriteLine(m_ForbidInviteState);
        sw.WriteLine(m_HideEffect);
        // Booleans are written as 1 or 0 to match the == 1 tests when reading.
        sw.WriteLine(m_ReplayKitIsOn ? 1 : 0);
        sw.WriteLine(m_ClickMode);
        sw.WriteLine(m_PlayerCountLevel);
        sw.WriteLine(m_SrceenPlayerParticleShow ? 1 : 0);

        sw.Close();
        sw.Dispose();
    }

    private string MyKey
    {
        // The user id followed by the scene enum's name, so each user keeps a separate flag for
        // each scene.
        get { return DataShortcut.GetMyDetail().strUserId + m_CurrentScene.ToString(); }
    }

    public string HelpSpriteName
    {
        // For example, a scene value named X yields the sprite name "XHelp".
        get { return m_CurrentScene.ToString() + "Help"; }
    }

    /// <summary>
    /// A missing key is created as 0, so the scene counts as a first entry until HelpFinish stores
    /// 1.
    /// </summary>
    public bool IsFirstEnter(GameHelpScene currentScene)
    {
        m_CurrentScene = currentScene;

        if (PlayerPrefs.HasKey(MyKey))
        {
            m_IsFirstEnter = PlayerPrefs.GetInt(MyKey) == 0;
        }
        else
        {
            PlayerPrefs.SetInt(MyKey,0);
            m_IsFirstEnter = true;
        }

        return m_IsFirstEnter;
    }

    public void HelpFinish()
    {
        // Marks only the scene last passed to IsFirstEnter, and only if that call reported a first
        // entry.
        if (m_IsFirstEnter)
        {
            PlayerPrefs.SetInt(MyKey, 1);
        }
    }
}
