/*
 * Drives the main camera rig from touch gestures and game events: drags change the orbit angles or
 * fixed-angle corrections, and pinches change distance. SETCAMERA and BACKLASTCAMERA handlers
 * write the wanted mode, target, rotation, distance and offset into _target, copying the previous
 * setup into _last when the mode changes. Each frame, in the Unity callback _updateEnum selects,
 * UpdatePos recomputes or eases these values and places this object and its first child, the
 * pivot, around the target. Awake must run first to find the pivot, subscribe handlers and load
 * tuning; OnDestroy unsubscribes.
 */
using System;
using UnityEngine;

/// <summary>
/// 整个主摄像机的行为完全被此脚本控制
/// </summary>
public class CameraSetting : FingetTouchBehaviour
{
    /// <summary>
    /// 保存required数据
    /// </summary>
    class CameraData
    {
        public CameraMode _mode;
        /// <summary>
        /// 主摄像机的跟随目标
        /// </summary>
        public Transform _Trans;
        /// <summary>
        /// 主摄像机的角度
        /// </summary>
        public Quaternion _Que;
        /// <summary>
        /// 主摄相关参数，与人的间距
        /// </summary>
        public float _distance;
        /// <summary>
        /// 主摄相关参数，与人两者的坐标偏移
        /// </summary>
        public Vector3 _offset;

        public RoleActionBase _RoleActionBase;

        /// <summary>
        /// Expects objs in the order mode, transform, rotation, distance, offset; the mode is
        /// unboxed through int, which the runtime also allows for a boxed CameraMode, while a
        /// shorter array or other types throws.
        /// </summary>
        public void Set(params object[] objs)
        {
            _mode = (CameraMode)(int)objs[0];
            _Trans = (Transform)objs[1];
            _Que = (Quaternion)objs[2];
            _distance = (float)objs[3];
            _offset = (Vector3)objs[4];
        }
    }
    /// <summary>
    /// 灵敏度，影响换的速度
    /// </summary>
    [Range(1, 100)]
    public float _smooth = 3f;

    public CameraMode _camereMode = CameraMode.Follow;
    /// <summary>
    /// 主摄像机跟随的目标
    /// </summary>
    public Transform target;
    public float x = 180; //默认的绕着Y轴旋转的角度
    [Range(1, 10)]
    public float _dragSpeed = 1.5f; // 绕着Y轴进行旋转的速度
    public float y; //绕着X轴进行添旋转的角度
    public float yMinLimit = -1;    //绕着X轴进进行旋转的角度限制
    public float yMaxLimit = 80;
    public float waterYMinLimit = 10.0f; //限制水里的移动范围
    [Range(0,20)]
    public float scrollMin = 2f;   //限制滑轮缩放的最小距离
    [Range(0, 20)]
    public float scrollMax = 14f;       //限制滑轮缩放的最大距离
    [Range(0.01f, 5)]
    public float scrollSpeed = 0.05f;//控制滑轮缩放的速度

    public Vector3 offset = new Vector3(0,0.2f,0);

    public float distance = 1f;//相机到主角的距离
    public Vector3 centerOffset = new Vector3(0f, 0.5f, 0f);//视野中心点相对于主角的偏移量

    /// <summary>
    /// Picks which of Update, FixedUpdate or LateUpdate calls UpdatePos; left unset it is
    /// FixedUpdate, the first enum value.
    /// </summary>
    public UpdateEnum _updateEnum;

    private Vector3 closeUpRotation = new Vector3(0, 15, 0);//特技摄像机的角度
    private float closeUpDis = 1f;//特技摄像机拉近的距离
    /// <summary>
    /// 特技相机专用obj
    /// </summary>
    public Vector3 closeUpOffect = new Vector3(0.5f, 0.38f, -0.9f);//特技相机的偏移
    private Vector3 closeUpAngel;//特技相机的初始偏移，主要用于“镜头跟随人物转向”计算时使用，为退出时保持相对位置

