/*
 * Holds the state of one team show session and builds its timeline of role events from stage data.
 * InitCurrentShow loads a stage file into the nested CurrentShowData, which owns two event sets:
 * one for the main show and one for the curtain call. AddNewRole, AddMusic and AddCurtainShow then
 * append to those sets, so they need a successful InitCurrentShow first and no Reset in between.
 * For each role, the motions given as item codes are resolved through GetSuperTeamMotionInfos,
 * with global defaults filling missing types. Each stage node then becomes walk transforms, motion
 * events and camera events, whose times come from node distances and motion play times. The outer
 * class also keeps the team name, the timers, two cooldown stamps and a role lookup by index, and
 * it parses the curtain-call motion tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SuperTeamShowData : BaseData
{
    private int m_SceneID;
    private CurrentShowData m_CurrentShowData;
    private string m_TeamName;
    private int m_TeamId;
    private int m_TimePast;
    private int m_TimeLeft;
    private int m_currentUserindex;
    /// <summary>
    /// Starts far in the past, so before any SetAgreeCD call GetAgreeCD returns Time.time plus 9999
    /// and any cooldown check reads as long expired.
    /// </summary>
    private float m_agreeCD = -9999f;
    /// <summary>
    /// Same far-past start as m_agreeCD, read through GetDanMuCd.
    /// </summary>
    private float m_danmuCD = -9999f;
    private int m_agreeNum;
    private ShowStatus m_showStatus;

    private PlayMode m_PlayBack;

    private int finishActionTime;

    private ShowMode m_ShowMode;

    public enum ShowMode
    {
        WalkShow,
        CurtainCallShow
    }

    public enum PlayMode
    {
        NormalPlay,
        BackPlay,
        HelpPlay
    }

    public enum CurtainCallType
    {
        Show,
        Walk,
        Effect
    }

    /// <summary>
    /// Keyed by UGCRoleInfo.M_Index; AddRoleInfo replaces an entry with the same index rather than
    /// adding a second one.
    /// </summary>
    private Dictionary<int, UGCRoleInfo> m_UserDic = new Dictionary<int, UGCRoleInfo>();
    #region Query
    public int M_SceneID { get { return m_SceneID; } }
    public int M_TeamId { get { return m_TeamId; } }

    public string M_TeamName { get { return m_TeamName; } }

    public int M_TimePast { get { return m_TimePast; } }

    public int M_TimeLeft { get { return m_TimeLeft; } }

    public int M_TotalTime
    {
        // Only the sum of the two stored values, so 30 past and 90 left gives 120; it is
        // independent of M_AllTime, which is set separately.
        get { return (m_TimeLeft + m_TimePast); }
    }

    public int M_AllTime { get; set; }

    public PlayMode M_Playback { get { return m_PlayBack; } }

    /// <summary>
    /// Null until InitCurrentShow succeeds, and null again after Reset.
    /// </summary>
    public UGCInfo M_UGCShowInfo
    {
        get
        {
            if (m_CurrentShowData != null)
                return m_CurrentShowData.M_UGCShowInfo;
            return null;
        }
    }

    public UGCInfo M_UGCCurtainInfo
    {
        get
        {
            if (m_CurrentShowData != null)
                return m_CurrentShowData.M_UGCCurtainInfo;
            return null;
        }
    }

    public int M_CurrentUserindex
    {
        get { return m_currentUserindex; }
        set { m_currentUserindex = value; }
    }

    public int M_AgreeNum
    {
        get { return m_agreeNum; }
        set { m_agreeNum = value; }
    }

    public ShowStatus M_ShowStatus
    {
        get { return m_showStatus; }
        set { m_showStatus = value; }
    }
    public int M_FinishActionTime
    {
        get { return finishActionTime; }
        set { finishActionTime = value; }
    }

    public ShowMode M_ShowMode
    {
        get { return m_ShowMode; }
        set { m_ShowMode = value; }
    }
    #endregion

    #region Operate

    public void AddRoleInfo(UGCRoleInfo info)
    {
        if (m_UserDic.ContainsKey(info.M_Index))
        {
            m_UserDic[info.M_Index] = info;
        }
        else
        {
            m_UserDic.Add(info.M_Index, info);
        }
    }

    /// <summary>
    /// Returns null for an index that was never added, rather than throwing.
    /// </summary>
    public UGCRoleInfo GetRoleInfo(int index)
    {
        if (m_UserDic.ContainsKey(index))
        {
            return m_UserDic[index];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Stores the scene ID even when loading fails. On failure m_CurrentShowData stays null, an
    /// error is logged and false is returned. AddNewRole, AddCurtainShow and AddMusic dereference
    /// it, so they must not be called after a false result. A successful call replaces any earlier
    /// show data, together with its roles.
    /// </summary>
    public bool InitCurrentShow(int sceneID)
    {
        m_SceneID = sceneID;

        // The stage name is the fixed prefix plus the scene number, so scene 3 gives SuperGroup3.
        // CurrentShowData.Init appends this name to the configured scene-data path.
        m_CurrentShowData = CurrentShowData.Init("SuperGroup" + sceneID);
        if (m_CurrentShowData == null)
        {
            Singleton<LogManager>.instance.DebugLogError("can't load table SuperGroup" + sceneID);
        }
        return m_CurrentShowData != null;
    }

    /// <summary>
    /// Order matters. Each new role starts at the time set by the previous role at a flagged node,
    /// so roles must be added in their walking order.
    /// </summary>
    public void AddNewRole(int index, int userIndex, string roleName, Gender gender, List<int> defaultAvatas, List<TeamShowAvatarInfo> avatars, List<int> motions)
    {
        m_CurrentShowData.AddShowRole(index, userIndex, roleName, gender, defaultAvatas, avatars, motions);
    }

    /// <summary>
    /// Call this after all roles are added. The curtain call goes through the roles present at that
    /// moment and does not see roles added later.
    /// </summary>
    public void AddCurtainShow(int itemCode)
    {
        m_CurrentShowData.AddCurtainCall(itemCode);
    }

    public void AddMusic(int musicID)
    {
        m_CurrentShowData.AddBGMusic(musicID);
    }

    public void SetTimePast(int time)
    {
        m_TimePast = time;
    }

    public void SetTimeLeft(int time)
    {
        m_TimeLeft = time;
    }

    public void SetTeamName(int teamdi, string name)
    {
        m_TeamName = name;
        m_TeamId = teamdi;
    }
    #endregion

    public void SetPlayback(PlayMode playback)
    {
        m_PlayBack = playback;
    }

    /// <summary>
    /// Owns the stage data and the two timelines, and turns roles and stage nodes into timed
    /// events.
    /// </summary>
    private class CurrentShowData
    {
        /// <summary>
        /// Walk speed that turns distances into durations as distance / 0.5 * 1000, so 3 units of
        /// distance take 6000 time units.
        /// </summary>
        private const float ROLESPEED = 0.5f;
        private UGCInfo m_UgcShowInfo;
        private UGCInfo m_UgcCurtainInfo;
        private SuperShowStageData m_StageData;
        /// <summary>
        /// Start time for the next role added. It begins at 0 and is moved forward by any node
        /// flagged M_NextRoleFlag, which staggers successive roles along the path.
        /// </summary>
        private int nextRoleTime;

        /// <summary>
        /// Private, so instances come only from Init, which guarantees that the stage data and both
        /// UGCInfo objects exist.
        /// </summary>
        private CurrentShowData() { }

        public UGCInfo M_UGCShowInfo
        {
            get { return m_UgcShowInfo; }
        }

        public UGCInfo M_UGCCurtainInfo
        {
            get { return m_UgcCurtainInfo; }
        }

        /// <summary>
        /// Returns null when the stage file cannot be loaded. Otherwise it returns a fresh instance
        /// with empty show and curtain UGCInfo objects and a role timeline starting at 0.
        /// </summary>
        public static CurrentShowData Init(string stageName)
        {
            string preBundlePath = VersionConfig.GetSuperShowSceneDataPath();
            SuperShowStageData stageData = SuperShowStageData.LoadFromFile(preBundlePath + stageName);
            if (stageData != null)
            {
                CurrentShowData currentData = new CurrentShowData();
                currentData.m_StageData = stageData;
                currentData.m_UgcShowInfo = new UGCInfo();
                currentData.m_UgcCurtainInfo = new UGCInfo();
                currentData.nextRoleTime = 0;
                return currentData;
            }
            return null;
        }

        public void AddBGMusic(int musicID)
        {
            m_UgcShowInfo.AddBGMusic(musicID);
        }

        /// <summary>
        /// Walks the role through every node of the stage's show path in order and appends the
        /// events to the show timeline; nodeTime carries the running time from node to node. The
        /// same UGCRoleInfo object goes into both the show and the curtain role lists, so the index
        /// i in AddCurtainCall refers to the same role in both.
        /// </summary>
        public void AddShowRole(int index, int roleIndex, string roleName, Gender gender,
            List<int> defaultAvat, List<TeamShowAvatarInfo> avatars, List<int> motions)
        {
            UGCRoleInfo roleInfo = new UGCRoleInfo();
            roleInfo.M_Index = index;
            roleInfo.M_Gender = gender;
            roleInfo.M_RoleName = roleName;
            roleInfo.M_UserIndex = roleIndex;

            roleInfo.M_AvatarInfo = avatars;
            roleInfo.M_DefaultAvatas = defaultAvat;

            m_UgcShowInfo.M_UGCRoles.Add(roleInfo);
            m_UgcCurtainInfo.M_UGCRoles.Add(roleInfo);

            // GetSuperTeamMotionInfos fills missing types with defaults, so the keys used below
            // exist. A list can still be empty, and the [0] lookups below need at least one entry.
            Dictionary<SuperTeamMotionType, List<SuperTeamMotionInfo>> motion =
                DataShortcut.M_SuperTeamShowData.GetSuperTeamMotionInfos(motions, gender);

            SuperShowStageData stageData = m_StageData;
            List<SuperShowStageData.NavNodeInfo> navNodes = stageData.M_ShowNodes;

            int i = 0;
            int nodeTime = nextRoleTime;
            SuperShowStageData.NavNodeInfo lastNodeInfo = null;
            SuperShowStageData.NavNodeInfo curNodeInfo = null;

            // The do-while reads navNodes[0] before any count check, so the show path must hold at
            // least one node.
            do
            {
                curNodeInfo = navNodes[i];
                // nodeTime here is the time this role leaves for the flagged node, so the next
                // role added starts walking at exactly that time.
                if (curNodeInfo.M_NextRoleFlag)
                {
                    nextRoleTime = nodeTime;
                }
                switch (curNodeInfo.M_NodeType)
                {
                    // Adds a looping walk for one walk play time, then the move to the node, then
                    // a play motion. The play motion is picked at random or by the node's index,
                    // which falls back to 0 when it is past the end of the list. nodeTime is not
                    // moved past the play motion, so the next node's walk starts at the same time
                    // as it.
                    case SuperTeamMotionType.WalkPlay:
                        // walk
                        SuperTeamMotionInfo motionInfo = motion[SuperTeamMotionType.Walk][0];
                        int walkEndTime = GetNextNodeEndTime(nodeTime, navNodes, i);
                        AddMotionInfo(roleInfo,
                            nodeTime, nodeTime + motionInfo.playTime, motionInfo.motionName, true, M_UGCShowInfo, motionInfo.itemCode);
                        // walk event
                        TransformInfo transformEvent = AddWalkEvent(roleInfo,
                            nodeTime, curNodeInfo, lastNodeInfo, m_UgcShowInfo);
                        if (transformEvent != null) nodeTime = transformEvent.M_EndTime;
                        // play
                        List<SuperTeamMotionInfo> motions1 = motion[SuperTeamMotionType.WalkPlay];
                        // An empty list adds no play motion. The break leaves only the switch, not
                        // the loop, so later nodes are still processed.
                        if (motions1 == null || motions1.Count == 0) break;
                        int motionIndex;
                        if (curNodeInfo.M_WalkPlayType == WalkPlayType.Random)
                        {
                            // The int overload excludes the upper bound, so the result is always a
                            // valid index into motions1.
                            motionIndex = UnityEngine.Random.Range(0, motions1.Count);
                        }
                        else
                        {
                            motionIndex = curNodeInfo.M_WalkPlayMotionIndex;
                            if (motionIndex >= motions1.Count) motionIndex = 0;
                        }
                        motionInfo = motions1[motionIndex];
                        walkEndTime = nodeTime + motionInfo.playTime;
                        AddMotionInfo(roleInfo,
                            nodeTime, walkEndTime, motionInfo.motionName, false, M_UGCShowInfo, motionInfo.itemCode);
                        break;
                    // Moves the role to the node, then plays the first motion of the node's own
                    // type and waits for it to finish. For example, arrival at 6000 with a play
                    // time of 2500 moves nodeTime to 8500.
                    case SuperTeamMotionType.Display:
                    case SuperTeamMotionType.Show:
                        // walk event
                        transformEvent = AddWalkEvent(roleInfo,
                            nodeTime, curNodeInfo, lastNodeInfo, M_UGCShowInfo);
                        if (transformEvent != null) nodeTime = transformEvent.M_EndTime;
                        motionInfo = motion[curNodeInfo.M_NodeType][0];
                        walkEndTime = nodeTime + motionInfo.playTime;
                        MotionInfo mo = AddMotionInfo(roleInfo,
                            nodeTime, walkEndTime, motionInfo.motionName, false, M_UGCShowInfo, motionInfo.itemCode);
                        nodeTime = mo.M_EndTime;
                        break;
                    // The looping walk's end is estimated from the distance between this node and
                    // the following one. The actual move uses the distance from the previous node
                    // to this one, and nodeTime follows the move.
                    case SuperTeamMotionType.Walk:
                        // walk
                        motionInfo = motion[SuperTeamMotionType.Walk][0];
                        walkEndTime = GetNextNodeEndTime(nodeTime, navNodes, i);
                        AddMotionInfo(roleInfo,
                            nodeTime, walkEndTime, motionInfo.motionName, true, M_UGCShowInfo, motionInfo.itemCode);
                        // walk event
                        transformEvent = AddWalkEvent(roleInfo,
                            nodeTime, curNodeInfo, lastNodeInfo, M_UGCShowInfo);
                        if (transformEvent != null) nodeTime = transformEvent.M_EndTime;
                        break;
                    // Does the same walk as Walk, then adds a camera event named by the node's
                    // motion name. That event runs from arrival until the estimated time of
                    // reaching the next Camera node.
                    case SuperTeamMotionType.Camera:
                        // walk
                        motionInfo = motion[SuperTeamMotionType.Walk][0];
                        walkEndTime = GetNextNodeEndTime(nodeTime, navNodes, i);
                        AddMotionInfo(roleInfo,
                            nodeTime, walkEndTime, motionInfo.motionName, true, M_UGCShowInfo, motionInfo.itemCode);
                        // walk event
                        transformEvent = AddWalkEvent(roleInfo,
                            nodeTime, curNodeInfo, lastNodeInfo, M_UGCShowInfo);
                        if (transformEvent != null) nodeTime = transformEvent.M_EndTime;
                        walkEndTime = GetNextNodeEndTime(nodeTime, navNodes, i, SuperTeamMotionType.Camera);
                        AddCameraInfo(curNodeInfo.M_MotionName, nodeTime, walkEndTime);
                        break;
                }
                lastNodeInfo = curNodeInfo;
                // i advances only here, and the loop stops after the last node.
                if (++i >= navNodes.Count) break;
            } while (true);
        }

        /// <summary>
        /// Builds the curtain call: each role walks its path, moves to its own slot and plays a
        /// held show motion. Roles share paths by index modulo the path count, and nodeTime keeps
        /// one running time per path. Roles on the same path therefore queue: with 3 paths, roles 0
        /// and 3 share path 0, and role 3 starts when role 0's show motion ends.
        /// </summary>
        public void AddCurtainCall(int itemCode)
        {
            Debug.Log("curtainCall itemCode = " + itemCode);
            SuperShowStageData stageData = m_StageData;

            int slotCount = stageData.GetCurtainPathCount();
            // A path count of 0 still gives one entry, so every role shares it and the modulo
            // below never divides by zero.
            int[] nodeTime = new int[slotCount == 0 ? 1 : slotCount];

            // The loop counts show roles but reads curtain roles. AddShowRole adds each role to
            // both lists, so the two counts match.
            for (int i = 0; i < M_UGCShowInfo.M_UGCRoles.Count; i++)
            {
                int slot = i % nodeTime.Length;

                UGCRoleInfo roleInfo = M_UGCCurtainInfo.M_UGCRoles[i];

                SuperShowStageData.NavNodeInfo lastPathNode = null;
                SuperShowStageData.NavNodeInfo curPathNode = null;

                // walk
                SuperTeamShowData.CurtainCallMotionInfo motionInfo =
                    DataShortcut.M_SuperTeamShowData.GetCurtainCallMotion(i,
                    roleInfo.M_Gender, SuperTeamShowData.CurtainCallType.Walk, itemCode);

                // A null walk motion skips the path entirely and leaves lastPathNode null for the
                // slot step.
                if (motionInfo != null)
                {
                    int index = 0;
                    List<SuperShowStageData.NavNodeInfo> pathInfo = stageData.GetCurtainPath(slot);
                    // Each path node adds a looping walk motion of fixed length plus the move from
                    // the previous node. The first node has no previous node, so it adds only the
                    // motion. The path must not be empty.
                    do
                    {
                        curPathNode = pathInfo[index];
                        // walk motion
                        AddMotionInfo(roleInfo,
                            nodeTime[slot], nodeTime[slot] + motionInfo.playTime, motionInfo.motionName, true, m_UgcCurtainInfo, 0);
                        // walk node
                        TransformInfo transformEvent = AddWalkEvent(roleInfo,
                            nodeTime[slot], curPathNode, lastPathNode, m_UgcCurtainInfo);

                        if (transformEvent != null) nodeTime[slot] = transformEvent.M_EndTime;

                        index++;
                        lastPathNode = curPathNode;
                    } while (index < pathInfo.Count);
                }
                SuperShowStageData.NavNodeInfo slotInfo = stageData.GetCurtainSlot(i);
                if (slotInfo != null)
                {
                    // Without a walked path the move goes from the slot to itself: a zero-length
                    // transform at the slot position.
                    if (lastPathNode == null) lastPathNode = slotInfo;
                    TransformInfo transformEvent = AddWalkEvent(roleInfo,
                        nodeTime[slot], slotInfo, lastPathNode, m_UgcCurtainInfo);

                    if (transformEvent != null) nodeTime[slot] = transformEvent.M_EndTime;
                }
                // show
                SuperTeamShowData.CurtainCallMotionInfo motionInfo2 =
                    DataShortcut.M_SuperTeamShowData.GetCurtainCallMotion(i,
                    roleInfo.M_Gender, SuperTeamShowData.CurtainCallType.Show, itemCode);

                if (motionInfo2 != null)
                {
                    // Adds a held motion at the slot, marked forever, placed at the slot's
                    // position and rotation and tagged with the role index. Its end adds
                    // delayTime, which GetCurtainCallMotion fills only for Effect, so for Show it
                    // is 0.
                    MotionInfo motion = AddMotionInfo(roleInfo,
                        nodeTime[slot], nodeTime[slot] + motionInfo2.playTime + motionInfo2.delayTime,
                        motionInfo2.motionName, false, m_UgcCurtainInfo, itemCode, slotInfo, true, i);
                    nodeTime[slot] = motion.M_EndTime;
                }
            }
        }

        /// <summary>
        /// Adds segment times node by node from curIndex. It stops at the first later node of
        /// motionType, or before the final node, and returns the accumulated time either way. For
        /// example, begin 1000 with segments of 2 and 1 distance, where the second of those nodes
        /// is a Camera node, gives 1000 + 4000 + 2000 = 7000.
        /// </summary>
        private int GetNextNodeEndTime(int beginTime, List<SuperShowStageData.NavNodeInfo> navNodes, int curIndex, SuperTeamMotionType motionType)
        {
            int finalTime = beginTime;
            int nextIndex = curIndex + 1;
            int curTime = beginTime;
            SuperShowStageData.NavNodeInfo node = null;
            for (; navNodes.Count - 1 > nextIndex; nextIndex++)
            {
                curTime = curTime + (int)(Vector3.Distance(navNodes[curIndex].M_Position, navNodes[nextIndex].M_Position) / ROLESPEED * 1000);
                if (motionType == navNodes[nextIndex].M_NodeType)
                {
                    finalTime = curTime;
                    break;
                }
                curIndex = nextIndex;
            }
            return curTime;
        }

        /// <summary>
        /// Adds the time to walk from curIndex to the next node. When curIndex is the last or
        /// second-to-last node nothing is added and beginTime is returned, which gives a
        /// zero-length walk.
        /// </summary>
        private int GetNextNodeEndTime(int beginTime, List<SuperShowStageData.NavNodeInfo> navNodes, int curIndex)
        {
            int finalTime = beginTime;
            int nextIndex = curIndex + 1;
            if (navNodes.Count - 1 > nextIndex)
            {
                finalTime = finalTime + (int)(Vector3.Distance(navNodes[curIndex].M_Position, navNodes[nextIndex].M_Position) / ROLESPEED * 1000);
                return finalTime;
            }
            return finalTime;
        }

        /// <summary>
        /// Camera events always go to the show timeline, never to the curtain one.
        /// </summary>
        private CameraEventInfo AddCameraInfo(string animName, int noteTime, int endTime)
        {
            CameraEventInfo eventinfo = new CameraEventInfo();
            eventinfo.aniName = animName;
            eventinfo.M_BeginTime = noteTime;
            eventinfo.M_EndTime = endTime;

            M_UGCShowInfo.AddEvents(eventinfo);
            return eventinfo;
        }

        /// <summary>
        /// Creates one motion event for the role and appends it to the given timeline, show or
        /// curtain. When curtainPosNode is given it fixes the position and rotation, and slot stays
        /// -1 for non-curtain motions.
        /// </summary>
        private MotionInfo AddMotionInfo(UGCRoleInfo roleInfo, int nodeTime, int endtime, string motionName, bool loop,
            UGCInfo ugcInfo, int itemCode, SuperShowStageData.NavNodeInfo curtainPosNode = null, bool isForever = false, int slot = -1)
        {
            MotionInfo info = new MotionInfo();
            info.M_BeginTime = nodeTime;

            info.M_Loop = loop;
            info.M_EndTime = endtime;
            info.M_MotionName = motionName;
            info.M_Forever = isForever;
            info.itemCode = itemCode;
            if (curtainPosNode != null)
            {
                info.M_Pos = curtainPosNode.M_Position;
                info.M_Rotate = curtainPosNode.M_Rotation;
            }
            info.M_Slot = slot;
            info.SetRoleInfo(roleInfo);

            ugcInfo.AddEvents(info);
            return info;
        }

        /// <summary>
        /// Returns null and adds nothing when either node is missing, which is the case for the
        /// first node of any path; callers then keep their time unchanged. Otherwise the move lasts
        /// distance / ROLESPEED * 1000, truncated to int, so 1.25 units gives 2500. It interpolates
        /// from the previous node's position and rotation to the current node's.
        /// </summary>
        private TransformInfo AddWalkEvent(UGCRoleInfo roleInfo, int nodeTime, SuperShowStageData.NavNodeInfo curNodeInfo, SuperShowStageData.NavNodeInfo lastNodeInfo,
            UGCInfo ugcInfo, int duration = 0)
        {
            if (curNodeInfo != null && lastNodeInfo != null)
            {
                TransformInfo walk = new TransformInfo();
                walk.M_BeginTime = nodeTime;

                walk.M_EndTime = nodeTime +
                                 (int)(Vector3.Distance(curNodeInfo.M_Position, lastNodeInfo.M_Position) / ROLESPEED *
                                       1000);
                walk.M_PositionFrom = lastNodeInfo.M_Position;
                walk.M_PositionTo = curNodeInfo.M_Position;

                walk.M_RotationFrom = lastNodeInfo.M_Rotation;
                walk.M_RotationTo = curNodeInfo.M_Rotation;

                walk.SetRoleInfo(roleInfo);

                ugcInfo.AddEvents(walk);
                return walk;
            }
            return null;
        }

        /// <summary>
        /// The end time is begin plus duration plus delay, so 1000 + 500 + 200 gives 1700;
        /// eventTime is fixed at 1.
        /// </summary>
        private EffectInfos AddEffectInfo(UGCRoleInfo roleInfo, string effectName,
            int nodeTime, int duration, int delay, UGCInfo ugcInfo)
        {
            EffectInfos effect = new EffectInfos();
            effect.effectName = effectName;
            effect.duration = duration;
            effect.eventTime = 1f;
            effect.M_BeginTime = nodeTime;
            effect.M_EndTime = nodeTime + duration + delay;

            effect.SetRoleInfo(roleInfo);

            ugcInfo.AddEvents(effect);
            return effect;
        }
    }

    /// <summary>
    /// Drops the show timeline and rearms both cooldowns. The team name, times, m_UserDic entries,
    /// play mode and show status are left as they are.
    /// </summary>
    public void Reset()
    {
        m_SceneID = 0;
        m_CurrentShowData = null;
        m_danmuCD = -9999f;
        m_agreeCD = -9999f;
    }

    public void SetAgreeCD()
    {
        m_agreeCD = Time.time;
    }
    /// <summary>
    /// Returns the seconds elapsed since the last SetAgreeCD, not the time remaining.
    /// </summary>
    public float GetAgreeCD()
    {
        return Time.time - m_agreeCD;
    }
    public void SetDanMuCd()
    {
        m_danmuCD = Time.time;
    }
    public float GetDanMuCd()
    {
        return Time.time - m_danmuCD;
    }

    /// <summary>
    /// Any shop type not listed here maps to WalkPlay.
    /// </summary>
    private SuperTeamMotionType ShopTypeToMotionType(int shopType)
    {
        switch ((SuperTeamShopType)shopType)
        {
            case SuperTeamShopType.Walk:
                return SuperTeamMotionType.Walk;
            case SuperTeamShopType.Display:
                return SuperTeamMotionType.Display;
            case SuperTeamShopType.Show:
                return SuperTeamMotionType.Show;
            case SuperTeamShopType.End:
                return SuperTeamMotionType.CurtainCall;
            default:
                return SuperTeamMotionType.WalkPlay;
        }
    }

    /// <summary>
    /// For items whose smallType is 2 and that have several motions, the first motion is placed
    /// before each of the others, so motions a, b, c give a, b, a, c. A single motion gives just
    /// that motion. Other items list all their motions in order.
    /// </summary>
    public List<string> GetMotionListByItemCode(int itemCode)
    {
        List<string> motionList = new List<string>();
        List<DirectInfo> motions = Singleton<DirectModel>.instance.GetDirectListByType(itemCode, DirectModel.DirectType.DefaultMotion);
        if (Singleton<ItemInformationManager>.instance[itemCode].smallType == 2)
        {
            if (motions.Count == 1)
            {
                motionList.Add(motions[0].param);
            }
            else
            {
                for (int i = 1; i < motions.Count; i++)
                {
                    motionList.Add(motions[0].param);
                    motionList.Add(motions[i].param);
                }
            }
        }
        else
        {
            for (int i = 0; i < motions.Count; i++)
            {
                motionList.Add(motions[i].param);
            }
        }
        return motionList;
    }

    /// <summary>
    /// The first motion of a walk item is the walk; the rest become WalkPlay motions. WalkPlay
    /// motions from several items are merged; two items of any other same type make Add throw on
    /// the duplicate key.
    /// </summary>
    public Dictionary<SuperTeamMotionType, List<SuperTeamMotionInfo>> GetSuperTeamMotionInfos(List<int> itemCodes, Gender gender)
    {
        Dictionary<SuperTeamMotionType, List<SuperTeamMotionInfo>> motionInfos = new Dictionary<SuperTeamMotionType, List<SuperTeamMotionInfo>>();

        foreach (int itemCode in itemCodes)
        {
            List<SuperTeamMotionInfo> mInfo = GetMotionInfoByItemCode(itemCode);
            // The item's smallType decides which motion type its motions fill.
            SuperTeamMotionType sType = ShopTypeToMotionType(Singleton<ItemInformationManager>.instance[itemCode].smallType);
            if (sType == SuperTeamMotionType.Walk)
            {
                List<SuperTeamMotionInfo> walkInfos = new List<SuperTeamMotionInfo>();
                // mInfo[0] throws if a walk item has no motions.
                walkInfos.Add(mInfo[0]);
                motionInfos.Add(sType, walkInfos);
                // Removes the walk entry so that the remaining motions go to WalkPlay. When
                // WalkPlay is new, this same list object is stored under it.
                mInfo.Remove(mInfo[0]);
                if (mInfo.Count > 0)
                {
                    if (motionInfos.ContainsKey(SuperTeamMotionType.WalkPlay))
                        motionInfos[SuperTeamMotionType.WalkPlay].AddRange(mInfo);
                    else
                        motionInfos.Add(SuperTeamMotionType.WalkPlay, mInfo);
                }
            }
            else
            {
                if (sType == SuperTeamMotionType.WalkPlay && motionInfos.ContainsKey(sType))
                    motionInfos[sType].AddRange(mInfo);
                else
                    motionInfos.Add(sType, mInfo);
            }
        }
        // Fills each enum value from 1 up to the count of values that no item supplied, using the
        // gender's default. Value 0 is never filled here.
        int length = Enum.GetValues(typeof(SuperTeamMotionType)).Length;
        for (int i = 1; i < length; i++)
        {
            SuperTeamMotionType mType = (SuperTeamMotionType)i;
            if (!motionInfos.ContainsKey(mType))
            {
                motionInfos.Add(mType, GetDefaultMotion(mType, gender));
            }
        }
        return motionInfos;
    }

    /// <summary>
    /// Walk, Display and Show pick the default by gender, and CurtainCall ignores gender. Any other
    /// type, or a default configured as 0, gives an empty list.
    /// </summary>
    private List<SuperTeamMotionInfo> GetDefaultMotion(SuperTeamMotionType motionType, Gender gender)
    {
        List<SuperTeamMotionInfo> motionInfos = new List<SuperTeamMotionInfo>();
        int itemCode = 0;

        switch (motionType)
        {
            case SuperTeamMotionType.Walk:
                itemCode = (gender == Gender.Female) ? Singleton<GlobalManager>.instance.superTeamDefaultWomanWalk
                    : Singleton<GlobalManager>.instance.superTeamDefaultmanWalk;
                break;
            case SuperTeamMotionType.Display:
                itemCode = (gender == Gender.Female) ? Singleton<GlobalManager>.instance.superTeamDefaultWomanDisplay
                    : Singleton<GlobalManager>.instance.superTeamDefaultmanDisplay;
                break;
            case SuperTeamMotionType.Show:
                itemCode = (gender == Gender.Female) ? Singleton<GlobalManager>.instance.superTeamDefaultWomanShow
                    : Singleton<GlobalManager>.instance.superTeamDefaultmanShow;
                break;
            case SuperTeamMotionType.CurtainCall:
                itemCode = Singleton<GlobalManager>.instance.superTeamDefaultCourtainCall;
                break;
        }
        if (itemCode != 0)
            motionInfos = GetMotionInfoByItemCode(itemCode);
        return motionInfos;
    }

    /// <summary>
    /// playTime is parsed from each direct's param2 with int.Parse, which throws on non-numeric
    /// text. The list is empty when the item has no default motions.
    /// </summary>
    private List<SuperTeamMotionInfo> GetMotionInfoByItemCode(int itemCode)
    {
        List<DirectInfo> motionList = Singleton<DirectModel>.instance.GetDirectListByType(itemCode, DirectModel.DirectType.DefaultMotion);
        List<SuperTeamMotionInfo> motionInfos = new List<SuperTeamMotionInfo>();
        for (int i = 0; i < motionList.Count; i++)
        {
            SuperTeamMotionInfo mInfo = new SuperTeamMotionInfo();
            mInfo.itemCode = itemCode;
            mInfo.motionName = motionList[i].param;
            mInfo.playTime = int.Parse(motionList[i].param2);
            motionInfos.Add(mInfo);
        }
        return motionInfos;
    }

    /// <summary>
    /// Chains three lookups through text tables. The item's directIds, split on ';', give a direct
    /// picked by slot. That direct's param, split on ';', is picked by the gender's numeric value.
    /// That part, split on ',', gives a motion ID picked by CurtainCallType, and an ID of 0 means
    /// none and returns null. Out-of-range indexes or non-numeric text throw.
    /// </summary>
    public CurtainCallMotionInfo GetCurtainCallMotion(int slot, Gender gender, CurtainCallType type, int itemCode)
    {
        string directs = Singleton<ItemInformationManager>.instance[itemCode].directIds;
        int directId = int.Parse(directs.Split(';')[slot]);
        string param = Singleton<DirectModel>.instance[directId].param.Split(';')[(int)gender];
        int motionId = int.Parse(param.Split(',')[(int)type]);
        if (motionId == 0) return null;

        DirectInfo motionDirect = Singleton<DirectModel>.instance[motionId];

        CurtainCallMotionInfo motionInfo = new CurtainCallMotionInfo();

        motionInfo.motionName = motionDirect.param;
        // Effect motions store the delay and play time as two ';'-separated numbers in param2.
        // Other types store only the play time, which leaves delayTime at 0.
        if (type == CurtainCallType.Effect)
        {
            string[] delayPlay = motionDirect.param2.Split(';');
            motionInfo.delayTime = int.Parse(delayPlay[0]);
            motionInfo.playTime = int.Parse(delayPlay[1]);
        }
        else
        {
            motionInfo.playTime = int.Parse(motionDirect.param2);
        }
        return motionInfo;
    }

    public class CurtainCallMotionInfo
    {
        public string motionName;
        public int delayTime;
        public int playTime;
    }

}
