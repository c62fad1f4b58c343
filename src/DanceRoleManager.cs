/*
 * Rearranges up to four dance roles so the current leader stands at slot 0. Awake records each
 * role's starting local position as a slot and starts every role in its own slot. InitSwapRole
 * puts the local player's role in the lead slot at setup. Each RoleState event makes SwapRole
 * choose a leader from the role scores and swap slot indices. Update then walks the roles toward
 * their assigned slots until all arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyJSON;

public class DanceRoleManager : MonoBehaviour
{
    /// <summary>
    /// Holds the shared state. The private properties below only forward to these fields.
    /// </summary>
    private class ManagerData
    {
        public int[] scores;

        public int oldLeaderIndex = 0;
        public GameObject oldLeader;
        public GameObject newLeader;

        /// <summary>
        /// slotPositions holds the fixed positions. currentSlotIndex[i] is the slot role i should
        /// stand in, so swapping two entries swaps two roles' destinations.
        /// </summary>
        public Vector3[] slotPositions = new Vector3[ROLENUM];
        public int[] currentSlotIndex = new int[ROLENUM];
        public bool changePosiion = false;

        /// <summary>
        /// Distance moved per frame in Update, in local units. It is not scaled by frame time.
        /// </summary>
        public float PARAMSWAP = 0.07f;

        public float showTime = 2f;
    }
    /// <summary>
    /// Every loop assumes roles has at least this many entries.
    /// </summary>
    private const int ROLENUM = 4;

    private ManagerData managerData = new ManagerData();

    

    public GameObject[] roles;

    private int[] scores
    {
        set
        {
            managerData.scores = value;
        }
        get
        {
            return managerData.scores;
        }
    }

    private int oldLeaderIndex
    {
        set
        {
            managerData.oldLeaderIndex = value;
        }
        get
        {
            return managerData.oldLeaderIndex;
        }
    }

    private GameObject oldLeader
    {
        set
        {
            managerData.oldLeader = value;
        }
        get
        {
            return managerData.oldLeader;
        }
    }

    private GameObject newLeader
    {
        set
        {
            managerData.newLeader = value;
        }
        get
        {
            return managerData.newLeader;
        }
    }

    private float PARAMSWAP
    {
        set
        {
            managerData.PARAMSWAP = value;
        }
        get
        {
            return managerData.PARAMSWAP;
        }
    }

    private Vector3[] slotPositions
    {
        set
        {
            managerData.slotPositions = value;
        }
        get
        {
            return managerData.slotPositions;
        }
    }

    private int[] currentSlotIndex
    {
        set
        {
            managerData.currentSlotIndex = value;
        }
        get
        {
            return managerData.currentSlotIndex;
        }
    }

    private bool changePosition
    {
        set
        {
            managerData.changePosiion = value;
        }
        get
        {
            return managerData.changePosiion;
        }
    }


    /// <summary>
    /// Count of roles that reached their slot during the current Update pass.
    /// </summary>
    private int inTargetPos = 0;

    private float showTime
    {
        set
        {
            managerData.showTime = value;
        }
        get
        {
            return managerData.showTime;
        }
    }
    void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitData, InitSwapRole);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleState, SwapRole);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, SwapEnd);

        // Initial slot indices are the identity, [0,1,2,3].
        for (int i = 0; i < ROLENUM; i++)
        {
            currentSlotIndex[i] = i;
            slotPositions[i] = roles[i].transform.localPosition;
        }
    }

    void OnDestroy()
    {
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.InitData, InitSwapRole);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.RoleState, SwapRole);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.EndDance, SwapEnd);
    }

	// Use this for initialization
	void Start ()
    {
        // scores is created here, so SwapRole must not run before Start.
        scores = new int[ROLENUM];
        oldLeaderIndex = 0;
	}

    void Update()
    {
        if(changePosition)
        {
            inTargetPos = 0;
            for (int i = 0; i < ROLENUM; i++)
            {
                if (roles[i].GetComponent<DanceRole>().roleActive)
                {
                    // Inactive roles are skipped and counted as arrived. Movement stops once all
                    // four count, so a role that never reaches its slot keeps changePosition set.
                    roles[i].transform.localPosition = Vector3.MoveTowards(roles[i].transform.localPosition, slotPositions[currentSlotIndex[i]], PARAMSWAP);

                    if(roles[i].transform.localPosition == slotPositions[currentSlotIndex[i]])
                    {
                        inTargetPos++;
                    }
                }
                else
                {
                    inTargetPos++;
                }
                
            }
            if(inTargetPos == ROLENUM)
            {
                changePosition = false;
            }
        }
    }

    /// <summary>
    /// Does nothing when danceType is 1 or NPC scores are present. Otherwise it moves the local
    /// player's role into the lead position immediately, without animation.
    /// </summary>
    void InitSwapRole(object[] args)
    {
        string RolesScoreStr = EventControl<DanceControl, int>.instance.danceData;
        JsonData danceData1 = JsonMapper.ToObject(RolesScoreStr);
        if (danceData1["danceType"].ToByte() == 1)
        {
            return;
        }
        else if(danceData1.ContainsKey("npc_scores"))
        {
            return;
        }
        else
        {
            JsonData RolesScoreData = danceData1["slots"];

           
            string masterName = DataShortcut.GetMyDatail().M_WorldNickName;
            int masterSlot = DataShortcut.M_RoomData.GetMasterSlot();
            // The slot comes from "slots" keyed by the player's world nickname, falling back to
            // the room master slot.
            int masterIndex = RolesScoreData.ContainsKey(masterName) ? RolesScoreData[masterName].ToInt() : masterSlot;
           

            // For example, masterIndex 2 places role 2 at slot 0's position and role 0 at slot
            // 2's, and currentSlotIndex becomes [2,1,0,3]. An index of 0 leaves everything as it
            // is.
            if (masterIndex < roles.Length)
            {
                roles[masterIndex].transform.localPosition = slotPositions[0];
                roles[0].transform.localPosition = slotPositions[masterIndex];
                int temp = currentSlotIndex[masterIndex];
                currentSlotIndex[masterIndex] = currentSlotIndex[0];
                currentSlotIndex[0] = temp;
                oldLeaderIndex = masterIndex;
            }
        }
    }

    void SwapRole(object[] args)
    {
        changePosition = true;
        for (int i = 0; i < ROLENUM; i++)
        {
            // Roles missing from the JSON keep their previous score.
            if (JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData)["roles"].ContainsKey(i.ToString()))
            {
                scores[i] = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData)["roles"][i.ToString()]["score"].ToInt();
            }
        }

        // The search starts from the current leader and uses strict comparisons, so a tie keeps
        // the current leader. Roles that are inactive or have a score of 0 are never picked.
        int maxIndex = oldLeaderIndex;
        if (DataShortcut.M_RoomData.M_DanceMode == DANCE_MODE.DANCEMODE_SCORE)
        {
            int targetScore = EventControl<DanceControl, int>.instance.GetDanceData("TargetScore").ToInt();
            for (int i2 = 0; i2 < roles.Length; i2++)
            {
                // Score mode picks the role closest to the target. For example, with target 1000
                // and scores 900 and 1150, the role at 900 wins (distance 100 vs 150).
                if (scores[i2] != 0 && roles[i2].activeSelf && roles[i2].GetComponent<DanceRole>().roleActive && Mathf.Abs(targetScore - scores[i2]) < Mathf.Abs(targetScore - (scores[maxIndex])))
                {
                    maxIndex = i2;
                }
            }
        }
        else
        {
            for (int i2 = 0; i2 < roles.Length; i2++)
            {
                if (scores[i2] != 0 && roles[i2].activeSelf && roles[i2].GetComponent<DanceRole>().roleActive && scores[i2] > scores[maxIndex])
                {
                    maxIndex = i2;
                }
            }
        }

        // Swaps the destinations of the new and old leader. When they are the same role, the swap
        // leaves the indices unchanged. Update performs the movement.
        int ttemp = currentSlotIndex[maxIndex];
        currentSlotIndex[maxIndex] = currentSlotIndex[oldLeaderIndex];
        currentSlotIndex[oldLeaderIndex] = ttemp;
        oldLeaderIndex = maxIndex;
    }

    void SwapEnd(object[] args)
    {
        changePosition = false;
    }

    /// <summary>
    /// Temporarily swaps role index with role 0 in the lead position. RoleShowEnd restores both
    /// after showTime seconds.
    /// </summary>
    void RoleShowPosition(object[] obj)
    {
        int index = (int)obj[0];
        if (roles[index].GetComponent<DanceRole>().roleActive)
        {
            roles[index].transform.localPosition = slotPositions[0];
            roles[0].transform.localPosition = slotPositions[index];
            StartCoroutine("RoleShowEnd", index);
        }
    }

    /// <summary>
    /// Restores by slot number equal to role index, not by currentSlotIndex.
    /// </summary>
    IEnumerator RoleShowEnd(object obj)
    {
        int index = (int)obj;
        yield return new WaitForSeconds(showTime);
        roles[index].transform.localPosition = slotPositions[index];
        roles[0].transform.localPosition = slotPositions[0];
    }
}