    public GameObject m_joystick;//摇杆obj
    public Vector3 fixAngleOffset = Vector3.zero; //固定视角摄像机偏移量
    public float fixAngleDistance = 2.0f;//固定视角相机到主角的距离

    /// <summary>
    /// 限制移动的偏移，小于该值则忽略
    /// </summary>
    [SerializeField]
    private float moveOffset = 0.05f;
    [SerializeField]
    bool UpdateRotationIgnoreJoystick = false;//是否使用摇杆也可以移动摄像机

    /// <summary>
    /// Rotated and positioned each frame by UpdatePos; taken from the first child in Awake, so the
    /// object needs at least one child.
    /// </summary>
    private Transform _Pivot;

    CameraData _target = new CameraData();
    CameraData _last = new CameraData();

    private CameraMode _lastCameraMode;
    private bool isCanMoveCamra = false;

    //固定视角相机修正量
    private float m_FixAngleX = 0;
    private float m_FixAngleY = 0;

    /// <summary>
    /// Water raises the lowest Follow pitch from yMinLimit to waterYMinLimit.
    /// </summary>
    private RoleGroundState m_RoleGroundState = RoleGroundState.Ground;
    /// <summary>
    /// Distance loaded in Awake, used as the reference for shrinking offset when the camera zooms
    /// out.
    /// </summary>
    private float originDistance;

