/*
 * Drives an animated hand avatar for each of up to four seats. CreateMJHand builds the hand under
 * the seat's anchor transform. Each action method then places the anchor, plays a gender-specific
 * motion through PlayAnimation, and supplies two callbacks. In the first callback it shows the
 * hand and, for tile moves, attaches the tile to a child bone and shifts the anchor so the bone
 * reaches a target point. In the second it raises a game event where needed and hides the hand.
 * Arrays are indexed by seat 0 to 3 and by gender 0 or 1.
 */
using System;

using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MahjongPlayerView : BaseView
{
    [SerializeField]
    Transform[] m_HandPos;
    [SerializeField]
    Transform[] m_paiDeskPos;
    [SerializeField]
    Transform[] m_InitPlayerPos;

    [SerializeField]
    Transform[] m_Hu;

    /// <summary>
    /// Seconds that HandMove spreads the sorting glide over; with its 0.01-second step, 0.04 gives
    /// about four steps.
    /// </summary>
    public float time = 0.04f;

    /// <summary>
    /// Bone local positions for the play-card and hu motions, indexed by gender like the motion
    /// name arrays.
    /// </summary>
    private Vector3[] dapai_hand_targets = { new Vector3(0.2703474f, -0.1011145f, 0.06602505f), new Vector3(0.3296104f, -0.1020453f, 0.08068059f) };

    /// <summary>
    /// Per-seat caches filled by CreateMJHand; m_Hand holds the GameObject of the hand's Animation
    /// component, which GetMjBone searches.
    /// </summary>
    GameObject[] m_Hand = new GameObject[4];
    Animation[] m_HandAni = new Animation[4];

    /// <summary>
    /// Motion name pairs indexed by the gender argument: index 0 is the girl motion and index 1 the
    /// boy motion, so gender must be 0 or 1.
    /// </summary>
    string[] _Ani_DaPai = new string[2] { MahjongConfig.MOTION_PLAY_CARD_GIRL, MahjongConfig.MOTION_PLAY_CARD_BOY };
    string[] _Ani_ChaPai = new string[2] { MahjongConfig.MOTION_SORT_CARD_GIRL, MahjongConfig.MOTION_SORT_CARD_BOY };
    string[] _Ani_START = new string[2] { MahjongConfig.MOTION_START_GIRL, MahjongConfig.MOTION_START_BOY };
    string[] _Ani_Peng = new string[2] { MahjongConfig.MOTION_PENG_GIRL, MahjongConfig.MOTION_PENG_BOY };
    string[] _Ani_END = new string[2] { MahjongConfig.MOTION_TUIPAI_GIRL, MahjongConfig.MOTION_TUIPAI_BOY };


    MJHand[] m_MJHand = new MJHand[4];

    /// <summary>
    /// Anchor local positions for the peng motion, one per seat index 0 to 3.
    /// </summary>
    Vector3[] pengPos = new Vector3[4] {new Vector3(-0.454f, -0.072f, -0.118f),new Vector3(-0.478f, -0.025f, 0.389f),
        new Vector3(0.264f, -0.13f, 0.263f),new Vector3(0.38126f, 0, -0.24069f)};

    /// <summary>
    /// Bone local positions at the start and end of the sorting motion, indexed by gender;
    /// SetChaPai uses them to line the bone up first with the tile's current spot and then with its
    /// target.
    /// </summary>
    Vector3[] orin_chapai_poss = new Vector3[2] { new Vector3(0.5572843f, -0.05319531f, 0.3892152f), new Vector3(0.5666776f, -0.05319531f, 0.3892152f) };
    Vector3   orin_chapai_pos  = new Vector3(0.5666776f, -0.05319531f, 0.3892152f);
    Vector3[] target_chapai_poss = new Vector3[2] { new Vector3(0.5572761f, -0.0531876f, 0.1658559f), new Vector3(0.5918497f, -0.03845697f, 0.133215f) };

    /// <summary>
    /// Anchor local positions for the push-down motion, one per seat.
    /// </summary>
    Vector3[] tuipaiPos = new Vector3[4] {new Vector3(-0.265f,0,0),new Vector3(-0.183f,0,0.424f),
        new Vector3(0.374f,0,0.526f),new Vector3(0.301f,0,-0.18f)};

    void Awake()
    {
        // Passes this view with the open event so listeners can hold it and call it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGPLAYER_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGPLAYER_VIEW_CLOSE);
    }

    /// <summary>
    /// Replaces any hand already on the seat, then resets its local pose under the seat anchor at
    /// scale 1.5. It must run for a seat before any other per-seat call, since they all read the
    /// arrays filled here. The finish callback goes to RoleFactory.CreateMJHand unchanged.
    /// </summary>
    public void CreateMJHand(MJHandAvatarInfo mjInfo, int playerindex, Action finish)
    {
        SingletonBehaviour<RoleFactory>.instance.DeleteMJHand(m_MJHand[playerindex]);
        m_MJHand[playerindex] = SingletonBehaviour<RoleFactory>.instance.CreateMJHand(mjInfo, finish);
        m_MJHand[playerindex].transform.SetParent(m_HandPos[playerindex]);
        m_MJHand[playerindex].transform.localPosition = Vector3.zero;
        m_MJHand[playerindex].transform.localRotation = Quaternion.Euler(Vector3.zero);
        m_MJHand[playerindex].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

        m_HandAni[playerindex] = m_MJHand[playerindex].gameObject.GetComponent<Animation>();
        m_Hand[playerindex] = m_HandAni[playerindex].gameObject;

        // Adds an empty child named Bone004 directly under the hand root; GetMjBone finds it by
        // name, and the tile is parented to it during motions.
        GameObject Bone = new GameObject("Bone004");

        Bone.transform.SetParent(m_MJHand[playerindex].transform);
        Bone.transform.localPosition = Vector3.zero;
        Bone.transform.localRotation = Quaternion.Euler(Vector3.zero);

        m_MJHand[playerindex].SetLayer(m_HandPos[playerindex].gameObject.layer);

        // Drops the anchor one unit down; every action method sets the anchor position again
        // before playing, so this holds only until the first motion.
        m_HandPos[playerindex].localPosition = new Vector3(0, -1, 0);
    }

    private Transform GetMjBone(int playerIndex)
    {
        // FindChild looks at direct children by name; this throws if CreateMJHand has not run for
        // the seat, since m_Hand is still null then.
        return m_Hand[playerIndex].transform.FindChild("Bone004");
    }

    public void SetPengPai(int playerIndex,int gender)
    {
        // As in every action, the hand is shown when the motion's first callback fires and hidden
        // in the second; this one also puts the anchor at the seat's peng offset.
        m_HandPos[playerIndex].localPosition = pengPos[playerIndex];
        PlayAnimation(playerIndex, _Ani_Peng[gender], () => { 
            ShowHand(playerIndex); 
        }, () => { ResetMjHandPos(playerIndex); });
    }

    /// <summary>
    /// Plays the sort motion so the hand picks the tile up where it lies and carries it to target,
    /// which is given in m_InitPlayerPos local space; x is only forwarded with the end event.
    /// </summary>
    public void SetChaPai(MjPai pai, int playerIndex, Vector3 target,int gender,float x)
    {
        m_HandPos[playerIndex].localPosition = Vector3.zero;

        Vector3 origin_pos = pai.cachedTransform.position;

        // Puts the bone at its start pose, then sets the anchor to the tile position minus the
        // bone position. Example: with the anchor at the world origin, a bone at (1,0,0) and a
        // tile at (3,0,2) give an anchor of (2,0,2), so the bone sits on the tile.
        Transform tf = GetMjBone(playerIndex);
        tf.transform.localPosition = orin_chapai_poss[gender];
        Vector3 mj_pos = tf.transform.position;
        m_HandPos[playerIndex].position = new Vector3(-mj_pos.x + origin_pos.x, -mj_pos.y + origin_pos.y, -mj_pos.z + origin_pos.z);

        // Moves the bone to its end pose and works out where the anchor must end so the bone
        // reaches the target: current anchor plus target minus bone position. HandMove then glides
        // the anchor there.
        tf.transform.localPosition = target_chapai_poss[gender];
        mj_pos = tf.transform.position;
        Vector3 target_pos = m_InitPlayerPos[playerIndex].TransformPoint(target);

        target = new Vector3(-mj_pos.x + target_pos.x + m_HandPos[playerIndex].position.x, -mj_pos.y + target_pos.y + m_HandPos[playerIndex].position.y, -mj_pos.z + target_pos.z + m_HandPos[playerIndex].position.z);

        PlayAnimation(playerIndex, _Ani_ChaPai[gender], () =>
        {
            ShowHand(playerIndex);
            // Zeroing the local position puts the tile exactly on the bone, so it follows the hand
            // from here on.
            pai.SetParent(tf, "3D", false);
            pai.SetPosition(Vector3.zero);
            pai.Rotate(new Vector3(0, 180, 90));

            StartCoroutine(HandMove(playerIndex, time, target));
        }, () =>
        {
            // Hands the seat, the tile and x on to listeners before the hand is hidden.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGPLAYER_SORTCARD_END, playerIndex, pai, x);
            ResetMjHandPos(playerIndex);
        });
    }

    /// <summary>
    /// Waits 0.4 s, then moves the anchor in world space in equal steps every 0.01 s until time is
    /// used up. Each step is the offset measured at the start times 0.01/time, so the steps add up
    /// to about the whole offset. Example: time 0.04 and an offset of (0,0,0.2) give about four
    /// steps of 0.05.
    /// </summary>
    private IEnumerator HandMove(int playerIndex, float time, Vector3 target)
    {
        yield return new WaitForSeconds(0.4f);
        float tmp = 0.01f;
        float x = (target.x - m_HandPos[playerIndex].position.x) * tmp / time;
        float y = (target.y - m_HandPos[playerIndex].position.y) * tmp / time;
        float z = (target.z - m_HandPos[playerIndex].position.z) * tmp / time;
        float t = 0;

        while (t < time)
        {
            m_HandPos[playerIndex].Translate(x, y, z, Space.World);
            t += tmp;

            yield return new WaitForSeconds(tmp);
        }
    }
    /// <summary>
    /// Plays the play-card motion with the tile on the bone and places the anchor so the bone lands
    /// on target, which is given in m_paiDeskPos local space. The anchor is set to the target minus
    /// the bone's world position, read after the bone is moved to its gender's play pose.
    /// </summary>
    public void SetDealPai(MjPai pai, int playerIndex, Vector3 target,int gender)
    {
        m_HandPos[playerIndex].localPosition = Vector3.zero;
        PlayAnimation(playerIndex, _Ani_DaPai[gender], () =>
        {
            ShowHand(playerIndex);

            Transform tf = GetMjBone(playerIndex);
            pai.SetParent(tf, "3D", false);
            pai.SetPosition(Vector3.zero);
            pai.Rotate(new Vector3(180, 0, 270));

            tf.transform.localPosition = dapai_hand_targets[gender];
            
            Vector3 mj_pos = tf.TransformPoint(Vector3.zero);
            Vector3 target_pos = m_paiDeskPos[playerIndex].TransformPoint(target);
            

            m_HandPos[playerIndex].position = new Vector3(-mj_pos.x + target_pos.x, -mj_pos.y + target_pos.y, -mj_pos.z + target_pos.z);

            // Raised from the first callback; the end event below passes target in its desk-local
            // form, not the world point.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PLAYCARD);
        }, () =>
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PLAYCARDTODESK, playerIndex, pai, target);
            ResetMjHandPos(playerIndex);
        });
    }

    /// <summary>
    /// Same steps and motion as SetDealPai, but target is in m_Hu local space and only the end
    /// event is raised.
    /// </summary>
    public void SetHu(MjPai pai, int playerIndex, Vector3 target,int gender)
    {
        m_HandPos[playerIndex].localPosition = Vector3.zero;
        PlayAnimation(playerIndex, _Ani_DaPai[gender], () =>
        {
            ShowHand(playerIndex);

            Transform tf = GetMjBone(playerIndex);
            pai.SetParent(tf, "3D", false);
            pai.SetPosition(Vector3.zero);
            pai.Rotate(new Vector3(180, 0, 270));

            tf.transform.localPosition = dapai_hand_targets[gender];
            Vector3 mj_pos = tf.TransformPoint(Vector3.zero);
            Vector3 target_pos = m_Hu[playerIndex].TransformPoint(target);

            m_HandPos[playerIndex].position = new Vector3(-mj_pos.x + target_pos.x, -mj_pos.y + target_pos.y, -mj_pos.z + target_pos.z);
        }, () =>
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PLAYCARDTOHU, playerIndex, pai);
            ResetMjHandPos(playerIndex);
        });
    }


    /// <summary>
    /// Plays the round-start motion with the anchor at the seat's origin.
    /// </summary>
    public void PlayStart(int playerIndex,int gender)
    {
        m_HandPos[playerIndex].localPosition = Vector3.zero;
        Singleton<LogManager>.instance.DebugLog("kaishi:" + playerIndex+" :" + gender + _Ani_START[gender]);
        PlayAnimation(playerIndex, _Ani_START[gender], () => {
            ShowHand(playerIndex);
        }, () => { ResetMjHandPos(playerIndex); });
    }

    /// <summary>
    /// Plays the push-down motion from the seat's offset in tuipaiPos.
    /// </summary>
    public void TuiPai(int playerIndex,int gender)
    {
        m_HandPos[playerIndex].localPosition = tuipaiPos[playerIndex];
        PlayAnimation(playerIndex, _Ani_END[gender], () => { 
            ShowHand(playerIndex); 
        }, () => { ResetMjHandPos(playerIndex); });
    }

    void ShowHand(int index)
    {
        m_MJHand[index].SetAvatarVisible(true);
    }

    void ResetMjHandPos(int index)
    {
        m_MJHand[index].SetAvatarVisible(false);
    }

    /// <summary>
    /// Every motion loads from the Data/Mahjong/Motion folder; loadedAct and playAct are passed to
    /// PlayFixedMotion unchanged, and speed defaults to 1.
    /// </summary>
    void PlayAnimation(int playerIndex, string motionName, Action loadedAct = null, Action playAct = null, float speed = 1)
    {
        m_MJHand[playerIndex].PlayFixedMotion("Data/Mahjong/Motion", motionName, (byte)254, loadedAct, playAct, 0, speed);
    }
}
