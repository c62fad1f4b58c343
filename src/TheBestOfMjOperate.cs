/*
 * Plays the MVP highlight scene. Awake builds a mahjong hand holding a tile set from m_MVPhuType,
 * plus a role avatar. CreateRole then starts one coroutine per fragment and an end timer. Each
 * fragment waits its delay, moves the role and hand to gender-specific anchors, hides the previous
 * fragment and plays motions. After one frame it sets visibility and activates its own root. After
 * endTime the object destroys itself, and OnDestroy releases the hand and role and raises the
 * best-end event.
 */
using UnityEngine;
using System.Collections;


public class TheBestOfMjOperate : MonoBehaviour
{
    /// <summary>
    /// When true, the scene is built from room user 0 and the local player's data instead of the
    /// MVP data.
    /// </summary>
    [SerializeField] private bool testByArt = false;
    [SerializeField] MjBestInfo[] fragments;
	[SerializeField] float endTime;
    [SerializeField] private RoleShowRule m_RoleShow;
    [SerializeField] private GameObject m_MjPaiPrefab;

    private RoleGroup m_RoleGroup;
    private MJHand mjHand;

    private Gender gender;

    void Awake()
    {
        if (!testByArt)
        {
            MJHandAvatarInfo info = DataShortcut.M_MahjongData.GetMvpHandAvatar();
            mjHand = SingletonBehaviour<RoleFactory>.instance.CreateMJHand(info);

            if (m_MjPaiPrefab != null)
            {
                // Empty child named Bone004 at the hand's origin, which carries the tile. The tile
                // is rotated 270 degrees on Z relative to it.
                GameObject itemPointGo = new GameObject("Bone004");
                itemPointGo.transform.SetParent(mjHand.transform);
                itemPointGo.transform.localPosition = Vector3.zero;
                itemPointGo.transform.localRotation = Quaternion.Euler(Vector3.zero);

                GameObject ob = Object.Instantiate(m_MjPaiPrefab) as GameObject;
                ob.transform.SetParent(itemPointGo.transform);
                ob.transform.localPosition = Vector3.zero;
                ob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));

                ob.GetComponent<MjPai>().SetData(DataShortcut.M_MahjongData.m_MVPhuType);
            }


            gender = info.M_Gender;
            CreateRole(DataShortcut.M_MahjongData.GetMvpRoleInfo());
        }
        else
        {
            MahjongRoomUser mahjongRoomUser = DataShortcut.M_MahjongRoomData.GetRoomUser(0);
            MJHandAvatarInfo info = new MJHandAvatarInfo(mahjongRoomUser.GetHandAvatar());
            mjHand = SingletonBehaviour<RoleFactory>.instance.CreateMJHand(info);

            gender = DataShortcut.GetMyDatail().M_Gender;

            if (m_MjPaiPrefab != null)
            {
                GameObject itemPointGo = new GameObject("Bone004");
                itemPointGo.transform.SetParent(mjHand.transform);
                itemPointGo.transform.localPosition = Vector3.zero;
                itemPointGo.transform.localRotation = Quaternion.Euler(Vector3.zero);

                GameObject ob = Object.Instantiate(m_MjPaiPrefab) as GameObject;
                ob.transform.SetParent(itemPointGo.transform);
                ob.transform.localPosition = Vector3.zero;
                ob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));

                ob.GetComponent<MjPai>().SetData(DataShortcut.M_MahjongData.m_MVPhuType);
            }

            RoleInfo info2 = new RoleInfo();
            info2.InitMainRoleInfo(DataShortcut.GetMyDatail().GetAvatarInfo());

            CreateRole(info2);
        }

        // The hand stays hidden until a fragment with m_ShowHand turns it on.
        mjHand.SetAvatarVisible(false);

        Debug.Log("------------------------>");
	}

	void Start()
	{

	}

    private void CreateRole( RoleInfo role1)
    {
        m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles(role1, null, this.m_RoleShow);
        m_RoleGroup.SetLayer(gameObject.layer);
        // Shrinks the role to half size.
        m_RoleGroup.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        m_RoleGroup.SetAvatarVisible(false, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);

        // All fragments are scheduled at once, and each waitTime counts from this moment. The
        // delays are therefore offsets from the start, not gaps between fragments.
        for (int i = 0; i < fragments.Length; i++)
        {
            StartCoroutine(Play(i));
        }

        // endTime counts from the same moment as the fragment delays.
        StartCoroutine(End());
    }

	IEnumerator End()
	{
		yield return new WaitForSeconds(endTime);
		// DestroyImmediate runs OnDestroy, which releases the hand and role and raises the end
		// event.
		DestroyImmediate (this.gameObject);
	}

	void OnDestroy()
	{
        SingletonBehaviour<RoleFactory>.instance.DeleteMJHand(mjHand);
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);

		Singleton<LogManager>.instance.DebugLog("Best End");

		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MJGAMEOVERCAL_BEST_END);
	}

	IEnumerator Play(int index)
	{
		// The gender value is used as an index into avatarRoot and the motion name arrays, so they
		// need an entry for it.
		MjBestInfo info = fragments [index];
        yield return new WaitForSeconds(info.waitTime);
        //设置角色和手的位置
        if (info.avatarRoot.Length > 0 && info.avatarRoot[(int)gender] != null)
        {
            m_RoleGroup.transform.position = info.avatarRoot[(int)gender].position;
            m_RoleGroup.transform.localRotation = (info.avatarRoot[(int)gender].localRotation);
        }

        if (info.handRoot != null)
        {
            mjHand.transform.position = info.handRoot.position;
            mjHand.transform.localRotation = info.handRoot.localRotation;
        }

        // Turns off the fragment before this one in array order, whichever of the two started
        // first.
        if (index > 0)
            fragments[index - 1].fragmentRoot.gameObject.SetActive(false);

        //开始播放动画
        if (info.AvatarMotionName.Length > 0)
            m_RoleGroup.PlayFixedMotion("Data/Mahjong/Motion", info.AvatarMotionName[(byte)gender]);

        if (info.HandMotionName.Length > 0)
            mjHand.PlayFixedMotion("Data/Mahjong/Motion", info.HandMotionName[(byte)gender]);


        // Visibility changes and fragment activation wait until the end of the frame in which the
        // motions started.
        yield return new WaitForEndOfFrame();
        m_RoleGroup.SetAvatarVisible(info.m_ShowAvatar, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        mjHand.SetAvatarVisible(info.m_ShowHand);
        info.fragmentRoot.gameObject.SetActive(true);
    }
}

[System.Serializable]
public class MjBestInfo
{
    public float waitTime;
    public Transform fragmentRoot;
    public Transform handRoot;
    public Transform[] avatarRoot;
    /// <summary>
    /// Two entries, one per gender value, used as the index in Play.
    /// </summary>
    public string[] AvatarMotionName = new string[2];
    public string[] HandMotionName = new string[2];
    public bool m_ShowHand;
    public bool m_ShowAvatar;
}