    private void Awake()
    {
        _Pivot = transform.GetChild(0);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.SETCAMERA, SetCamera);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.BACKLASTCAMERA, BackToLast);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVECOMMUNITY_SETTING_CAN_MOVE_CAMERA, OnMiniMapOpen);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVECOMMUNITY_UPDATE_ROLE_GROUND_STATE, UpdateRoleGroundState);

        // Values from CommunityGlobalManager replace the inspector ones, so the Range attributes
        // and initialisers above do not limit them at runtime.
        distance = Singleton<CommunityGlobalManager>.instance.M_CameraControllerRoleDis;//与人的距离
        _dragSpeed = Singleton<CommunityGlobalManager>.instance.M_CameraControllerSpeed;//摇杆灵敏度
        yMinLimit = Singleton<CommunityGlobalManager>.instance.M_CameraControlleryMinLimit;//上下滑动小摇杆的最低角度
        yMaxLimit = Singleton<CommunityGlobalManager>.instance.M_CameraControlleryMaxLimit;//上下滑动小摇杆的最大角度
        waterYMinLimit = Singleton<CommunityGlobalManager>.instance.M_CameraControllerWaterYMinLimit;//水中的最低角度
        scrollMin = Singleton<CommunityGlobalManager>.instance.M_CameraControllerScrollMin;//滑轮摄像机，允许滑动最小距离
        scrollMax = Singleton<CommunityGlobalManager>.instance.M_CameraControllerScrollMax;//滑轮摄像机，允许滑动的最大距离
        offset = Singleton<CommunityGlobalManager>.instance.M_CameraControllerRoleOffset;//摄像机与人的距离（以主角视角）
        closeUpRotation = Singleton<CommunityGlobalManager>.instance.M_CameraControllerCloseUpRotation;//特技相机的视角
        closeUpOffect = Singleton<CommunityGlobalManager>.instance.M_CameraControllerCloseUPOffect;//特技相机的位置偏移（以人为视角）
        closeUpDis = Singleton<CommunityGlobalManager>.instance.M_CameraControllerCloseUPDis;//特技相机的离人的距离
        x = Singleton<CommunityGlobalManager>.instance.M_CameraControllerDefaultX;//与主角在同一水平面上的角度
        y = Singleton<CommunityGlobalManager>.instance.M_CameraControllerDefaultY;//初始摄像机的角度
        scrollSpeed = Singleton<CommunityGlobalManager>.instance.M_CameraScrollSpeed;
        fixAngleOffset = Singleton<CommunityGlobalManager>.instance.M_FixAngleOffset;
        fixAngleDistance = Singleton<CommunityGlobalManager>.instance.M_FixAngleDistance;
        originDistance = distance;
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.SETCAMERA, SetCamera);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.BACKLASTCAMERA, BackToLast);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECOMMUNITY_SETTING_CAN_MOVE_CAMERA, OnMiniMapOpen);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECOMMUNITY_UPDATE_ROLE_GROUND_STATE, UpdateRoleGroundState);
    }

    protected override void OnSingleMove(Gesture gesture)//单指滑动
    {
        if(_camereMode == CameraMode.FixedAngleFollow)//固定视角的脚本修正
        {
            // Fixed-angle corrections accumulate even over UI or during a transition, before the
            // checks below; a tap or touch end resets them.
            m_FixAngleX += gesture.deltaPosition.x * _dragSpeed;
            m_FixAngleY -= gesture.deltaPosition.y * _dragSpeed;
        }

        // The Follow orbit changes only when no transition runs, the finger is not over UI and
        // isCanMoveCamra is false.
        if (_camereMode != CameraMode.Follow || gesture.isOverUI || changePos ||isCanMoveCamra)
            return;

        if (!UpdateRotationIgnoreJoystick && (gesture.orignOverObj == m_joystick))//摇杆UI不进行摄像机角度的改变
            return;
        // With _dragSpeed 1.5, a horizontal delta of 10 adds 15 degrees of yaw; y drops as the
        // finger moves up and is clamped later in UpdatePos.
        x += gesture.deltaPosition.x * _dragSpeed;
        y -= gesture.deltaPosition.y * _dragSpeed;
    }


    protected override void OnMiltiMove(DoubleGesture gesture)//双指滑动
    {
        if (_camereMode != CameraMode.Follow || changePos || isCanMoveCamra)
            return;
        if (gesture.gesture1.orignOverObj == m_joystick || gesture.gesture2.orignOverObj == m_joystick ||
            gesture.gesture1.isOverUI || gesture.gesture2.isOverUI)//摇杆UI不进行摄像机缩放距离的改变
        {
            return;
        }
        //手指间距可以改变摄像机与人物的距离，可以实现放大和缩小
        if (gesture.oldFingerDistance != 0 && gesture.fingerDistance != gesture.oldFingerDistance)
        {
            float sp = (gesture.fingerDistance - gesture.oldFingerDistance) * scrollSpeed;
            Singleton<LogManager>.instance.DebugLog("duistance :" + gesture.fingerDistance + "," + gesture.oldFingerDistance + " sp:" + sp);

            distance = Mathf.Clamp(distance - sp, scrollMin, scrollMax);
        }
    }

    protected override void OnSingleTouch(Gesture gesture)//单指点击屏幕
    {
        FixedAngleFollowPos();
    }

    protected override void OnOneTouchEnd(Gesture gesture)
    {
        FixedAngleFollowPos();
    }

    void FixedAngleFollowPos()//主角随着单指的点击漂移修正
    {
        if(_camereMode == CameraMode.FixedAngleFollow)
        {
            m_FixAngleX = 0;
            m_FixAngleY = 0;
        }
    }

    /// <summary>
    /// 保存目标的摄像机位置数据
    /// </summary>
    /// <param name="objs"></param>
    void SetTargetCameraData(params object[] objs)
    {
        // The previous setup is saved only on a mode change, so repeated requests in one mode keep
        // the same restore point.
        if (_target._mode != (CameraMode)objs[0])
        {
            _last.Set(_target._mode, _target._Trans, _target._Que, _target._distance, _target._offset);
        }

        _target.Set(objs);
        _camereMode = _target._mode;
        changePos = true;
        changTime = 0f;
    }

    void SetCamera(params object[] objs)
    {
        CameraMode mode = (CameraMode)(int)objs[0];
        //普通摄像机取消了obj参数
        if (mode == CameraMode.Follow)
        {
            // With only the mode given, the current orbit angles and distance are used, with
            // offset scaled as in UpdatePos.
            if(objs.Length == 1)//没有参数使用普通的数值，有参数使用参数
                SetTargetCameraData(mode, target, Quaternion.Euler(y, x, 0f), distance, originDistance / distance > 1 ? offset : (originDistance / distance) * offset);
            else
                SetTargetCameraData(objs);
        }
        else if (mode == CameraMode.CloseUp) //作用于特技摄像机
        {
            Transform tf = (Transform)objs[1];
            Vector3 offect = (Vector3)objs[2];
            Vector3 rotationCus = (Vector3)objs[3];

            // Turns the target's yaw by 180 degrees, so 30 becomes 210 and 200 becomes 20, before
            // rotationCus is added, making the camera look back toward the target.
            float angleY = tf.eulerAngles.y + (tf.eulerAngles.y > 180 ? -180 : 180);
            closeUpAngel = new Vector3(0, angleY, tf.eulerAngles.z) + rotationCus;

            SetTargetCameraData(mode, tf, Quaternion.Euler(closeUpAngel), closeUpDis, offect);
        }
        else if (mode == CameraMode.FixedAngleFollow) //作用于固定视角摄像机
        {
            // Any open dialog popup is closed before the fixed-angle view takes over.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DIALOG_POPUP_ClOSE, new object[0]);
            if (objs.Length == 1)//没有参数使用普通的数值，有参数使用参数
                SetTargetCameraData(mode, target, Quaternion.Euler(y, x, 0f), fixAngleDistance, fixAngleOffset);
            else
                SetTargetCameraData(objs);
        }
    }

    /// <summary>
    /// 小地图的状态
    /// </summary>
    /// <param name="objs">小地图开关状态</param>
    void OnMiniMapOpen(params object[] objs)
    {
        isCanMoveCamra = (bool)objs[0];
    }

    /// <summary>
    /// 更新角色地面状态
    /// </summary>
    /// <param name="objs"></param>
    void UpdateRoleGroundState(params object[] objs)
    {
        m_RoleGroundState = (RoleGroundState)objs[0];
    }

    /// <summary>
    /// 改变摄像机模式 
    /// 无参数不可执行特技相机
    /// </summary>
    /// <param name="mode"></param>
    void ChangeMode(CameraMode mode)
    {
        switch (mode)
        {
            case CameraMode.Follow:
                SetCamera(CameraMode.Follow);
                break;
            case CameraMode.CloseUp:
                // CloseUp reads the transform, offset and rotation at indices 1 to 3, so this
                // passes target, closeUpOffect and closeUpRotation.
                SetCamera(CameraMode.CloseUp, target, closeUpOffect, closeUpRotation);
                break;
            case CameraMode.FixedAngleFollow://固定视角的摄像机跟随模式
                SetCamera(CameraMode.FixedAngleFollow);
                break;
        }
    }

    public void SetTarget(Transform trans)
    {
        // Updating both CameraData copies keeps UpdatePos and a later BackToLast following the new
        // transform.
        this.target = trans;
        _target._Trans = trans;
        _last._Trans = trans;
    }

    void BackToLast(params object[] objs)
    {
        if (_last._Trans == null)
        {
            // _last may have no transform yet, for example before any mode change, so the current
            // one is reused.
            _last._Trans = _target._Trans;
        }
       
        // If the modes differ, this also stores the current setup in _last, so two BackToLast
        // calls switch back and forth.
        SetTargetCameraData(_last._mode, _last._Trans, _last._Que, _last._distance, _last._offset);
    }

    bool changePos = false;//执行转换摄像机的过渡效果
    float nowDis;//已稳定下来的场景相机与人物角色之间的距离（单指移动和双指移动产生）
    Vector3 nowOffset;//已稳定下来的场景相机的位置属性相较于人物位置的偏移值
    /// <summary>
    /// Interpolation factor of the transition; grows each frame and is reset by
    /// SetTargetCameraData.
    /// </summary>
    float changTime = 0;

    void UpdatePos()
    {
        if (target == null)
            return;

        if (_target._Trans == null)
            _target._Trans = target;

        if (!changePos)
        {
            if (_camereMode == CameraMode.Follow)
            {
                // In water with waterYMinLimit 10, a pitch of 5 is raised to 10.
                float minY = m_RoleGroundState == RoleGroundState.Water ? waterYMinLimit : yMinLimit;
                y = Mathf.Clamp(y, minY, yMaxLimit);
                _target._Que = Quaternion.Euler(y, x, 0);
                _target._distance = distance;
                // With originDistance 4 and distance 8 the ratio is 0.5 and offset is halved; at
                // distance 2 the ratio 2 exceeds 1 and offset is kept.
                _target._offset = (originDistance / distance > 1 ? offset : (originDistance / distance) * offset);
                nowDis = _target._distance;
                nowOffset = _target._offset;
            }
            else if (_camereMode == CameraMode.FixedAngleFollow)//固定视角矫正
            {
                // Pitch is the clamped correction itself and yaw is the target's yaw turned by 180
                // degrees plus the horizontal correction; distance and offset keep the values of
                // the last transition.
                m_FixAngleY = Mathf.Clamp(m_FixAngleY, yMinLimit, yMaxLimit);
                float angleY = (m_FixAngleX + _target._Trans.eulerAngles.y) + (_target._Trans.eulerAngles.y > 180 ? -180 : 180);
                Vector3 tmp = new Vector3(m_FixAngleY, angleY, _target._Trans.eulerAngles.z);

                _target._Que = Quaternion.Euler(tmp);
            }
        }
        else
        {
            // With _smooth 3 at 60 frames per second changTime rises by 0.05 per frame; each lerp
            // starts from the last result, and at 1 the values reach the target.
            changTime += Time.deltaTime * _smooth;

            var changeSpeed = _camereMode != CameraMode.FixedAngleFollow;//修正固定视角移动的速度
            // Fixed-angle mode jumps to its distance and offset at once instead of easing.
            nowDis = changeSpeed ? Mathf.Lerp(nowDis, _target._distance, changTime) : _target._distance;
            nowOffset = changeSpeed ? Vector3.Lerp(nowOffset, _target._offset, changTime) : _target._offset;

            // Only distance and offset end the transition; rotation keeps easing on its own in the
            // overload below.
            if (Mathf.Abs(nowDis - _target._distance) <= moveOffset && Vector3.Distance(nowOffset, _target._offset) <= moveOffset)
            {
                changePos = false;
            }
        }

        UpdatePos(_target._Que, _target._Trans.position, nowDis, nowOffset);
    }

    /// <summary>
    /// Rotation eases toward targetQue by Time.deltaTime * _smooth each call. With identity
    /// rotation, off (0,0.2,0) and dis 4, the pivot lands at the target plus (0,0.2,-4).
    /// </summary>
    void UpdatePos(Quaternion targetQue, Vector3 targetPos, float dis, Vector3 off)
    {
        transform.position = centerOffset + targetPos;
        Quaternion que = Quaternion.Lerp(_Pivot.rotation, targetQue, Time.deltaTime* _smooth);

        var temp = que * new Vector3(off.x, off.y, off.z - dis) + targetPos;

        _Pivot.rotation = que;
        _Pivot.position = temp;
    }

    public enum UpdateEnum
    {
        FixedUpdate,
        LateUpdate,
        Update
    }

    void Update()
    {
        if (_updateEnum == UpdateEnum.Update)
        {
            UpdatePos();
        }
    }

    void FixedUpdate()
    {
        if (_updateEnum == UpdateEnum.FixedUpdate)
        {
            UpdatePos();
        }
    }

    void LateUpdate()
    {
        if (_updateEnum == UpdateEnum.LateUpdate)
        {
            UpdatePos();
        }
                
    }
}
