/*
 * Scene component for a facility that players occupy by numbered slot. Start registers the ack and
 * volume handlers, loads this m_Uid's settings from InteractionFacilitiesModel, and caches the
 * slot target positions. A click (the OnFingerClick message) checks the player's action state and
 * requests path-finding toward the facility; on arrival the callback looks for a free slot and
 * sends an enter request. Ack events keep m_playerInSlot in sync, raise invite or remove events
 * and, for the local player, switch between this facility's audio and the shared music.
 */
using System.Collections.Generic;
using UnityEngine;

public class InterActiveFacilitiesInterface : MonoBehaviour
{
    public enum FacilitiesEnum
    {
        FollowByFacility,
        NotFollow,
    }

    [ReadOnly]
    public FacilitiesEnum m_FacilitiesType;

    /// <summary>
    /// When false, clicks are ignored. m_ChangeCamera is only passed through in the invite and
    /// remove events.
    /// </summary>
    [SerializeField]
    private bool m_CanInterActive = true;
    [SerializeField]
    private bool m_ChangeCamera = false;

    [ReadOnly]
    public int m_MaxNum;

    public float rotateSpeed = 40.0f;

    public float m_Distance;

    [ReadOnly]
    public string m_Anim;

    [ReadOnly]
    public string m_Anim2;

    private Collider m_collider;

    [SerializeField]
    private ushort m_Uid;

    private Transform m_Master;

    /// <summary>
    /// Index i is slot i's path target and slot i's parent transform. The parent array may be
    /// empty.
    /// </summary>
    [SerializeField]
    private Transform[] m_PathFinishPosTrans;

    [SerializeField]
    private Transform[] m_ParentPosTrans;

    /// <summary>
    /// One entry per slot: 0 means free, any other value is the occupying user id.
    /// </summary>
    [ReadOnly]
    public uint[] m_playerInSlot;

    [ReadOnly]
    public List<Vector3> m_Vecs;

    private AudioSource m_BGM;

    private AudioSource M_BGM
    {
        get {
            if (m_BGM == null) {
                m_BGM = GetComponent<AudioSource>();
            }

            return m_BGM;
        }
    }

    /// <summary>
    /// objs[0] is parsed from its string form. Start passes a float, e.g. a setting of 80 becomes
    /// 0.8. SetVolum also caches the AudioSource through M_BGM.
    /// </summary>
    public void SetVolum(params object[] objs)
    {
        float vol = float.Parse(objs[0].ToString());
        if (M_BGM != null) {
            M_BGM.volume = vol;
        }
    }

    void Start()
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.AddEventHandler(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_OPERATE_ACK, OnInterActiveAck);
        EventControlSingleton<GameEventControl, GameEvent>.instance.AddEventHandler(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_INFO_ACK, OnFacilitiesInfoAck);

        EventControlSingleton<GameEventControl, GameEvent>.instance.AddEventHandler(GameEvent.MUSICPLAY_SET_VOLUME, SetVolum);
        SetVolum(DataShortcut.M_GetGameSettingData.GetBGVolume() / 100f);

        m_collider = GetComponent<Collider>();

        m_Vecs = GetTragetVecs(m_PathFinishPosTrans);

