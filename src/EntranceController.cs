/*
 * Plays a one-time entrance cutscene for the interactive community scene, then removes its own
 * object. When the entrance event fires, StartEntrance either runs the StartAnim coroutine on the
 * first visit or raises the finish event and destroys the object at once. StartAnim disables the
 * scene cameras, spawns the player's avatar and plays five camera clips in order, each with a
 * field of view from m_CameraView, with car clips and avatar motions at fixed points. Re-enabling
 * the cameras, at the end or on skip, starts Finish, which raises the finish event, waits for the
 * fade mask and clears the first-enter flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EntranceController : MonoBehaviour
{
    [SerializeField]
    private Animation m_CameraAnim;

    [SerializeField]
    private GameObject m_CameraTeXie;

    [SerializeField]
    private GameObject m_Car;

    /// <summary>
    /// 角色父物体
    /// </summary>
    [SerializeField]
    private Transform m_PlayerPart;

    /// <summary>
    /// 男求婚点
    /// </summary>
    [SerializeField]
    private Transform m_ManPos;

    /// <summary>
    /// 女求婚点
    /// </summary>
    [SerializeField]
    private Transform m_WomanPos;

    [SerializeField]
    private Camera[] m_MainCamera;

    [SerializeField]
    private RoleShowRule m_ShowRule;

    /// <summary>
    /// 动画遮罩
    /// </summary>
    [SerializeField]
    private Animation m_MaskAlpha;

    private RoleGroup group;

    private Animation m_CarAnimation;

    private readonly Vector3 CAR_FIRST_POS = new Vector3(-95.52f, 0.914f, 257f); 
    private readonly Vector3 CAR_FIRST_ROT = new Vector3(0.0f, 0.0f, 0.0f); 

    private readonly Vector3 CAR_SECOND_POS = new Vector3(-58f, 1f, 282f);
    private readonly Vector3 CAR_SECOND_ROT = new Vector3(0.0f, 12f, 0.0f);

    /// <summary>
    /// Index 0 plays during the first three camera shots and the 1.5 second cut; index 1 plays
    /// after the car is moved to its second spot.
    /// </summary>
    private string[] m_CarAnimationClipName = new string[2] {
            "rc_rider_02",
            "rc_rider_03",
        };

    /// <summary>
    /// StartAnim plays these in this order, and each index i is paired with m_CameraView[i] as the
    /// field of view for that shot.
    /// </summary>
    private string[] m_CameraAnimationClipName = new string[5] { 
        "New Animation_niaokan",
        "New Animation_start",
        "New Animation_three",
        "Camera_xiache",
        "Camera_girlxiache"
    };

    private float[] m_CameraView = new float[] { 45, 50, 45, 35, 35 };

    /// <summary>
    /// Caches the Animation found on m_Car at first use, so m_Car must be assigned by then.
    /// </summary>
    private Animation M_CarAnimation
    {
        get
        {
            if (m_CarAnimation == null)
            {
                m_CarAnimation = m_Car.GetComponent<Animation>();
            }
            return m_CarAnimation;
        }
    }

    private Gender M_Gender
    {
        get { return DataShortcut.GetMyDatail().M_Gender; }
    }

    void Awake()
    {
        GameEventControl.instance.AddEventHandler(GameEvent.INTERACTIVECOMMUNITY_ENTRANCE, StartEntrance);
    }

    void OnDestroy()
    {
        GameEventControl.instance.RemoveEventHandler(GameEvent.INTERACTIVECOMMUNITY_ENTRANCE, StartEntrance);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so finish listeners run while this object
    /// still exists.
    /// </summary>
    private void StartEntrance(params object[] objs)
    {
        if (DataShortcut.M_InterActiveCommunityData.IsFirstEnter)
        {
            c = StartCoroutine(StartAnim());
        }
        else
        {
            GameEventControl.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_ENTRANCE_FINISH);
            Destroy(gameObject);
        }
    }



    /// <summary>
    /// Handle of the running StartAnim, kept for OnSkip; it is set only on the first-enter path.
    /// </summary>
    private Coroutine c;
    private IEnumerator StartAnim()
    {
        CreateRoleAvatar();
        // 切换相机
        SwitchMainCamera(false);

        // Each stage starts a camera clip and checks isPlaying once per frame until it ends, so
        // the stages run strictly one after another.
        m_CameraAnim.gameObject.SetActive(true);
        m_CameraAnim.GetComponent<Camera>().fieldOfView = m_CameraView[0];
        m_CameraAnim.Play(m_CameraAnimationClipName[0]);
        while (m_CameraAnim.isPlaying)
        {
            yield return 1;
        }

        PlayMotion(0);

        m_Car.transform.localPosition = CAR_FIRST_POS;
        m_Car.transform.localEulerAngles = CAR_FIRST_ROT;
        m_Car.SetActive(true);
        M_CarAnimation.Play(m_CarAnimationClipName[0]);
        m_CameraAnim.GetComponent<Camera>().fieldOfView = m_CameraView[1];
        m_CameraAnim.Play(m_CameraAnimationClipName[1]);
        while (m_CameraAnim.isPlaying)
        {
            yield return 1;
        }

        // Stopping and replaying restarts car clip 0 from its start alongside the third shot.
        M_CarAnimation.Stop();
        M_CarAnimation.Play(m_CarAnimationClipName[0]);
        m_CameraAnim.GetComponent<Camera>().fieldOfView = m_CameraView[2];
        m_CameraAnim.Play(m_CameraAnimationClipName[2]);
        while (m_CameraAnim.isPlaying)
        {
            yield return 1;
        }
        M_CarAnimation.Stop();
        // The animated camera is hidden while m_CameraTeXie is shown for 1.5 seconds, with car
        // clip 0 playing once more.
        m_CameraAnim.gameObject.SetActive(false);

        M_CarAnimation.Play(m_CarAnimationClipName[0]);

        m_CameraTeXie.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        M_CarAnimation.Stop();
        m_CameraTeXie.SetActive(false);
        m_CameraAnim.gameObject.SetActive(true);

        PlayMotion(1);
        // The car is moved before clip 1 starts so that clip plays from the second spot.
        m_Car.transform.localPosition = CAR_SECOND_POS;
        m_Car.transform.localEulerAngles = CAR_SECOND_ROT;
        M_CarAnimation.Play(m_CarAnimationClipName[1]);
        m_CameraAnim.Play(m_CameraAnimationClipName[3]);
        m_CameraAnim.GetComponent<Camera>().fieldOfView = m_CameraView[3];
        while (m_CameraAnim.isPlaying)
        {
            // Starts the mask once the clip is in its last 0.3 s, and the isPlaying check keeps it
            // from restarting every frame; for a 4 s clip this happens after 3.7 s.
            if (m_CameraAnim[m_CameraAnimationClipName[3]].time > (m_CameraAnim.GetClip(m_CameraAnimationClipName[3]).length - 0.3f) && !m_MaskAlpha.isPlaying)
            {
                m_MaskAlpha.Play();
            }
            yield return 1;
        }
        m_Car.SetActive(false);

        PlayMotion(2);    
        m_CameraAnim.Play(m_CameraAnimationClipName[4]);
        m_CameraAnim.GetComponent<Camera>().fieldOfView = m_CameraView[4];
        while (m_CameraAnim.isPlaying)
        {
            // Same fade trigger as the previous shot, but 0.1 s before the clip ends.
            if (m_CameraAnim[m_CameraAnimationClipName[4]].time > (m_CameraAnim.GetClip(m_CameraAnimationClipName[4]).length - 0.1f) && !m_MaskAlpha.isPlaying)
            {
                m_MaskAlpha.Play();
            }
            yield return 1;
        }
        SwitchMainCamera(true);
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    private void CreateRoleAvatar()
    {
        // Places the new avatar at m_PlayerPart's local pose under its parent; group must exist
        // before PlayMotion runs.
        group = RoleFactory.instance.CreateInterActiveRole(DataShortcut.M_UserData.GetMyRoleInfo(false), null, m_ShowRule);
        group.SetAvatarVisible(true, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        group.transform.SetParent(m_PlayerPart.parent);
        group.transform.localPosition = m_PlayerPart.localPosition;
        group.transform.localRotation = m_PlayerPart.localRotation;
    }

    /// <summary>
    /// 播放动作
    /// </summary>
    /// <param name="index"></param>
    private void PlayMotion(int index)
    {
        string motion;
        // Index 0 moves the avatar to m_ManPos or m_WomanPos by gender, index 1 leaves it where it
        // is, and any other index returns it to m_PlayerPart's pose; each case picks the man or
        // woman clip.
        if (index == 0)
        {
            Transform transform = M_Gender == Gender.Male ? m_ManPos : m_WomanPos;
            group.transform.SetParent(transform.parent);
            group.transform.localPosition = transform.localPosition;
            group.transform.localRotation = transform.localRotation;
            motion = M_Gender == Gender.Male ? "rc_man_renwuK1" : "rc_woman_renwuK1";
        }
        else if (index == 1)
        {
            motion = M_Gender == Gender.Male ? "rc_man_renwuX1" : "rc_woman_renwuX1";
        }
        else
        {
            group.transform.SetParent(m_PlayerPart.parent);
            group.transform.localPosition = m_PlayerPart.localPosition;
            group.transform.localRotation = m_PlayerPart.localRotation;
            motion = M_Gender == Gender.Male ? "rc_man_00" : "rc_woman_00";
        }
        group.PlayMotionList(new string[] { motion }, null, "Data/InterActiveCommunity/Anim");
    }

    /// <summary>
    /// 切换场景相机
    /// </summary>
    /// <param name="active"></param>
    private void SwitchMainCamera(bool active)
    {
        // Each entry must carry a UICamera component, which is toggled together with the camera.
        foreach (Camera camera in m_MainCamera)
        {
            camera.enabled = active;
            camera.gameObject.GetComponent<UICamera>().enabled = active;
        }
        // Only the enabling call starts Finish, so both the normal end and OnSkip go through it.
        if (active)
        {
            StartCoroutine(Finish());
        }
    }

    /// <summary>
    /// 跳过动画
    /// </summary>
    void OnSkip()
    {
        StopCoroutine(c);
        SwitchMainCamera(true);
    }

    /// <summary>
    /// 动作结束
    /// </summary>
    /// <returns></returns>
    private IEnumerator Finish()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_ENTRANCE_FINISH);
        while (m_MaskAlpha.isPlaying)
        {
            yield return 1;
        }
        // IsFirstEnter is cleared only after the mask animation stops.
        DataShortcut.M_InterActiveCommunityData.IsFirstEnter = false;
        Destroy(gameObject);
    }
}
