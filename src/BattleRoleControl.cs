/*
 * Drives the battle-dance characters in response to DanceControl events. Roles register themselves
 * by slot, and InitData loads motion names from the battle table and places both teams on dance
 * slots. ProvokeDance and the end events then pick a winner through CompareTeam and play win, lose
 * or end motions. Team membership and scores are read each time by parsing the shared danceData
 * JSON string, which RoleLeave rewrites when a player leaves. The motion arrays are filled only in
 * InitData, so it has to run before any provoke or end event.
 */
using UnityEngine;
using System.Collections.Generic;

//这个类只是用于实现动画的，应该和TeamDanceControl通过不同的事件得到数据
public class BattleRoleControl : MonoBehaviour
{
    /// <summary>
    /// Indexed by BattleMotionFlag (Win, Lose, End1, End2), so the male and female arrays each need
    /// at least four entries; an empty entry makes the role play its wait motion instead.
    /// </summary>
    [SerializeField] private string[] m_MaleMotions;

    [SerializeField]
    private string[] m_FemaleMotions;

    [SerializeField]
    private string m_WinIcon;

    [SerializeField]
    private string m_LoseIcon;

    [SerializeField]
    private Transform[] m_DanceSlots;

    [SerializeField]
    private Transform[] m_EndSlots;

    /// <summary>
    /// One icon per slot: AppearProvokeIcon picks an icon by slot number, and LateUpdate pairs icon
    /// i with the role at array position i.
    /// </summary>
    [SerializeField]
    private UISpriteAnimation[] m_ProvokeIcons;

    [SerializeField]
    private Vector3 m_IconOffset = new Vector3(0f,0.3f);

    private string m_MaleLoseMotion;
    private string m_FemaleLoseMotion;

    /// <summary>
    /// Filled in InitData; the match arrays come from the same table columns as the double arrays,
    /// so a pair chooses from equal lists.
    /// </summary>
    private string[] m_MaleSingleMotions;
    private string[] m_FemaleSingleMotions;
    private string[] m_MaleDoubleMotions;
    private string[] m_FemaleDoubleMotions;
    private string[] m_MaleDoubleMatchMotions;
    private string[] m_FemaleDoubleMatchMotions;

    /// <summary>
    /// Keyed by slot. SortedDictionary yields values in ascending slot order, and every caller
    /// indexes m_DanceRoles by slot number, so slots are expected to run 0, 1, 2 and so on without
    /// gaps.
    /// </summary>
    private SortedDictionary<int, DanceRole> m_DanceRoleGroup = new SortedDictionary<int, DanceRole>();
    private DanceRole[] m_DanceRoles
    {
        get
        {
            // Rebuilt when the count changes or after a role registers, so replacing a role in an
            // existing slot is picked up.
            if (_danceRoles == null || _danceRoles.Length != m_DanceRoleGroup.Count)
            {
                _danceRoles = new List<DanceRole>(m_DanceRoleGroup.Values).ToArray();
            }
            return _danceRoles;
        }
    }
    private DanceRole[] _danceRoles;

    private float m_OneBeatTime;
    /// <summary>
    /// Read once in Awake. 0 sends only the local player's expression, 1 raises DanceGetExpression
    /// per slot, and 2 plays the local sprite icons; any other value shows no provoke feedback.
    /// </summary>
    private int battleProvokeExpressLevel;