        OnInit();
    }

    /// <summary>
    /// Without a model entry nothing is loaded, and m_playerInSlot stays null.
    /// </summary>
    protected virtual void OnInit()
    {
        if (!InteractionFacilitiesModel.instance.ContainsKey(m_Uid)) {
            return;
        }

        m_FacilitiesType = (FacilitiesEnum)InteractionFacilitiesModel.instance[m_Uid].m_type;
        m_MaxNum = InteractionFacilitiesModel.instance[m_Uid].m_maxLimit;
        m_Anim = InteractionFacilitiesModel.instance[m_Uid].m_actions;
        m_Anim2 = InteractionFacilitiesModel.instance[m_Uid].m_actions2;
        m_Distance = float.Parse(InteractionFacilitiesModel.instance[m_Uid].m_distance);
        m_playerInSlot = new uint[m_MaxNum];
    }

    void OnDestroy()
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.RemoveEventHandler(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_OPERATE_ACK, OnInterActiveAck);
        EventControlSingleton<GameEventControl, GameEvent>.instance.RemoveEventHandler(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_INFO_ACK, OnFacilitiesInfoAck);

        EventControlSingleton<GameEventControl, GameEvent>.instance.RemoveEventHandler(GameEvent.MUSICPLAY_SET_VOLUME, SetVolum);

        // If this facility's own track was active, the shared Entertainment music is restored.
        if (isPlayingMusic) {
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, (int)MusicPlayView.MusicType.Entertainment);
        }
    }

    private void OnFingerClick()
    {
        if (!m_CanInterActive)
        {
            return;
        }

        InterActiveCommunityData data = DataShortcut.M_InterActiveCommunityData;
        // A player already using a facility gets no response. Any other non-None action shows a
        // prompt instead.
        if (data.GetMyActionType() == InteractAction.Facilities)
        {
            return;
        }

        if (data.GetMyActionType() != InteractAction.None)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_OPERATE, -250);
            return;
        }

        System.Action callback = () =>
        {
            OnFacilitiesClickAck();
        };

        // When every slot looks taken, the path still targets slot 0. Fullness is checked again on
        // arrival in OnFacilitiesClickAck.
        int slot = CheckSlot();
        if (slot == -1)
        {
            slot = 0;
        }

        // NotFollow walks to the chosen slot's single point. FollowByFacility hands over the list
        // of every slot position.
        if (m_FacilitiesType == FacilitiesEnum.NotFollow)
        {
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_FINDPATH_CLICK, m_PathFinishPosTrans[slot].transform.position, callback, false, m_Distance);
        }
        else if (m_FacilitiesType == FacilitiesEnum.FollowByFacility)
        {
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_FIND_MUILTY_PATH_CLICK, m_Vecs, callback, m_Distance);
        }
    }

    private List<Vector3> GetTragetVecs(Transform[] trans)
    {
        List<Vector3> vecs = new List<Vector3>();
        foreach (var item in trans)
        {
            vecs.Add(item.position);
        }
        return vecs;
    }

    /// <summary>
    /// Path-completion callback. Slots may have changed during the walk, so the free slot is
    /// re-checked before requesting entry. The refresh event is raised either way.
    /// </summary>
    private void OnFacilitiesClickAck(params object[] objs)
    {
        int slot = CheckSlot();
        if (slot != -1)
        {
            OnInterActiveReq((byte)slot);
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FACILITIES_SLOT_IS_FULL"], -250);
        }

        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_REFRESH_CLICK);
    }

    /// <summary>
    /// Payload: objs[0] is the facility uid (int), objs[1] the slot (byte), objs[2] the user
    /// (uint). Acks for other facilities are ignored.
    /// </summary>
    private void OnFacilitiesInfoAck(params object[] objs)
    {
        int facilitiesUid = (int)objs[0];
        if (facilitiesUid == m_Uid)
        {
            byte slot = (byte)objs[1];
            uint user = (uint)objs[2];

            m_playerInSlot[slot] = user;
        }
    }

    /// <summary>
    /// Returns the first free slot index, or -1 when every slot holds a user or the array is empty.
    /// </summary>
    private int CheckSlot()
    {
        for (int i = 0; i < m_playerInSlot.Length; ++i)
        {
            if (m_playerInSlot[i] == 0)
            {
                return i;
            }
        }

        return -1;
    }

    public virtual void OnInterActiveReq(byte slot)
    {
        InterActiveCommunityMsg.OnFacilitiesOperateReq(m_Uid, slot, FacilitiesOperateEnum.ENTER);
    }

    /// <summary>
    /// Same payload as the info ack, plus objs[3], the operation boxed as an int.
    /// </summary>
    public void OnInterActiveAck(params object[] objs)
    {
        int facilitiesUid = (int)objs[0];
        if (facilitiesUid != m_Uid)
        {
            return;
        }

        byte slot = (byte)objs[1];
        uint user = (uint)objs[2];
        FacilitiesOperateEnum op = (FacilitiesOperateEnum)(int)objs[3];

        Singleton<LogManager>.instance.DebugLog("facilities:" + facilitiesUid + " slot:" + slot + " user:" + user + " op:" + op);

        // Model type 0 counts as on-ground. Only facilities that are not on the ground pass the
        // slot's path transform with the invite.
        bool isOnGround = InteractionFacilitiesModel.instance[m_Uid].m_type == 0 ? true : false;

        if (op == FacilitiesOperateEnum.ENTER)
        {
            m_playerInSlot[slot] = user;
            // The parent transform is null when no parent slots are configured.
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_INVITE_PLAYER, m_ParentPosTrans.Length == 0 ? null : m_ParentPosTrans[slot], user, m_Anim, m_ChangeCamera, isOnGround, isOnGround ? null : m_PathFinishPosTrans[slot].transform);
        }
        else
        {
            m_playerInSlot[slot] = 0;
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_REMOVE_PLAYER, user, m_Anim2, m_ChangeCamera, isOnGround);
        }

        // Audio switching applies only to the local player, and only once M_BGM has cached an
        // AudioSource.
        if (user == DataShortcut.M_InterActiveCommunityData.M_Uid && m_BGM != null)
        {
            if (op == FacilitiesOperateEnum.ENTER)
            {
                EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, (int)MusicPlayView.MusicType.Hotel);
                M_BGM.Play();
                isPlayingMusic = true;
            }
            else
            {
                EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, (int)MusicPlayView.MusicType.Entertainment);
                M_BGM.Stop();
                isPlayingMusic = false;
            }
        }
    }

    /// <summary>
    /// Lets OnDestroy know whether the shared music must be restored.
    /// </summary>
    private bool isPlayingMusic = false;
}
