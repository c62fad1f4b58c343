/*
 * Runs the end-of-dance results screen. A StatisDance event, delayed if an earlier DelayShow event
 * set a duration, parses the results JSON. From it the code stores the player's own experience,
 * gold, heart, energy and marriage figures, and rebuilds the rank table in DanceStatisManager,
 * where two roles sharing a rank become one paired entry. It also fills RewardsManager and the
 * bag, then shows the panel and stars. Showing the panel stamps a time, after which Update
 * requests the room info once danceCompleteTime has passed. Rank buttons send friend requests, and
 * OnDestroy unregisters the handlers and clears both managers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DanceStatis : MonoBehaviour
{
    /// <summary>
    /// Holds all per-result values in one object; the properties below read and write through it.
    /// </summary>
    private class StatisData
    {
        public int innings;
        public int earnExp, extraExp, vipExtraExp, BaseExp;
        public int earnGold, extraGold, vipExtraGold, BaseGold;
        public int heart;
        public int energy;
        public byte marriageState;
        public bool onBackClick;
        public float danceCompleteTime;
        public float time;
        public bool showEndEffect;
    }
    public GameObject[] stars;
    public GameObject[] items;

    [SerializeField]
    ResourceLoad[] m_RewardIcon;
    [SerializeField]
    UILabel[] m_RewardCount;
    [SerializeField]
    GameObject[] m_ResolveEffect;

    public float delayShow;

    public string[] extraFields;
    public GameObject[] extraItems;


    StatisData _statisData = new StatisData();

    public bool typeMarry { get { return DanceControl.instance.GetDanceData("danceType").ToByte() == 1; } }

    public int innings { get { return _statisData.innings; } protected set { _statisData.innings = value; } }
    public int earnExp { get { return _statisData.earnExp; } protected set { _statisData.earnExp = value; } }
    public int BaseExp { get { return _statisData.BaseExp; } protected set { _statisData.BaseExp = value; } }
    public int extraExp { get { return _statisData.extraExp; } protected set { _statisData.extraExp = value; } }
    public int vipExtraExp { get { return _statisData.vipExtraExp; } protected set { _statisData.vipExtraExp = value; } }
    /// <summary>
    /// Gives a whole-number percent, so extraExp 30 on BaseExp 200 gives 15. A zero base returns 0
    /// instead of dividing.
    /// </summary>
    public int extraExpPercent { get { return BaseExp == 0 ? 0 : extraExp * 100 / BaseExp; } }

    public int earnGold { get { return _statisData.earnGold; } protected set { _statisData.earnGold = value; } }
    public int BaseGold { get { return _statisData.BaseGold; } protected set { _statisData.BaseGold = value; } }
    public int extraGold { get { return _statisData.extraGold; } protected set { _statisData.extraGold = value; } }
    public int vipExtraGold { get { return _statisData.vipExtraGold; } protected set { _statisData.vipExtraGold = value; } }
    public int extraGoldPercent { get { return BaseGold == 0 ? 0 : extraGold * 100 / BaseGold; } }

    public bool heartActive { get { return heart > 0; } }
    public int heart { get { return _statisData.heart; } protected set { _statisData.heart = value; } }

    public int energy { get { return _statisData.energy; } protected set { _statisData.energy = value; } }
    /// <summary>
    /// Along with energyMarry, this splits the same no-energy state (not an onlooker, energy 0) by
    /// whether danceType is 1.
    /// </summary>
    public bool energyNone
    {
        get
        {
            //client only
            byte danceType = DanceControl.instance.GetDanceData("danceType").ToByte();
            bool onlooker = DanceControl.instance.GetDanceData("onlooker").ToBoolean();
            return onlooker == false && energy == 0 && danceType != 1;
        }
    }
    public string energyText
    {
        get
        {
            if (energyNone)
                return UserMgr.getInstance.languageReader[UserMgr.getInstance.byEnergy < Singleton<GlobalManager>.instance.M_DanceConsumeStrength ? "Dance_NoPower" : "Dance_Afk"]; // 精力体力与其他游戏不同 精力不足用Dance_NoPower,其他情况用Dance_Afk;
            return string.Empty;
        }
    }
    public bool energyMarry
    {
        get
        {
            //client only
            byte danceType = DanceControl.instance.GetDanceData("danceType").ToByte();
            bool onlooker = DanceControl.instance.GetDanceData("onlooker").ToBoolean();
            return onlooker == false && energy == 0 && danceType == 1;
        }
    }

    byte _marriageState { get { return _statisData.marriageState; } set { _statisData.marriageState = value; } }
    /// <summary>
    /// Like marryFail, this needs danceType 1 and a couple state other than 2. A stored
    /// marriageState other than 0 or 1 makes both false.
    /// </summary>
    public bool marrySuccess
    {
        get
        {
            byte danceType = DanceControl.instance.GetDanceData("danceType").ToByte();
            return danceType == 1 && _marriageState == 1 && DataShortcut.GetMyDatail().GetCoupleState() != 2;
        }
    }
    public bool marryFail
    {
        get
        {
            byte danceType = DanceControl.instance.GetDanceData("danceType").ToByte();
            return danceType == 1 && _marriageState == 0 && DataShortcut.GetMyDatail().GetCoupleState() != 2;
        }
    }

    bool _onBackClick { get { return _statisData.onBackClick; } set { _statisData.onBackClick = value; } }

    float _danceCompleteTime { get { return _statisData.danceCompleteTime; } set { _statisData.danceCompleteTime = value; } }

    float _time { get { return _statisData.time; } set { _statisData.time = value; } }
    bool _showEndEffect { get { return _statisData.showEndEffect; } set { _statisData.showEndEffect = value; } }
    void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StatisDance, StatisDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(StatisEvent.DelayShow, DelayShow);
        // Read once here, so a later change in GlobalManager does not affect an open results
        // screen.
        _danceCompleteTime = Singleton<GlobalManager>.instance.danceCompleteTime;
    }

    void Update()
    {
        // _time stays 0 until ShowStatis finishes, so the countdown cannot start early. When
        // OnBackClick returns early because of the ban flag, _onBackClick stays false and the
        // check repeats every frame.
        if (_time != 0 && _onBackClick == false && DanceControl.instance.realTime - _time > _danceCompleteTime)
        {
            OnBackClick();
        }
    }

    void OnDestroy()
    {
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.StatisDance, StatisDance);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(StatisEvent.DelayShow, DelayShow);
        DanceStatisManager.instance.Clear();
        RewardsManager.instance.Clear();
    }

    void DelayShow(object[] args)
    {
        string json = (string)args[0];

        MyJSON.JsonData root = MyJSON.JsonMapper.ToObject(json);

        // duration is required in the payload, while showEndEffect is optional and keeps its
        // previous value when absent.
        delayShow = root["duration"].ToFloat();
        _showEndEffect = root.ContainsKey("showEndEffect") ? root["showEndEffect"].ToBoolean() : _showEndEffect;
    }

    void StatisDance(object[] args)
    {
        string json = (string)args[0];
        // A DelayShow event has to arrive before StatisDance to delay it; otherwise the results
        // show at once.
        if (delayShow == 0)
        {
            ShowStatis(json);
        }
        else
        {
            StartCoroutine(ShowStatisCoroutine(json));
        }
    }

    IEnumerator ShowStatisCoroutine(string json)
    {
        float time = DanceControl.instance.realTime;
        // Waits on DanceControl's realTime clock, checked once per frame, rather than on Unity's
        // scaled time.
        while (DanceControl.instance.realTime - time < delayShow)
            yield return 1;

        ShowStatis(json);
    }

    void ShowStatis(string json)
    {
        BackPackMessage.HOGetItemsInfoReq(new int[] { 5 }); 

        MyJSON.JsonData root = MyJSON.JsonMapper.ToObject(json);

        // "info" holds only the local player's figures and may be missing; the role list that
        // follows is read unconditionally.
        if (root.ContainsKey("info"))
        {
            MyJSON.JsonData info = root["info"];

            int playerCount = info["playerCount"].ToInt();

            innings = info["innings"].ToInt();

            earnExp = info["earnExp"].ToInt();
            extraExp = info["extraExp"].ToInt();
            vipExtraExp = info["vipExtraExp2"].ToInt();
            BaseExp = info["BaseExp"].ToInt();

            earnGold = info["earnGold"].ToInt();
            extraGold = info["extraGold"].ToInt();
            vipExtraGold = info["vipExtraGold2"].ToInt();
            BaseGold = info["BaseGold"].ToInt();

            heart = info["heart"].ToInt();
            // Energy is stored as an absolute value, so energyNone and energyMarry test only
            // whether it is zero.
            energy = Mathf.Abs(info["energy"].ToInt());

            if(DataShortcut.GetMyDatail().GetCoupleState() != 2){
                _marriageState = info["marriageState"].ToByte();
                DataShortcut.GetMyDatail().ringLevel = 0;
            }
        }

        MyJSON.JsonData roles = root["roles"];

        DanceStatisManager.instance.Clear();

        for (int i = 0; i != roles.Count; ++i)
        {
            MyJSON.JsonData data = roles[i];

            // Server ranks start at 0 and are shifted to start at 1, which leaves key 0 free for
            // the placeholder added after the loop.
            byte rank = (byte)(data["rank"].ToByte() + 1);

            // The first role with a given rank creates the entry, and a second role with that rank
            // fills the paired fields. For example, ranks [0,0,1] give rank 1 a pair and rank 2 a
            // single player. A third role on the same rank would overwrite the pair.
            if (DanceStatisManager.instance[rank] == null)
            {
                DanceStatisManager.StatisInformation info = new DanceStatisManager.StatisInformation();

                info.rank = rank;

                info.gsCode = data["gsCode"].ToInt();
                info.memId = (uint)data["memId"].ToLong();
                info.nickname = data["nickname"].ToString();
                info.serverName = data["serverName"].ToString();
                info.head = data["head"].ToString();

                info.grade = data["grade"].ToByte();
                info.combo = data["combo"].ToInt();
                info.score = data["score"].ToInt();
                info.dressItemCode = data["headframe"].ToInt(); // 默认皮肤

                DanceStatisManager.instance.AddInformation(info.rank, info);
            }
            else
            {
                DanceStatisManager.instance[rank].gsCode2 = data["gsCode"].ToInt();
                DanceStatisManager.instance[rank].memId2 = (uint)data["memId"].ToLong();
                DanceStatisManager.instance[rank].nickname2 = data["nickname"].ToString();
                DanceStatisManager.instance[rank].head2 = data["head"].ToString();
                DanceStatisManager.instance[rank].dressItemCode2 = data["headframe"].ToInt();
            }
        }

        //16th evaluate information placeholder
        DanceStatisManager.instance.AddInformation(0, new DanceStatisManager.StatisInformation());

        // Raised only after the rank table is complete, so listeners such as the score grid see
        // every entry.
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RefreshScoreStatis);
        RewardsManager.instance.Clear();
        if (root.ContainsKey("rewards"))
        {
            MyJSON.JsonData rewards = root["rewards"];

            for (int i = 0; i != rewards.Count; ++i)
            {
                MyJSON.JsonData data = rewards[i];

                RewardsManager.RewardInformation info = new RewardsManager.RewardInformation();
                info.itemCode = data["rewardID"].ToInt();
                info.times = data["times"].ToInt();
                info.days = data["days"].ToInt();

                string itemName = info.itemCode.ToString();

                RewardsManager.instance.AddReward(info.itemCode, info);

                ResolveItemInfo resolve = null;
                // Only rewards with both times and days equal to -1 are checked for a resolve
                // item; all others go straight to the bag with times as their count.
                if (info.times == -1 && info.days == -1)
                {
                    resolve = DataShortcut.M_BagData.GetResolveInfoByItemCode(info.itemCode);
                }

                if (resolve != null && resolve.itemCode != 0)
                {
                    // Reward index i picks the UI slot, so the icon, count and effect arrays need
                    // as many entries as there are rewards.
                    StartCoroutine(Resolve(i, resolve.itemCode));
                }
                else
                {
                    DataShortcut.M_BagData.AddItemToBag(info.itemCode, info.times, 0, string.Empty, 0);
                }

            }
        }

        //17th evaluate information placeholder
        RewardsManager.instance.AddReward(0, new RewardsManager.RewardInformation());

        // The panel is shown only after both managers are filled.
        transform.GetChild(0).gameObject.SetActive(true);

        if (root.ContainsKey("info"))
        {
            MyJSON.JsonData info = root["info"];

            string extraExpInfo = info["extraExpInfo"].ToString();
            string extraGoldInfo = info["extraGoldInfo"].ToString();

            byte nowStars = info["nowStars"].ToByte();

            int earnDiamond = info["earnDiamond"].ToInt();
            int diamond = info["diamond"].ToInt();

            for (int i = 0; i != stars.Length; ++i)
            {
                // Stars up to nowStars are lit: with nowStars 2 and three stars, the first two
                // show.
                stars[i].SetActive(i < nowStars);
            }
        }

        // Starts the countdown that Update checks against _danceCompleteTime.
        _time = DanceControl.instance.realTime;

        if (_showEndEffect)
        {
            MyJSON.JsonData motionData = new MyJSON.JsonData();
            motionData["motionFlag"] = (MyJSON.JsonData)"EndMotion";
            motionData["loop"] = (MyJSON.JsonData)true;

            DanceControl.instance.TriggerEvent(DanceEvent.PlayMotion, motionData.ToJson());

            MyJSON.JsonData soundData = new MyJSON.JsonData();
            // Relies on a rank 1 entry existing. The sound depends on whether the local nickname
            // matches either player at that rank.
            DanceStatisManager.StatisInformation info = DanceStatisManager.instance[1];
            bool self1 = info.nickname == DataShortcut.GetMyDatail().M_NickName || info.nickname2 == DataShortcut.GetMyDatail().M_NickName;
            soundData["soundName"] = (MyJSON.JsonData)(self1 ? "you win " : "you lose");
            DanceControl.instance.TriggerEvent(DanceEvent.PlaySound, soundData.ToJson());
        }
    }

    void OnBackClick()
    {
        MyJSON.JsonData platform = DanceControl.instance.GetDanceData("ban");

        // When the dance data's "ban" value is 1, leaving is blocked and _onBackClick stays unset.
        if (platform != null && platform.ToInt() == 1)
            return;

        EventControl<DanceControl, int>.instance.StartWaiting();

        RoomData roomData = DataShortcut.M_RoomData;

        // World rooms first reset every user's ready state before requesting room info; other
        // rooms send the plain room info request.
        if (roomData.isWorldRoom())
        {
            roomData.resetAllUserReady(RoomUserState.IsCancel);
            WorldRoomMsg.sendAllInfoReq();
        }
        else
        {
            RoomMessage.RM_ALLINFO_REQ();
        }
        // Set last so that Update stops calling this method only after a request has gone out.
        _onBackClick = true;
    }

    /// <summary>
    /// Each of the four button handlers maps its button index to the 1-based rank it stands for.
    /// </summary>
    void AddFriend0(GameObject go)
    {
        AddFriend(1, go);
    }

    void AddFriend1(GameObject go)
    {
        AddFriend(2, go);
    }

    void AddFriend2(GameObject go)
    {
        AddFriend(3, go);
    }

    void AddFriend3(GameObject go)
    {
        AddFriend(4, go);
    }

    void AddFriend(byte rank, GameObject go)
    {
        string strName = string.Empty;
        DanceStatisManager.StatisInformation info = DanceStatisManager.instance[rank];

        int iGSCode = DataShortcut.GetMyDatail().M_GSCode;
        // A player on another game server with a known memId goes through the cross-server friend
        // request. Otherwise a name-based request is sent, unless the name is the local player's
        // own.
        if (info.memId > 0 && info.gsCode != iGSCode)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLD_FRIEND_ADD_CLICK, info.gsCode, info.memId, info.nickname);
            strName = info.nickname;
        }
        else if (info.nickname != DataShortcut.GetMyDatail().M_NickName)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, info.nickname);
            strName = info.nickname;
        }
        if (string.IsNullOrEmpty(info.nickname2) == false)
        {
            if (info.memId2 > 0 && info.gsCode2 != iGSCode)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLD_FRIEND_ADD_CLICK, info.gsCode2, info.memId2, info.nickname2);
                strName = info.nickname2;
            }
            else if (info.nickname2 != DataShortcut.GetMyDatail().M_NickName)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, info.nickname2);
                strName = info.nickname2;
            }
        }

        // Buttons without ForwardOnceFlag hide their parent, which takes the whole button group
        // away; flagged buttons hide only themselves.
        if (go.GetComponent<ForwardOnceFlag>() == null)
            go.transform.parent.gameObject.SetActive(false);
        else
            go.gameObject.SetActive(false);
    }

    IEnumerator Resolve(int index, int itemCode)
    {
        // Waits three scaled seconds before swapping the slot to the resolved item's icon and
        // count.
        yield return new WaitForSeconds(3f);
        m_ResolveEffect[index].SetActive(true);
        m_RewardIcon[index].resourceName = itemCode.ToString();
        m_RewardCount[index].text = "x" + DataShortcut.M_BagData.COMPOSE_NUM;
    }

}