    private void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(RoleEvent.SignUp, RegisterRole);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitData, InitData);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.PushData, PushData);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleLeave, RoleLeave);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndNotes, PlayEndMotion);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.OnlookerEnd, PlayEndMotion);
        EventControl<DanceControl, int>.instance.AddEventHanlder(BattleEvent.ProvokeDance, ProvokeDance);

        battleProvokeExpressLevel = Singleton<GlobalManager>.instance.battleProvokeExpressLevel;
    }

    void LateUpdate()
    {
        // Runs after the heads have been posed for the frame. Only icons still visible (alpha
        // above 0.01) are moved, by moving their parent, and the role array must be at least as
        // long as the icon array once any icon shows.
        for (int i = 0; i != m_ProvokeIcons.Length; ++i)
        {
            UISpriteAnimation icon = m_ProvokeIcons[i];
            if (icon.sprite.alpha > 0.01f)
            {
                DanceRole danceRole = m_DanceRoles[i];
                if (danceRole.enabled && danceRole.head != null)
                {
                    icon.transform.parent.position = danceRole.head.position + m_IconOffset;
                }
            }
        }
    }

    /// <summary>
    /// args[0] is a JSON string holding slot and args[1] is the DanceRole; a second registration
    /// for the same slot replaces the first.
    /// </summary>
    private void RegisterRole(params object[] args)
    {
        string json = (string)args[0];
        var data = MyJSON.JsonMapper.ToObject(json);
        int slot = data["slot"].ToInt();
        DanceRole role = (DanceRole)args[1];
        m_DanceRoleGroup[slot] = role;
        _danceRoles = null;
    }

    private void InitData(params object[] args)
    {
        // Example: a songDifficulty of 4 or more reads table row 5, and anything up to 3 reads row
        // 4.
        int songDifficulty = EventControl<DanceControl, int>.instance.GetDanceData("songDifficulty").ToInt();
        int battleDifficulty = songDifficulty > 3 ? 5 : 4;
        var lightModel = Singleton<DanceBattleCSVManager>.instance[battleDifficulty];
        m_MaleSingleMotions = lightModel.defy_m_array;
        m_FemaleSingleMotions = lightModel.defy_w_array;
        m_MaleDoubleMotions = lightModel.defy_a_array;
        m_FemaleDoubleMotions = lightModel.defy_b_array;
        m_MaleDoubleMatchMotions = lightModel.defy_a_array;
        m_FemaleDoubleMatchMotions = lightModel.defy_b_array;

        m_MaleLoseMotion = lightModel.lose_m;
        m_FemaleLoseMotion = lightModel.lose_w;

        // Team arrays hold slot numbers, read as ints here.
        MyJSON.JsonData danceData = MyJSON.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        MyJSON.JsonData redTeam = danceData["red_team"];
        MyJSON.JsonData blueTeam = danceData["blue_team"];
        int redCount = redTeam.Count;
        // The position in m_DanceSlots depends on team size. Red's offset is n(n-1), so a solo red
        // goes to 0 and a red pair to 2 and 3. Blue's offset is n², so a solo blue goes to 1 and a
        // blue pair to 4 and 5.
        int redOffset = redCount * (redCount - 1);
        for (int i = 0; i != redCount; ++i)
        {
            int roleSlot = redTeam[i].ToInt();
            MovoToSlot(roleSlot, m_DanceSlots[i + redOffset]);
        }
        int blueCount = blueTeam.Count;
        int blueOffset = blueCount * blueCount;
        for (int i = 0; i != blueCount; ++i)
        {
            int roleSlot = blueTeam[i].ToInt();
            MovoToSlot(roleSlot, m_DanceSlots[i + blueOffset]);
        }
    }

    private void PushData(params object[] args)
    {
        string json = (string)args[0];
        var data = MyJSON.JsonMapper.ToObject(json);
        // Stored for the provoke icon fade timing in AppearProvokeIcon.
        m_OneBeatTime = data["OneBeatTime"].ToFloat();
    }

    /// <summary>
    /// Removes the slot from red, or from blue if red does not hold it, then writes the JSON back
    /// to the shared danceData. Later CompareTeam and MoveToEndSlot calls then neither count nor
    /// place that player, although its DanceRole stays in m_DanceRoleGroup.
    /// </summary>
    private void RoleLeave(params object[] args)
    {
        string json = (string)args[0];
        var data = MyJSON.JsonMapper.ToObject(json);
        int roleSlot = data["slot"].ToInt();

        MyJSON.JsonData danceData = MyJSON.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        MyJSON.JsonData redTeam = danceData["red_team"];
        bool result = RemoveTeamRole(redTeam, roleSlot);
        if (!result)
        {
            MyJSON.JsonData blueTeam = danceData["blue_team"];
            RemoveTeamRole(blueTeam, roleSlot);
        }
        EventControl<DanceControl, int>.instance.danceData = danceData.ToJson();
    }

    /// <summary>
    /// Removes only the first entry equal to slot and reports whether one was found; an empty team
    /// returns false.
    /// </summary>
    private bool RemoveTeamRole(MyJSON.JsonData teamData, int slot)
    {
        for (int i = 0; i != teamData.Count; ++i)
        {
            int curSlot = teamData[i].ToInt();
            if (curSlot == slot)
            {
                teamData.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Losers always get the lose motion. On a tie (result 0) the nominal winners, whom CompareTeam
    /// sets to red, get it too, so neither side celebrates.
    /// </summary>
    private void ProvokeDance(params object[] args)
    {
        MyJSON.JsonData winData, loseData;
        int result = CompareTeam(out winData, out loseData);
        PlayProvokeLoseMotion(loseData);

        if (result == 0)
        {
            PlayProvokeLoseMotion(winData);
        }
        else
        {
            PlayProvokeWinMotion(winData);
        }

        if (battleProvokeExpressLevel == 0)
        {
            // Used only at level 0. The local player's own slot decides which single expression is
            // sent: the lose icon on a tie, even for a member of the nominal winning team.
            byte mySlot = EventControl<DanceControl, int>.instance.GetDanceData("my_slot").ToByte();
            if (winData.Contains(mySlot))
            {
                AppearProvokeExpression(result == 0 ? m_LoseIcon : m_WinIcon);
            }
            else if (loseData.Contains(mySlot))
            {
                AppearProvokeExpression(m_LoseIcon);
            }
        }
    }

    /// <summary>
    /// A solo member picks a random motion for its gender. A pair shares one random index drawn
    /// from the male double list, so the female double list must be at least as long, and the
    /// second member uses the match list for the first member's gender. Teams of any other size
    /// play no motion but still get the win icon when icons are enabled.
    /// </summary>
    private void PlayProvokeWinMotion(MyJSON.JsonData teamData)
    {
        if (teamData.Count == 1) //single
        {
            int roleSlot = teamData[0].ToInt();
            PlayProvokeWinMotion(roleSlot, m_MaleSingleMotions, m_FemaleSingleMotions, -1);
        }
        else if (teamData.Count == 2) //double
        {
            int randomIndex = Random.Range(0, m_MaleDoubleMotions.Length);
            int roleSlot1 = teamData[0].ToInt();
            int roleSlot2 = teamData[1].ToInt();
            Gender male = PlayProvokeWinMotion(roleSlot1, m_MaleDoubleMotions, m_FemaleDoubleMotions, randomIndex);
            if (male == Gender.Male)
            {
                PlayProvokeWinMotion(roleSlot2, m_MaleDoubleMatchMotions, m_FemaleDoubleMotions, randomIndex);
            }
            else
            {
                PlayProvokeWinMotion(roleSlot2, m_MaleDoubleMotions, m_FemaleDoubleMatchMotions, randomIndex);
            }
        }
        if (battleProvokeExpressLevel != 0)
        {
            AppearProvokeIcon(teamData, m_WinIcon);
        }
    }

    /// <summary>
    /// An index of -1 means pick at random within the chosen gender's list. The gender is returned
    /// so the caller can choose the partner's lists.
    /// </summary>
    private Gender PlayProvokeWinMotion(int slot, string[] maleMotions, string[] femaleMotions, int index)
    {
        DanceRole role = m_DanceRoles[slot];
        string[] motions = role.M_Gender == Gender.Male ? maleMotions : femaleMotions;
        index = index == -1 ? Random.Range(0, motions.Length) : index;
        PlayMotion(slot, motions[index]);
        return role.M_Gender;
    }

    private void PlayProvokeLoseMotion(MyJSON.JsonData teamData)
    {
        for (int i = 0; i != teamData.Count; ++i)
        {
            int roleSlot = teamData[i].ToInt();
            PlayProvokeLoseMotion(roleSlot);
        }
        if (battleProvokeExpressLevel != 0)
        {
            AppearProvokeIcon(teamData, m_LoseIcon);
        }
    }

    /// <summary>
    /// A lose motion is a single name per gender and is played once, without looping.
    /// </summary>
    private void PlayProvokeLoseMotion(int slot)
    {
        DanceRole role = m_DanceRoles[slot];
        string motion = role.M_Gender == Gender.Male ? m_MaleLoseMotion : m_FemaleLoseMotion;
        PlayMotion(slot, motion);
    }

    /// <summary>
    /// Sends a JSON object holding only expression through DanceSendExpression.
    /// </summary>
    private void AppearProvokeExpression(string provokeIconName)
    {
        MyJSON.JsonData data = new MyJSON.JsonData();
        data["expression"] = provokeIconName;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.DanceSendExpression, data.ToJson());
    }

    private void AppearProvokeIcon(MyJSON.JsonData teamData, string provokeIconName)
    {
        for (int i = 0; i != teamData.Count; ++i)
        {
            int roleSlot = teamData[i].ToInt();
            AppearProvokeIcon(roleSlot, provokeIconName);
        }
    }

    /// <summary>
    /// Level 2 timing example: with m_OneBeatTime 0.5 the icon fades to opaque white over 0.05,
    /// then after a 0.45 delay fades to alpha 0 over 0.05, so it is gone after about one beat.
    /// </summary>
    private void AppearProvokeIcon(int slot, string provokeIconName)
    {
        if (battleProvokeExpressLevel == 1)
        {
            // Level 1 draws nothing here; it passes slot and icon name to the DanceGetExpression
            // listeners.
            MyJSON.JsonData data = new MyJSON.JsonData();
            data["slot"] = slot;
            data["expression"] = provokeIconName;
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.DanceGetExpression, data.ToJson());
        }
        else if (battleProvokeExpressLevel == 2)
        {
            UISpriteAnimation icon = m_ProvokeIcons[slot];
            icon.namePrefix = provokeIconName;
            icon.Restart();
            TweenColor.Begin(icon.gameObject, m_OneBeatTime * 0.1f, new Color(1f, 1f, 1f, 1f));
            TweenAlpha tween = TweenAlpha.Begin(icon.gameObject, m_OneBeatTime * 0.1f, 0f);
            tween.delay = m_OneBeatTime * 0.9f;
        }
    }

    /// <summary>
    /// Bound to both EndNotes and OnlookerEnd. On a tie both teams play win end motions, and then
    /// each team member is moved to an end slot using the same comparison.
    /// </summary>
    private void PlayEndMotion(params object[] args)
    {
        MyJSON.JsonData winData, loseData;
        int compare = CompareTeam(out winData, out loseData);
        PlayWinEndMotion(winData);
        if (compare == 0)
        {
            PlayWinEndMotion(loseData);
        }
        else
        {
            PlayLoseEndMotion(loseData);
        }
        MoveToEndSlot(compare);
    }

    /// <summary>
    /// A solo winner loops the Win motion. In a pair the first member loops End1, and the second
    /// loops End1 when the genders differ and End2 when they match. Other team sizes play nothing.
    /// </summary>
    private void PlayWinEndMotion(MyJSON.JsonData teamData)
    {
        if (teamData.Count == 1) //single
        {
            int roleSlot = teamData[0].ToInt();
            PlayMotion(roleSlot, BattleMotionFlag.Win);
        }
        else if (teamData.Count == 2) //double
        {
            int roleSlot1 = teamData[0].ToInt();
            int roleSlot2 = teamData[1].ToInt();

            DanceRole role1 = m_DanceRoles[roleSlot1];
            DanceRole role2 = m_DanceRoles[roleSlot2];
            PlayMotion(roleSlot1, BattleMotionFlag.End1);
            PlayMotion(roleSlot2, role1.M_Gender != role2.M_Gender ? BattleMotionFlag.End1 : BattleMotionFlag.End2);
        }
    }

    private void PlayLoseEndMotion(MyJSON.JsonData teamData)
    {
        for (int i = 0; i != teamData.Count; ++i)
        {
            int roleSlot = teamData[i].ToInt();
            PlayMotion(roleSlot, BattleMotionFlag.Lose);
        }
    }

    /// <summary>
    /// Red uses even end slots and blue odd ones, and a winning or tied pair shifts up by 4.
    /// Example: both teams are pairs and red wins (compare 1), so red fills 4 and 6 in reverse
    /// order (second member at 4) and blue fills 1 and 3. A solo member uses 0 or 1 whatever the
    /// result.
    /// </summary>
    private void MoveToEndSlot(int compare)
    {
        MyJSON.JsonData danceData = MyJSON.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        MyJSON.JsonData redTeam = danceData["red_team"];
        MyJSON.JsonData blueTeam = danceData["blue_team"];
        int redOffset = redTeam.Count == 2 && compare != -1 ? 4 : 0;
        int blueOffset = blueTeam.Count == 2 && compare != 1 ? 4 : 0;
        for (int i = 0; i != redTeam.Count; ++i)
        {
            int idx = redTeam.Count - i - 1;
            int roleSlot = redTeam[idx].ToInt();
            MovoToSlot(roleSlot, m_EndSlots[i * 2 + redOffset]);
        }
        for (int i = 0; i != blueTeam.Count; ++i)
        {
            int roleSlot = blueTeam[i].ToInt();
            MovoToSlot(roleSlot, m_EndSlots[i * 2 + blueOffset + 1]);
        }
    }

    /// <summary>
    /// Returns a positive value when red wins, a negative one when blue wins and zero on a tie; a
    /// tie puts red in winData. In ladder score mode the team closer to TargetScore wins. Example:
    /// target 100, red 90 and blue 120 give distances 10 and 20, so red wins.
    /// </summary>
    private int CompareTeam(out MyJSON.JsonData winData, out MyJSON.JsonData loseData)
    {
        MyJSON.JsonData danceData = MyJSON.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        MyJSON.JsonData rolesData = danceData["roles"];
        MyJSON.JsonData redTeamData = danceData["red_team"];
        MyJSON.JsonData blueTeamData = danceData["blue_team"];
        int redScore = GetTeamScore(redTeamData, rolesData);
        int blueScore = GetTeamScore(blueTeamData, rolesData);

        if (DataShortcut.M_LadderData.IsLadderScoreMode)
        {
            int target = EventControl<DanceControl, int>.instance.GetDanceData("TargetScore").ToInt();
            int redResultAbs = Mathf.Abs(target-redScore);
            int blueResultAbs = Mathf.Abs(target - blueScore);
            winData = redResultAbs <= blueResultAbs ? redTeamData : blueTeamData;
            loseData = redResultAbs <= blueResultAbs ? blueTeamData : redTeamData;
            return blueResultAbs.CompareTo(redResultAbs);
        }
        winData = redScore >= blueScore ? redTeamData : blueTeamData;
        loseData = redScore >= blueScore ? blueTeamData : redTeamData;
        return redScore.CompareTo(blueScore);
    }

    /// <summary>
    /// Team entries are used as string keys into roles. Members missing from roles add nothing, so
    /// an empty team scores 0.
    /// </summary>
    private int GetTeamScore(MyJSON.JsonData teamData, MyJSON.JsonData rolesData)
    {
        int score = 0;
        for (int i = 0; i != teamData.Count; ++i)
        {
            string nick = teamData[i].ToString();
            if (rolesData.ContainsKey(nick))
            {
                MyJSON.JsonData roleData = rolesData[nick];
                int curScore = roleData["score"].ToInt();
                score += curScore;
            }
        }
        return score;
    }

    /// <summary>
    /// Snaps the role straight to the slot's position and rotation, with no movement in between.
    /// </summary>
    private void MovoToSlot(int roleSlot, Transform slotTrans)
    {
        var roleTrans = m_DanceRoles[roleSlot].transform;
        roleTrans.position = slotTrans.position;
        roleTrans.rotation = slotTrans.rotation;
    }

    private enum BattleMotionFlag
    {
        Win = 0,
        Lose = 1,
        End1 = 2,
        End2 = 3,
    }

    /// <summary>
    /// Flag motions loop; named motions from the two-argument overload do not.
    /// </summary>
    private void PlayMotion(int slot, BattleMotionFlag motionFlag)
    {
        DanceRole role = m_DanceRoles[slot];
        string[] motions = role.M_Gender == Gender.Male ? m_MaleMotions : m_FemaleMotions;
        string motion = motions[(int)motionFlag];
        PlayMotion(slot, motion, 0f, true);
    }

    private void PlayMotion(int slot, string motionName)
    {
        PlayMotion(slot, motionName, 0f, false);
    }

    private void PlayMotion(int slot, string motionName, float time, bool loop)
    {
        // A null or empty name makes the role fall back to its wait motion; otherwise the motion
        // plays from the Motion/BattleDance set at the given start time.
        if (string.IsNullOrEmpty(motionName))
        {
            m_DanceRoles[slot].PlayWaitMotion();
        }
        else
        {
            m_DanceRoles[slot].PlayDanceMotion("Motion/BattleDance", motionName, time, 0f, loop);
        }
    }
}
