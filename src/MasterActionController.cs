/*
 * Moves the local player's character from three sources: joystick axes, screen taps that are
 * raycast onto the scene, and game events that ask for a path. Path requests go through the
 * Seeker, and the result arrives in OnPathComplete, which claims the new path and releases the old
 * one. FixedUpdate picks a move vector each step and passes it to MasterRoleActionBase.Move. It
 * steers straight at m_target while startToEnd is set, follows the current path's waypoints if
 * there is one, and otherwise uses camera-relative input. Position and rotation are sent to the
 * server when movement starts or stops, and on a timer. Handlers are added in Start and removed in
 * OnDestroy.
 */
using Pathfinding;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
[RequireComponent(typeof(MasterRoleActionBase))]
public class MasterActionController : FingetTouchBehaviour
{
    /// <summary>
    /// Tested bit by bit against the hit collider's layer in RayIsValid; the default -1 sets every
    /// bit, so every layer is accepted.
    /// </summary>
    [SerializeField]
    private LayerMask _allowFindPathMask = -1;
    private MasterRoleActionBase m_Action;
    private Transform m_Cam;
    private Vector3 m_CamForward;
    private Vector3 m_Move;
    private bool m_IsJump;
    /// <summary>
    /// Filled by StartRecordPosition with the formatted local position and written out to a file by
    /// EndRecordPosition.
    /// </summary>
    private string RecordedPos = string.Empty;
    private Vector3 lastPos;
    private Vector3 lastRotation;
    private Vector3 lastMove;
    private bool isRecord;
    private float duringTime;
    /// <summary>
    /// Set to IDLE after a stop or unchanged-pose message and to WALK after a moved-pose message.
    /// </summary>
    private ROLE_ACTION_ENUM _lastActionEnum;
    [SerializeField]
    private bool m_sendMsg = true;
    private Vector3 signPos = Vector3.zero;
    private Vector3 angel = Vector3.zero;
    private RoleGroundState m_LastGroundState;
    /// <summary>
    /// The path being followed, claimed by this object; null means manual or direct movement.
    /// </summary>
    public Pathfinding.Path path;
    /// <summary>
    /// Index into path.vectorPath; it is reset to 0 for each new path and advanced by
    /// NextPathFinding until it passes the last point.
    /// </summary>
    public int currentWaypoint;
    /// <summary>
    /// Runs once when the last waypoint is reached, then is cleared.
    /// </summary>
    private Action WalkEndFinish;
    /// <summary>
    /// Runs once when a path search succeeds, then is cleared.
    /// </summary>
    private Action FindEndFinish;
    /// <summary>
    /// Seconds since the last timed sync; Update compares it with M_InterActiveSyncPosTime.
    /// </summary>
    private float interval;
    /// <summary>
    /// While true, FixedUpdate steers straight at m_target and clears this flag once the vertical
    /// gap is under 0.1.
    /// </summary>
    private bool startToEnd;
    /// <summary>
    /// Compared with a squared planar distance, so 0.1 means arrival within about 0.316 units.
    /// </summary>
    private float nextWaypointDistance = 0.1f;
    /// <summary>
    /// If there is no main camera yet, m_Cam stays null and FixedUpdate falls back to world axes
    /// until OnUpdateCamera sets it.
    /// </summary>
    private void Start()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVECOMMUNITY_FINDPATH_CLICK, new EventHandler(OnFindPathClick));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVECOMMUNITY_FIND_MUILTY_PATH_CLICK, new EventHandler(this.StartMultiPath));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVECOMMUNITY_FLY_CLICK, new EventHandler(OnFlyClick));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVECOMMUNITY_STOP_CLICK, new EventHandler(OnStopClick));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVECOMMUNITY_PLAYANIM_CLICK, new EventHandler(OnPlayAnimClick));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVECREATEFACTORY_MASTER_SENDMSG_LIMIT, new EventHandler(OnSendMsgLimit));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVECOMMUNITY_ENTRANCE_FINISH, new EventHandler(this.OnUpdateCamera));
        this.m_Action = base.GetComponent<MasterRoleActionBase>();
        this.m_Seeker = base.GetComponent<Seeker>();
        if (UnityEngine.Camera.main != null)
        {
            this.m_Cam = UnityEngine.Camera.main.transform;
        }
    }
    /// <summary>
    /// Mirrors the registrations in Start one for one; keep both lists in step when adding an
    /// event.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECOMMUNITY_FINDPATH_CLICK, new EventHandler(OnFindPathClick));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECOMMUNITY_FIND_MUILTY_PATH_CLICK, new EventHandler(this.StartMultiPath));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECOMMUNITY_FLY_CLICK, new EventHandler(OnFlyClick));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECOMMUNITY_STOP_CLICK, new EventHandler(OnStopClick));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECOMMUNITY_PLAYANIM_CLICK, new EventHandler(OnPlayAnimClick));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECREATEFACTORY_MASTER_SENDMSG_LIMIT, new EventHandler(OnSendMsgLimit));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECOMMUNITY_ENTRANCE_FINISH, new EventHandler(this.OnUpdateCamera));
    }
    private void Update()
    {
        // Latches the press until FixedUpdate clears it. GetButtonDown is true for a single frame,
        // and several Updates can run between fixed steps, so without the latch a press could be
        // lost.
        if (!m_IsJump)
        {
            m_IsJump = CrossPlatformInputManager.GetButtonDown("Jump");
        }
        // Fires only once per change, because the last state is copied right after.
        if (m_Action.m_RoleGroundState != m_LastGroundState)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_REFRESH_PLAYER_SWIM_STATE, m_Action.m_RoleGroundState);
            m_LastGroundState = m_Action.m_RoleGroundState;
            InterActiveCommunityMsg.OnPlayersStateReq();
        }
        interval += Time.deltaTime;
        // With a sync time of 0.5, a sync is attempted about every half second; resetting to 0
        // drops any overshoot.
        if (interval > Singleton<CommunityGlobalManager>.instance.M_InterActiveSyncPosTime)
        {
            interval = 0;
            SyncPosAndRotation();
        }
        EditorKeyDown();
    }
    private void EditorKeyDown()
    {
    }
    private void StartRecordPosition()
    {
        // Vector3.ToString(format) applies the format to each component, giving five decimals per
        // axis.
        RecordedPos = transform.localPosition.ToString("#0.00000");
        duringTime = 0.0f;
    }
    private void EndRecordPosition()
    {
        // The file name includes Time.time, so each call creates a new file (FileMode.Create
        // overwrites a file of the same name).
        FileStream stream = new FileStream("D:\\POS_" + Time.time + ".txt", FileMode.Create, FileAccess.Write);
        StreamWriter sw = new StreamWriter(stream);
        sw.Write(RecordedPos);
        sw.Close();
        stream.Close();
    }
    private bool RayIsValid(RaycastHit hit)
    {
        // Shifts the mask right by the layer number and tests the low bit. For example, a hit on
        // layer 8 with mask 0x100 gives 1, so the hit is valid.
        if (((int)_allowFindPathMask >> hit.collider.gameObject.layer & 1) == 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Ignores taps over UI and taps made while click-to-move is turned off. The ray is built from
    /// Input.mousePosition, not from the gesture's own position.
    /// </summary>
    protected override void OnSingleClick(Gesture gesture)
    {
        if (gesture.isOverUI)
        {
            return;
        }
        if (!Singleton<CommunityGlobalManager>.instance.IsClikToFindPathOpen)
        {
            return;
        }
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit) && RayIsValid(hit))
        {
            StartPath(hit.point);
            // Cleared so that a tap-driven walk does not fire a callback left over from an earlier
            // event request.
            WalkEndFinish = null;
        }
    }
    /// <summary>
    /// The stop threshold is read before preciseStopDistance is reset to 0.1. As a result, a value
    /// set from OnFindPathClick's args[3] applies to this one request only. FindPathAct runs once
    /// the search succeeds.
    /// </summary>
    public void StartPath(Vector3 target, bool isPrecise = false, Action FindPathAct = null)
    {
        this.m_target.position = target;
        nextWaypointDistance = isPrecise ? preciseStopDistance : genericStopDistance;
        preciseStopDistance = 0.1f;
        FindEndFinish = FindPathAct;
        StartPath();
    }
    [SerializeField]
    private Transform m_target;
    /// <summary>
    /// Cancels any pending search first, so an older request cannot complete afterwards and replace
    /// this path.
    /// </summary>
    private void StartPath()
    {
        this.m_Seeker.CancelCurrentPathRequest(true);
        this.m_Seeker.StartPath(TransCache.position, this.m_target.position, OnPathComplete);
    }
    /// <summary>
    /// Both distances are compared against squared planar distance, as with nextWaypointDistance.
    /// </summary>
    public float preciseStopDistance = 0.1f;
    public float genericStopDistance = 0.4f;
    private Seeker m_Seeker;
    /// <summary>
    /// args holds [0] a list of target points, [1] an Action, and [2] a boxed float threshold; a
    /// boxed int in [2] throws InvalidCastException on unboxing. WalkEndFinish is replaced only
    /// when an Action is given; otherwise the earlier callback stays.
    /// </summary>
    private void StartMultiPath(params object[] args)
    {
        if (m_Action.CanNotMove())
        {
            PromptDlg.getInstance.initSimple(LanguageKey.COMMUNITY_CAN_NOT_MOVE, -250);
            return;
        }
        List<Vector3> list = (List<Vector3>)args[0];
        Action act = (Action)args[1];
        Singleton<LogManager>.instance.DebugLog("mulity POS:");
        nextWaypointDistance = (float)args[2];
        FindEndFinish = null;
        if(act != null)
        {
            WalkEndFinish = act;
        }
        this.m_Seeker.CancelCurrentPathRequest(true);
        this.m_Seeker.StartMultiTargetPath(TransCache.position, list.ToArray(), true, OnMulityPathComplete, -1);
    }
    /// <summary>
    /// Once the path is accepted, m_target is moved to the path's final point. The vertical checks
    /// in FixedUpdate and NextPathFinding then measure against the endpoint actually reached.
    /// </summary>
    public void OnMulityPathComplete(Pathfinding.Path p)
    {
        OnPathComplete(p);
        // A failed path is not taken by OnPathComplete and leaves the target as it was.
        if (this.path != p)
        {
            return;
        }
        m_target.position = path.vectorPath[path.vectorPath.Count - 1];
    }
    /// <summary>
    /// Claims the path before checking for an error so that the release on failure stays balanced.
    /// On success, the previous path is released first, which raises the reset event. A null path
    /// throws.
    /// </summary>
    public void OnPathComplete(Pathfinding.Path p)
    {
        if (p == null)
        {
            throw new Exception("not path");
        }
        p.Claim(this);
        if (p.error)
        {
            p.Release(this);
            return;
        }
        RelesePath();
        this.path = p;
        this.currentWaypoint = 0;
        if(FindEndFinish != null)
        {
            FindEndFinish();
            FindEndFinish = null;
        }
    }
    /// <summary>
    /// Does nothing when no path is held, so the reset event is raised only when a path is actually
    /// dropped.
    /// </summary>
    private void RelesePath()
    {
        if (path != null)
        {
            this.path.Release(this);
            this.path = null;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_RESET_PATH_DATA);
        }
    }
    /// <summary>
    /// args holds [0] a target, [1] an Action, [2] whether the target is local to the parent, and
    /// optionally [3] a float precise stop distance and [4] a bool that also flattens the target to
    /// the character's current height.
    /// </summary>
    private void OnFindPathClick(params object[] args)
    {
        if (m_Action.CanNotMove())
        {
            PromptDlg.getInstance.initSimple(LanguageKey.COMMUNITY_CAN_NOT_MOVE, -250);
            return;
        }
        Vector3 pos = (Vector3)args[0];
        Action act = (Action)args[1];
        bool tr = (bool)args[2];
        bool IsPrcise = false; 
        if (args.Length >3)
        {
            this.preciseStopDistance = (float)args[3];
        }
        if (args.Length > 4)
        {
            IsPrcise = (bool)args[4];
            pos.y = TransCache.position.y;
        }
        if(tr)
        {
            pos = base.transform.parent.TransformPoint(pos);
        }
        // A target within about 0.03 units (squared distance 0.001) counts as already reached: the
        // callback runs at once and no search starts.
        if((TransCache.position - pos).sqrMagnitude <= 0.001f)
        {
            if(act != null)
            {
                act();
            }
            return;
        }
        Singleton<LogManager>.instance.DebugLog("GO TO POS:" + pos);
        this.StartPath(pos, true);
        if (act != null)
            WalkEndFinish = act;
    }
    /// <summary>
    /// Drops height so waypoint arrival depends only on horizontal distance.
    /// </summary>
    private Vector2 ToPlane(Vector3 vec)
    {
        return new Vector2(vec.x, vec.z);
    }
    /// <summary>
    /// Advances the waypoint when the squared planar distance falls under the threshold. For
    /// example, with threshold 0.4 and offset (0.5, 0.3), the squared distance is 0.34, so the
    /// waypoint counts as reached. A role that can fly only passes the final point once it is also
    /// within 0.1 of m_target's height, so it keeps climbing or descending there.
    /// </summary>
    private void NextPathFinding()
    {
        if (this.ToPlane(this.TransCache.position - this.path.vectorPath[this.currentWaypoint]).sqrMagnitude < this.nextWaypointDistance)
        {
            if(m_Action.CanFly())
            {
                if (this.currentWaypoint + 1 == this.path.vectorPath.Count)
                {
                    float dis = Mathf.Abs(this.TransCache.position.y - this.m_target.position.y);
                    if (dis < 0.1f)
                    {
                        this.currentWaypoint++;
                    }
                }
                else this.currentWaypoint++;
            }
            else
            {
                this.currentWaypoint++;
            }
        }
        if (this.currentWaypoint >= this.path.vectorPath.Count)
        {
            RelesePath();
            if (this.WalkEndFinish != null)
            {
                this.WalkEndFinish();
                this.WalkEndFinish = null;
            }
        }
    }
    void FixedUpdate()
    {
        // Any non-zero axis cancels path following, so manual input always takes over.
        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        float v = CrossPlatformInputManager.GetAxis("Vertical");
        if(h!=0 || v!=0)
        {
            RelesePath();
        }
        if(this.startToEnd)
        {
            this.m_Move = this.m_target.position - this.TransCache.position;
            float dis = Mathf.Abs(this.TransCache.position.y - this.m_target.position.y);
            if (dis < 0.1f)
            {
                this.startToEnd = false;
            }
        }
        else if(this.path != null)
        {
            // In path mode, horizontal steering comes from the current waypoint. Vertical steering
            // comes from m_target for flyers and is zeroed for walkers.
            this.m_Move = this.path.vectorPath[this.currentWaypoint] - this.TransCache.position;
            if(m_Action.CanFly())
            {
                Vector3 dir = this.m_target.position - this.TransCache.position;
                m_Move.y = dir.y;
            }
            else
            {
                m_Move.y = 0;
            }
            this.NextPathFinding();
        }
        else
        {
            if (this.m_Cam != null)
            {
                // Flattens the camera's forward. For example, (0, -0.6, 0.8) scales to (0, 0, 0.8)
                // and normalizes to (0, 0, 1).
                this.m_CamForward = Vector3.Scale(this.m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                this.m_Move = v * this.m_CamForward + h * this.m_Cam.right;
            }
            else
            {
                this.m_Move = v * Vector3.forward + h * Vector3.right;
            }
            // Vertical input in manual mode comes only from the value set by OnFlyClick.
            this.m_Move.y = this.fly;
        }
        if (m_IsJump && this.m_Action.CanJump())
        {
            this.SyncJumpReq();
        }
        m_Action.Move(m_Move, m_IsJump);
        this.CheckLastAndSendMsg();
        // Cleared after Move so each latched press is used by exactly one fixed step.
        m_IsJump = false;
    }
    /// <summary>
    /// Sends only on transitions: a stop message when the move vector becomes zero, and a pose sync
    /// when it leaves zero. Changes between non-zero vectors are left to the timed sync.
    /// </summary>
    private void CheckLastAndSendMsg()
    {
        if(this.lastMove != this.m_Move)
        {
            if(this.m_Move == Vector3.zero)
            {
                this.SyncStopReq();
            }
            else if(this.lastMove == Vector3.zero)
            {
                this.SyncPosAndRotation();
            }
        }
        this.lastMove = this.m_Move;
    }
    private int fly = 0;
    private void OnFlyClick(params object[] args)
    {
        // args[0] must be a boxed int.
        this.fly = (int)args[0];
    }
    /// <summary>
    /// Releases the path directly instead of through RelesePath, so no reset-path event is raised.
    /// m_Move is recomputed on the next FixedUpdate.
    /// </summary>
    private void OnStopClick(params object[] args)
    {
        this.m_Move = Vector3.zero;
        if(this.path != null)
        {
            this.path.Release(this, false);
            this.path = null;
        }
    }
    private void OnPlayAnimClick(params object[] args)
    {
    }
    private void OnSendMsgLimit(params object[] args)
    {
        this.m_sendMsg = (bool)args[0];
    }
    private void OnUpdateCamera(params object[] args)
    {
        this.m_Cam = UnityEngine.Camera.main.transform;
    }
    /// <summary>
    /// Stores the current pose as the last one sent, so the next timed sync sees no offset until
    /// the character moves.
    /// </summary>
    private void SyncStopReq()
    {
        if (!this.m_sendMsg || !DataShortcut.M_InterActiveCommunityData.M_LoadFinish)
        {
            return;
        }
        this.lastPos = transform.localPosition;
        this.lastRotation = transform.localEulerAngles;
        InterActiveCommunityMsg.OnNewSceneSyncPosReq(0, lastPos, lastRotation, m_Action.M_MoveSpeed);
        this._lastActionEnum = ROLE_ACTION_ENUM.IDLE;
    }
    private void SyncJumpReq()
    {
    }
    private bool hasOffset(Vector3 a, Vector3 b)
    {
        // Poses closer than 0.001 count as unchanged.
        return Vector3.Distance(a, b) > 0.001f;
    }
    /// <summary>
    /// Sends mode 1 with the new pose when position or rotation moved more than 0.001 since the
    /// last send. Otherwise it sends mode 0 with the stored pose, so a still player keeps sending
    /// idle messages on every timer tick.
    /// </summary>
    private void SyncPosAndRotation()
    {
        if (!m_sendMsg || !DataShortcut.M_InterActiveCommunityData.M_LoadFinish)
        {
            return;
        }
        Vector3 lp = transform.localPosition;
        Vector3 lr = transform.localEulerAngles;
        if (hasOffset(lp, this.lastPos) || hasOffset(lr, this.lastRotation))
        {
            InterActiveCommunityMsg.OnNewSceneSyncPosReq(1, lp, lr, m_Action.M_MoveSpeed);
            this.lastPos = lp;
            this.lastRotation = lr;
            this._lastActionEnum = ROLE_ACTION_ENUM.WALK;
        }
        else
        {
            InterActiveCommunityMsg.OnNewSceneSyncPosReq(0, lastPos, lastRotation, m_Action.M_MoveSpeed);
            this._lastActionEnum = ROLE_ACTION_ENUM.IDLE;
        }
    }
}
